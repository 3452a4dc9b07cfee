using System;
using PlanetWars.Enemies.Targeting;

namespace PlanetWars.Enemies
{
    /// <summary>
    /// Tells whether the target is closer than distance, and reports each change of that state.
    /// </summary>
    [Serializable]
    public class ActionRange
    {
        public float distance;

        public bool InRange { get; private set; }

        /// <summary>
        /// A field, not an event, so that it can be invoked from outside to replay the state.
        /// </summary>
        public Action<bool> OnRangeStateChanged = a => { };

        /// <summary>
        /// A null target puts the range out of reach.
        /// </summary>
        public void CheckRangeToTarget(Target target)
        {
            bool inRange = target != null && target.distance < distance;

            if (inRange != InRange)
            {
                InRange = inRange;
                OnRangeStateChanged(inRange);
            }
        }
    }
}
