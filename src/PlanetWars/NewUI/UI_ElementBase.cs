/*
 * Base for UI components that paint through a material: an optional custom material, the one in
 * use, and an abstract builder.
 */
using UnityEngine;
using UnityEngine.UI;


namespace PlanetWars.NewUI
{
    public abstract class UI_ElementBase : MonoBehaviour
    {
        public Material elementCustomMaterial = null;
        protected Material elementMaterial = null;


        protected virtual void OnEnable()
        {

        }

        protected virtual void OnDisable()
        {

        }
        protected abstract void CreateMaterial();
    }
}
