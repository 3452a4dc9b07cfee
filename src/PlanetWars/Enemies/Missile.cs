/*
 * Projectile that moves itself in a straight line each physics step and expires after lifeTime. On
 * any trigger contact it asks DestroyMe to remove it, and it damages the player ship or an ally it
 * touched. The gun supplies direction, speed, damage and source through Fire. The timer is reset
 * on expiry and on impact, so a reused object starts fresh.
 */
using PlanetWars.Enemies.AI;
using UnityEngine;

namespace PlanetWars.Enemies
{
    [RequireComponent(typeof(Rigidbody), typeof(Collider), typeof(DestroyMe))]
    public class Missile : MonoBehaviour 
    {
        [SerializeField]
        private Rigidbody rigidbody;
        [SerializeField]
        private new Collider collider;
        [SerializeField]
        private DestroyMe destroyMe;

        [SerializeField]
        private float lifeTime = 2f;
        private float currentLifeTime;
        
        [SerializeField]
        private Sound3DId collisionSoundId;
        [SerializeField]
        private Sound3DId fireSoundId;

        /// <summary>
        /// Replaced by the gun's own settings object in Fire.
        /// </summary>
        private GunSettings gunSettings = new GunSettings();
        private Vector3 dir;
        
        private void Start()
        {
            ResetLifeTime();
        }

        private void ResetLifeTime()
        {
            currentLifeTime = 0;
        }
        
        private void FixedUpdate()
        {
            // Time.deltaTime equals the fixed step here; with speed 20 and a step of 0.02, the
            // missile moves 0.4 units along dir per step.
            transform.Translate(dir*gunSettings.speed*Time.deltaTime, Space.World);
            currentLifeTime += Time.deltaTime;
            if (currentLifeTime > lifeTime) //Destroy because time is already pass
            {
                if (destroyMe)
                {
                    destroyMe.OnDestroyMe();
                }
                ResetLifeTime();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Any trigger contact removes the missile, whether or not the other object can take
            // damage.
            destroyMe.OnDestroyMe();
            
            IAlly ally = null;

            // The player is found by tag plus the shared ship reference; allies are found by their
            // Ally component.
            if (other.CompareTag("Player") && RefsCenter.PlayerShip)
            {
                ally = RefsCenter.PlayerShip;
            }
            else if (other.CompareTag("Ally"))
            { 
                ally = other.GetComponent<Ally>();
            }
            
            if (ally != null)
            {
                Vector3 closesPoint = collider.ClosestPointOnBounds(transform.position);
                // Stores the shooter as the last enemy on PlayerHpManager before the damage is
                // dealt.
                PlanetWars.Player.PlayerHpManager.lastEnemy = gunSettings.source;
                ally.DealDamage(closesPoint, gunSettings.damage, transform.forward);
            }
            
            SoundSystem.Play3DSound(collisionSoundId, transform.position);
            ResetLifeTime();
        }

        
        //velocity - velocity of owner(car or tank) for reduce time because is moving
        public void Fire(Vector3 enemyVelocity, Vector3 dir, GunSettings gunSettings)
        {
            this.gunSettings = gunSettings;
            this.dir = dir;
            
            // The owner's velocity goes to the Rigidbody on top of the Translate movement, so a
            // moving shooter's shots keep its motion.
            rigidbody.velocity = enemyVelocity;
            
            SoundSystem.Play3DSound(fireSoundId, transform.position);
        }
    }
}
