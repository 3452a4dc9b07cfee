/*
 * Plays the configured 2D one-shot sound on click, only while the button is interactable and sound
 * is unmuted.
 */
using PlanetWars.GUI;
using UnityEngine;

public class ClickSound : ButtonExtension<UnityEngine.UI.Button>
{
    [SerializeField]
    private SoundId soundId;

    private void OnEnable()
    {
        if (Button)
        {
            Button.onClick.AddListener(OnClick);
        }
    }

    private void OnDisable()
    {
        // Removing here pairs with OnEnable, so enable cycles do not stack handlers.
        if (Button)
        {
            Button.onClick.RemoveListener(OnClick);
        }
    }

    private void OnClick()
    {
        if (Button && Button.interactable && PlayerData.Data.soundMuted == 0)
        {
            SoundSystem.Play2DOneShot(soundId);
        }
    }
}
