/*
 * Runs the research flow for one artifact. When nothing is being researched, the popup shows scrap
 * and eridium purchase buttons based on what the player can afford. While research runs, it polls
 * twice a second, shows the elapsed time, and raises the artifact's level once the required time
 * has passed. The running state is kept only in the saved artifact data, where a start time of
 * DateTime.MinValue means idle, so closing and reopening the popup picks up again from the stored
 * timestamp. Starting research pays the cost, stamps the start time, saves, and then launches the
 * polling coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using PlanetWars;
using System;
using System.Collections;
using ElsaFen.Serialization;

public class ArtifactsDetailedInfoPopup : MonoBehaviour
{

    #region Variables

    [SerializeField] public ArtifactNames artifactName;
    [SerializeField] public GameObject ChangeTrophyButtonsContainer;
    [SerializeField] public GameObject FreeResearchButton;
    [SerializeField] public GameObject EridiumResearchButton;
    [SerializeField] public Text TextFreeResearchButton;
    [SerializeField] public Text TextEridiumResearchButton;

    /// <summary>
    /// Elapsed time since research began, recomputed each time the running-state texts are drawn.
    /// </summary>
    private TimeSpan timeLeft;

    #endregion


    #region Unity calls


    public void OnEnable()
    {
        // The trophy switch buttons are hidden while the popup is open and shown again in
        // OnDisable.
        ChangeTrophyButtonsContainer.SetActive(false);

        // Polling is restarted on each enable because Unity stops an object's coroutines when it
        // is deactivated.
        if (CheckIsCurrentlyUnderResearch())
        {
            StartCoroutine("TimeTillUpgrade");
            SetProperTexts(false, true);
        }
        else
        {
            SetProperTexts(true, true);
        }
    }

    #endregion


    #region General & misc methods

    /// <summary>
    /// Only two flag pairs do anything: (true, true) means idle and shows or hides each purchase
    /// button by affordability, and (false, true) means running and writes elapsed minutes into
    /// both labels; any other pair does nothing.
    /// </summary>
    private void SetProperTexts(bool freeResearchButtonActive, bool eridiumResearchButtonActive)
    {
        if (freeResearchButtonActive && eridiumResearchButtonActive)
        {
            if (IsScrapsEnough())
            {
                FreeResearchButton.SetActive(true);
                TextFreeResearchButton.text = "za scraps";
            }
            else
            {
                FreeResearchButton.SetActive(false);
                TextFreeResearchButton.text = "za scraps";
            }

            if (IsEridiumEnough())
            {              
                EridiumResearchButton.SetActive(true);
                TextEridiumResearchButton.text = "za eridium";
            }
            else
            {
                EridiumResearchButton.SetActive(false);
                TextEridiumResearchButton.text = "za eridium";
            }
        }
        else if (freeResearchButtonActive == false && eridiumResearchButtonActive)
        {
            // Example: a start 30 minutes ago gives 30 on the scrap label and 15 on the eridium
            // label, printed as plain doubles, so fractions such as 30.25 also appear.
            timeLeft = DateTime.UtcNow - SerializationSystem.Data.artifactsData[artifactName].researchTimeStart;
            TextFreeResearchButton.text = timeLeft.TotalMinutes.ToString();
            TextEridiumResearchButton.text = (timeLeft.TotalMinutes / 2).ToString();
        }
    }

    public bool IsEridiumEnough()
    {
        // Needs strictly more eridium than the cost, so an exact balance counts as not enough.
        if (PlayerData.Data.eridium > ArtifactsController.CalculateEridiumCost(artifactName))
        {
            return true;
        }
        return false;
    }

    public bool IsScrapsEnough()
    {
        // Scraps are read from the gold field, with the same strict comparison; this check only
        // controls the button's visibility, and the click handler pays through PlayerData.TryBuy.
        if (PlayerData.Data.gold > ArtifactsController.CalculateScrapCost(artifactName))
        {
            return true;
        }
        return false;
    }

    public bool CheckIsCurrentlyUnderResearch()
    {
        // MinValue is the idle marker that TimeTillUpgrade writes back when a research completes.
        if (SerializationSystem.Data.artifactsData[artifactName].researchTimeStart == DateTime.MinValue)
        {
            return false;
        }
        return true;
    }

    public void FreeResearchButtonClick()
    {
        if (!CheckIsCurrentlyUnderResearch() && PlayerData.TryBuy(ArtifactsController.CalculateScrapCost(artifactName)))
        {
            StartResearch();
        }
    }

    public void EridiumResearchButtonClick()
    {
        if (!CheckIsCurrentlyUnderResearch() && IsEridiumEnough())
        {
            // Eridium is subtracted here directly, after the affordability check above, rather
            // than through TryBuy.
            PlayerData.Data.eridium -= ArtifactsController.CalculateEridiumCost(artifactName);
            StartResearch();
        }
    }

    private void StartResearch()
    {
        // Saved right away so the running state survives closing the game.
        SerializationSystem.Data.artifactsData[artifactName].researchTimeStart = DateTime.UtcNow;
        SerializationSystem.SaveData();
        StartCoroutine("TimeTillUpgrade");
    }

    public void BackButtonClicked()
    {
        gameObject.SetActive(false);
    }

    public void OnDisable()
    {
        ChangeTrophyButtonsContainer.SetActive(true);
    }

    #endregion


    #region Coroutines

    private IEnumerator TimeTillUpgrade()
    {
        while (true)
        {
            Debug.Log("checked");
            // Compares elapsed minutes from the controller against the required research time,
            // which is treated as minutes here.
            if (ArtifactsController.CurrentResearchTime(artifactName).TotalMinutes >= ArtifactsController.CalculateResearchTime(artifactName))
            {
                // The level goes up, the start time goes back to the idle marker, and then the
                // purchase buttons are redrawn.
                SerializationSystem.Data.artifactsData[artifactName].currentLevel++;
                SerializationSystem.Data.artifactsData[artifactName].researchTimeStart = DateTime.MinValue;
                SetProperTexts(true,true);
                StopCoroutine("TimeTillUpgrade");
                yield break;
            }
            SetProperTexts(false,true);
            yield return new WaitForSeconds(0.5f);
        }
    }
    #endregion
}
