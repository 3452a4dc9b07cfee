/*
 * Contract for objects that provide a parameterless Init setup step.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace ElsaFen.Data
{
    public interface IResourcesObj
    {
        void Init();
    }
}
