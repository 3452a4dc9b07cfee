using UnityEngine;

/// <summary>
/// Scene singleton: the component registers itself in Awake and clears itself in OnDestroy.
/// Instance is null when no such component exists. Subclasses that declare their own Awake
/// without calling base.Awake are still found, through a lookup of the active objects.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
