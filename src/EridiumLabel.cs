/*
 * Copies PlayerData's eridium amount into a text label once per real-time second while the object
 * is enabled; OnDisable ends the polling loop by stopping all coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EridiumLabel : MonoBehaviour 
{
    [SerializeField] Text eridiumCount;

    void OnEnable () 
    {
        StartCoroutine(UpdateEridium());
    }

    void OnDisable () 
    {
        StopAllCoroutines();
    }


    IEnumerator UpdateEridium()
    {
        while (true)
        {
            eridiumCount.text = PlayerData.Data.eridium.ToString();
            yield return new WaitForSecondsRealtime(1);
        }
    }

}
