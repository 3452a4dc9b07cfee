using UnityEngine;

/// <summary>
/// Holds the environment settings of the level, the current mission's; the cameras read them
/// through instance.
/// </summary>
public class EnviroManager : MonoBehaviour
{
    public static EnviroManager instance;

    public EnviroSet enviroSet;

    private void Awake()
    {
        instance = this;
        if (RefsCenter.CurrentMission != null)
        {
            enviroSet = RefsCenter.CurrentMission.enviroSet;
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
