/*
 * Shows or hides the pause panel in response to the Game_UI pause event, which it listens to only
 * while enabled. It also provides button handlers for resuming and for returning to the main menu.
 */
using ElsaFen.Audio;
using PlanetWars.LoadingScreen;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PausePanel : MonoBehaviour
{
    private enum PausePanelState
    {
        PAUSE_PANEL_STATE_VISIBLE = 0,
        PAUSE_PANEL_STATE_INVISIBLE,
        PAUSE_PANEL_STATE_SLIDING
    }

    public GameObject pausePanel;

    void OnEnable()
    {
        Game_UI.OnGame_UI_Pause += HandleOnGame_UI_Pause;
    }

    void OnDisable()
    {
        Game_UI.OnGame_UI_Pause -= HandleOnGame_UI_Pause;
    }

    void HandleOnGame_UI_Pause(bool state)
    {
        if (state)
        {
            ShowPausePanel();
        }
        else
        {
            HidePausePanel();
        }
    }

    private void ShowPausePanel()
    {
        pausePanel.SetActive(true);
    }

    private void HidePausePanel()
    {
        pausePanel.SetActive(false);
    }

    public void GoToMenu()
    {
        LoadingScreen.LoadScene("MainMenu", false, SceneType.SCENE_TYPE_MENU);
    }

    public void GoToShop()
    {
    }

    public void GoBack()
    {
        pausePanel.SetActive(false);
        // Broadcasting false also reaches HandleOnGame_UI_Pause here, which hides the panel again
        // and does no harm. The level is then unpaused.
        Game_UI.OnGame_UI_Pause(false);
        Singleton<LevelManager>.Instance.UnPause();
    }
}
