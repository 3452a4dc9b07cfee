using ElsaFen.Data;
using UnityEngine;

/// <summary>
/// Base of the data assets; ResourcesObj calls Init once the asset is loaded.
/// </summary>
public abstract class AdvScriptableObject : ScriptableObject, IResourcesObj
{
    public virtual void Init()
    {
    }
}
