/*
 * Adds pitch to the look-at, since Is3D keeps the height difference. It also rolls the mesh into
 * each turn by the yaw that the base step just applied.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class Enemy3DLookAt : Enemy2DLookAt
    {
        [NonSerialized]
        protected Enemy3DMoveController enemyMoveController;

        protected override bool Is3D {
            get {
                return true;
            }
        }

        protected override void Start()
        {
            base.Start();
            enemyAvoidObstaclesSystem = intelligentEnemy.GetEnemyBehaviour<Enemy2DAvoidObstaclesSystem>();
            enemyMoveController = intelligentEnemy.GetEnemyBehaviour<Enemy3DMoveController>();
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            enemyMoveController.AddMeshRotation(GetModelRotation());
        }

        private Vector3 GetModelRotation()
        {
            return new Vector3(0, 0, -AngleToDir(rotationDifference.eulerAngles.y));
        }

        private float AngleToDir(float value)
        {
            float directionValue = 0;
            
            if(value != 0)
            {       
                // Maps the 0..360 euler angle to a signed angle: 350 becomes -10 and 20 stays 20,
                // so left and right turns roll in opposite directions.
                directionValue = value > 180 ? 360 - value : value;
                directionValue *= value > 180 ? -1 : 1;
            }

            return directionValue;
        }
    }
}
