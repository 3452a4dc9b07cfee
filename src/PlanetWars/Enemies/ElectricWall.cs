/*
 * Builds electric barriers between consecutive towers and removes each segment when one of its
 * towers is destroyed. Start pairs towers in list order, so n towers give n - 1 segments, e.g.
 * towers A, B, C give A–B and B–C. Each ElectricWallElement works out the midpoint, facing and
 * length between its two towers, then spawns a Blocker-tagged box collider and one particle effect
 * per configured height under the wall. Tower destruction arrives through each tower's DestroyMe
 * event, and Shutdown removes every segment at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Enemies
{
    public class ElectricWall : MonoBehaviour
    {
        /// <summary>
        /// One segment between two towers; it owns its collider object and particle instances and
        /// destroys them in Destroy.
        /// </summary>
        public class ElectricWallElement
        {
            public DestructibleObject tower1;
            public DestructibleObject tower2;

            private Vector3 position;
            private Vector3 scale;
            private Quaternion rotation;

            private GameObject collider;

            private List<GameObject> particles;

            public ElectricWallElement(DestructibleObject tower1, DestructibleObject tower2)
            {
                this.tower1 = tower1;
                this.tower2 = tower2;
                particles = new List<GameObject>();
            }

            public void CreateElement(ElectricWall electricWall)
            {
                // Calc must run first, because SetTransfrom reads the position, rotation and scale
                // it stores.
                Calc(electricWall);
                collider = CreateCollider();
                SetTransfrom(collider, electricWall);
                // The box is moved up by half the wall height in the wall's local space and then
                // stretched to the full height, so for a height of 10 it is raised 5 and spans 10.
                collider.transform.localPosition += GetHeightOffset(electricWall.electricWallData.wallHeight / 2f);
                var size = collider.transform.localScale;
                collider.transform.localScale = new Vector3(size.x, electricWall.electricWallData.wallHeight, size.z);
                CreateParticles(electricWall);
            }

            private void CreateParticles(ElectricWall electricWall)
            {
                foreach (var x in electricWall.electricWallData.particlesHeights)
                {
                    var particle = UnityEngine.Object.Instantiate(electricWall.electricWallData.particle, Vector3.zero, Quaternion.identity);
                    particles.Add(particle);
                    SetTransfrom(particle, electricWall);
                    particle.transform.localPosition += GetHeightOffset(x);
                }
            }

            private GameObject CreateCollider()
            {
                var go = new GameObject();
                go.layer = 10;
                var collider = go.AddComponent<BoxCollider>();
                // Widens the box by 15 units on x; the segment's length comes from the z scale set
                // by GetSize.
                collider.size += new Vector3(15f, 0, 0);
                go.AddComponent<Blocker>();
                go.tag = "Blocker";
                return go;
            }

            private void SetTransfrom(GameObject go, ElectricWall electricWall)
            {
                go.transform.SetParent(electricWall.transform);
                go.transform.position = position;
                go.transform.rotation = rotation;
                go.transform.localScale = scale;
            }

            private void Calc(ElectricWall electricWalls)
            {
                position = GetPosition();
                rotation = GetRotation(position);
                scale = GetSize(electricWalls);
            }

            private Vector3 GetPosition()
            {
                // tower1 minus half the gap is the midpoint, e.g. towers at z 10 and z 0 give z 5.
                Vector3 distVect = tower1.transform.position - tower2.transform.position;
                Vector3 posOffset = distVect / 2;
                return tower1.transform.position - posOffset;
            }

            private Vector3 GetSize(ElectricWall electricWall)
            {
                var size = Vector3.one;
                size.z = Vector3.Distance(tower1.transform.position, tower2.transform.position);
                return size;
            }

            private Vector3 GetYSize(ElectricWallElement pair)
            {
                var size = Vector3.one;
                size.z = Vector3.Distance(pair.tower1.transform.position, pair.tower2.transform.position);
                return size;
            }

            private Quaternion GetRotation(Vector3 wallPos)
            {
                // Looking from the midpoint toward tower1 lines local z up with the segment, which
                // is the axis GetSize stretches to the tower distance.
                Vector3 dir = (tower1.transform.position - wallPos);
                return Quaternion.LookRotation(dir);
            }

            private Vector3 GetHeightOffset(float value)
            {
                return new Vector3(0f, value, 8f);
            }

            public void Destroy()
            {
                UnityEngine.Object.Destroy(collider);
                particles.ForEach(x => UnityEngine.Object.Destroy(x));
            }
        }

        public ElectricWallData electricWallData;

        public List<DestructibleObject> towers = new List<DestructibleObject>();

        private List<ElectricWallElement> elements = new List<ElectricWallElement>();

        private bool destroyed;

        protected void Start()
        {
            destroyed = false;

            for (int i = 0; i < towers.Count - 1; i++)
            {
                var pair = new ElectricWallElement(towers[i], towers[i + 1]);
                pair.CreateElement(this);
                elements.Add(pair);
            }

            foreach (var tower in towers)
            {
                // Every tower feeds the same handler, which then finds the affected segments
                // itself.
                tower._DestroyMe.OnEnemyBaseDestroy += OnEnemyBaseDestroy;
            }
        }

        void OnDestroy()
        {
            foreach (var tower in towers)
            {
                // Unity's implicit bool skips towers destroyed before this wall.
                if (tower)
                    tower._DestroyMe.OnEnemyBaseDestroy -= OnEnemyBaseDestroy;
            }
        }

        private void OnEnemyBaseDestroy(DestructibleObject enemyBase)
        {
            // The achievement is incremented once per wall, on the first tower destroyed.
            if (!destroyed)
            {
                GameServicesWrapper.IncrementAchievement(22, 1);
                destroyed = true;
            }

            foreach (var wall in elements)
            {
                // Only segments touching the destroyed tower are removed, so losing B in A, B, C
                // removes both segments.
                if (wall.tower1 == enemyBase || wall.tower2 == enemyBase)
                {
                    wall.Destroy();
                }
            }
        }

        public void Shutdown()
        {
            foreach (var wall in elements)
            {
                wall.Destroy();
            }
        }
    }
}
