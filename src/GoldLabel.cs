/*
 * Copies PlayerData's gold amount into a text label once per real-time second while enabled;
 * OnDisable ends the loop by stopping all coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GoldLabel : MonoBehaviour 
{
    [SerializeField] Text goldCount;

    void OnEnable () 
    {
        StartCoroutine(UpdateGold());
    }

    void OnDisable () 
    {
        StopAllCoroutines();
    }


    IEnumerator UpdateGold()
    {
        while (true)
        {
            goldCount.text = PlayerData.Data.gold.ToString();
            yield return new WaitForSecondsRealtime(1);
        }
    }

}
