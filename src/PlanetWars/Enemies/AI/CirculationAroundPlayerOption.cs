/*
 * Serializable subtype of Option that adds no fields or behaviour of its own.
 */
using PlanetWars.Options;
using PlanetWars.Enemies.AI;
using PlanetWars.DS;
using PlanetWars.TargetingController;

namespace PlanetWars.Enemies.AI
{
    [System.Serializable]
    public class CirculationAroundPlayerOption : Option
    {

    }
}
