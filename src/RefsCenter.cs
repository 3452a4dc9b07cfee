/*
 * Static hub for the player ship and the current planet and mission, with change events. On Awake
 * it reads the planet and mission from the scene name. Setting the planet index resets the mission
 * cache and raises both events, while setting the mission index raises the mission event.
 * CurrentMission loads mission data lazily and reloads it when the index differs from the cached
 * one.
 */
using PlanetWars.Data;
using System;
using UnityEngine;

public class RefsCenter : MonoBehaviour
{
    public static PlayerShip PlayerShip { get; set; }

    /// <summary>
    /// Both start as empty delegates, so the setters can raise them with no null check.
    /// </summary>
    public static Action<Int32> OnCurrentPlanetChanged = delegate { };
    public static Action<Int32> OnCurrentMissionChanged = delegate { };

    private static Int32 currentPlanetIndex;
    public static Planet CurrentPlanet { get { return DataCenter.universe.Get.planets[currentPlanetIndex]; } }
    public static Int32 CurrentPlanetIndex
    {
        get { return currentPlanetIndex; }
        set
        {
            if (currentPlanetIndex != value)
            {
                currentPlanetIndex = value;
                // Reset before the events fire, so a handler that reads CurrentMission loads the
                // new planet's data.
                loadedMissionIndex = -1;
                OnCurrentPlanetChanged(currentPlanetIndex);
                OnCurrentMissionChanged(currentMissionIndex);
            }
        }
    }

    private static Int32 loadedMissionIndex = -1;
    private static MissionData currentMission;
    public static MissionData CurrentMission
    {
        get
        {
            // Cache is keyed on mission index; a planet change clears it.
            if (loadedMissionIndex != CurrentMissionIndex)
            {
                currentMission = CurrentPlanet.LoadMissionData(currentMissionIndex);
                loadedMissionIndex = CurrentMissionIndex;
            }

            return currentMission;
        }
    }

    private static Int32 currentMissionIndex;
    public static Int32 CurrentMissionIndex
    {
        get { return currentMissionIndex; }
        set
        {
            if (currentMissionIndex != value)
            {
                currentMissionIndex = value;
                OnCurrentMissionChanged(currentMissionIndex);
            }
        }
    }

    private void Awake()
    {
        FindCurrentMission();
    }

    private void Update()
    {
        // Escape is what the Android back button reports; here it sends the app to the background
        // rather than quitting.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
           AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
           AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
               activity.Call<bool>("moveTaskToBack", true);
        }
    }

    private static void FindCurrentMission()
    {
        // A name like X_2_3 gives planet index 1 and mission index 2. Names without exactly three
        // parts leave both indices unchanged. Int32.Parse throws on a part that isn't a number.
        String[] sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Split('_');

        if(sceneName.Length == 3)
        {
            Int32 planetNumber = Int32.Parse(sceneName[1]);
            Debug.Log(" planetNumber : " + planetNumber);
            // A one-based number, so with 5 planets numbers 1 to 5 are accepted.
            if (planetNumber <= DataCenter.universe.Get.planets.Count)
            {
                // Set before the mission check so that CurrentPlanet there is the new planet.
                // Setting the index it already holds, such as 0 at start, raises no events.
                CurrentPlanetIndex = planetNumber - 1;
                Int32 missionNumber = Int32.Parse(sceneName[2]);
                Debug.Log(" missionNumber : " + missionNumber);
                if (missionNumber <= CurrentPlanet.missionsDatabases.Count)
                {
                    CurrentMissionIndex = missionNumber - 1;
                }
            }

        }


    }

}
