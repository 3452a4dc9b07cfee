/*
 * Paints an Image with a gradient-shader material, or a given custom material, whose _Color is the
 * normal colour, taken from the global colour set when useGlobalColors is on. Every frame it
 * copies the Image colour's alpha into that colour, so fading the Image also fades the material.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.NewUI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("New UI/UI_GradientBackground")]
    public class UI_GradientBackground : UI_ElementBase
    {
        public Color normalColor;       
        public bool useGlobalColors = true;
        /// <summary>
        /// Set in CreateMaterial on each enable and read by Update.
        /// </summary>
        Image img;

        protected override void OnEnable()
        {
            base.OnEnable();
            CreateMaterial();
        }

        protected virtual void AssignGlobalColors()
        {
            var globalColors = DataCenter.globalColors.Get;
            if (globalColors == null)
            {
                Debug.LogError("'GLOBAL_UI_COLORS' not found!");
                return;
            }

            normalColor = globalColors.normalColor;

        }

        protected virtual void InitSetColors()
        {            
            elementMaterial.SetColor("_Color", normalColor);                      
        }

        void Update()
        {
            // The material is written only when the alpha differs: an Image alpha moved to 0.4
            // gives _Color alpha 0.4 once, then no writes until it changes again.
            if(normalColor.a != img.color.a)
            {
                UpdateAlphaValue();
            }
        }

        private void UpdateAlphaValue()
        {
            normalColor.a = img.color.a;
            elementMaterial.SetColor("_Color", normalColor);
        }

        /// <summary>
        /// With a custom material that shared asset is recoloured directly; otherwise a gradient
        /// material is built on the first enable and kept.
        /// </summary>
        protected override void CreateMaterial()
        {
            img = GetComponent<Image>();

            if (elementCustomMaterial == null)
            {       
                // Keeping an existing material means re-enabling does not build another.
                if (elementMaterial == null)
                    elementMaterial = new Material(Shader.Find(UI_Utils.newUI_GradientBackgroundShader));
            }
            else
            {
                elementMaterial = elementCustomMaterial;
            }
            img.material = elementMaterial;

            if (useGlobalColors)
            {
                AssignGlobalColors();
            }

            InitSetColors();
        }
    }
}
