/*
 * Hooks a ProButton's click in Awake; with oneClick set, the first click disables the button until
 * ResetButton turns it back on.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PlanetWars.GUI
{
    public class OneClickButton : ButtonExtension<ProButton>
    {
        [SerializeField] private bool oneClick;

        protected virtual void Awake()
        {
            if (Button)
                Button.onClick.AddListener(OnClick);
        }

        private void OnDestroy()
        {
            if (Button)
                Button.onClick.RemoveListener(OnClick);
        }

        protected virtual void OnClick()
        {
            if (oneClick)
            {
                Button.interactable = false;
                // Also stops the graphic from receiving raycasts, so pointer events pass through
                // it.
                Button.targetGraphic.raycastTarget = false;
            }
        }

        /// <summary>
        /// Restores both flags whether or not oneClick is set.
        /// </summary>
        protected virtual void ResetButton()
        {
            if (Button)
            {
                Button.interactable = true;
                Button.targetGraphic.raycastTarget = true;
            }
        }
    }
}
