/*
 * Fills the popup with the title, date, description and image of the first update entry, or closes
 * it at once when the database is missing or has no entries.
 */
using ElsaFen.Localization;
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen.Popups
{
    /// <summary>
    /// Shows the news of the first entry of the update database.
    /// </summary>
    public class UpdatePopup : PopupBase
    {
        [SerializeField] private LocalizationText title;
        [SerializeField] private Text date;
        [SerializeField] private LocalizationText description;
        [SerializeField] private Image image;

        public void Setup()
        {
            UpdateDatabase database = DataCenter.updateDatabase.Get;
            if (database == null || database.UpdateEntries == null || database.UpdateEntries.Count == 0)
            {
                ClosePopup();
                return;
            }

            // Only index 0 is shown; the keys go through LocalizationText, so the texts follow
            // language changes.
            UpdateEntry entry = database.UpdateEntries[0];
            title.Key = entry.titleKey;
            date.text = entry.date;
            description.Key = entry.descriptionKey;
            image.sprite = entry.image;
        }
    }
}
