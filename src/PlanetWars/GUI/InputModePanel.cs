/*
 * Popup for choosing between accelerometer and classic stick input. Picking a mode disables that
 * mode's button, re-enables the other one and enables the accept button. Accept starts disabled,
 * so nothing can be accepted before a choice is made. Accepting stores the mode in PlayerData,
 * notifies the tutorial and input listener, hides the waiter and logs an analytics event. Each
 * time the content is shown, the waiter is hidden for time seconds and then shown.
 */
using ElsaFen.UI;
using PlanetWars.InputControl;
using PlanetWars.Tutorial;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
    public class InputModePanel : PrimePanel
    {
        /// <summary>
        /// When true, Awake calls Set(true) instead of the base Awake.
        /// </summary>
        [SerializeField] private bool independet;
        [SerializeField] private Button gyroButton;
        [SerializeField] private Button joyButton;
        [SerializeField] private Button acceptButton;
        [SerializeField] private GameObject waiter;
        [SerializeField] public float time;

        /// <summary>
        /// Holds an InputType value cast to int; it stays 0 until a mode button is pressed.
        /// </summary>
        private int modeSelected;

        protected override void Awake()
        {
            if (!independet)
                base.Awake();
            else
                Set(true);
            gyroButton.interactable = true;
            joyButton.interactable = true;
            acceptButton.interactable = false;
        }

        protected override void ShowContent()
        {
            base.ShowContent();
            StartCoroutine(ShowAfterTime());
        }

        protected override void HideContent()
        {
            base.HideContent();
        }

        public void SetModeToGyro()
        {
            modeSelected = (int)InputType.accelerometer;
            gyroButton.interactable = false;
            joyButton.interactable = true;
            if (!acceptButton.interactable)
                acceptButton.interactable = true;
        }

        public void SetModeToJoy()
        {
            modeSelected = (int)InputType.classicStick;
            gyroButton.interactable = true;
            joyButton.interactable = false;
            if (!acceptButton.interactable)
                acceptButton.interactable = true;
        }

        IEnumerator ShowAfterTime()
        {
            waiter.SetActive(false);
            // WaitForSeconds uses scaled time, so the waiter stays hidden for as long as
            // Time.timeScale is zero.
            yield return new WaitForSeconds(time);
            waiter.SetActive(true);
            StopCoroutine(ShowAfterTime());
        }

        public void AcceptModeAndClosePopup()
        {
            PlayerData.Data.inputMode = modeSelected;
            TutorialManager.OnInputModeSelected();
            InputEventListener.OnInputModeChange();

            waiter.SetActive(false);

            // Any mode other than accelerometer is reported as "Joy".
            string strMode = modeSelected == (int)InputType.accelerometer ? "Gyroscope" : "Joy";
            AnalyticsWrapper.LogEvent("ChoosedInputMode", new Dictionary<string, object>{{"mode", strMode}});
        }
    }
}
