/*
 * Adds a random hover wobble to an enemy. Two independent AnimData tracks run side by side: one
 * for vertical position and one for mesh roll around Z. Each track sweeps progress through 0..1,
 * forwards or backwards, at speed per second. The moveAnimation curve at that progress, times a
 * random power, is passed every frame to the enemy's Enemy3DMoveController. When a track leaves
 * 0..1, it picks a new direction and power and restarts from the matching end.
 */
using UnityEngine;

namespace PlanetWars.Enemies.AI {
    public class EnemySimHoverInAir : EnemyBehaviour {
        [SerializeField]
        protected AnimationCurve moveAnimation;
        [SerializeField]
        private Vector2 movePowerRange;
        [SerializeField]
        private Vector2 rotationPowerRange;
        [SerializeField, Range(0, 2)]
        private float speed = 1;

        private Enemy3DMoveController enemyMoveController;

        public class AnimData {
            public float progress;
            public float direction;
            public float power;

            public AnimData() {
                Reset();
            }

            public void Reset() {
                // A progress of -1 is out of range, so the first CalcProgress call picks a
                // direction and power immediately.
                progress = -1;
                direction = 0;
                power = 0;
            }
        }

        private AnimData position = new AnimData();
        private AnimData rotation = new AnimData();

        private void Start() {
            enemyMoveController = intelligentEnemy.GetEnemyBehaviour<Enemy3DMoveController>();
        }

        private void OnEnable() {
            position.Reset();
            rotation.Reset();
        }

        protected void Update() {
            CalcProgress(position, movePowerRange);
            CalcProgress(rotation, rotationPowerRange);

            // These are per-frame offsets; they are not scaled by deltaTime here.
            enemyMoveController.AddPosition(GetPositionTranslation());
            enemyMoveController.AddMeshRotation(GetMeshRotationTranslation());
        }

        public Vector3 GetPositionTranslation() {
            return new Vector3(0, moveAnimation.Evaluate(position.progress) * position.power * speed, 0);
        }

        public Vector3 GetMeshRotationTranslation() {
            return new Vector3(0, 0, moveAnimation.Evaluate(rotation.progress) * rotation.power * speed);
        }

        public void CalcProgress(AnimData data, Vector2 powerRange) {
            // At speed 1 a sweep takes one second, and speed 2 halves that. speed also scales the
            // output amplitude.
            data.progress = data.progress + data.direction * Time.deltaTime * speed;

            if(data.progress < 0 || data.progress > 1) {
                ChangeDirection(data, powerRange);
            }
        }

        private void ChangeDirection(AnimData data, Vector2 powerRange) {
            // This is a coin flip. Direction 1 starts at 0 and counts up; direction -1 starts at 1
            // and counts down.
            data.direction = Random.Range(0f, 1f) > 0.5f ? 1 : -1;
            data.progress = data.direction == -1 ? 1 : 0;
            data.power = Random.Range(powerRange.x, powerRange.y);
        }
    }
}
