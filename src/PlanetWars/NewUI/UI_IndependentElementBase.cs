/*
 * Base for elements not tied to a UI_Button: they keep their own normal and inactive colours, may
 * replace them from the global colour set, write them into elementMaterial, and start any
 * UI_Background on the same object. Subclasses call these in that order after building the
 * material.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.NewUI
{
    public abstract class UI_IndependentElementBase : UI_ElementBase
    {
        public Color normalColor;
        public Color normalColorAdd         = new Color(0, 0, 0, 0);
        public Color normalColorBackground;

        public Color inactiveColor;
        public Color inactiveColorBackground;
        public bool useGlobalColors = true;

        /// <summary>
        /// Private and never changed here, so InitSetColors always writes 1 to _isActive.
        /// </summary>
        private bool isActive               = true;

        protected virtual void AssignGlobalColors()
        {
            var globalColors = DataCenter.globalColors.Get;
            if (globalColors == null)
            {
                Debug.LogError("'GLOBAL_UI_COLORS' not found!");
                return;
            }

            normalColor = globalColors.normalColor;
            normalColorAdd = globalColors.normalColorAdd;
            normalColorBackground = globalColors.normalColorBackground;

            inactiveColor = globalColors.inactiveColor;
            inactiveColorBackground = globalColors.inactiveColorBackground;
        }

        /// <summary>
        /// Needs elementMaterial set first; subclasses call it only after CreateMaterial has built
        /// or adopted one.
        /// </summary>
        protected virtual void InitSetColors()
        {
            elementMaterial.SetColor("_Color", normalColor);
            elementMaterial.SetColor("_AddColor", normalColorAdd);
            elementMaterial.SetColor("_InactiveColor", inactiveColor);
            elementMaterial.SetFloat("_isActive", isActive ? 1 : 0);
        }

        protected virtual void InitBackground()
        {
            UI_Background   ui_background   = GetComponent<UI_Background>();
            if (ui_background == null)
            {
                return;
            }
            ui_background.Init();
        }
    }
}
