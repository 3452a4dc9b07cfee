using UnityEngine;

/// <summary>
/// Holds the environment settings of the level; the cameras read them through instance.
/// </summary>
public class EnviroManager : MonoBehaviour
{
    public static EnviroManager instance;

    public EnviroSet enviroSet;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
