/*
 * Shows a mission button's stars from saved progress. If the planet/mission key has a record,
 * every background shows and each star mirrors its earned flag. Otherwise backgrounds and stars
 * are all hidden, so missions never played show no star slots.
 */
using PlanetWars.Data;
using UnityEngine;

public class MissionButtonStars : MonoBehaviour 
{
    /// <summary>
    /// Three slots by default; stars[i] reads the saved stars array at the same index, so that
    /// array needs at least as many flags as there are stars here.
    /// </summary>
    public GameObject[] stars = new GameObject[3];
    public GameObject[] starsBackgrounds = new GameObject[3];

	public void SetupStars(int planetIndex, int missionIndex)
    {
        string key = PlayerData.GetKey(planetIndex, missionIndex);

        if (PlayerData.Data.missionsData.ContainsKey(key))
        {
            for (int i = 0; i < starsBackgrounds.Length; i++)
            {
                starsBackgrounds[i].SetActive(true);
            }
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(PlayerData.Data.missionsData[key].stars[i]);
            }
        }
        else
        {
            for (int i = 0; i < starsBackgrounds.Length; i++)
            {
                starsBackgrounds[i].SetActive(false);
            }
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(false);
            }
        }
    }
}
