/*
 * Shows or hides one tick mark for one trophy when the object is enabled. An achieved trophy
 * always shows its tick. For an unachieved NaKoniecSwiata, tick First to Fourth shows whether the
 * mission on the planet at order 0 to 3 is complete. Ticks of other unachieved trophies are left
 * as they are.
 */
using UnityEngine;
using UnityEngine.UI;
using ElsaFen.Serialization;

public class TrophiesTicks : MonoBehaviour
{
    private float currentValue;
    private float maxValue;

    public TrophiesNames trophieNames;
    public TickerNumber tickerNumber;
    public GameObject ticker;

    private float sliderScale;

    public enum TickerNumber
    {
        First,
        Second,
        Third,
        Fourth
    }

    public void OnEnable()
    {
        UpdateStatistics(trophieNames, tickerNumber);
    }

    private void UpdateStatistics(TrophiesNames _trophieName, TickerNumber _tickNumber)
    {
        if (!SerializationSystem.Data.trophiesData[_trophieName].isAchieved)
        {
            switch (_trophieName)
            {
                case TrophiesNames.NaKoniecSwiata:
                    switch (tickerNumber)
                    {
                        case TickerNumber.First:
                            // The tick number maps to planet order by position: First is 0, Second
                            // is 1, and so on.
                            ticker.SetActive(TrophiesController.MissionCompleteCheckByPlanetOrder(0));
                            break;
                        case TickerNumber.Second:
                            ticker.SetActive(TrophiesController.MissionCompleteCheckByPlanetOrder(1));
                            break;
                        case TickerNumber.Third:
                            ticker.SetActive(TrophiesController.MissionCompleteCheckByPlanetOrder(2));
                            break;
                        case TickerNumber.Fourth:
                            ticker.SetActive(TrophiesController.MissionCompleteCheckByPlanetOrder(3));
                            break;
                    }
                    break;
            }
        }
        else
        {
            ticker.SetActive(true);
        }
    }
}
