/*
 * Gives a Text a font-shader material, or the custom material itself, on each enable, applies the
 * base class colours and background, and each frame copies the Text colour's alpha into the
 * material's _Color so fades of the Text colour carry through.
 */
using UnityEngine;
using UnityEngine.UI;


namespace PlanetWars.NewUI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Text))]
    [AddComponentMenu("New UI/UI_IndependantText")]
    public class UI_IndependentText : UI_IndependentElementBase,  UI_Interface
    {
        Text text;
        protected override void OnEnable()
        {
            base.OnEnable();
            CreateMaterial();
        }

        protected override void CreateMaterial()
        {

            if (text == null)
            {                
                text = GetComponent<Text>();
            }

            if (elementCustomMaterial == null)
            {

                elementMaterial = new Material(Shader.Find(UI_Utils.NewUI_FontShader));
            }
            else
            {
                elementMaterial = elementCustomMaterial;
            }
            text.material = elementMaterial;

            if (useGlobalColors)
            {
                AssignGlobalColors();
            }

            InitSetColors();
            InitBackground();
        }

        void Update()
        {
            // Writes only when the alpha differs, so a steady colour causes no material update;
            // the RGB set at enable is kept.
            if (normalColor.a != text.color.a)
            {
                UpdateAlphaValue();
            }
        }

        private void UpdateAlphaValue()
        {
            normalColor.a = text.color.a;
            elementMaterial.SetColor("_Color", normalColor);
        }
        
    }
}
