/*
 * Runs the menu tutorial as a sequence of steps held in static state, so other code can ask
 * whether it runs and which step is shown. StartTutorial shows step 0. Each frame Update polls the
 * current action; once it reports completion, Update shows the next step or, after the last one,
 * hides the dialog and the arrow. Showing a step places the dialog text and the arrow from the
 * action's data and raises OnTutorialNextStep with the step index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.MenuTutorial
{
    /// <summary>
    /// Leads the player through the menu tutorial: each step is one MenuTutorialAction, in list
    /// order, and the next step starts once the current one reports it is completed.
    /// </summary>
    public class MenuTutorialManager : MonoBehaviour
    {
        public static bool IsTutorialActive { get; private set; }
        public static int CurrentTutorialStep { get; private set; }
        public static Action<int> OnTutorialNextStep = a => { };

        [SerializeField]
        private List<MenuTutorialAction> actions = new List<MenuTutorialAction>();
        [SerializeField]
        private MenuDialogPanel dialogPanel;
        [SerializeField]
        private RectTransform arrow;

        public void StartTutorial()
        {
            IsTutorialActive = true;
            ShowStep(0);
        }

        private void Update()
        {
            // The current action is polled once per frame, so the tutorial advances at most one
            // step per frame.
            if (!IsTutorialActive || !actions[CurrentTutorialStep].IsActionCompleted())
            {
                return;
            }

            if (CurrentTutorialStep + 1 < actions.Count)
            {
                ShowStep(CurrentTutorialStep + 1);
            }
            else
            {
                EndTutorial();
            }
        }

        private void OnDestroy()
        {
            // Static state outlives this object, so it is cleared when the manager goes away.
            IsTutorialActive = false;
        }

        private void ShowStep(int step)
        {
            CurrentTutorialStep = step;
            MenuTutorialAction action = actions[step];

            dialogPanel.SetText(action.text);
            dialogPanel.SetDialogPosition(action.dialogCoordinates);
            dialogPanel.ShowDialog();

            arrow.gameObject.SetActive(true);
            arrow.anchoredPosition = action.arrowCoordinates;
            arrow.localEulerAngles = new Vector3(0f, 0f, action.zArrowRotation);

            OnTutorialNextStep(step);
        }

        private void EndTutorial()
        {
            IsTutorialActive = false;
            dialogPanel.HideDialog();
            arrow.gameObject.SetActive(false);
        }
    }
}
