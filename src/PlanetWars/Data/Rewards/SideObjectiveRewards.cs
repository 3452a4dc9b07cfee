using System;

namespace PlanetWars.Data.Rewards
{
    /// <summary>
    /// Part of CoreData; nothing reads it yet.
    /// </summary>
    [Serializable]
    public class SideObjectiveRewards
    {
    }
}
