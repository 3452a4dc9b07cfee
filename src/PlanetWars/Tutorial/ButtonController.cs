/*
 * Shows or hides every Button, Image and Text under this object by toggling their enabled flags,
 * driven by UI_Event.OnButtonStateChange while the component is enabled. A request applies only if
 * its type is BUTTON_TYPE_ALL or equals buttonType. Showing through the event always blinks before
 * staying visible, and Hide stops any blink first so it cannot turn the components back on.
 */
using System.Collections;
using PlanetWars.NewUI;
using UnityEngine;
using UnityEngine.UI;
using UI_EventType = PlanetWars.NewUI.UI_Event.ButtonType;

namespace PlanetWars.Tutorial
{
    public class ButtonController : MonoBehaviour
    {
        public UI_EventType buttonType = UI_EventType.BUTTON_TYPE_NONE;

        private Button[] buttons;
        private Image[] images;
        private Text[] texts;

        /// <summary>
        /// Reports the GameObject's active flag, not the enabled flags that ChangeStateTo toggles.
        /// </summary>
        public bool isButtonEnabled { get { return gameObject.activeSelf; } }

        private void Awake()
        {
            // Inactive children are included, so elements inactive at Awake are toggled too;
            // elements added later are not.
            buttons = GetComponentsInChildren<Button>(true);
            images = GetComponentsInChildren<Image>(true);
            texts = GetComponentsInChildren<Text>(true);
        }

        private void OnEnable()
        {
            // Subscribed only while enabled, so requests raised while this object is disabled are
            // missed.
            UI_Event.OnButtonStateChange += HandleOnButtonStateChange;

        }
        private void OnDisable()
        {
            UI_Event.OnButtonStateChange -= HandleOnButtonStateChange;
        }

        public void Show(UI_Event.ButtonType type, bool withAnimation)
        {
            if (!isValidType(type)) {
                return;
            }

            if (withAnimation)
            {
                StartCoroutine(ShowWithAnimation());
            }
            else
            {
                ShowWithoutAnimation();
            }
        }

        public void Hide(UI_Event.ButtonType type)
        {
            if (!isValidType(type)) {
                return;
            }

            StopAllCoroutines();
            ChangeStateTo(false);
        }

        private void ShowWithoutAnimation()
        {
            ChangeStateTo(true);
        }

        /// <summary>
        /// Each pass is on for delay, off for 0.15 s, then on for delay, with delay 0.3, then 0.2,
        /// then 0.1: passes of about 0.75, 0.55 and 0.35 s, about 1.65 s in all, ending shown.
        /// </summary>
        private IEnumerator ShowWithAnimation()
        {
            float delay = 0.3f;
            for(int i = 0; i < 3; i++)
            {
                ChangeStateTo(true);
                yield return new WaitForSeconds(delay);
                ChangeStateTo(false);
                yield return new WaitForSeconds(0.15f);
                ChangeStateTo(true);
                yield return new WaitForSeconds(delay);
                delay -= 0.1f;
            }
        }

        private void ChangeStateTo(bool state)
        {
            foreach (Button b in buttons)
            {
                b.enabled = state;
            }
            foreach (Image i in images)
            {
                i.enabled = state;
            }
            foreach (Text t in texts)
            {
                t.enabled = state;
            }
        }

        private void HandleOnButtonStateChange(UI_Event.ButtonType buttonType, bool state)
        {
            if (state)
            {
                Show(buttonType, true);
            }
            else
            {
                Hide(buttonType);
            }
        }

        private bool isValidType(UI_EventType type)
        {
            return type == UI_EventType.BUTTON_TYPE_ALL || type == buttonType;
        }
    }
}
