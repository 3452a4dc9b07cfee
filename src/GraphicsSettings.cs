/*
 * Offers a localized Low, Medium and High draw-distance choice through the Dropdown on the same
 * object and stores the picked index in PlayerData.Data.graphicsQuality. Start fills the list and
 * hooks both the dropdown and the language-change event, and OnDestroy unhooks both.
 */
using System.Collections.Generic;
using ElsaFen.Localization;
using UnityEngine;
using UnityEngine.UI;

public class GraphicsSettings : MonoBehaviour
{
	private Dropdown		dropdown;

	private void Start()
	{
		dropdown = GetComponent<Dropdown>();

		// The order of these entries is the stored value: Low is 0, Medium is 1 and High is 2.
		dropdown.AddOptions(new List<string>
		{
			LocalizationSystem.GetText("DRAW_DISTANCE_LOW"),
			LocalizationSystem.GetText("DRAW_DISTANCE_MEDIUM"),
			LocalizationSystem.GetText("DRAW_DISTANCE_HIGH")
		});

		// The options must exist before the saved index is applied, and the listener is added only
		// afterwards, so this first assignment does not pass through HandleSettingsChange.
		dropdown.value = PlayerData.Data.graphicsQuality;
		dropdown.onValueChanged.AddListener(HandleSettingsChange);

		LanguageSettings.OnLanguageChanged += HandleLanguageChange;
	}

	private void OnDestroy()
	{
		dropdown.onValueChanged.RemoveListener(HandleSettingsChange);
		LanguageSettings.OnLanguageChanged -= HandleLanguageChange;
	}

	private void HandleLanguageChange()
	{
		// Rebuilds the same three keys in the new language, keeping their order so the saved index
		// still points at the same entry.
		dropdown.options.Clear();
		dropdown.AddOptions(new List<string>
		{
			LocalizationSystem.GetText("DRAW_DISTANCE_LOW"),
			LocalizationSystem.GetText("DRAW_DISTANCE_MEDIUM"),
			LocalizationSystem.GetText("DRAW_DISTANCE_HIGH")
		});

		// Selects the saved index again so the rebuilt list shows the stored setting.
		dropdown.value = PlayerData.Data.graphicsQuality;
	}

	private void HandleSettingsChange( int arg0 )
	{
		PlayerData.Data.graphicsQuality = arg0;
	}
}
