using PlanetWars.Enemies.AI;
using UnityEngine;

namespace PlanetWars.Enemies.HealthBar
{
    /// <summary>
    /// Reports its enemy to the HealthBarManager every frame while the enemy is rendered, with its
    /// health and shield as fractions of their starting values.
    /// </summary>
    public class EnemyHealthBar : MonoBehaviour
    {
        public Vector3 positionOffset;
        public float width = 1f;

        public float Health { get; private set; }
        public float Shield { get; private set; }
        public Vector2 screenPosition;

        private DestructibleObject destructibleObject;
        private float maxHp;
        private float maxShield;

        private void Awake()
        {
            destructibleObject = GetComponentInParent<DestructibleObject>();
        }

        private void Update()
        {
            if (!destructibleObject || destructibleObject.IsUntouchable || !destructibleObject.IsRendered || !RefsCenter.PlayerShip)
            {
                return;
            }

            Shield shield = destructibleObject._Shield;

            // Taken on the first report, after every Start has set the enemy's hp and shield.
            if (maxHp <= 0f)
            {
                maxHp = destructibleObject.Hp;
                maxShield = shield ? shield.shieldHp : 0f;
            }

            Health = maxHp > 0f ? Mathf.Clamp01(destructibleObject.Hp / maxHp) : 0f;
            Shield = maxShield > 0f && shield ? Mathf.Clamp01(shield.shieldHp / maxShield) : 0f;
            screenPosition = RefsCenter.PlayerShip.cameraControler.GetCamera.WorldToScreenPoint(transform.position);

            HealthBarManager.reportEnemyToShowHealthBar(this);
        }
    }
}
