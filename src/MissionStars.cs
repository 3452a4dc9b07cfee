/*
 * Plays up to three star animations, one after another, when the results screen is enabled. Timing
 * uses real-time waits, so the sequence still runs while time is paused. In arena scenes, star i
 * is earned at waves 5, 10 and 15. In other scenes, it is earned by side objective i being
 * completed.
 */
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MissionStars : MonoBehaviour
{
    [SerializeField]
    private Animator[] aniamtors;

    [SerializeField]
    private float delayBetweenStars = 1f;

    private void OnEnable()
    {
        StartCoroutine(FillSideObjectives());
    }
    
    private IEnumerator FillSideObjectives()
    {
        // Waits only after a star plays, so unearned stars add no delay.
        yield return new WaitForSecondsRealtime(delayBetweenStars);
        for (int i = 0; i < 3; i++)
        {
            if(SceneManager.GetActiveScene().name.StartsWith("Arena"))
            {
                // For i = 0, 1, 2 this requires waves 5, 10 and 15. Both aniamtors and
                // sideObjectives need at least three entries.
                if(ArenaEnemySpawnManager.currentArenaWave >= (i + 1) * 5)
                {
                    aniamtors[i].SetTrigger("Run");
                    yield return new WaitForSecondsRealtime(delayBetweenStars);
                }
            }
            else if(Singleton<ObjectiveManager>.Instance.currentObjectivesGroup.sideObjectives[i].isCompleted)
            {
                aniamtors[i].SetTrigger("Run");
                yield return new WaitForSecondsRealtime(delayBetweenStars);
            }
        }
    }
}
