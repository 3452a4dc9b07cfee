/*
 * Draws one world-space health and shield bar over whichever enemy is nearest the aim point.
 * Enemies offer themselves through the static reportEnemyToShowHealthBar action. The handler keeps
 * the candidate closest to the crosshair on screen, among those within maxDistance of the player
 * in world space. Each LateUpdate places, scales and colours the bars for that enemy and turns
 * them toward the player camera, then clears the choice so the next round of reports picks again.
 */
using PlanetWars.Player;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.Enemies.HealthBar
{
    public class HealthBarManager : MonoBehaviour
    {
        [SerializeField]
        private Renderer background;
        [SerializeField]
        private Transform healthPivot;
        [SerializeField]
        private Renderer healthRenderer;
        [SerializeField]
        private Transform shieldPivot;
        [SerializeField]
        private Gradient colors;
        [SerializeField]
        private float maxDistance;

        /// <summary>
        /// Starts as an empty lambda, so reports are safe even with no manager listening.
        /// </summary>
        public static System.Action<EnemyHealthBar> reportEnemyToShowHealthBar = (a) => { };

        private EnemyHealthBar enemyHealthBarToShow;

        private Camera cameraTransform;
        /// <summary>
        /// The screen distance of the best candidate so far. Starting at infinity means the first
        /// valid report always wins.
        /// </summary>
        private float distanceToClosest = Mathf.Infinity;

        private void Start()
        {
            reportEnemyToShowHealthBar += ReportEnemyHandler;
            PlayerHpManager.OnPlayerSpawned += HandlePlayerSpawn;
            // Called once here as well, so the camera is found when the player ship already exists
            // before the spawn event fires.
            HandlePlayerSpawn();
        }

        private void OnDestroy()
        {
            reportEnemyToShowHealthBar -= ReportEnemyHandler;
            PlayerHpManager.OnPlayerSpawned -= HandlePlayerSpawn;
        }

        private void HandlePlayerSpawn()
        {
            if(RefsCenter.PlayerShip)
            {
                cameraTransform = RefsCenter.PlayerShip.cameraControler.GetCamera;
            }
        }

        private void LateUpdate()
        {
            // Runs before the check, so the bars are shown or hidden from the choice made since
            // the last reset.
            SetVisability();
            if (enemyHealthBarToShow && cameraTransform)
            {
                SetBarsTransform();

                SerBarsValues();
                background.enabled = true;
                // Clears the choice after drawing. Reports arriving before the next LateUpdate
                // then compete from scratch.
                Reset();

                transform.LookAt(cameraTransform.transform);
            }
            else
            {
                background.enabled = false;
            }
        }

        private void SetVisability()
        {
            healthPivot.gameObject.SetActive(enemyHealthBarToShow);
            // The shield bar only appears while the chosen enemy has a shield above zero.
            shieldPivot.gameObject.SetActive(enemyHealthBarToShow && enemyHealthBarToShow.Shield > 0);
        }

        private void SerBarsValues()
        {
            // Health and Shield are used directly as bar widths and as the gradient position, so
            // they are expected to be 0..1. At a health of 0.5, the bar is half width and takes
            // the gradient's middle colour.
            healthPivot.localScale = new Vector3(enemyHealthBarToShow.Health, 1, 1);
            shieldPivot.localScale = new Vector3(enemyHealthBarToShow.Shield, 1, 1);
            healthRenderer.material.SetColor("_Color", colors.Evaluate(enemyHealthBarToShow.Health));
        }

        private void SetBarsTransform()
        {
            transform.position = enemyHealthBarToShow.transform.position + enemyHealthBarToShow.positionOffset;
            transform.localScale = new Vector3(enemyHealthBarToShow.width, transform.localScale.y, transform.localScale.z);
        }

        private void Reset()
        {
            distanceToClosest = Mathf.Infinity;
            enemyHealthBarToShow = null;
        }

        private void ReportEnemyHandler(EnemyHealthBar enemy)
        {
            if(!RefsCenter.PlayerShip || !Singleton<GUIView>.Instance)
            {
                return;
            }

            // Compares screen positions. For two enemies 40 and 120 pixels from the aim point,
            // both inside maxDistance, the one at 40 is chosen.
            float currentDistance = Vector2.Distance(Singleton<GUIView>.Instance.AimPoint.rectTransform.position, enemy.screenPosition);
            float distFromPlayerToEnemy = Vector3.Distance(RefsCenter.PlayerShip.transform.position, enemy.transform.position);
            if (currentDistance < distanceToClosest && distFromPlayerToEnemy < maxDistance)
            {
                distanceToClosest = currentDistance;
                enemyHealthBarToShow = enemy;
            }
        }
    }
}
