using System;
using PlanetWars.NewUI;
using UnityEngine;

namespace PlanetWars.Tutorial
{
    /// <summary>
    /// Runs the tutorial level's control test for the input mode the player has chosen, with the
    /// other controls hidden; once it is passed the ship is stopped and the tutorial's objectives
    /// are complete.
    /// </summary>
    public class TutorialManager : MonoBehaviour
    {
        public static Action OnRunRocketAction = () => { };
        public static Action OnInputModeSelected = () => { };

        [SerializeField]
        private GyroTest gyroTest;
        [SerializeField]
        private JoystickTest joystickTest;

        private void OnEnable()
        {
            OnInputModeSelected += HandleOnInputModeSelected;
        }

        private void OnDisable()
        {
            OnInputModeSelected -= HandleOnInputModeSelected;
        }

        /// <summary>
        /// Mode 0 is the tilt test, any other mode the joystick test.
        /// </summary>
        private void HandleOnInputModeSelected()
        {
            UI_Event.OnButtonStateChange(UI_Event.ButtonType.BUTTON_TYPE_ALL, false);
            if (PlayerData.Data.inputMode == (int)InputControl.InputType.accelerometer)
            {
                gyroTest.gameObject.SetActive(true);
                gyroTest.Init(this);
            }
            else
            {
                joystickTest.Init(this);
            }
        }

        /// <summary>
        /// Called by the control test once the player has passed it.
        /// </summary>
        public void OnInputModePass()
        {
            UI_Event.OnButtonStateChange(UI_Event.ButtonType.BUTTON_TYPE_ALL, true);
            OnRunRocketAction();
            foreach (Objective objective in ObjectiveManager.Instance.currentObjectives.objective)
            {
                objective.CompleteThisObjective();
            }
        }
    }
}
