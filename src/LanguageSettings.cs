/*
 * Lets the player pick a language from LocalizationSystem and broadcasts the switch to every other
 * settings dropdown that must relabel itself.
 */
using System;
using ElsaFen.Localization;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSettings : MonoBehaviour
{
	/// <summary>
	/// Starts with an empty delegate, so raising it with no subscribers does not throw.
	/// </summary>
	public static Action		OnLanguageChanged = delegate {};

	private Dropdown		dropdown;

	private void Start()
	{
		dropdown = GetComponent<Dropdown>();

		dropdown.AddOptions(LocalizationSystem.GetAvailableLanguages());
		dropdown.value = LocalizationSystem.Index;
		dropdown.onValueChanged.AddListener(HandleLanguageChange);
	}

	private void OnDestroy()
	{
		dropdown.onValueChanged.RemoveListener(HandleLanguageChange);
	}

	private void HandleLanguageChange( int arg0 )
	{
		// The index is set before the event is raised, so subscribers that call GetText already
		// receive the new language.
		LocalizationSystem.Index = arg0;
		OnLanguageChanged();
	}
}
