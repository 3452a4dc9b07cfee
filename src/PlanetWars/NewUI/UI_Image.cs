/*
 * On each enable, puts a simple-shader material, or the custom material itself, on the Image, sets
 * its _isActiveValue to 1, then applies the base class colours and initialises any UI_Background
 * on the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.NewUI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("New UI/UI_Image")]
    public class UI_Image : UI_IndependentElementBase, UI_Interface
    {
        Image   image;
        protected override void OnEnable()
        {
            base.OnEnable();
            CreateMaterial();            
        }

        protected override void CreateMaterial()
        {
            if (image == null)
            {                
                image = GetComponent<Image>();
            }

            // Unlike the gradient background, a new material is built on every enable when no
            // custom one is set.
            if (elementCustomMaterial == null)
            {
               elementMaterial = new Material(Shader.Find(UI_Utils.newUI_SimpleShader));
            }
            else
            {
                elementMaterial = elementCustomMaterial;
            }
            image.material = elementMaterial;
            image.material.SetFloat("_isActiveValue", 1.0f);


            if (useGlobalColors)
            {
                AssignGlobalColors();
            }

            InitSetColors();
            InitBackground();
        }
    }
}
