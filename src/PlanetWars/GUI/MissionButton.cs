/*
 * One numbered mission button inside a toggle group. Setup stores the planet and mission indices,
 * labels the button with a 1-based number, optionally turns it on as the current mission, then
 * applies the lock state and the stars. Any later change of the toggle makes this button's mission
 * the current one in RefsCenter.
 */
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
    public class MissionButton : LockedButton
    {
        #region Variables
        public Text buttonLabel;
        public Toggle toggle;
        [SerializeField] MissionButtonStars buttonStars;

        private int missionIndex;
        private int planetIndex;
        #endregion;

        #region API

        protected override void Start()
        {
            base.Start();
            toggle.onValueChanged.AddListener(HandleToggleValueChange);
        }

        private void OnDestroy()
        {
            toggle.onValueChanged.RemoveListener(HandleToggleValueChange);
        }


        private void HandleToggleValueChange(bool value)
        {
            // The new toggle value is ignored, so this writes the index on every change, on and
            // off alike.
            RefsCenter.CurrentMissionIndex = missionIndex;
        }

        /// <summary>
        /// The static cheat flag on MissionDescryption unlocks every button; otherwise the lock
        /// state comes from PlayerData.
        /// </summary>
        protected override bool IsLocked()
        {
            if (MissionDescryption.cheat)
                return false;
            return PlayerData.IsMissionLocked(planetIndex, missionIndex);
        }

        public void Setup(int planetIndex, int missionIndex, ToggleGroup toggleGroup, bool highlight)
        {
            toggle.group = toggleGroup;
            this.missionIndex = missionIndex;
            this.planetIndex = planetIndex;
            // Mission index 0 is labelled "1".
            buttonLabel.text = (missionIndex + 1).ToString();
            // Cleared first so a reused button is not left selected. CurrentMissionIndex is set
            // directly because the listener is added only in Start and may not exist yet.
            toggle.isOn = false;
            if (highlight)
            {
                toggle.isOn = true;
                RefsCenter.CurrentMissionIndex = missionIndex;
            }
            TryLock();
            buttonStars.SetupStars(planetIndex, missionIndex);
        }

        #endregion
    }
}
