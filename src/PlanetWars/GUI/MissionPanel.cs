/*
 * Lists the missions of the current planet as pooled toggle buttons, shows the rewards of the
 * current mission, and starts that mission when energy allows. Handlers for RefsCenter planet and
 * mission changes are registered in Awake and removed in OnDestroy, and ShowContent calls them
 * again for whatever is current. A planet change finds the highest unlocked mission and rebuilds
 * the button list; a mission change refills the reward panel. Play checks energy against a cost
 * table and either loads the mission scene or opens the no-fuel popup.
 */
using System.Collections.Generic;
using ElsaFen.Popups;
using ElsaFen.Serialization;
using ElsaFen.UI;
using PlanetWars.Data;
using PlanetWars.GameCore.Energy;
using PlanetWars.LoadingScreen;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
	public class MissionPanel : PrimePanel
	{
		#region FIELDS

		[SerializeField]
		private GameObject					missionTogglePrefab;
		[SerializeField]
		private ToggleGroup					toggleGroup;
		[SerializeField]
		private GameObject					classifiedText;
		[SerializeField]
		private GameObject					classifiedDesc;
		[SerializeField]
		private List<GameObject>			objectsToDisableIfNotAvailable;
		[SerializeField]
		private RewardPanel					rewardsPanel;

		private List<MissionButton>			missionButtons;

		/// <summary>
		/// Highest mission index on the current planet that PlayerData reports as unlocked; it
		/// stays 0 when none is unlocked.
		/// </summary>
		private int							lastAvailableMissionId;

		#endregion // FIELDS

		#region UNITY CALLBACK METHODS

		protected override void Awake()
		{
			base.Awake();

			missionButtons = new List<MissionButton>();

			RefsCenter.OnCurrentPlanetChanged += HandlePlanetChange;
			RefsCenter.OnCurrentMissionChanged += HandleMissionChange;
		}

		protected override void ShowContent()
		{
			base.ShowContent();

			// Records that the player has opened this panel at least once.
			PlayerData.Data.missionsOpened = 1;

			// The change events may fire before the panel is shown, so the panel is refreshed here
			// from whatever is current, and each call is skipped when nothing is selected.
			if (RefsCenter.CurrentPlanet != null)
			{
				HandlePlanetChange(RefsCenter.CurrentPlanetIndex);
			}

			if (RefsCenter.CurrentMission != null)
			{
				HandleMissionChange(RefsCenter.CurrentMissionIndex);
			}
		}

		private void OnDestroy()
		{
			RefsCenter.OnCurrentPlanetChanged -= HandlePlanetChange;
			RefsCenter.OnCurrentMissionChanged -= HandleMissionChange;
		}

		#endregion // UNITY CALLBACK METHODS

		#region PRIVATE METHODS

		private void HandlePlanetChange( int planetIndex )
		{
			// Keeps the last unlocked index seen in the loop. For example, with five missions of
			// which 0 to 2 are unlocked, the result is 2.
			lastAvailableMissionId = 0;
			Planet	planet = RefsCenter.CurrentPlanet;
			for (int i = 0; i < planet.missionsDatabases.Count; i++)
			{
				if (!PlayerData.IsMissionLocked(planet.planetIndex, i))
				{
					lastAvailableMissionId = i;
				}
			}

			FillMissionContainer(planet);
		}

		private void HandleMissionChange( int missionIndex )
		{
			if (RefsCenter.CurrentMission != null)
			{
				rewardsPanel.SetRewards(RefsCenter.CurrentMission.rewards.rewardList);
			}
		}

		private void FillMissionContainer( Planet planet )
		{
			// Resizes the pool to the planet's mission count. With 3 buttons and 5 missions, 2
			// buttons are created; with 3 buttons and 2 missions, 1 button is destroyed.
			int	buttonsToCreateCount = planet.missionsDatabases.Count - missionButtons.Count;
			if (buttonsToCreateCount > 0)
			{
				CreateMissingButtons(buttonsToCreateCount);
			}
			else if (buttonsToCreateCount < 0)
			{
				DestroyButtons(Mathf.Abs(buttonsToCreateCount));
			}

			for (int i = 0; i < planet.missionsDatabases.Count; i++)
			{
				// Buttons are reused by position. Only the button whose index equals
				// lastAvailableMissionId gets true as the last argument.
				missionButtons[i].Setup(planet.planetIndex, i, toggleGroup, i == lastAvailableMissionId);
			}

			// On a coming-soon planet the mission buttons and the listed objects are hidden and
			// the classified text is shown; otherwise the reverse applies.
			if (planet.isComingSoon)
			{
				foreach (MissionButton btn in missionButtons)
				{
					btn.gameObject.SetActive(false);
					classifiedText.SetActive(true);
					classifiedDesc.SetActive(true);
				}

				foreach (GameObject go in objectsToDisableIfNotAvailable)
				{
					go.SetActive(false);
				}
			}
			else
			{
				foreach (MissionButton btn in missionButtons)
				{
					btn.gameObject.SetActive(true);
					classifiedText.SetActive(false);
					classifiedDesc.SetActive(false);
				}

				foreach (GameObject go in objectsToDisableIfNotAvailable)
				{
					go.SetActive(true);
				}
			}

		}

		private void CreateMissingButtons( int count )
		{
			for (int i = 0; i < count; i++)
			{
				MissionButton	button = CreateNewButton();
				missionButtons.Add(button);
			}
		}

		private void DestroyButtons( int count )
		{
			for (int i = 0; i < count; i++)
			{
				// Removes from the end, so the buttons that remain keep their indices.
				MissionButton	button = missionButtons[missionButtons.Count - 1];

				missionButtons.Remove(button);

				Destroy(button.gameObject);
			}
		}

		private MissionButton CreateNewButton()
		{
			GameObject	go = Instantiate(missionTogglePrefab);
			// Passing false keeps the prefab's local layout values instead of preserving its world
			// position under the toggle group.
			go.transform.SetParent(toggleGroup.transform, false);

			return go.GetComponent<MissionButton>();
		}

		protected override void SetContent( bool active )
		{
			base.SetContent(active);
			// The world UI is shown and hidden together with this panel.
			Singleton<MainMenuRefsCenter>.Instance.worldUI.SetActive(active);
		}

		/// <summary>
		/// Saves tutorial progress, then starts the mission if energy suffices or offers the
		/// no-fuel popup, whose retry checks again.
		/// </summary>
		public void Play()
		{
			PlayerData.Data.menuTutorialCompleted = 1;
			SerializationSystem.SaveData();
			int costIndex = RefsCenter.CurrentMission.energyCostIndex;
			// Clamps into the cost table's range. With three costs, an index of 5 reads entry 2
			// and a negative index reads entry 0.
			int clampedCostIndex = Mathf.Clamp(costIndex, 0, DataCenter.coreData.Get.energy.energyMissionCost.Count - 1);
			int energyCost = DataCenter.coreData.Get.energy.energyMissionCost[clampedCostIndex];
			// Check if can start mission
			if (EnergyController.IsEnoughEnergy(energyCost))
			{
				LoadMission();
			}
			else
			{
				NoFuelPopup popup = PopupsManager.noFuelPopup.Get;
				// Play is passed as the retry callback, so the energy check runs again rather than
				// loading straight away.
				popup.Setup(Play, null);
			}
		}

		private void LoadMission()
		{
			// Loads the current mission's scene as a level.
			LoadingScreen.LoadingScreen.LoadScene(RefsCenter.CurrentMission.missionScene, true, SceneType.SCENE_TYPE_LEVEL);
		}

		#endregion // PRIVATE METHODS
	}
}
