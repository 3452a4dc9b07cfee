/*
 * Shows the player's profile and statistics: name, avatar, level progress, fraction and game
 * totals, drawn as two parallel text columns. LoadView rebuilds everything from PlayerData and
 * DataCenter, and it runs on show, after an avatar change and after a fraction purchase.
 * ShareScreenshot captures the screen and sends it through an Android share intent, using the
 * subject and message that LoadView loads. Leaving the panel triggers an ad.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ElsaFen;
using ElsaFen.Ads;
using ElsaFen.Localization;
using ElsaFen.Serialization;
using ElsaFen.UI;
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
	public class StatisticsPanel : PrimePanel
	{
		public Text playerName;
		public Image avatar;
		public LocalizationText levelText;
		public Text expText;
		public Slider levelSlider;
		public Image fraction;
		public Text fractionName;
		public LocalizationText fractionBonus;
		public Text statsDescription;
		public Text statsValues;
		[SerializeField]
		private ChooseAvatar	chooseAvatar;
		[SerializeField]
		private List<Sprite>	avatars;
		[SerializeField]
		private AdsHelper		adsHelper;
		
		/// <summary>
		/// Loaded in LoadView and read by ShareScreenshot, so sharing uses the texts from the last
		/// view load.
		/// </summary>
		private string subject;
		private string message;

		protected override void ShowContent()
		{

			base.ShowContent();
			LoadView();
		}

		protected override void HideContent()
		{
			base.HideContent();
			// An ad is shown each time the page is left; the hide at creation (MinorPanel.Awake)
			// comes while another panel is still the current one.
			if (PanelSwitcher.currentPanel == this)
				adsHelper.ShowAd();
		}

		private void LoadView()
		{
			subject = LocalizationSystem.GetText("STATS_SHARE_SUBJECT");
			message = LocalizationSystem.GetText("STATS_SHARE_MESSAGE");
			playerName.text = PlayerData.Data.playerName;
			avatar.sprite = avatars[PlayerData.Data.avatarSpriteId];
			levelText.FillText(PlayerData.Level);
			// Progress within the current level. If level-1 needs 100 exp, the level needs 250 and
			// the player has 160, the slider shows 60/150 = 0.4.
			levelSlider.value = (PlayerData.Data.experiencePoints - DataCenter.playerLevels.Get.GetNeededExpForLevel(PlayerData.Level - 1)) /
				(float)(DataCenter.playerLevels.Get.GetNeededExpForLevel(PlayerData.Level) - DataCenter.playerLevels.Get.GetNeededExpForLevel(PlayerData.Level - 1));
			// Shows the same two numbers as text, for example "Exp 60/150".
			expText.text = "Exp " + (PlayerData.Data.experiencePoints - DataCenter.playerLevels.Get.GetNeededExpForLevel(PlayerData.Level - 1)) +
				"/" + (DataCenter.playerLevels.Get.GetNeededExpForLevel(PlayerData.Level) - DataCenter.playerLevels.Get.GetNeededExpForLevel(PlayerData.Level - 1));
			// Fraction data is indexed by avatarId, while the avatar picture uses avatarSpriteId.
			fraction.sprite = DataCenter.coreData.Get.fractions.fractions[PlayerData.Data.avatarId].avatarDialogSprite;
			fractionName.text = DataCenter.coreData.Get.fractions.fractions[PlayerData.Data.avatarId].fractionName;
			fractionBonus.Key = DataCenter.coreData.Get.fractions.fractions[PlayerData.Data.avatarId].bonusTextKey;
			int totalStars = 0;
			// Counts every true star flag across all saved missions.
			foreach (var mission in PlayerData.Data.missionsData)
			{
				foreach (var star in mission.Value.stars)
				{
					if (star)
						totalStars += 1;
				}
			}
			int totalMissions = 0;
			// Adds up the missions of every planet except the last one in the list.
			for (int i = 0; i < DataCenter.universe.Get.planets.Count - 1; i++)
			{
				totalMissions += DataCenter.universe.Get.planets[i].missionsDatabases.Count;
			}
			// The hours part uses TotalHours, so it can go past 24. For example, 90061 seconds
			// prints as 25:01:01.
			TimeSpan time = TimeSpan.FromSeconds(PlayerData.Data.playTime);
			// Label column: a heading, a blank line, then one label per line.
			statsDescription.text = new StringBuilder().Append(LocalizationSystem.GetText("STATS_STATISTICS")).AppendLine().AppendLine()
				.Append(LocalizationSystem.GetText("STATS_PLAY_TIME")).AppendLine()
				.Append(LocalizationSystem.GetText("STATS_SPACE_CREDITS")).AppendLine()
				.Append(LocalizationSystem.GetText("STATS_ERIDIUM")).AppendLine()
				.Append(LocalizationSystem.GetText("STATS_MISSIONS")).AppendLine()
				.Append(LocalizationSystem.GetText("STATS_SIDE_QUESTS")).AppendLine()
				.Append(LocalizationSystem.GetText("STATS_ENEMIES")).AppendLine()
				.Append(LocalizationSystem.GetText("STATS_BUILDINGS") + "").AppendLine()
				.Append(LocalizationSystem.GetText("STATS_DEATHS")).ToString();
			// Value column: it starts with two empty lines so each value sits beside its label in
			// statsDescription.
			statsValues.text = new StringBuilder().AppendLine().AppendLine()
				.Append(string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds)).AppendLine()
				.Append(PlayerData.Data.totalGold).AppendLine()
				.Append(PlayerData.Data.totalEridium).AppendLine()
				.Append((PlayerData.Data.missionsData.Count - 1 + PlayerData.Data.gameOver)).Append("/").Append(totalMissions).AppendLine()
				.Append(totalStars).Append("/").Append(totalMissions * 3).AppendLine()
				.Append(PlayerData.Data.enemiesDestroyed).AppendLine()
				.Append(PlayerData.Data.buildingDestroyed).AppendLine()
				.Append(PlayerData.Data.deaths)
				.ToString();
		}

		public void OnAvatarChanged()
		{
			chooseAvatar.gameObject.SetActive(false);
			LoadView();
		}

		public void ChangeFraction()
		{
			var shopItem = ShopDatabase.FindShopItemById("changefraction");
			shopItem.PrepareToBuy(BuyType.ERIDIUM);
			// Removing before adding keeps LoadView subscribed once, however many times the button
			// is pressed.
			shopItem.OnItemBought -= LoadView;
			shopItem.OnItemBought += LoadView;
		}

		public void Avatars()
		{
			chooseAvatar.gameObject.SetActive(true);
			chooseAvatar.SpawnAvatars(avatars);
		}

		public void ShareScreenshot()
		{
			AnalyticsWrapper.LogEvent("share", new Dictionary<string, object> { { "share", "share" } });
			// The file name must match the one used in the java.io.File path below.
			Application.CaptureScreenshot("statistics.png");
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
			string packageName = context.Call<string>("getPackageName");
			// The FileProvider authority is the package name followed by ".provider".
			string finalAuthority = packageName + ".provider";

			AndroidJavaObject jFile = new AndroidJavaObject("java.io.File", Application.persistentDataPath + "/statistics.png");
			AndroidJavaClass jFileProvider = new AndroidJavaClass("android.support.v4.content.FileProvider");
			AndroidJavaObject uriObject = jFileProvider.CallStatic<AndroidJavaObject>("getUriForFile", context, finalAuthority, jFile);

			// Builds an ACTION_SEND intent that carries the image URI, the message and the
			// subject, then starts it from the current activity.
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
			intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
			currentActivity.Call("startActivity", intentObject);
		}
	}
}
