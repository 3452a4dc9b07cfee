/*
 * Keeps the pause screen's health and shield bars up to date. In ordinary scenes, the bars start
 * from the player's current percentages and then follow the player HP and shield events. In the
 * scene named playground, the health bar shows the synchronization value instead and the shield
 * bar stays empty. OnDisable reads the scene name again to remove the matching handlers, which
 * relies on the scene being unchanged between enable and disable.
 */
using PlanetWars.Player;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
    public class PauseBar : MonoBehaviour
    {
        PlayerHpManager hpManager;
        [SerializeField]
        private Image shieldBar;
        [SerializeField]
        private Image hpBar;

        private void OnEnable()
        {
            string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

            if(sceneName != "playground")
            {
                // Without a player ship, the bars keep their previous fill until the first event
                // arrives.
                if(RefsCenter.PlayerShip != null)
                {
                    PlayerHpManager manager = RefsCenter.PlayerShip.GetPlayerBehaviour<PlayerHpManager>();
                    HandlePlayerHpChange(manager.GetHpPercent);
                    HandlePlayerShieldChange(manager.GetShieldPercent);
                }
                PlayerHpManager.OnPlayerHpChanged += HandlePlayerHpChange;
                PlayerHpManager.OnPlayerShieldChanged += HandlePlayerShieldChange;
            }
            else if (sceneName == "playground")
            {
                PlaygroundScoreManager.OnSynchronizationChange += HandlePlayerSynchronizationChange;
                hpBar.fillAmount = 1;
                shieldBar.fillAmount = 0;
            }
        }

        private void OnDisable()
        {
            string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

            if (sceneName != "playground")
            {
                PlayerHpManager.OnPlayerHpChanged -= HandlePlayerHpChange;
                PlayerHpManager.OnPlayerShieldChanged -= HandlePlayerShieldChange;
            }
            else if (sceneName == "playground")
            {
                PlaygroundScoreManager.OnSynchronizationChange -= HandlePlayerSynchronizationChange;
            }
        }

        private void HandlePlayerHpChange(float value)
        {
            // HP arrives as a percentage: 75 becomes a fill of 0.75.
            hpBar.fillAmount = value/100;
        }

        private void HandlePlayerShieldChange(float value)
        {
            shieldBar.fillAmount = value / 100;
        }

        private void HandlePlayerSynchronizationChange(float value)
        {
            // The synchronization value is used as a fill without scaling, so it is expected to be
            // 0..1.
            hpBar.fillAmount = value;
        }
    }
}
