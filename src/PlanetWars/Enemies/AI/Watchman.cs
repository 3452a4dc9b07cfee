/*
 * Flying enemy whose cannon, hover and sidestep behaviours follow its activation state. The one
 * exception is hover, which is recomputed every frame from the sidestep's StayInPlace.
 */
namespace PlanetWars.Enemies.AI
{
    public class Watchman : AirForces
    {
        private EnemySimHoverInAir enemySimHoverInAir;
        private EnemySidestepCube enemySidestepCube;
        private Cannon cannon;
        
        protected override void Start()
        {
            base.Start();
            // Subscribed here and removed in OnDestroy, so the range event stops calling into a
            // destroyed enemy.
            activationDistance.OnRangeStateChanged += OnActionValueChangedHandler;
            enemySimHoverInAir = GetEnemyBehaviour<EnemySimHoverInAir>();
            enemySidestepCube = GetEnemyBehaviour<EnemySidestepCube>();
            cannon = GetEnemyBehaviour<Cannon>();
        }

        protected override void SetFreezeActive(bool enable)
        {
            base.SetFreezeActive(enable);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            activationDistance.OnRangeStateChanged -= OnActionValueChangedHandler;
        }
        protected override void OnActionValueChangedHandler(bool value)
        {
            base.OnActionValueChangedHandler(value);
            // While the enemy is starting, the three behaviours are left as they are.
            if (IsStarting)
            {
                return;
            }
            
            cannon.enabled = value;
            enemySimHoverInAir.enabled = value;
            enemySidestepCube.enabled = value;

        }

        protected override void Update()
        {
            base.Update();
            // Each frame this overrides the hover state set by the activation handler: hover runs
            // only while the sidestep stays in place.
            enemySimHoverInAir.enabled = enemySidestepCube.StayInPlace;
        }
    }
}
