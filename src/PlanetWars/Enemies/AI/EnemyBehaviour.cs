using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    /// <summary>
    /// Defines the behaviour of a certain enemy.
    /// </summary>
    public abstract class EnemyBehaviour : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// Keeps a local reference to the IntelligentEnemy
        /// that owns this behaviour.
        /// </summary>
        [HideInInspector]
        public IntelligentEnemy intelligentEnemy = null;
        #endregion


        #region Primary API
        /// <summary>
        /// Registers with an IntelligentEnemy on the same GameObject; if none exists the behaviour
        /// stays unlinked and intelligentEnemy is null.
        /// </summary>
        protected virtual void Awake()
        {
            //Store the reference of the root enemy
            intelligentEnemy = this.GetComponent<IntelligentEnemy>();
            if (intelligentEnemy)
                intelligentEnemy.AddEnemyBehaviour(this); //Hook-up this behaviour to the enemy
        }
        #endregion
    }
}
