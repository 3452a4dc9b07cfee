/*
 * Offers a localized choice between two input modes through the Dropdown on the same object and
 * writes the chosen index to PlayerData.Data.inputMode. Its setup and its rebuild on
 * LanguageSettings.OnLanguageChanged follow the same order as the graphics dropdown.
 */
using System.Collections.Generic;
using ElsaFen.Localization;
using UnityEngine;
using UnityEngine.UI;

public class InputSettings : MonoBehaviour
{
	private Dropdown		dropdown;

	private void Start()
	{
		dropdown = GetComponent<Dropdown>();

		// Entry order is the stored value: INPUT_MODE_0 is 0 and INPUT_MODE_1 is 1.
		dropdown.AddOptions(new List<string>
		{
			LocalizationSystem.GetText("INPUT_MODE_0"),
			LocalizationSystem.GetText("INPUT_MODE_1")
		});

		// Applied after the options exist and before the listener is attached, so loading the
		// saved mode does not write it back.
		dropdown.value = PlayerData.Data.inputMode;
		dropdown.onValueChanged.AddListener(HandleInputChange);

		LanguageSettings.OnLanguageChanged +=HandleLanguageChange;
	}

	private void OnDestroy()
	{
		dropdown.onValueChanged.RemoveListener(HandleInputChange);
		LanguageSettings.OnLanguageChanged -=HandleLanguageChange;
	}

	private void HandleLanguageChange()
	{
		dropdown.options.Clear();
		dropdown.AddOptions(new List<string>
		{
			LocalizationSystem.GetText("INPUT_MODE_0"),
			LocalizationSystem.GetText("INPUT_MODE_1")
		});
		// Restores the saved selection after the option list is cleared and refilled.
		dropdown.value = PlayerData.Data.inputMode;
	}

	private void HandleInputChange( int arg0 )
	{
		PlayerData.Data.inputMode = arg0;
	}
}
