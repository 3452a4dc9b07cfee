/*
 * Shows and upgrades one ship statistic, such as one of health, shield or speed, chosen by the
 * FieldInfo that ShipStatisticsList passes to SetData. UpdateStatistics reads that field by
 * reflection from the ship's levels, its current and maximum statistics, a next-level preview and
 * the core slider maximums. It then sets the cost, the level label, whether the buy controls show
 * and the three slider targets. Update eases the sliders toward those targets and recomputes
 * everything every frame. OnLevelUpClick spends gold, raises this field's level, writes it back
 * into the ship data and notifies OnShipStatsUpgrade.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PlanetWars.Data;
using PlanetWars.GUI.SelectionList;
using ElsaFen.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI.Workshop
{
    public class StatisticItem : SelectionItem
    {
        [SerializeField]
        private WorkshopPanel workshopPanel;

        [SerializeField]
        private ShipStatisticsList rootList;

        [SerializeField]
        private Image iconBackground;

        [SerializeField]
        private Slider maxSlider;

        [SerializeField]
        private Slider curentSlider;
        [SerializeField]

        private Slider upgradeSlider;

        [SerializeField]
        private LocalizationText levelLabel;

        [SerializeField]
        private LocalizationText cost;

        [SerializeField]
        private GameObject costAndButtonHolder;

        [SerializeField]
        private ProButton upgradeButton;

        /// <summary>
        /// Ship whose statistics are shown. It is set by ship selection, or falls back to
        /// WorkshopPanel.selectedShip when first needed.
        /// </summary>
        PlayerShip playerShip;

        FieldInfo field;

        /// <summary>
        /// True while this row is the selected item, which switches the upgrade slider to the
        /// next-level preview.
        /// </summary>
        bool isSelected;

        float level;
        float currentValue;
        float nextLevelValue;
        float maxShipValue;
        float maxSliderValue;

        /// <summary>
        /// Starts as an empty delegate, so invoking it with no subscribers does not throw.
        /// </summary>
        public static Action OnShipStatsUpgrade = () => { };

        protected override void Awake()
        {
            base.Awake();
            Init(rootList);
            WorkshopPanel.OnNewShipSelected += HandleNewShipSelection;
        }

        protected void OnEnable()
        {
            // field is set by the list's Awake. Before that there is nothing to read, so the
            // refresh is skipped.
            if (WorkshopPanel.selectedShip && field != null)
            {
                HandleNewShipSelection(WorkshopPanel.selectedShip);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            WorkshopPanel.OnNewShipSelected -= HandleNewShipSelection;
        }

        /// <summary>
        /// Slider targets as fractions of the core maximum: x is current, y is upgrade preview, z
        /// is the ship's maximum.
        /// </summary>
        Vector3 currentSliderValues = new Vector3();

        void Update()
        {
            // A factor of twice the frame time closes a share of the remaining gap each frame, so
            // the sliders approach their targets smoothly.
            float timeScale = Time.deltaTime * 2;
            curentSlider.value = Mathf.Lerp(curentSlider.value, currentSliderValues.x, timeScale);
            upgradeSlider.value = Mathf.Lerp(upgradeSlider.value, currentSliderValues.y, timeScale);
            maxSlider.value = Mathf.Lerp(maxSlider.value, currentSliderValues.z, timeScale);
            UpdateStatistics();
        }

        void HandleNewShipSelection(PlayerShip playerShip)
        {
            this.playerShip = playerShip;
            UpdateStatistics();
        }

        public void SetData(FieldInfo field)
        {
            this.field = field;
        }

        void UpdateStatistics()
        {

            if (playerShip == null) playerShip = WorkshopPanel.selectedShip;
            // Every value is cast to float, so each reflected field must hold a float.
            level = (float)field.GetValue(playerShip.Data.shipLevels);
            currentValue = (float)field.GetValue(playerShip.Statistics);
            nextLevelValue = (float)field.GetValue(GetNextLevelValues());
            maxShipValue = (float)field.GetValue(playerShip.maxStatistics);
            maxSliderValue = (float)field.GetValue(DataCenter.coreData.Get.maxShipSlidersValues);

            // Cost and button show only below level 5, and only for a ship that WorkshopPanel
            // reports as available.
            SetActiveBuyElements(level < 5 && workshopPanel.IsShipAvailableReal(WorkshopPanel.shipIndex));

            // Before the first ship is bought the button's interactable state is not changed here.
            // After that, it needs enough gold for the next price and a completed menu tutorial.
            if (PlayerData.Data.firstShipBought == 1)
                SetButtonInteractable(CalcPrice(playerShip.Data.shipTier * 4 + (int)level + 1) <= PlayerData.Data.gold && PlayerData.Data.menuTutorialCompleted == 1);

            // The price index is tier * 4 + level + 1. For example, tier 1 at level 2 gives index
            // 7.
            cost.FillText(CalcPrice(playerShip.Data.shipTier * 4 + (int)level + 1));
            levelLabel.FillText(level);

            SetSlidersValues();
        }


        void SetButtonInteractable(bool active)
        {
            upgradeButton.interactable = active;
        }

        void SetActiveBuyElements(bool state)
        {
            costAndButtonHolder.SetActive(state);
        }

        void SetSlidersValues()
        {
            currentSliderValues.x = currentValue / maxSliderValue;
            // The upgrade slider shows the next-level value only on the selected row; otherwise it
            // matches the current value. Example: current 40 with a slider maximum of 200 gives x
            // = 0.2.
            currentSliderValues.y = isSelected ? nextLevelValue / maxSliderValue : currentSliderValues.x;
            currentSliderValues.z = maxShipValue / maxSliderValue;
        }

        /// <summary>
        /// Raises health, shield and speed levels by one each, capped at 5, then computes the
        /// tier's statistics from them. Only this row's field is read from the result.
        /// </summary>
        ShipStatistics GetNextLevelValues()
        {
            // The result goes into tmp, and tmp is what is changed and passed on.
            ShipStatistics tmp = playerShip.Data.shipLevels;
            tmp.health = Mathf.Clamp(tmp.health + 1, 0, 5);
            tmp.shield = Mathf.Clamp(tmp.shield + 1, 0, 5);
            tmp.speed = Mathf.Clamp(tmp.speed + 1, 0, 5);
            return playerShip.CalculateStatistics(tmp, playerShip.Data.shipTier);
        }


        protected override void HandleItemSelection(SelectionItem selectionItem)
        {
            base.HandleItemSelection(selectionItem);
            isSelected = (selectionItem == this);
            iconBackground.color = isSelected ? selectedColor : Color.white;
            UpdateStatistics();
        }

        public void OnLevelUpClick()
        {

            if (level < 5)
            {
                int price = CalcPrice(playerShip.Data.shipTier * 4 + (int)level + 1);

                if (PlayerData.TryBuy(price))
                {
                    level++;
                    // The levels value is held as an object so that SetValue writes into that one
                    // instance, which is then assigned back to shipLevels.
                    object valueBox = playerShip.Data.shipLevels;
                    AnalyticsWrapper.LogEvent("shipUpgrade", new Dictionary<string, object>() { { "statistic", field.ToString() } });
                    field.SetValue(valueBox, level);
                    playerShip.Data.shipLevels = (ShipStatistics)valueBox;
                    // Marks the ship's statistics as needing recalculation after the level change.
                    playerShip.statisticsAreDirty = true;
                }
                else
                {
                    Debug.Log("You dont have enough money");
                }
            }
            // Runs whether or not the purchase succeeded, so the display and upgrade listeners
            // refresh either way.
            UpdateStatistics();
            OnShipStatsUpgrade();
        }

        /// <summary>
        /// Cost grows by an increasing step. Any index of 2 or less costs upgradeCost, and cost(n)
        /// = cost(n-1) + (n-2) * upgradeCostMultiplier. With upgradeCost 100 and multiplier 50,
        /// that gives 100, 150 and 250 for indexes 2, 3 and 4. The recursion depth equals forLevel
        /// - 2.
        /// </summary>
        public int CalcPrice(int forLevel)
        {
            if (forLevel < 2)
                forLevel = 2;
            if (forLevel == 2)
                return WorkshopPanel.currentShipData.upgradeCost;
            return CalcPrice(forLevel - 1) + (forLevel - 2) * WorkshopPanel.currentShipData.upgradeCostMultiplier;
        }

    }
}
