/*
 * Stationary enemy that splits its health between itself and an optional shield. It switches its
 * turret controller and gun on and off with the activation range.
 */
using PlanetWars.Enemies.AI;
using UnityEngine;

namespace PlanetWars.Enemies
{
    public class Turret : IntelligentEnemy
    {
        protected void Start()
        {
            var shield = GetEnemyBehaviour<Shield>();
            if (shield)
            {
                // The shield gets 30% of the original health before Hp is cut; Hp 100 gives shield
                // 30 and Hp 70. Without a shield, Hp is still cut to 70%.
                shield.shieldHp = 0.3f * Hp;
                shield.enabled = true;
            }

            Hp = 0.7f * Hp;

            activationDistance.OnRangeStateChanged += OnActionValueChangedHandler;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            activationDistance.OnRangeStateChanged -= OnActionValueChangedHandler;
        }
        protected virtual void OnActionValueChangedHandler(bool active)
        {
            // Both behaviours are looked up again on every range change.
            GetEnemyBehaviour<EnemyTurretController>().enabled = active;
            GetEnemyBehaviour<EnemyGun>().enabled = active;
        }
        protected override void GetScoreValue()
        {
            scoreValue = Mathf.RoundToInt(DataCenter.globalScoreValues.Get.turretValue * ScoreMultipler());
        }
    }
}
