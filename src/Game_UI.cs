/*
 * Drives the in-game HUD and the end-of-mission flow. Game_UI listens to static events from weapon
 * input, score, objectives and arena spawning, and mirrors them into bars, texts and a sliding
 * popup. When a mission ends it may run an ad first, then shows the end panel and saves score,
 * stars and achievements. Game_UI_Appearance runs the fades and sliding panels: it subscribes to
 * Game_UI's static pause and mission-end delegates, and it starts the level on a calibration
 * screen that pauses play until dismissed. Because the delegates and flags are static, each
 * subscription is paired with a removal in OnDisable or OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using ElsaFen.Localization;
using ElsaFen.Serialization;
using ElsaFen.Popups;
using ElsaFen.Ads;
using PlanetWars.ObjectiveSystem.SideObjectives;
using PlanetWars.Data;
using PlanetWars.GUI;
using PlanetWars.Data.Rewards;
using PlanetWars.Player.ShootingSystem;

/// <summary>
/// Keeps the HUD in sync with gameplay events and owns the end-of-mission sequence; arena scenes
/// (name starting with "Arena") follow a separate reward, end-panel and ad path.
/// </summary>
public class Game_UI : MonoBehaviour
{
    [Header("Secondary Weapon Controls")]
    public CircleDivided		SecondaryBarMain_segm;
    public GameObject			SecondaryBarMain_float;
    public GameObject           SecondaryBarAmmo;
    public Text                 SecondaryBarAmmoText;
    public Image				SecondaryButtonIco;
    public Image				SecondarySwitchIco;

    [Header("Side Objectives")]
    public RectTransform		SideObjectivePopUp;
    public AnimationCurve		SideObjectiveAnim;
    public LocalizationText	sideObjectiveText;
    public RewardPanel         rewardsPanel;

    [Header("UI")]
    public Text ScoreValueText;
    public Text CoinValueText;

    [Header("Mission End Panel")]
    public GameObject		endPanel;               // Game over panel
    public GameObject       victoryPanel;
    public ExperiencePanel  experiencePanel;
    public RewardPanel      victoryRewardsPanel;
    public GameObject		defeatPanel;
    public GameObject       overheatText;

    public GameObject       noTargetText;

    /// <summary>
    /// Shared across instances and assigned outside this class; Update and ShowNoTargetText read
    /// isWeaponBlocked from it to decide whether the overheat text shows.
    /// </summary>
    public static Weapon lastWeapon;

    public GameObject menuButton;
    public GameObject shopButton;
    public GameObject restartButton;

    public Toggle revertXToggle;
    public Toggle revertYToggle;

    public Sprite pauseSprite;
    public Sprite playSprite;
    public Image pauseButton;

    public GameObject arenaEndPanel;

    public AdsHelper playerDeathAdsHelper;
    public AdsHelper finishArenaAdsHelper;

    /// <summary>
    /// Opens the ammo popup for the player's current secondary weapon by finding the database entry
    /// whose name equals that weapon's name.
    /// </summary>
    public void ShopButton()
    {
        var playerWeapon = FindObjectOfType<WeaponControl>();
        var ammopopup = PopupsManager.ammoPopup.Get;
        WeaponInfo weapon = DataCenter.weaponsDatabase.Get.weapons.Find(x => x.name == playerWeapon.secondaryWeapon.name);
        ammopopup.Setup(weapon.weaponID);  
    }

    /// <summary>
    /// The Action fields start as empty lambdas so they can be invoked with no subscribers;
    /// OnGame_UI_MissionEnd and OnSpecialBarUpdate have no initial value and stay null until
    /// something subscribes.
    /// </summary>
    public static System.Action<bool>         OnGame_UI_Began     = (a) => { };
    public static System.Action<bool>         OnGame_UI_Pause     = (a) => { };
    public static System.Action               ShowSideObjectives  = () => { };
    public delegate void onGame_UI_MissionEnd(bool success);
    public static onGame_UI_MissionEnd        OnGame_UI_MissionEnd;
    public delegate void onSpecialBarUpdate(float fillValue);
    public static onSpecialBarUpdate          OnSpecialBarUpdate;
    public static Action OnPlayerRespawn = () => { };

    /// <summary>
    /// Set to true for one real-time second after a no-target event, and cleared when that second
    /// ends.
    /// </summary>
    public static bool channelLaserBlocked;

    /// <summary>
    /// The arena and laser subscriptions are made here and removed in OnDestroy, so they last for
    /// the object's whole life and are not affected by disabling it.
    /// </summary>
    void  Awake()
    {

        ArenaEnemySpawnManager.OnArenaWaveFinished += HandleOnArenaWaveFinished;
        ArenaPickup.OnArenaPickupCollected         += HandleOnArenaPickupCollected;

        pauseButton.sprite = pauseSprite;

        experiencePanel.Setup(PlayerData.Data.experiencePoints);
        revertXToggle.isOn = PlayerData.Data.revertXAxis;
        revertYToggle.isOn = PlayerData.Data.revertYAxis;

        ChannelLaserGun.OnNoTarget += HandleOnNoTarget;
        // Runs during Awake so saved stars are applied to the objectives before play starts.
        FillSideObjective();
    }

    /// <summary>
    /// In arena scenes, marks side objectives as completed when their stars are already saved for
    /// the current mission key. The star index matches the objective index. Example: stars {true,
    /// false, true} with two objectives completes objective 0 only; index 2 is skipped because it
    /// is not below Count.
    /// </summary>
    private static void FillSideObjective()
    {
        string key = PlayerData.GetCurrentMisisonKey();
        List<SideObjective> sideObjectives = ObjectiveManager.Instance.currentObjectivesGroup.sideObjectives;
        if (IsArena() && RefsCenter.CurrentMission != null && PlayerData.Data.missionsData.ContainsKey(key) 
            && sideObjectives != null)
        {
            for (int i = 0; i < PlayerData.Data.missionsData[key].stars.Length; i++)
            {
                if (PlayerData.Data.missionsData[key].stars[i] && i < sideObjectives.Count)
                {
                    sideObjectives[i].ObjectiveCompleted();
                }
            }
        }
    }

    /// <summary>
    /// Does nothing until the level reports that the game has begun. After that, the overheat text
    /// follows the weapon's blocked state, and it takes priority by hiding the no-target text.
    /// </summary>
    void  Update()
    {
        if (LevelManager.Instance == null || !LevelManager.Instance.hasGameBegan)
        {
            return;
        }
        if (lastWeapon)
        {
            overheatText.SetActive(lastWeapon.isWeaponBlocked);
            if (overheatText.activeInHierarchy)
            {
                noTargetText.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        ArenaEnemySpawnManager.OnArenaWaveFinished -= HandleOnArenaWaveFinished;
        ArenaPickup.OnArenaPickupCollected         -= HandleOnArenaPickupCollected;

        ChannelLaserGun.OnNoTarget -= HandleOnNoTarget;
    }

    public void ToggleXAxis(bool state)
    {
        PlayerData.Data.revertXAxis = state;
    }

    public void ToggleYAxis(bool state)
    {
        PlayerData.Data.revertYAxis = state;
    }

    private void HandleOnNoTarget()
    {
        StartCoroutine(ShowNoTargetText());
    }

    /// <summary>
    /// Uses real-time waiting, so the text clears after one second even while time is scaled to
    /// zero. Overlapping calls each reset the texts when their own second ends.
    /// </summary>
    IEnumerator ShowNoTargetText()
    {
        noTargetText.SetActive(true);
        overheatText.SetActive(false);
        channelLaserBlocked = true;
        yield return new WaitForSecondsRealtime(1);
        noTargetText.SetActive(false);
        channelLaserBlocked = false;
        overheatText.SetActive(lastWeapon.isWeaponBlocked);
    }

    /// <summary>
    /// Arena-independent HUD events are tied to the enabled state. The panel cleanup runs here so
    /// that only the panels for the current scene type remain.
    /// </summary>
    void OnEnable()
    {
        UITouchInterface.OnSecondaryWeaponBarMainInit               += HandleOnSecondaryWeaponBarMainInit;
        UITouchInterface.OnSecondaryWeaponBarMainUpdate             += HandleOnSecondaryWeaponBarMainUpdate;
        UITouchInterface.OnSecondaryWeaponBarAmmoUpdate             += HandleOnSecondaryWeaponBarAmmoUpdate;

        OnGame_UI_Began                                             += HandleOnGame_UI_Began;

        SideObjective.OnSideObjectiveCompleted                      += HandleOnSideObjectiveCompleted;

        GameManager.OnScoreUpdate                                   += HandleOnScoreUpdate;
        GameManager.OnCoinsUpdate                                   += HandleOnCoinsUpdate;

        ObjectiveManager.OnMissionEnd                               += HandleOnMissionEnd;
        DestroyNeedlessPanels();
    }

    void OnDisable()
    {
        UITouchInterface.OnSecondaryWeaponBarMainInit               -= HandleOnSecondaryWeaponBarMainInit;
        UITouchInterface.OnSecondaryWeaponBarMainUpdate             -= HandleOnSecondaryWeaponBarMainUpdate;
        UITouchInterface.OnSecondaryWeaponBarAmmoUpdate             -= HandleOnSecondaryWeaponBarAmmoUpdate;

        OnGame_UI_Began                                             -= HandleOnGame_UI_Began;

        SideObjective.OnSideObjectiveCompleted                      -= HandleOnSideObjectiveCompleted;

        GameManager.OnScoreUpdate                                   -= HandleOnScoreUpdate;
        GameManager.OnCoinsUpdate                                   -= HandleOnCoinsUpdate;

        ObjectiveManager.OnMissionEnd                               -= HandleOnMissionEnd;
    }

    /// <summary>
    /// Hides the end panel and pauses or resumes the level. It returns early if the end panel or
    /// the level manager is missing.
    /// </summary>
    void HandleOnGame_UI_Began(bool hasBegan)
    {
        if (endPanel == null || LevelManager.Instance == null)
        {
            return;
        }

        endPanel.SetActive(false);

        if (hasBegan)
        {
            LevelManager.Instance.UnPause();
        }
        else
        {
            LevelManager.Instance.Pause();
        }
    }

    /// <summary>
    /// Arena scenes keep only arenaEndPanel, and other scenes keep only the victory and defeat
    /// panels. ShowEndScreen relies on this split.
    /// </summary>
    private void DestroyNeedlessPanels()
    {
        if (IsArena())
        {
            Destroy(defeatPanel.gameObject);
            Destroy(victoryPanel.gameObject);
        }
        else
        {
            Destroy(arenaEndPanel.gameObject);
        }
    }

    /// <summary>
    /// The sound and popup run only when isCompletedInThisGame is set, so completions without that
    /// flag produce no popup.
    /// </summary>
    void HandleOnSideObjectiveCompleted(SideObjective sideObjective, string description)
    {
        if (sideObjective.isCompletedInThisGame)
        {
            SoundSystem.Play2DOneShot(SoundId.SideObjectiveComplited);

            sideObjectiveText.Key = description;
            StartCoroutine(SideObjectivePopUpAnim());
        }
    }

    /// <summary>
    /// The animation length is the time of the curve's last key, so the curve needs at least one
    /// key. X stays at 0 and Y follows the curve. Time.deltaTime is scaled, so the popup stalls
    /// while time is scaled to zero.
    /// </summary>
    IEnumerator SideObjectivePopUpAnim()
    {
        float animLenght = SideObjectiveAnim.keys[(SideObjectiveAnim.length - 1)].time;
        float currTime = 0;

        while (currTime < animLenght)
        {
            currTime += Time.deltaTime;
            SideObjectivePopUp.anchoredPosition = new Vector2(0, SideObjectiveAnim.Evaluate(currTime));
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Fires on every multiple of 5. Waves 5, 10 and 15 pick their own reward lists. Any other
    /// multiple, such as 20, keeps the empty list, so nothing is granted but the popup still shows.
    /// Example: wave 10 grants and displays wave10Rewards.
    /// </summary>
    void HandleOnArenaWaveFinished(int wave, Arena arena)
    {
        if (wave % 5 == 0)
        {
            List<RewardElement> rewards = new List<RewardElement>();

            if (wave == 5)
            {
                rewards = ArenaEnemySpawnManager.currentArenaData.wave5Rewards;
            }

            if (wave == 10)
            {
                rewards = ArenaEnemySpawnManager.currentArenaData.wave10Rewards;
            }
            
            if (wave == 15)
            {
                rewards = ArenaEnemySpawnManager.currentArenaData.wave15Rewards;
            }

            foreach (var reward in rewards)
            {
                reward.Grant();
            }

            // The same popup serves both rewards and pickups. Rewards switch the reward panel on
            // here, and the pickup handler switches it off.
            rewardsPanel.gameObject.SetActive (true);
            SoundSystem.Play2DOneShot(SoundId.SideObjectiveComplited);
            sideObjectiveText.textComponent.text = LocalizationSystem.GetText("ARENA_REWARD_POPUP");

            rewardsPanel.SetRewards(rewards);

            StartCoroutine(SideObjectivePopUpAnim());
        }
    }

    /// <summary>
    /// Reuses the side-objective popup for pickups. A type other than the three checked keeps
    /// whatever text the popup already had.
    /// </summary>
    void HandleOnArenaPickupCollected(ArenaPickupType pickupType)
    {
        rewardsPanel.gameObject.SetActive(false);
        
        Debug.Log(pickupType);
        
        if (pickupType == ArenaPickupType.HEALTH)
        {
            sideObjectiveText.textComponent.text = LocalizationSystem.GetText("ARENA_PICKUP_HEALTH");
        }

        if (pickupType == ArenaPickupType.SHIELD)
        {
            sideObjectiveText.textComponent.text = LocalizationSystem.GetText("ARENA_PICKUP_SHIELD");
        }
        
        if (pickupType == ArenaPickupType.SPEED)
        {
            sideObjectiveText.textComponent.text = LocalizationSystem.GetText("ARENA_PICKUP_SPEED");
        }
        
        StartCoroutine(SideObjectivePopUpAnim());
    }

    /// <summary>
    /// Adjusts button visibility before toggling the pause. The tutorial scene hides menu, shop and
    /// restart. In arena scenes, restart shows only when gold covers the arena cost; for example, a
    /// cost of 100 with 80 gold hides it. Shop hides when there is no secondary weapon.
    /// </summary>
    public void OnPauseButtonClick()
    {
        if (SceneManager.GetActiveScene().name == "Deris_tutorial")
        {
            menuButton.SetActive(false);
            shopButton.SetActive(false);
            restartButton.SetActive(false);
        }

        if (ArenaEnemySpawnManager.currentArenaData != null)
        {
            if (SceneManager.GetActiveScene().name.StartsWith("Arena"))
            {
                restartButton.SetActive(ArenaEnemySpawnManager.currentArenaData.arenaCost <= PlayerData.Data.gold);
            }
        }
        var playerWeapon = FindObjectOfType<WeaponControl>();
        if (playerWeapon.secondaryWeapon == null)
        {
            shopButton.SetActive(false);
        }

        // Pausing uses the static LevelManager.PauseGame, while resuming uses the instance
        // UnPause. A garbage collection is forced while the game is paused, and listeners such as
        // Game_UI_Appearance receive the new state.
        if (LevelManager.Instance.isGamePaused)
        {
            LevelManager.Instance.UnPause();

            pauseButton.sprite = pauseSprite;

            OnGame_UI_Pause(false);
        }
        else
        {
            LevelManager.PauseGame();

            pauseButton.sprite = playSprite;
            System.GC.Collect();
            OnGame_UI_Pause(true);
        }
    } 

    /// <summary>
    /// Chooses which secondary bar is visible. The can-shoot mode shows the segmented circle and
    /// initializes its segments, cooldown mode shows the continuous fill, and any other mode hides
    /// both.
    /// </summary>
    void HandleOnSecondaryWeaponBarMainInit(ESecondaryBarMode mode, CircleDividedAnimation segmAnim, int segmentsCount, int segmEnabledCount = 1)
    {
        print("handle on secondary weapon bar main init");
        if (mode == ESecondaryBarMode.SECONDARY_BAR_MODE_CAN_SHOOTS)
        {
            if (SecondaryBarMain_segm)
            {
                SecondaryBarMain_segm.gameObject.SetActive(true);
                SecondaryBarMain_segm.Init(segmentsCount, segmEnabledCount, segmAnim);
            }

            if (SecondaryBarMain_float)
            {
                SecondaryBarMain_float.SetActive(false);
            }
        }
        else if (mode == ESecondaryBarMode.SECONDARY_BAR_MODE_COOLDOWN)
        {
            if (SecondaryBarMain_segm)          { SecondaryBarMain_segm.gameObject.SetActive(false); }
            if (SecondaryBarMain_float)         { SecondaryBarMain_float.SetActive(true);}
        }
        else
        {
            if (SecondaryBarMain_segm)          { SecondaryBarMain_segm.gameObject.SetActive(false); }
            if (SecondaryBarMain_float)         { SecondaryBarMain_float.SetActive(false); }
        }
    }

    /// <summary>
    /// The early return also skips the segment update whenever the float bar, its Image or that
    /// Image's material is missing.
    /// </summary>
    void HandleOnSecondaryWeaponBarMainUpdate(float cooldownFillFactor, int cellNr, bool cellState, bool useAnim)
    {
        if (SecondaryBarMain_float == null || SecondaryBarMain_float.GetComponent<Image>() == null || SecondaryBarMain_float.GetComponent<Image>().material == null)
        {
            return;
        }

        // A negative fill factor or a negative cell number skips that part of the update.
        if (SecondaryBarMain_float && cooldownFillFactor >= 0)
        {
            // Maps the fill factor to a shader angle from 3.14 down to -3.14. For example, 0.5
            // gives 0. A factor of 1 or more is treated as 0, so a full cooldown draws the same as
            // an empty one (3.14).
            float angle = Mathf.Lerp(3.14f, -3.14f, cooldownFillFactor >= 1 ? 0 : cooldownFillFactor);
            SecondaryBarMain_float.GetComponent<Image>().material.SetFloat("_Angle", angle);
        }

        if (SecondaryBarMain_segm && cellNr >= 0)
        {
            // Arguments are derived from the flags: an enabled cell passes 0 then 1, a disabled
            // one passes 1 then 0, and useAnim becomes 1 or 0.
            SecondaryBarMain_segm.PlayAnimation(cellNr, cellState ? 0 : 1, useAnim ? 1 : 0, cellState ? 1 : 0);
        }
    }

    void HandleOnSecondaryWeaponBarAmmoUpdate(int currAmmo, int maxAmmo)
    {
        if (SecondaryBarAmmoText)
        {
            SecondaryBarAmmoText.text = currAmmo.ToString();
        }

        if (SecondaryBarAmmo)
        {
            // Float division gives the fraction of ammo left, and Lerp clamps it to 0–1. Example:
            // 3 of 12 gives 0.25, so the angle is 3.14 − 6.28 × 0.25 = 1.57.
            float angle = Mathf.Lerp(3.14f, -3.14f, (float)currAmmo / (float)maxAmmo);
            SecondaryBarAmmo.GetComponent<Image>().material.SetFloat("_Angle", angle);
        }
    }

    void HandleOnScoreUpdate(int value)
    {
        ScoreValueText.text = value.ToString();
    }

    void HandleOnCoinsUpdate(int value)
    {
        CoinValueText.text = value.ToString();
    }

    /// <summary>
    /// Arena endings always go through the arena ad, and failed missions go through the death ad.
    /// In both cases the end screen waits for the ad's completion callback. A successful non-arena
    /// mission shows the end screen at once.
    /// </summary>
    void HandleOnMissionEnd(bool success)
    {
        if (IsArena())
        {
            finishArenaAdsHelper.OnFinishedAdProcess = (x) => { ShowEndScreen(success); };
            finishArenaAdsHelper.ShowAd();
        } else
        if (!success)
        {
            playerDeathAdsHelper.OnFinishedAdProcess = (x) => { ShowEndScreen(success); };
            playerDeathAdsHelper.ShowAd();
        } else
        {
            ShowEndScreen(success);
        }
    }

    

    /// <summary>
    /// Clears both ad callbacks first, dropping the lambdas that captured the result.
    /// </summary>
    private void ShowEndScreen(bool success)
    {
        playerDeathAdsHelper.OnFinishedAdProcess = null;
        finishArenaAdsHelper.OnFinishedAdProcess = null;

        overheatText.SetActive(false);
        noTargetText.SetActive(false);
        if (IsArena())
        {
            arenaEndPanel.SetActive(true);
        }
        else
        {
            endPanel.SetActive(true);
            SoundSystem.Play2DSound(success ? SoundId.MissionComplited : SoundId.MissionFailed);
            if (success)
            {
                // On success, the next mission is unlocked and the mission's reward asset, if it
                // has one, is granted and listed on the victory panel.
                PlanetWars.Data.Universe.UnlockNextMission();
                if (RefsCenter.CurrentMission.rewards)
                {
                    RefsCenter.CurrentMission.rewards.GrantReward();
                    victoryRewardsPanel.SetRewards(RefsCenter.CurrentMission.rewards.rewardList);
                }
                victoryPanel.SetActive(true);
                defeatPanel.SetActive(false);

                
                // Creates the save entry on the first clear so the reads below always find one.
                string key = PlayerData.GetCurrentMisisonKey();
                if (!PlayerData.Data.missionsData.ContainsKey(key))
                {
                    PlayerData.Data.missionsData[key] = new MissionSerializationData();
                }

                MissionSerializationData oldMissionData = PlayerData.Data.missionsData[key];
                MissionSerializationData newMissionData = new MissionSerializationData();
                newMissionData.score = SelfCreatedSingleton<GameManager>.Instance.LevelScore;
                // Arrays are reference types, so newMissionData.stars is the saved array itself;
                // setting its elements below updates the saved stars directly.
                newMissionData.stars = oldMissionData.stars;
                // Keeps only a higher score. Achievement 14 unlocks only when a higher score
                // replaces an earlier nonzero one, not on a first clear.
                if (newMissionData.score > oldMissionData.score)
                {
                    if (oldMissionData.score != 0)
                    {
                        GameServicesWrapper.UnlockAchievement(14);
                    }

                    PlayerData.Data.missionsData[key].score = newMissionData.score;
                }

                ObjectivesGroup objectivesGroup = ObjectiveManager.Instance.currentObjectivesGroup;

                // Star i belongs to side objective i. Stars only ever turn on here, and the saved
                // array must be at least as long as the objective list.
                for (int i = 0; i < objectivesGroup.sideObjectives.Count; i++)
                {
                    if (objectivesGroup.sideObjectives[i].isCompleted)
                    {
                        newMissionData.stars[i] = true;
                    }
                }

                PlayerData.Data.missionsData[key].stars = newMissionData.stars;
                
                PlayerData.Data.missionsData[key].stars = newMissionData.stars;

                // Sums mission counts planet by planet and unlocks the achievement whose id is the
                // planet index once the number of saved missions exceeds that sum. Example:
                // planets with 5 and 6 missions give sums 5 and 11; with 6 saved missions only
                // achievement 0 unlocks.
                int counter = 0;

                for (int i = 0; i < DataCenter.universe.Get.planets.Count; i++)
                {
                    counter += DataCenter.universe.Get.planets[i].missionsDatabases.Count;
                    
                    if (PlayerData.Data.missionsData.Count > counter)
                    {
                        GameServicesWrapper.UnlockAchievement(i);
                    }
                }
                
                // Counts every earned star across all saved missions and unlocks achievement 24 at
                // 72 or more.
                int pilotCounter = 0;

                foreach (var data in PlayerData.Data.missionsData)
                {
                    foreach (var star in data.Value.stars)
                    {
                        if (star)
                        {
                            pilotCounter++;
                        }
                    }
                }

                if (pilotCounter >= 72)
                {
                    GameServicesWrapper.UnlockAchievement(24);
                }
            }
            else
            {
                victoryPanel.SetActive (false);
                defeatPanel.SetActive(true);
            }

            // Runs for both success and failure in non-arena scenes. It logs how many side
            // objectives are completed, sent as a string, along with the scene name.
            int missionObjectivesFinished = 0;

            foreach (var item in ObjectiveManager.Instance.currentObjectivesGroup.sideObjectives)
            {
                if (item.isCompleted)
                {
                    missionObjectivesFinished++;
                }
            }

            AnalyticsWrapper.LogEvent("sideObjectives", new Dictionary<string, object>
            {
                { "level",SceneManager.GetActiveScene().name },
                { "count", missionObjectivesFinished.ToString() }
            });
        }

        // Runs after either end screen, including the arena one.
        System.GC.Collect();
    }

    /// <summary>
    /// Resumes the level before the scene changes so the main menu does not load in a paused state.
    /// </summary>
    public void GoToMenu()
    {
        LevelManager.Instance.UnPause();
        SceneManager.LoadScene("MainMenu");
    }
    
    /// <summary>
    /// Scene-type check by name prefix. It is static so the static FillSideObjective can use it as
    /// well.
    /// </summary>
    public static bool IsArena()
    {
        return SceneManager.GetActiveScene().name.StartsWith("Arena");
    }
}



//----------------------------------------------------
// Some gui controll for Ingame_UI
//----------------------------------------------------

public class Game_UI_Appearance : MonoBehaviour
{
    public GameObject       pausePanel;
    public FadeCanvasGroup  pauseUiFade;

    public GameObject       startCalibratePanel;
    public GameObject       calibrationPanel;
    public FadeCanvasGroup  gameUiFade;
    public FadeCanvasGroup  panelFade;

    public Image            calibrateStart;
    /// <summary>
    /// Makes the calibration flow one-shot: once dismissed, further calls to
    /// HandleCalibrateStartPanel do nothing.
    /// </summary>
    bool calibratePanelShowed = false;

    public AnimationCurve   panelSlide;

    public Image            bgImage;
    public Image            pointer;
    public Text loadingText;

    public RectTransform PointerCircle;

    private void OnEnable()
    {
        Game_UI.OnGame_UI_Pause                 += HandleOnGame_UI_Pause;
        Game_UI.OnGame_UI_MissionEnd            += HandleEndMissionPanel;
    }

    private void OnDisable()
    {
        Game_UI.OnGame_UI_Pause                 -= HandleOnGame_UI_Pause;
        Game_UI.OnGame_UI_MissionEnd            -= HandleEndMissionPanel;
    }

    void OnAccDataChanged(Vector2 val)
    {
        if (PointerCircle)
        {
            PointerCircle.anchoredPosition = new Vector2(0, 15 + (val.y * 50));
        }
    }

    public void ShowCalibrationPanel()
    {
        calibrationPanel.SetActive(true);
    }

    public void HideCalibrationPanel()
    {
        calibrationPanel.SetActive(false);
    }

    /// <summary>
    /// Starts the endless pointer pulse at its minimum scale and opens the calibration screen,
    /// which pauses play through OnGame_UI_Began(false).
    /// </summary>
    void Start()
    {
        StartCoroutine(PointerAnimUp());
        pointer.rectTransform.localScale = new Vector2(0.6f, 0.6f);

        HandleCalibrateStartPanel(true);
    }

    /// <summary>
    /// Pausing fades the game UI out, fades the dark panel in and slides the background in.
    /// Resuming reverses this; panelFade fades out only after PanelSlideOff finishes.
    /// </summary>
    public void HandleOnGame_UI_Pause(bool state)
    {
        if (state)
        {
            gameUiFade.FadeOff();
            panelFade.gameObject.SetActive(true);
            panelFade.FadeOn();

            StartCoroutine(PanelSlideON());
        }
        else
        {
            gameUiFade.gameObject.SetActive(true);
            gameUiFade.FadeOn();

            StartCoroutine(PanelSlideOff());
        }
    }

    /// <summary>
    /// Both outcomes fade to the loading text and go to the main menu after half a real-time
    /// second.
    /// </summary>
    public void HandleEndMissionPanel(bool isCompleted)
    {
        if(isCompleted)
        {
            gameUiFade.FadeOff();
            loadingText.gameObject.SetActive(true);
            panelFade.gameObject.SetActive(true);
            panelFade.FadeOn();

            StartCoroutine(LoadHangarDelay());
        }
        else
        {
            gameUiFade.FadeOff();
            loadingText.gameObject.SetActive(true);
            panelFade.gameObject.SetActive(true);
            panelFade.FadeOn();

            StartCoroutine(LoadHangarDelay());
        }
    }

    public void ButtonRestart()
    {
    }

    /// <summary>
    /// The dismiss path resumes the level and marks the screen as shown. It starts the mission
    /// through ObjectiveManager.OnMissionBegan and reports the game as begun half a scaled second
    /// later through Calibrate.
    /// </summary>
    public void HandleCalibrateStartPanel(bool state)
    {
        if (!calibratePanelShowed)
        {
            if (state)
            {
                Game_UI.OnGame_UI_Began(false);
                gameUiFade.FadeOff();
                panelFade.gameObject.SetActive(true);
                panelFade.FadeOn();

                StartCoroutine(PanelCalibrateSlideON());
            }
            else
            {

                StartCoroutine(Calibrate());

                StartCoroutine(PanelCalibrateSlideOff());

                calibratePanelShowed = true;

                LevelManager.Instance.UnPause();

                ObjectiveManager.OnMissionBegan();
            }
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, unlike the other waits here, so it only counts down once
    /// time is running again.
    /// </summary>
    IEnumerator Calibrate()
    {
        yield return new WaitForSeconds(0.5f);
        Game_UI.OnGame_UI_Began(true);
    }

    /// <summary>
    /// Sends the resume signal to all listeners and also restores this component's own resumed
    /// visuals directly.
    /// </summary>
    public void OnBackButtonAction()
    {
        if (Game_UI.OnGame_UI_Pause != null)
        {
            Game_UI.OnGame_UI_Pause(false);
        }

        HandleOnGame_UI_Pause(false);
    }

    public void MenuButton()
    {
        if (Game_UI.OnGame_UI_Pause != null)
        {
            Game_UI.OnGame_UI_Pause(false);
        }

        HandleEndMissionPanel(true);
    }
    /// <summary>
    /// Real-time waiting lets the delay finish while the game is paused, and the level is resumed
    /// before the scene loads.
    /// </summary>
    IEnumerator LoadHangarDelay()
    {
        yield return new WaitForSecondsRealtime(0.5f);

        LevelManager.Instance.UnPause();

        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Grows the pointer scale from 0.6 to 1.5 at 2 units per real second, about 0.45 s, then hands
    /// off to PointerAnimDown. The two coroutines start each other, so the pulse runs for as long
    /// as the object is active.
    /// </summary>
    IEnumerator PointerAnimUp()
    {
        float progress = 0.6f;
        while (progress < 1.5f)
        {
            progress += 2 * Time.unscaledDeltaTime;
            pointer.rectTransform.localScale = new Vector2(progress, progress);
            // Waiting one unscaled frame's duration advances roughly once per frame even while
            // paused.
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        StartCoroutine(PointerAnimDown());
    }

    IEnumerator PointerAnimDown()
    {
        float progress = 1.5f;
        while (progress > 0.6f)
        {
            progress -= 2 *  Time.unscaledDeltaTime;
            pointer.rectTransform.localScale = new Vector2(progress, progress);
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        StartCoroutine(PointerAnimUp());
    }

    /// <summary>
    /// After 0.2 s, slides the background from x −250 to 128. Progress runs at twice real time, so
    /// a curve whose last key is at 1 finishes in 0.5 s.
    /// </summary>
    IEnumerator PanelSlideON()
    {
        yield return new WaitForSecondsRealtime(0.2f);

        Vector2 lastPos = new Vector2(-250, 0);
        Vector3 newPos = new Vector2(128, 0);

        float progress = 0;
        while (progress < panelSlide.keys[(panelSlide.length - 1)].time)
        {
            progress += 2 * Time.unscaledDeltaTime;
            bgImage.rectTransform.anchoredPosition = Vector2.Lerp(lastPos, newPos, panelSlide.Evaluate(progress));
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
    }

    /// <summary>
    /// Slides back to x −250 at four times real time, for example 0.25 s for a curve ending at 1,
    /// and only then fades the dark panel out.
    /// </summary>
    IEnumerator PanelSlideOff()
    {
        yield return new WaitForSecondsRealtime(0.2f);

        Vector2 newPos = new Vector2(-250, 0);
        Vector3 lastPos = new Vector2(128, 0);

        float progress = 0;
        while (progress < panelSlide.keys[(panelSlide.length - 1)].time)
        {
            progress += 4 * Time.unscaledDeltaTime;
            bgImage.rectTransform.anchoredPosition = Vector2.Lerp(lastPos, newPos, panelSlide.Evaluate(progress));
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        panelFade.FadeOff();
    }

    /// <summary>
    /// Lifts the calibration image from y 0 to 170, then brings the game UI back, fades the panel
    /// out and hides the calibration screen.
    /// </summary>
    IEnumerator PanelCalibrateSlideOff()
    {
        yield return new WaitForSecondsRealtime(0.2f);

        Vector2 newPos = new Vector2(0, 170);
        Vector3 lastPos = new Vector2(0, 0);

        float progress = 0;
        while (progress < panelSlide.keys[(panelSlide.length - 1)].time)
        {
            progress += 4 * Time.unscaledDeltaTime;
            calibrateStart.rectTransform.anchoredPosition = Vector2.Lerp(lastPos, newPos, panelSlide.Evaluate(progress));
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        gameUiFade.gameObject.SetActive(true);
        gameUiFade.FadeOn();
        panelFade.FadeOff();

        startCalibratePanel.SetActive(false);
    }

    /// <summary>
    /// Drops the calibration image from y 500 to 0 at twice real time, so it also works while the
    /// level is paused.
    /// </summary>
    IEnumerator PanelCalibrateSlideON()
    {
        yield return new WaitForSecondsRealtime(0.2f);

        Vector2 lastPos = new Vector2(0, 500);
        Vector2 newPos = new Vector2(0, 0);

        float progress = 0;
        while (progress < panelSlide.keys[(panelSlide.length - 1)].time)
        {
            progress += 2 * Time.unscaledDeltaTime;
            calibrateStart.rectTransform.anchoredPosition = Vector2.Lerp(lastPos, newPos, panelSlide.Evaluate(progress));
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
    }
}
