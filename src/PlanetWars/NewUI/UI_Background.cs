/*
 * Keeps a background graphic coloured after its owner on the same object. Init, called once the
 * owner's colours are set, subscribes to the four state events of a UI_Button and sets the
 * starting colour. With no UI_Button, it takes the normal background colour of a
 * UI_IndependentElementBase once and follows nothing. OnDisable drops the subscriptions, so after
 * re-enabling the colour follows the button again only once Init runs again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.NewUI
{
    /// <summary>
    /// Colours a background graphic with the background colours of the UI_Button or independent
    /// element on the same object, and follows the button's states.
    /// </summary>
    [AddComponentMenu("New UI/UI_Background")]
    public class UI_Background : MonoBehaviour
    {
        public Graphic background;

        UI_Button ui_button;

        void OnDisable()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Called by the owner once its colours are set.
        /// </summary>
        public void Init()
        {
            if (background == null)
            {
                return;
            }

            // Unsubscribing first keeps repeated Init calls from adding the handlers twice.
            Unsubscribe();
            ui_button = GetComponent<UI_Button>();
            if (ui_button != null)
            {
                ui_button.OnNormalState     += HandleOnNormalState;
                ui_button.OnHoverState      += HandleOnHoverState;
                ui_button.OnInactiveState   += HandleInactiveState;
                ui_button.OnBlockedState    += HandleOnBlockedState;
                // The starting colour depends on isActive: an inactive button gets its inactive
                // background colour.
                background.color = ui_button.isActive ? ui_button.normalColorBackground : ui_button.inactiveColorBackground;
                return;
            }

            UI_IndependentElementBase element = GetComponent<UI_IndependentElementBase>();
            if (element != null)
            {
                background.color = element.normalColorBackground;
            }
        }

        void Unsubscribe()
        {
            if (ui_button == null)
            {
                return;
            }
            ui_button.OnNormalState     -= HandleOnNormalState;
            ui_button.OnHoverState      -= HandleOnHoverState;
            ui_button.OnInactiveState   -= HandleInactiveState;
            ui_button.OnBlockedState    -= HandleOnBlockedState;
        }

        void HandleOnNormalState()
        {
            background.color = ui_button.normalColorBackground;
        }

        void HandleOnHoverState()
        {
            background.color = ui_button.hoverColorBackground;
        }

        void HandleInactiveState()
        {
            // This handler still checks isActive, so it shows the normal colour when the button is
            // active.
            background.color = ui_button.isActive ? ui_button.normalColorBackground : ui_button.inactiveColorBackground;
        }

        void HandleOnBlockedState()
        {
            background.color = ui_button.blockedColorBackground;
        }
    }
}
