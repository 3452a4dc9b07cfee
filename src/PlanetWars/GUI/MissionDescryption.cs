/*
 * Mission detail panel: shows the title, screenshot, best score and energy cost of RefsCenter's
 * current mission and toggles the play button. It listens for mission changes only while enabled,
 * and Start fills it once if a mission is already selected. Play is hidden for coming-soon planets
 * and for locked missions unless the static cheat flag is set. Update keeps hiding it every frame
 * while the current mission is locked, and never shows it.
 */
using ElsaFen.Localization;
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;
using ElsaFen.UI;

namespace PlanetWars.GUI
{
    public class MissionDescryption : MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by all instances and also read by MissionButton.IsLocked; when
        /// true, lock checks are bypassed.
        /// </summary>
        public static bool cheat;
        [SerializeField] GameObject play;
        [SerializeField] LocalizationText missionTitle;
        [SerializeField] Image missionScreen;
        [SerializeField] Text costText;
        [SerializeField] Text scoreText;

        private void Start()
        {
            if (RefsCenter.CurrentMission != null)
                HandleMissionChange(RefsCenter.CurrentMissionIndex);
        }

        private void OnEnable()
        {
            RefsCenter.OnCurrentMissionChanged += HandleMissionChange;
        }

        private void OnDisable()
        {
            RefsCenter.OnCurrentMissionChanged -= HandleMissionChange;
        }

        private void Update()
        {
            if (PlayerData.IsCurrentMissionLocked() && cheat != true)
            {
                play.gameObject.SetActive(false);
            }
        }

        private void HandleMissionChange(int missionIndex)
        {
            MissionData currentMisison = RefsCenter.CurrentMission;
            if (RefsCenter.CurrentPlanet.isComingSoon)
            {
                play.gameObject.SetActive(false);
            }
            else
            {
                if (cheat)
                {
                    play.gameObject.SetActive(true);
                }
                else
                {
                    play.gameObject.SetActive(!PlayerData.IsCurrentMissionLocked());
                }
               
            }
            FillDescription(currentMisison);
            UpdateCostValue();
        }

        private void UpdateCostValue()
        {
            // Missions store an index into the core energy cost table, not a cost. A cost of 5
            // shows as "-5".
            costText.text = "-" + DataCenter.coreData.Get.energy.energyMissionCost[RefsCenter.CurrentMission.energyCostIndex];
        }

        private void FillDescription(MissionData mission)
        {
            // Logs which of the two is null as booleans, for example "CurrentPlanet (True) or
            // mission (False) is null".
            if (RefsCenter.CurrentPlanet == null || mission == null)
            {
                Debug.LogError(string.Format("CurrentPlanet ({0}) or mission ({1}) is null",
                    RefsCenter.CurrentPlanet == null, mission == null));
                return;
            }
            if (RefsCenter.CurrentPlanet.isComingSoon)
            {
                // Coming-soon planets show a fixed localization key instead of the mission name.
                missionTitle.Key = "UMIA_TEMP";
            }
            else
            {
                missionTitle.Key = mission.missionName;
            }

            missionScreen.sprite = mission.missionTexture;
            string key = PlayerData.GetKey(RefsCenter.CurrentPlanetIndex, RefsCenter.CurrentMissionIndex);

            // The score comes from the saved record and is "0" for a mission never played.
            if (PlayerData.Data.missionsData.ContainsKey(key))
            {
                scoreText.text = PlayerData.Data.missionsData[key].score.ToString();
            }
            else
            {
                scoreText.text = "0";
            }
        }
    }
}
