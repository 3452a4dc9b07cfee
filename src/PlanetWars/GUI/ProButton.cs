/*
 * Extends the Unity UI Button with per-frame hold callbacks, pointer down/up callbacks and a
 * callback on interactable changes. While a menu tutorial is active, it limits interaction to the
 * buttons listed for the current tutorial step.
 */
using PlanetWars.MenuTutorial;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace PlanetWars.GUI
{
	public class ProButton : Button
	{
		public Action OnHoldAction;
		public Action OnPointerUpAction;
		public Action OnPointerDownAction;
		public Action<bool> OnInteractableChange;
		private MenuTutorialButton tutorialButton;
		private bool hold;

        protected override void OnEnable()
        {
			base.OnEnable();
            if (Singleton<MainMenuRefsCenter>.Instance != null && MenuTutorialManager.IsTutorialActive)
            {
                // Applies the current step at once, since the step may have been reached before
                // this button was enabled.
                MenuTutorialManager.OnTutorialNextStep += AdaptToTutorial;
                AdaptToTutorial(MenuTutorialManager.CurrentTutorialStep);
            }
        }

        protected override void OnDisable()
        {
			// Removing a delegate that was never added is harmless, so this runs unconditionally.
			MenuTutorialManager.OnTutorialNextStep -= AdaptToTutorial;
			base.OnDisable();
        }
        
		private void AdaptToTutorial(int step)
        {
            if (!Application.isPlaying || !MenuTutorialManager.IsTutorialActive)
				return;
			if(tutorialButton == null)
				tutorialButton = GetComponent<MenuTutorialButton>();
			// A button with no MenuTutorialButton stays disabled for the rest of the tutorial and
			// stops listening for steps.
			if(tutorialButton == null)
			{
				MenuTutorialManager.OnTutorialNextStep -= AdaptToTutorial;
				interactable = false;
				return;
			}
			// Example: with ids {2, 5}, step 5 enables the button and its arrow, while step 3
			// disables both.
			bool activeButton = tutorialButton.tutorialActionIds.Contains(step);
			interactable = activeButton;
			if(tutorialButton.arrow)
				tutorialButton.arrow.SetActive(activeButton);
        }

		private void Update()
		{
			// Runs every frame between pointer down and pointer up.
			if(hold && OnHoldAction != null)
				OnHoldAction();
		}

		protected override void DoStateTransition(SelectionState state, bool instant)
		{
			base.DoStateTransition(state, instant);
			// Fires on every visual state change, such as hover or press, reporting the current
			// interactable value.
			if(OnInteractableChange != null)
				OnInteractableChange(interactable);
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			base.OnPointerDown(eventData);
			if(OnPointerDownAction != null)
				OnPointerDownAction();			
			hold = true;
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			base.OnPointerUp(eventData);
			if(OnPointerUpAction != null)
				OnPointerUpAction();			
			hold = false;
		}

		public override void OnPointerClick(PointerEventData eventData)
		{
			if(interactable)
				base.OnPointerClick(eventData);
		}
		
		public void ChangeInteractable(bool state)
		{
			interactable = state;
			if(OnInteractableChange != null)
				OnInteractableChange(state);
		}
		
		public void DisableButton()
		{
            ChangeInteractable(false);
		}

        public void EnableButton()
        {
            ChangeInteractable(true);
        }
    }
}
