/*
 * Tutorial dialog bubble for the menu: shows or hides its panel, sets the text by localization
 * key, swaps the portrait sprite and moves the bubble.
 */
using EvroLio.UI.Windows.Effects;
using ElsaFen.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.MenuTutorial
{
    public class MenuDialogPanel : MonoBehaviour
    {
        [SerializeField] LocalizationText dialogText;
        [SerializeField] Image dialogImage;
        [SerializeField] RectTransform dialogPanel;

        public void ShowDialog()
        {
            dialogPanel.gameObject.SetActive(true);
        }

        public void HideDialog()
        {
            dialogPanel.gameObject.SetActive(false);
        }

        public void SetText(string text)
        {
            dialogText.Key = text;
        }

        public void SetAssistant(Sprite assistant)
        {
            dialogImage.sprite = assistant;
        }

        /// <summary>
        /// Sets the anchored position, which is measured from the panel's anchors rather than the
        /// screen origin, so the same vector can land in different places under different anchor
        /// setups.
        /// </summary>
        public void SetDialogPosition(Vector2 dialogPosition)
        {
            dialogPanel.anchoredPosition = dialogPosition;
        }
    }
}
