/*
 * Tutorial dialog box: Init activates every direct child, SetAssistant swaps the portrait sprite,
 * and SetText plays the avatar sound and assigns a localization key that decides the shown string.
 */
using UnityEngine;
using ElsaFen.Localization;
using UnityEngine.UI;
using PlanetWars.Tutorial;

public class DialogPanel : MonoBehaviour 
{
    public LocalizationText dialogText;
    public Image dialogImage;

    public void Init()
    {
        foreach (Transform item in transform)
        {
            item.gameObject.SetActive(true);
        }
    }

    public void SetAssistant(Sprite assistant)
    {
        dialogImage.sprite = assistant;
    }

    public void SetText(string text)
    {
        SoundSystem.Play2DOneShot(SoundId.AvatarShow);
        dialogText.Key = text;
    }
}
