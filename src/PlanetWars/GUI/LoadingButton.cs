/*
 * A OneClickButton that shows a loading icon on click, either beside the shifted label or in place
 * of the hidden button. It restores the layout when OnLoadFinished or ResetButton is called.
 */
using UnityEngine;

namespace PlanetWars.GUI
{
	public class LoadingButton : OneClickButton
	{
		public enum LoadingMode { ShowIconOnButton, ShowIconInsteadButton }
        
        [SerializeField] private GameObject loadingIcon;
        [SerializeField] private RectTransform textTransform;
        [SerializeField] private LoadingMode mode;
        private RectTransform iconTransform;
        private Vector2 startTestPos;

        protected override void Awake()
        {
			base.Awake();
            loadingIcon.SetActive(false);
            iconTransform = loadingIcon.transform as RectTransform;
            startTestPos = textTransform.anchoredPosition;
        }
        
        protected override void OnClick()
        {
			base.OnClick();
            if (mode == LoadingMode.ShowIconInsteadButton)
            {
                // The icon is a child of this button, so it is moved to the parent first,
                // otherwise deactivating the button would hide it too; reparenting keeps its world
                // position.
                loadingIcon.transform.SetParent(transform.parent);
                gameObject.SetActive(false);
            }
            else
            {
                // Shifts the label left by the icon's x offset: for example, label x 100 and icon
                // x 20 give 80.
                textTransform.anchoredPosition = new Vector2(startTestPos.x - iconTransform.anchoredPosition.x, startTestPos.y);
            }
			loadingIcon.SetActive(true);
			// Runs whatever oneClick is set to, so the button always stops responding until reset.
			Button.ChangeInteractable(false);
        }

        protected override void ResetButton()
        {
			base.ResetButton();
            TurnOfLoadingIcon();
        }
		
		private void TurnOfLoadingIcon()
		{
			if(loadingIcon == null || loadingIcon.transform == null || textTransform == null)
                return;
            loadingIcon.SetActive(false);
            if (mode == LoadingMode.ShowIconInsteadButton)
            {
                // Moves the icon back under the button and shows the button, undoing OnClick.
                loadingIcon.transform.SetParent(transform);
                gameObject.SetActive(true);
            }
			else
			{
				textTransform.anchoredPosition = new Vector2(startTestPos.x, startTestPos.y);
			}
		}

        public void OnLoadFinished(bool activateButton = true)
        {
            // With false, only the icon and layout are restored; the button stays
            // non-interactable.
            if (activateButton)
				ResetButton();
			else
				TurnOfLoadingIcon();

        }
	}
}
