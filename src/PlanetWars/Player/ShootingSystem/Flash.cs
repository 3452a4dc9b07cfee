using UnityEngine;

namespace PlanetWars.Player.ShootingSystem
{
    /// <summary>
    /// Muzzle flash. With on set it is a single flash that goes away lifeAfterOff seconds after it
    /// is shown; with glow set it stays lit until its gun switches it off. With lookAt set it faces
    /// the camera.
    /// </summary>
    public class Flash : MonoBehaviour
    {
        public bool on;
        public float lifeAfterOff;
        public bool lookAt;
        public bool glow;

        private float timeShown;

        private void OnEnable()
        {
            timeShown = 0f;
        }

        private void Update()
        {
            if (!on || glow)
            {
                return;
            }

            timeShown += Time.deltaTime;
            // Destroyed rather than deactivated: the pool drops destroyed copies, and flashes
            // that were instantiated for one shot must not pile up.
            if (timeShown >= lifeAfterOff)
            {
                Destroy(gameObject);
            }
        }

        private void LateUpdate()
        {
            if (lookAt && Camera.main)
            {
                transform.LookAt(Camera.main.transform);
            }
        }
    }
}
