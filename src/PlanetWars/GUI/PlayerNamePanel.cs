/*
 * Lets the player type a name, enables the apply button only when the name length is within
 * bounds, and saves the name. With independet set, the panel shows itself on Awake and saving does
 * not navigate; otherwise it behaves as a normal panel and saving moves to the next screen. The
 * input field is filled from PlayerData one frame after the panel is shown.
 */
using System.Collections;
using ElsaFen;
using ElsaFen.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
	public class PlayerNamePanel : PrimePanel
	{
		#region FIELDS

		[SerializeField]
		private bool		independet = false;

		[SerializeField]
		private InputField	playerNameInputField;
		[SerializeField]
		private ProButton	applyButton;

		[SerializeField]
		private float		minNameChars;
		[SerializeField]
		private float		maxNameChars;

		#endregion // FIELDS


		#region UNITY CALLBACK METHODS

		protected override void Awake()
		{
			if (!independet)
			{
				base.Awake();
			}
			else
			{
				Set(true);
			}
		}

		private void Start()
		{
			playerNameInputField.onValueChanged.AddListener(HandleChangeInInputFiled);
		}

		private void OnDestroy()
		{
			playerNameInputField.onValueChanged.RemoveListener(HandleChangeInInputFiled);
		}

		#endregion // UNITY CALLBACK METHODS

		#region PRIVATE METHODS

		protected override void ShowContent()
		{
			base.ShowContent();

			StartCoroutine(SetupInputField());
		}

		private IEnumerator SetupInputField()
		{
			// Waits until the end of the frame before writing the field, then runs the length
			// check directly for the loaded name.
			yield return new WaitForEndOfFrame();

			playerNameInputField.text = PlayerData.Data.playerName;

			HandleChangeInInputFiled(PlayerData.Data.playerName);
		}

		protected override void HideContent()
		{
			base.HideContent();
		}

		public void ApplyPlayerName()
		{
			PlayerData.Data.playerName = playerNameInputField.text;
			// Clears the flag that asks for this panel to be opened.
			PlayerData.Data.shouldOpenNamePanel = 0;

			if (!independet)
			{
				// Goes back when panel history exists; otherwise it opens the fraction panel if
				// the avatar-panel flag is 1, and the main panel in every other case.
				if (PanelSwitcher.panelsHistory.Count > 0)
				{
					PanelSwitcher.Back();
				}
				else if (PlayerData.Data.shouldOpenAvatarPanel == 1)
				{
					PanelSwitcher.ShowPanel(PanelType.FractionPanel, true);
				}
				else
				{
					PanelSwitcher.ShowPanel(PanelType.MainPanel, true);
				}
			}
		}

		private void HandleChangeInInputFiled( string playerName )
		{
			applyButton.ChangeInteractable(playerName.Length > minNameChars && playerName.Length < maxNameChars);
		}

		#endregion // PRIVATE METHODS
	}
}
