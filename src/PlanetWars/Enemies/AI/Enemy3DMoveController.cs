/*
 * 3D variant of the move controller: position offsets and SetPosition keep their y, and rotations
 * can be added on any axis. Mesh tilt contributions are summed during a frame, passed through
 * VectorClamp(-1, 1), scaled by maxMeshRotationAngles, eased toward with a deltaTime slerp, then
 * cleared. With no contributions, the mesh eases back to its untilted pose.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class Enemy3DMoveController : Enemy2DMoveController
    {
        [SerializeField] private Transform mesh;
        [SerializeField] private Vector3 maxMeshRotationAngles;

        [NonSerialized]
        public bool verticalMovement = true;

        private Vector3 meshRotationSum = Vector3.zero;

        protected override void Update()
        {
            base.Update();
            UpdateMeshRotation();
        }

        public override void AddPosition(Vector3 offset)
        {
            positionSum += offset;
        }

        public override void SetPosition(Vector3 newPosition)
        {
            Vector3 position = WithPositionLerp ? Vector3.Lerp(transform.position, newPosition, Time.deltaTime * lerpSpeed) : newPosition;
            transform.position = position;
        }

        public void AddRotation(Vector3 rotation)
        {
            rotationSum += rotation;
        }

        public void AddMeshRotation(Vector3 rotation)
        {
            meshRotationSum += rotation;
        }

        private void UpdateMeshRotation()
        {
            meshRotationSum = meshRotationSum.VectorClamp(-1, 1);
            meshRotationSum.Scale(maxMeshRotationAngles);
            mesh.localRotation = Quaternion.Slerp(mesh.localRotation, Quaternion.Euler(meshRotationSum), Time.deltaTime);
            meshRotationSum = Vector3.zero;
        }
    }
}
