/*
 * Shows a countdown popup once a mission's objectives are finished or an arena wave ends. Each
 * event turns on the timer and label objects and runs a coroutine that rewrites the localized text
 * every frame until time runs out, then hides both objects. After wave 15 the arena countdown also
 * ends the mission as a win and pauses the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ElsaFen.Localization;
using UnityEngine.SceneManagement;

public class MissionCompleteInfo : MonoBehaviour
{
    [SerializeField]
    private GameObject timer;
    [SerializeField]
    private GameObject label;
    [SerializeField]
    private Text countText;
    [SerializeField]
    private Text labelText;
    private const float time = 5f;

    private void OnEnable()
    {
        // The objectives-finished countdown is not subscribed in the tutorial scene; the arena
        // wave event is subscribed in every scene.
        if(SceneManager.GetActiveScene().name != "Deris_tutorial")
        {
            ObjectiveManager.OnObjectivesFinished += StartCounter;
        }
        ArenaEnemySpawnManager.OnArenaWaveFinished += StartArenaCounter;

    }

    private void OnDisable()
    {
        // Removing a handler that was never added does nothing, so unsubscribing from both events
        // is harmless in the tutorial scene.
        ObjectiveManager.OnObjectivesFinished -= StartCounter;
        ArenaEnemySpawnManager.OnArenaWaveFinished -= StartArenaCounter;
    }

    private void StartArenaCounter(int wave, PlanetWars.Data.Arena arena)
    {
        timer.SetActive(true);
        label.SetActive(true);
        StartCoroutine(ArenaCount(wave));

    }

    private void StartCounter()
    {
        timer.SetActive(true);
        label.SetActive(true);
        StartCoroutine(Count());
    }

    private IEnumerator Count()
    {
        labelText.text = LocalizationSystem.GetText("MISSION_COMPLETE_LABEL");
        float currTime = time;
        while (currTime > 0)
        {
            // Unscaled time keeps the countdown running while the game's time scale is zero.
            currTime -= Time.unscaledDeltaTime;
            currTime = Mathf.Clamp(currTime, 0, time);
            // The cast truncates the remaining time, so 4.7 seconds left shows as "4s", and the
            // clamp makes the last frame show "0s".
            countText.text = LocalizationSystem.GetText("COMPLETED_INFO") + (int)currTime + "s";
            yield return new WaitForEndOfFrame();
        }
        timer.SetActive(false);
        label.SetActive(false);
    }

    private IEnumerator ArenaCount(int wave)
    {
        labelText.text = LocalizationSystem.GetText("ARENA_WAVE_FINISHED_POPUP") + wave.ToString();
        float currTime = DataCenter.arenasDatabase.Get.secondsBetweenArenaWaves;
        while (currTime > 0)
        {
            // Scaled time is used here, so this countdown stops while the game is paused.
            currTime -= Time.deltaTime;
            currTime = Mathf.Clamp(currTime, 0, DataCenter.arenasDatabase.Get.secondsBetweenArenaWaves);
            if (wave < 15)
                countText.text = LocalizationSystem.GetText("ARENA_NEXT_WAVE") + (int)currTime + "s";
            else
                countText.text = LocalizationSystem.GetText("COMPLETED_INFO") + (int)currTime + "s";
            yield return new WaitForEndOfFrame();
        }
        // Wave 15 is the last one: the text shows completion instead of the next wave, and when
        // the count reaches zero the mission is reported as won.
        if(wave >= 15)
        {
            ObjectiveManager.OnMissionEnd(true);
            Singleton<LevelManager>.Instance.Pause();
        }
        timer.SetActive(false);
        label.SetActive(false);
    }
}
