/*
 * Ground enemy that caches its turret and gun in Start and switches both with its activation
 * state. It scores from the global tank value.
 */
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class Tank : GroundForces
    {
        protected EnemyTurretController enemyTurret;
        protected EnemyGun enemyGun;
        protected override void Start()
        {
            base.Start();
            enemyTurret = GetEnemyBehaviour<EnemyTurretController>();
            enemyGun = GetEnemyBehaviour<EnemyGun>();

        }

        protected override void OnActionValueChangedHandler(bool active)
        {
            base.OnActionValueChangedHandler(active);

            // While the start move is pending, the turret and gun keep their current enabled
            // state.
            if (IsStarting)
            {
                return;
            }
            
            if (enemyTurret)
            {
                enemyTurret.enabled = active;
            }

            if (enemyGun)
            {
                enemyGun.enabled = active;
            }
        }
        
        protected override void GetScoreValue()
        {
            // Tank value times the multiplier, rounded; for example, 100 * 1.5 gives 150.
            scoreValue = Mathf.RoundToInt(DataCenter.globalScoreValues.Get.tankValue * ScoreMultipler());
        }
    }
}
