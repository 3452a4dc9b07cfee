/*
 * Fills one progress bar and its "current / max" text for one part of one trophy when the object
 * is enabled. The Inspector sets trophieNames and sliderNumber. UpdateStatistics chooses the data
 * source for that pair and sets currentValue, maxValue and the fill fraction. SetProgressText then
 * formats both numbers with a short K suffix above 999.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ElsaFen.Serialization;

public class TrophiesSlider : MonoBehaviour
{
    private float currentValue;
    private float maxValue;

    public TrophiesNames trophieNames;
    public SliderNumber sliderNumber;
    public Slider slider;
    public Text progress;

    private string progressText;

    /// <summary>
    /// Fill fraction written to the slider. It is 1 once the trophy is achieved.
    /// </summary>
    private float sliderScale;

    public enum SliderNumber
    {
        First,
        Second,
        Third,
        Fourth
    }

    public void OnEnable()
    {
        UpdateStatistics(trophieNames, sliderNumber);
        slider.value = sliderScale;
        SetProgressText();
    }

    /// <summary>
    /// Each trophy reads its own source: saved current and needed amounts, three primary weapon
    /// levels, daily counters, buildings or enemies destroyed, or a count of owned items. A slider
    /// number with no case for that trophy leaves currentValue unchanged.
    /// </summary>
    private void UpdateStatistics(TrophiesNames _trophieName, SliderNumber _sliderNumber)
    {
        switch (_trophieName)
        {
            case TrophiesNames.Bogacz:
                switch (_sliderNumber)
                {
                    case SliderNumber.First:
                        currentValue = SerializationSystem.Data.trophiesData[TrophiesNames.Bogacz].amountCurrent;
                        maxValue = SerializationSystem.Data.trophiesData[TrophiesNames.Bogacz].amountNeeded;
                        sliderScale = currentValue / maxValue;
                        break;
                }
                break;

            // Each of the first three sliders shows one weapon's level against the same needed
            // amount.
            case TrophiesNames.Wyposazony:
                switch (_sliderNumber)
                {
                    case SliderNumber.First:
                        currentValue = CheckPrimaryWeaponLvl(WeaponType.Laser);
                        break;
                    case SliderNumber.Second:
                        currentValue = CheckPrimaryWeaponLvl(WeaponType.Minigun);
                        break;
                    case SliderNumber.Third:
                        currentValue = CheckPrimaryWeaponLvl(WeaponType.Rockets);
                        break;
                }
                maxValue = SerializationSystem.Data.trophiesData[TrophiesNames.Wyposazony].amountNeeded;
                break;

            case TrophiesNames.CodziennaRutyna:
                switch (_sliderNumber)
                {
                    case SliderNumber.First:
                        currentValue = SerializationSystem.Data.trophiesData[TrophiesNames.CodziennaRutyna].amountCurrent;
                        break;
                }
                maxValue = SerializationSystem.Data.trophiesData[TrophiesNames.CodziennaRutyna].amountNeeded;
                break;

            case TrophiesNames.PanIWladca:
                switch (_sliderNumber)
                {
                    // Two sliders compare buildings destroyed and enemies destroyed against one
                    // shared needed amount.
                    case SliderNumber.First:
                        currentValue = SerializationSystem.Data.playerData.buildingDestroyed;
                        break;
                    case SliderNumber.Second:
                        currentValue = SerializationSystem.Data.playerData.enemiesDestroyed;
                        break;
                }
                maxValue = SerializationSystem.Data.trophiesData[TrophiesNames.PanIWladca].amountNeeded;
                break;

            case TrophiesNames.Kolekcjoner:
                switch (_sliderNumber)
                {
                    case SliderNumber.First:
                        // Counts how many of six non-consumable items are owned, so the maximum is
                        // fixed at 6.
                        currentValue = 0;
                        maxValue = 6;
                        if (PlayerData.HasNonConsumableItem("x5")) currentValue++;
                        if (PlayerData.HasNonConsumableItem("nemesis")) currentValue++;
                        if (PlayerData.HasNonConsumableItem("antioch")) currentValue++;
                        if (PlayerData.HasNonConsumableItem("reaver")) currentValue++;
                        if (PlayerData.HasNonConsumableItem("lambert")) currentValue++;
                        if (PlayerData.HasNonConsumableItem("thanatos")) currentValue++;
                        break;
                }
                break;
        }

        // An achieved trophy always shows a full bar, whatever the stored counts are.
        if (!SerializationSystem.Data.trophiesData[_trophieName].isAchieved)
            sliderScale = currentValue / maxValue;
        else
            sliderScale = 1;
    }

    private void SetProgressText()
    {
        // The text never shows a value above the maximum. For example, current 12 with max 10
        // shows "10 / 10", as does any achieved trophy.
        if (SerializationSystem.Data.trophiesData[trophieNames].isAchieved || currentValue > maxValue)
        {
            progressText = UnitConversion(maxValue) + " / " + UnitConversion(maxValue);
            progress.text = progressText;
        }
        else
        {
            progressText = UnitConversion(currentValue) + " / " + UnitConversion(maxValue);
            progress.text = progressText;
        }
    }

    /// <summary>
    /// Below 1000 the number is shown as is. Below 10000 it becomes thousands with one decimal, so
    /// 2500 gives "2.5K". From 10000 up it is rounded to whole thousands, so 12345 gives "12K".
    /// </summary>
    private string UnitConversion(float ammount)
    {
        if (ammount < 1000)
        {
            return ammount.ToString();
        }
        else if (ammount < 10000)
        {
            return Math.Round(ammount / 1000, 1) + "K";
        }
        else
        {
            return Math.Round(ammount / 1000, 0) + "K";
        }
    }

    /// <summary>
    /// Checks the primary weapon level to determine if the player has completed a specific trophy.
    /// </summary>
    /// <param name="_weaponType">The type of primary weapon.</param>
    /// <returns>The weapon level back to the core trohpy script.</returns>
    int CheckPrimaryWeaponLvl(WeaponType _weaponType)
    {
        // Only owned weapons report a level; any weapon type without a case also gives 0.
        switch (_weaponType)
        {
            case WeaponType.Laser:
                if (PlayerData.HasNonConsumableItem("laser"))
                {
                    WeaponSerializationData weaponData;
                    SerializationSystem.Data.weaponsData.TryGetValue(WeaponType.Laser, out weaponData);
                    return weaponData.level;
                }
                else
                    return 0;
            case WeaponType.Minigun:
                if (PlayerData.HasNonConsumableItem("minigun"))
                {
                    WeaponSerializationData weaponData;
                    SerializationSystem.Data.weaponsData.TryGetValue(WeaponType.Minigun, out weaponData);
                    return weaponData.level;
                }
                else
                    return 0;
            case WeaponType.Rockets:
                if (PlayerData.HasNonConsumableItem("rockets"))
                {
                    WeaponSerializationData weaponData;
                    SerializationSystem.Data.weaponsData.TryGetValue(WeaponType.Rockets, out weaponData);
                    return weaponData.level;
                }
                else
                    return 0;
        }
        return 0;
    }
}
