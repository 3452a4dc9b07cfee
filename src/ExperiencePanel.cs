/*
 * Animates the level progress bar from a starting experience value up to the player's current
 * experience, moving the level label up a level each time the animated value passes the next
 * threshold. The start value and level come from Setup. OnEnable starts the animation with
 * whatever those fields hold at that moment.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ElsaFen.Localization;

public class ExperiencePanel : MonoBehaviour 
{
	public LocalizationText levelText;
	public Image levelProgressBar;

	float startExpPoints;
	int thisLevelExp;
	int nextLevelExp;
    int currentLevel;

	void OnEnable()
	{
		StartCoroutine(AnimateLevelProgess());
	}

    public void Setup(int exp)
    {
        startExpPoints = exp;
        currentLevel = PlayerData.GetLevel((int)startExpPoints);
    }

    public IEnumerator AnimateLevelProgess()
	{
        UpdateLevel();
        yield return new WaitForSecondsRealtime(1);
		levelProgressBar.fillAmount = (startExpPoints - thisLevelExp) / (nextLevelExp - thisLevelExp);
		// Each step is a fortieth of the gained experience, so with 0.05 s pauses the bar takes
		// about 40 ticks, roughly two seconds. Example: going from 100 to 500 gives a step of 10.
		float step = (PlayerData.Data.experiencePoints - startExpPoints) * 0.05f / 2;

		while(startExpPoints < PlayerData.Data.experiencePoints)
		{
			levelProgressBar.fillAmount = (startExpPoints - thisLevelExp) / (nextLevelExp - thisLevelExp);
			startExpPoints += step;

            if (startExpPoints > nextLevelExp)
            {
                currentLevel++;
                UpdateLevel();
            }

            yield return new WaitForSecondsRealtime(0.05f);
		}
	}

    /// <summary>
    /// thisLevelExp is the total needed for the previous level and nextLevelExp the total for the
    /// current level, so the bar fraction is progress within the current level.
    /// </summary>
    private void UpdateLevel()
    {
        levelText.FillText(currentLevel);
        thisLevelExp = DataCenter.playerLevels.Get.GetNeededExpForLevel(currentLevel - 1);
        nextLevelExp = DataCenter.playerLevels.Get.GetNeededExpForLevel(currentLevel);
    }
}
