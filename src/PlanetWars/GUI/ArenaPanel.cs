/*
 * Shows the arena selection screen. The player can browse arenas with wraparound and see each
 * arena's cost, wave rewards and personal best results, along with a leaderboard of up to 25 rows
 * from Google Play Games. Rows come either from an in-memory cache indexed by arena and
 * leaderboard mode, or from an online request that loads the scores, then the matching user
 * profiles, and then fills the cache. A ten-second coroutine shows a timeout warning unless a
 * cache load stops it first. Answers that arrive late only redraw the rows if the same arena and
 * mode are still selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using ElsaFen.Localization;
using ElsaFen.UI;
using PlanetWars.Data;
using PlanetWars.LoadingScreen;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
	public class ArenaPanel : PrimePanel
	{
		[SerializeField]
		private GameObject loadingCircle;
		[SerializeField]
		private GameObject timeoutWarning;
		[SerializeField]
		private LocalizationText arenaTitle;
		[SerializeField]
		private Image arenaScreen;
		[SerializeField]
		private Text arenaCost;
		[SerializeField]
		private LocalizationText arenaDesc;
		[SerializeField]
		private LoadingButton playButton;
		[SerializeField]
		private Transform leaderboardScrollView;
		[SerializeField]
		private Text arenaHighScore;
		[SerializeField]
		private Text arenaHighWave;
		[SerializeField]
		private RewardPanel wave5RewardPanel;
		[SerializeField]
		private RewardPanel wave10RewardPanel;
		[SerializeField]
		private RewardPanel wave15RewardPanel;
		[SerializeField]
		private GameObject arenaTutorial;

		private GameObject currentUserPrefab;
		[SerializeField]
		private GameObject userPrefab;
		/// <summary>
		/// Index into the arena database; it is kept between showings, so the panel reopens on the
		/// last arena viewed.
		/// </summary>
		private int currentArenaId;
		private Arena currentArena;
		private List<GameObject> usersPrefabs = new List<GameObject>();
	    /// <summary>
	    /// Holds a LeaderboardStart value as an int; in the Play Games API TopScores is 1 and
	    /// PlayerCentered is 2, which map to cache slots 0 and 1 after the minus one used in the
	    /// lookups.
	    /// </summary>
	    private int currentLeaderboardMode = (int)LeaderboardStart.TopScores;
        /// <summary>
        /// Cache of leaderboard rows, read as userScores[arena].arenaScoreEntries[mode - 1]; an
        /// empty entry list means that slot has not been loaded.
        /// </summary>
        private List<ArenaScores> userScores = new List<ArenaScores>();

		protected override void Awake()
		{
			base.Awake();
		    
            // Three arena slots with two mode slots each are created up front, so the cache only
            // covers arena ids 0 to 2.
            userScores.Add(new ArenaScores());
            userScores.Add(new ArenaScores());
            userScores.Add(new ArenaScores());

            userScores[0].arenaScoreEntries.Add(new ArenaScoreEntries());
            userScores[0].arenaScoreEntries.Add(new ArenaScoreEntries());

            userScores[1].arenaScoreEntries.Add(new ArenaScoreEntries());
            userScores[1].arenaScoreEntries.Add(new ArenaScoreEntries());

            userScores[2].arenaScoreEntries.Add(new ArenaScoreEntries());
            userScores[2].arenaScoreEntries.Add(new ArenaScoreEntries());

		    // All 25 rows are created once and then only switched on or off; their count also sets
		    // how many scores are requested online.
		    const int MAX_USERS_COUNT = 25;
            for (int i = 0; i < MAX_USERS_COUNT; i++)
			{
				currentUserPrefab = Instantiate(userPrefab);
				currentUserPrefab.transform.SetParent(leaderboardScrollView, false);
				usersPrefabs.Add(currentUserPrefab);
			}
		}

		protected override void ShowContent()
		{
			// The tutorial overlay appears the first time the panel opens; the flag is set right
			// away, so it stays hidden later even if the player dismisses it at once.
			if (PlayerData.Data.arenaTutorialShowed == 0)
			{
				arenaTutorial.SetActive(true);
				PlayerData.Data.arenaTutorialShowed = 1;			
			}

			SelectArena(currentArenaId);
			base.ShowContent();
		}

		protected override void HideContent()
		{
			arenaTutorial.SetActive(false);
			base.HideContent();
		}

		public void HideArenaTutorial()
		{
			arenaTutorial.SetActive(false);
		}

		public void Play()
		{
			HideArenaTutorial();
			PlayerData.Data.lastArenaId = currentArenaId;
			LoadingScreen.LoadingScreen.LoadScene(currentArena.arenaScene,
				true,
				SceneType.SCENE_TYPE_MENU);
		}

		private void SelectArena(int id)
		{
			currentArenaId = id;
			// Out-of-range ids wrap around: -1 becomes the last arena and Count becomes 0, which
			// is how NextArena and PreviousArena cycle.
			if (currentArenaId < 0)
			{
				currentArenaId = DataCenter.arenasDatabase.Get.arenas.Count - 1;
			}

			if (currentArenaId > DataCenter.arenasDatabase.Get.arenas.Count - 1)
			{
				currentArenaId = 0;
			}
			currentArena = DataCenter.arenasDatabase.Get.arenas[currentArenaId];
			FillArenaDescription();
		}

		public void NextArena()
		{
			HideArenaTutorial();
			SelectArena(currentArenaId + 1);
		}

		public void PreviousArena()
		{
			HideArenaTutorial();
			SelectArena(currentArenaId - 1);
		}

		public void SwitchLeaderboardMode(int mode)
		{
			HideArenaTutorial();
            currentLeaderboardMode = mode;
			LoadScores();
		}

		private void FillArenaDescription()
		{
			arenaTitle.Key = currentArena.arenaName;
			arenaScreen.sprite = currentArena.arenaTexture;
			// Play is enabled when gold is at least the cost, including an exact match; this is
			// only checked when an arena is shown.
			playButton.Button.interactable = PlayerData.Data.gold >= currentArena.arenaCost;
			arenaCost.text = LocalizationSystem.GetText("PLAY_TEXT") + " (" + currentArena.arenaCost + ")";
			arenaDesc.Key = currentArena.arenaDescription;
			wave5RewardPanel.SetRewards(currentArena.wave5Rewards);
			wave10RewardPanel.SetRewards(currentArena.wave10Rewards);
			wave15RewardPanel.SetRewards(currentArena.wave15Rewards);
			// The best score and wave are kept once the player has ended an arena.
			bool played = PlayerData.Data.arenaInitialized == 1;
			// Saved arena results use the same arena index as the database list.
			arenaHighScore.text = played ? PlayerData.Data.arenas[currentArenaId].highScore.ToString() : "0";
			arenaHighWave.text = played ? PlayerData.Data.arenas[currentArenaId].highWave.ToString() : "0";
			
			LoadScores();
		}

		private void LoadScores()
		{
			// Every reload first hides all rows and shows the spinner; the cached path hides the
			// spinner again straight away.
			DisableUsers();
		    if (AreScoresCached())
		    {
                LoadScoresFromCache();
            }
            else
		    {
                LoadScoresOnline();
            }
		}

		private void DisableUsers()
		{
			loadingCircle.SetActive(true);
			timeoutWarning.SetActive(false);
            // Uses a fixed 25, the same number of rows created in Awake.
            for (int i = 0; i < 25; i++)
			{
				usersPrefabs[i].SetActive(false);
			}
		}

        private bool AreScoresCached()
        {
            // An empty slot counts as not cached, so a leaderboard that answers with no scores is
            // requested again each time it is viewed.
            return userScores[currentArenaId].arenaScoreEntries[currentLeaderboardMode - 1].arenaScoreEntries.Count > 0;
        }

        private void LoadScoresFromCache()
        {
            loadingCircle.SetActive(false);
            timeoutWarning.SetActive(false);            
            // Stops the pending timeout so the warning cannot appear over rows already drawn; this
            // also stops any other coroutine on this panel.
            StopAllCoroutines();

            List<ArenaScoreEntry> scoreEntries = userScores[currentArenaId].arenaScoreEntries[currentLeaderboardMode - 1].arenaScoreEntries;
            for (int i = 0; i < scoreEntries.Count; i++)
            {
                // Entries beyond the number of rows are ignored.
                if (i < usersPrefabs.Count)
                {
                    ArenaUserProfile user = usersPrefabs[i].GetComponent<ArenaUserProfile>();
                    string userName = scoreEntries[i].userName;
                    long value = scoreEntries[i].value;
                    int rank = scoreEntries[i].rank;
                    user.Setup(userName, value, rank);
                    usersPrefabs[i].SetActive(true);
                }
            }       
        }

        /// <summary>
        /// Fills the first 13 rows with fixed placeholder names, scores and ranks, and clears the
        /// spinner and the warning.
        /// </summary>
        private void LoadFakeScores()
        {
            loadingCircle.SetActive(false);
            timeoutWarning.SetActive(false);
            StopAllCoroutines();

            usersPrefabs[0].SetActive(true);
            usersPrefabs[0].GetComponent<ArenaUserProfile>().Setup("aaaa", 20000, 1);
            usersPrefabs[1].SetActive(true);
            usersPrefabs[1].GetComponent<ArenaUserProfile>().Setup("bbbb", 19000, 2);
            usersPrefabs[2].SetActive(true);
            usersPrefabs[2].GetComponent<ArenaUserProfile>().Setup("cccc", 18000, 3);
            usersPrefabs[3].SetActive(true);
            usersPrefabs[3].GetComponent<ArenaUserProfile>().Setup("dddd", 17000, 4);
            usersPrefabs[4].SetActive(true);
            usersPrefabs[4].GetComponent<ArenaUserProfile>().Setup("eeee", 16000, 5);
            usersPrefabs[5].SetActive(true);
            usersPrefabs[5].GetComponent<ArenaUserProfile>().Setup("ffff", 15000, 6);
            usersPrefabs[6].SetActive(true);
            usersPrefabs[6].GetComponent<ArenaUserProfile>().Setup("gggg", 14000, 7);
            usersPrefabs[7].SetActive(true);
            usersPrefabs[7].GetComponent<ArenaUserProfile>().Setup("hhhh", 13000, 8);
            usersPrefabs[8].SetActive(true);
            usersPrefabs[8].GetComponent<ArenaUserProfile>().Setup("iiii", 12000, 9);
            usersPrefabs[9].SetActive(true);
            usersPrefabs[9].GetComponent<ArenaUserProfile>().Setup("jjjj", 11000, 10);
            usersPrefabs[10].SetActive(true);
            usersPrefabs[10].GetComponent<ArenaUserProfile>().Setup("kkkk", 10000, 11);
            usersPrefabs[11].SetActive(true);
            usersPrefabs[11].GetComponent<ArenaUserProfile>().Setup("llll", 9000, 12);
            usersPrefabs[12].SetActive(true);
            usersPrefabs[12].GetComponent<ArenaUserProfile>().Setup("mmmm", 8000, 13);
        }

	    private void LoadScoresOnline()
	    {
		    // Started before the request, so the warning appears after ten seconds unless
		    // LoadScoresFromCache stops it first.
		    StartCoroutine(LoadingTimeout());
            string arenaId = GameServicesWrapper.GetArenaStringFromId(currentArenaId);
	        var leaderboardMode = (LeaderboardStart) currentLeaderboardMode;
	        // The arena and mode are copied now so the callbacks store results under the request
	        // that produced them, even if the player switches in the meantime.
	        int arena = currentArenaId;
	        // Requests as many public all-time scores as there are rows, starting from the top or
	        // centred on the player depending on the mode.
	        PlayGamesPlatform.Instance.LoadScores(arenaId, leaderboardMode, usersPrefabs.Count, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, data =>
	        {
	            // An answer that is not valid (e.g. signed out) leaves the time-out to show.
	            if (data.Valid)
	                LoadUsers(data.Scores, arena, (int) leaderboardMode);
	        });
	    }

	    private IEnumerator LoadingTimeout()
		{
			yield return new WaitForSeconds(10);
			loadingCircle.SetActive(false);
			timeoutWarning.SetActive(true);
		}

		private void LoadUsers(IScore[] scores, int arena, int mode)
		{
			// Profiles for all score ids are fetched in one batch so that names can replace raw
			// ids.
			List<string> userList = new List<string>();
			foreach (IScore entry in scores)
			{
				userList.Add(entry.userID);
			}
			Social.LoadUsers(userList.ToArray(), users =>
			{
				List<ArenaScoreEntry> entries = userScores[arena].arenaScoreEntries[mode - 1].arenaScoreEntries;
				// The slot is cleared and refilled in full, so a later answer replaces earlier
				// rows instead of adding to them.
				entries.Clear();
				foreach (IScore entry in scores)
				{
					IUserProfile user = Array.Find(users, x => x.id == entry.userID);
					// If no profile is returned for an id, the raw user id is shown as the name.
					entries.Add(new ArenaScoreEntry(user != null ? user.userName : entry.userID, entry.value, entry.rank));
				}
				// The object check fails once the panel is destroyed; if the arena or mode has
				// changed, the data simply waits in the cache.
				if (this && arena == currentArenaId && mode == currentLeaderboardMode)
					LoadScoresFromCache();
			});
		}
	}

	/// <summary>
	/// Per-arena cache node holding one entry list per leaderboard mode.
	/// </summary>
	public class ArenaScores
	{
		public List<ArenaScoreEntries> arenaScoreEntries = new List<ArenaScoreEntries>();
	}

	public class ArenaScoreEntries
	{
		public List<ArenaScoreEntry> arenaScoreEntries = new List<ArenaScoreEntry>();
	}

	/// <summary>
	/// One displayed leaderboard row: name, score value and rank.
	/// </summary>
	public class ArenaScoreEntry
	{
		public string userName;
		public long value;
		public int rank;

		public ArenaScoreEntry(string userName, long value, int rank)
		{
			this.userName = userName;
			this.value = value;
			this.rank = rank;
		}
	}
}
