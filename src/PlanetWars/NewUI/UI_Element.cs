/*
 * Recolours an extra image or text of a UI_Button on the same object: UI_Button calls Init on
 * enable, which subscribes to the button's four state events and builds a material seeded with the
 * button's current colours. Each state handler then copies the matching colours from the button,
 * so the element follows the button's colour fields as they stand when the event fires.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.NewUI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UI_Button), typeof(UI_Interface))]
    [AddComponentMenu("New UI/UI_Element")]
    public class UI_Element : UI_ElementBase
    {
        UI_Button       ui_button;
        public Image    elementImage;
        public bool     isText;
        public Text     text;

        /// <summary>
        /// Skipped when Init never ran, since there is nothing to unsubscribe.
        /// </summary>
        protected override void OnDisable()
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

        public void Init()
        {
            ui_button = GetComponent<UI_Button>();
            if (ui_button == null)
            {
                Debug.LogError("UI_Button not found!");
                return;
            }
            ui_button.OnNormalState     += HandleOnNormalState;
            ui_button.OnHoverState      += HandleOnHoverState;
            ui_button.OnInactiveState   += HandleInactiveState;
            ui_button.OnBlockedState    += HandleOnBlockedState;
            CreateMaterial();
        }

        /// <summary>
        /// A non-text element builds a new simple-shader material without a custom one, else uses
        /// the custom material itself; a text element with a Text gets a copy of the custom
        /// material or a new font-shader material, assigned to the Text; a text element without a
        /// Text uses the custom material if one is set. With neither a Text nor a custom material
        /// it returns, leaving elementMaterial as it was.
        /// </summary>
        protected override void CreateMaterial()
        {
            if (elementCustomMaterial == null && !isText)
            {
                elementMaterial = new Material(Shader.Find(UI_Utils.newUI_SimpleShader));
            }
            else if (!isText || (!text && elementCustomMaterial != null))
            {
                elementMaterial = elementCustomMaterial;
            }
            else if (isText && text && elementCustomMaterial)
            {
                elementMaterial = new Material(elementCustomMaterial);
                text.material = elementMaterial;
            }
            else if (isText && text && !elementCustomMaterial)
            {
                elementMaterial = new Material(Shader.Find(UI_Utils.NewUI_FontShader));
                text.material = elementMaterial;
            }
            else
            {
                return;
            }

            // Runs for every built material, so a text element can also drive elementImage.
            if (elementImage != null)
            {
                elementImage.material = elementMaterial;
            }
            elementMaterial.SetColor("_InactiveColor", ui_button.inactiveColor);
            elementMaterial.SetColor("_Color", ui_button.normalColor);
            elementMaterial.SetColor("_AddColor", ui_button.normalColorAdd);
            elementMaterial.SetFloat("_isActive", ui_button.isActive ? 1 : 0);
        }

        #region OnTriggerStates
        void HandleOnNormalState()
        {
            // Null when CreateMaterial returned early, which turns every handler into a no-op.
            if (elementMaterial == null)
            {
                return;
            }
            elementMaterial.SetColor("_Color", ui_button.normalColor);
            elementMaterial.SetColor("_AddColor", ui_button.normalColorAdd);
        }

        void HandleOnHoverState()
        {
            if (elementMaterial == null)
            {
                return;
            }
            elementMaterial.SetColor("_Color", ui_button.hoverColor);
            elementMaterial.SetColor("_AddColor", ui_button.hoverColorAdd);
        }

        void HandleInactiveState()
        {
            if (elementMaterial == null)
            {
                return;
            }
            elementMaterial.SetFloat("_isActive", ui_button.isActive ? 1 : 0);
        }

        void HandleOnBlockedState()
        {
            if (elementMaterial == null)
            {
                return;
            }
            elementMaterial.SetColor("_Color", ui_button.blockedColor);
            elementMaterial.SetColor("_AddColor", ui_button.blockedColorAdd);
        }
        #endregion
    }
}
