using UnityEngine;

/// <summary>
/// Holds the environment settings of the level, the current mission's or, in an arena, the
/// arena's; the cameras read them through instance.
/// </summary>
public class EnviroManager : MonoBehaviour
{
    public static EnviroManager instance;

    public EnviroSet enviroSet;

    private void Awake()
    {
        instance = this;
        PlanetWars.Data.Arena arena = DataCenter.arenasDatabase.Get.arenas.Find(a => a.arenaScene == gameObject.scene.name);
        if (arena != null)
        {
            enviroSet = arena.enviroSet;
        }
        else if (RefsCenter.CurrentMission != null)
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
