/*
 * Base for objectives. stayTime builds up toward the required time, and each TakeOverObjective
 * call adds one frame's delta to it.
 */
using PlanetWars.ObjectiveSystem;
using PlanetWars.ObjectiveSystem.SideObjectives;
using PlanetWars.Planets.PlanetGameModes;
using UnityEngine;

public abstract class ObjectiveBase : MonoBehaviour
{
    public float stayTime;
    public int time;
    public SideObjectiveExecutorBase connectedObjective;

    public string TakeOverButtonText;

    public virtual void TakeOverObjective ()
    {
        stayTime += Time.deltaTime;
    }
    
}
