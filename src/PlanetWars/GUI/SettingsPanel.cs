/*
 * Mirrors stored audio, notification, axis and sign-in settings onto toggles when the panel opens,
 * and writes each toggle change back to PlayerData. It also handles sign-in and sign-out, opens
 * the credits scene and starts a feedback mail.
 */
using ElsaFen;
using ElsaFen.Localization;
using ElsaFen.UI;
using PlanetWars.LoadingScreen;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
	public class SettingsPanel : PrimePanel
	{
		public Button			userButton;

		[SerializeField]
		private Toggle			musicToggle;
		[SerializeField]
		private Toggle			soundToggle;
		[SerializeField]
		private Toggle			notificationsToggle;
		[SerializeField]
		private Toggle			xAxisToggle;
		[SerializeField]
		private Toggle			yAxisToggle;

		protected override void ShowContent()
		{
			base.ShowContent();
			// The label key follows the sign-in state: signed in shows the sign-out text,
			// otherwise the login text.
			userButton.GetComponentInChildren<LocalizationText>().Key = GameServicesWrapper.IsUserLoggedIn() ? "SIGNOUT_TEXT" : "LOGIN_TEXT";
			// Audio is stored as a muted flag, so a stored 0 turns the toggle on.
			musicToggle.isOn = (PlayerData.Data.musicMuted == 0) ? true : false;
			soundToggle.isOn = (PlayerData.Data.soundMuted == 0) ? true : false;
			notificationsToggle.isOn = (PlayerData.Data.shouldSendNotifications == 1) ? true : false;
			xAxisToggle.isOn = PlayerData.Data.revertXAxis;
			yAxisToggle.isOn = PlayerData.Data.revertYAxis;
		}

		//Button
		public void UserButton()
		{
			if (GameServicesWrapper.IsUserLoggedIn())
			{
				GameServicesWrapper.LogOutUser();
			}
			else
			{
				GameServicesWrapper.LogInUser();
			}

			// Reads the sign-in state again after the call rather than assuming it flipped.
			userButton.GetComponentInChildren<LocalizationText>().Key = GameServicesWrapper.IsUserLoggedIn() ? "SIGNOUT_TEXT" : "LOGIN_TEXT";
		}

		public void CreditsButton()
		{
			LoadingScreen.LoadingScreen.LoadScene("Credits", false, SceneType.SCENE_TYPE_MENU);
		}

		public void ToggleMusic( bool state )
		{
			// Inverts the toggle: on stores 0 (not muted) and off stores 1.
			PlayerData.Data.musicMuted = (!state) ? 1 : 0;
		}

		public void ToggleSound( bool state )
		{
			PlayerData.Data.soundMuted = (!state) ? 1 : 0;
		}

		public void ToggleXAxis( bool state )
		{
			PlayerData.Data.revertXAxis = state;
		}

		public void ToggleYAxis( bool state )
		{
			PlayerData.Data.revertYAxis = state;
		}

		public void ToggleNotifications( bool state )
		{
			PlayerData.Data.shouldSendNotifications = state ? 1 : 0;
			// Turning notifications off also clears the ones already scheduled.
			if (!state)
			{
				Notifications.ClearAll();
			}
		}

		public void SendOpinion()
		{
			Application.OpenURL("mailto:feedback@studio.example");
		}
	}
}
