/*
 * Serializable save-data records for one player. One root object holds profile fields, currencies,
 * energy, settings, timestamps, owned item ids, boosts, weapons, banner choice, and progress for
 * missions, dialogs, side objectives and arenas. Progress flags such as tutorialCompleted are
 * ints, and TitleScreen treats 1 as completed. Boost, DialogData and ArenaData are the element
 * types of its lists, and each is filled through its constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaFen.Serialization
{
	[Serializable]
	public class PlayerSerializationData {
		public string playerName = string.Empty;
		public int inputMode;
		public int experiencePoints;
		public int gold;
		public int level;
		public int eridium;
		public int avatarSpriteId;
		public int avatarId;
		public float energy;
		public float respawns;
		public int aditionalEnergyCapacity;
		public DateTime lastLoginTime;
		/// <summary>
		/// A set, so adding an id that is already present has no effect.
		/// </summary>
		public HashSet<string> ownedItems = new HashSet<string>();
		/// <summary>
		/// Stored as strings that start empty, unlike the DateTime fields lastLoginTime and
		/// lastRespawnAdWatchTime.
		/// </summary>
		public string lastEnergyAddTime = string.Empty;
		public string nextDailyRewardTime = string.Empty;
        public int lastEnergyNotificationId;
        public int lastDailyNotificationId;
        public int lastReturnNotificationId;
        public int lastDailyRewardId;
		/// <summary>
		/// TitleScreen sends the player to MainMenu when this is 1, and to Intro for any other
		/// value.
		/// </summary>
		public int tutorialCompleted;
		public int menuTutorialCompleted;
		public int workshopOpened;
		public int buyPopupOpened;
		public int menuOpened;
		public int weaponsOpened;
		public int secondaryTabsClicked;
		public int playmodeOpened;
		public int missionsOpened;
		public int soundMuted;
		public int musicMuted;
        public int shouldSendNotifications;
		public int firstShipBought;
		public int lastPlanetId;
		public int graphicsQuality;
		public int shouldOpenAvatarPanel;
		public int shouldOpenNamePanel;
        public float horizontalSensitivity;
		public float verticalSensitivity;
		public int totalGold;
		public int totalEridium;
        public int deaths;
		public float playTime;
		public int gameOver;
        public bool revertXAxis;
        public bool revertYAxis;
		public DateTime lastRespawnAdWatchTime;
        public List<Boost> boosts = new List<Boost>();
		/// <summary>
		/// primaryWeapons and secondaryWeapons have no initializer, so they stay null until
		/// assigned, unlike the other collections here.
		/// </summary>
		public List<WeaponType> primaryWeapons;
		public List<WeaponType> secondaryWeapons;
		public int bannerShape;
		public int bannerPattern;
		public int bannerColor;
        /// <summary>
        /// A new save starts with one mission entry under the key "0_0", holding score 0 and three
        /// false stars.
        /// </summary>
        public Dictionary<string, MissionSerializationData> missionsData = new Dictionary<string, MissionSerializationData>() { { "0_0", new MissionSerializationData() } };
		/// <summary>
		/// Four slots, each default(DateTime) until written.
		/// </summary>
		public DateTime[] lastAdWatchTimes = new DateTime[4];
        public List<DialogData> dialogData = new List<DialogData>();
        public List<PlanetWars.ObjectiveSystem.SideObjectives.SideObjective> sideObjective = new List<PlanetWars.ObjectiveSystem.SideObjectives.SideObjective>();
		public int buildingDestroyed;
		public int enemiesDestroyed;
		public int lastArenaId;
        public int arenaInitialized;
        public int arenaTutorialShowed;
		public List<ArenaData> arenas = new List<ArenaData>();
    }


    [Serializable]
    public class Boost
    {
        public string shopItem;
        public string expiresAt;

        public Boost(string shopItem, string expiresAt)
        {
            this.shopItem = shopItem;
            this.expiresAt = expiresAt;
        }
    }

    [Serializable]
    public class DialogData
    {
        public string id;
        public DialogDataProperty dialogDataProperty;

        public DialogData(string id, DialogDataProperty dialogDataProperty)
        {
            this.id = id;
            this.dialogDataProperty = dialogDataProperty;
        }
    }

    [Serializable]
    public class DialogDataProperty
    {
        /// <summary>
        /// New dialog entries are shown by default.
        /// </summary>
        public bool shouldShow = true;
    }

    [Serializable]
    public class ArenaData
    {
        public int highScore;
        public int highWave;

        public ArenaData(int highScore, int highWave)
        {
            this.highScore = highScore;
            this.highWave = highWave;
        }
    }

}
