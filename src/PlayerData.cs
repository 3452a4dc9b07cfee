using System;
using System.Collections.Generic;
using ElsaFen.Serialization;
using PlanetWars.Data;

/// <summary>
/// The player's progress, kept in the save (SerializationSystem.Data.playerData).
/// </summary>
public static class PlayerData
{
    public static PlayerSerializationData Data
    {
        get { return SerializationSystem.Data.playerData; }
    }

    /// <summary>
    /// Level from the experience points; also kept in Data.level.
    /// </summary>
    public static int Level
    {
        get
        {
            Data.level = GetLevel(Data.experiencePoints);
            return Data.level;
        }
    }

    /// <summary>
    /// Level L lasts from PlayerLevels.GetNeededExpForLevel(L - 1) up to GetNeededExpForLevel(L),
    /// so the level is the number of thresholds reached; e.g. levels { 0, 100, 250 } give level 1
    /// for 0 to 99 points and level 2 for 100 to 249.
    /// </summary>
    public static int GetLevel(int experience)
    {
        int[] levels = DataCenter.playerLevels.Get.levels;
        int level = 0;
        while (level < levels.Length && levels[level] <= experience)
        {
            level++;
        }
        return level;
    }

    public static void AddGold(int value)
    {
        Data.gold += value;
        if (value > 0)
        {
            Data.totalGold += value;
            TrophiesSerializationData bogacz;
            if (SerializationSystem.Data.trophiesData.TryGetValue(TrophiesNames.Bogacz, out bogacz))
            {
                bogacz.amountCurrent += value;
            }
            TrophiesController.OnTrophyUpdate(TrophiesNames.Bogacz);
        }
    }

    public static void AddEridium(int value)
    {
        Data.eridium += value;
        if (value > 0)
        {
            Data.totalEridium += value;
        }
    }

    /// <summary>
    /// Pays the price in gold when there is enough.
    /// </summary>
    public static bool TryBuy(int price)
    {
        if (Data.gold < price)
        {
            return false;
        }
        Data.gold -= price;
        return true;
    }

    public static string GetKey(int planetIndex, int missionIndex)
    {
        return planetIndex + "_" + missionIndex;
    }

    public static string GetCurrentMisisonKey()
    {
        return GetKey(RefsCenter.CurrentPlanetIndex, RefsCenter.CurrentMissionIndex);
    }

    /// <summary>
    /// A mission is unlocked once it has an entry in missionsData.
    /// </summary>
    public static void UnlockMission(int planetIndex, int missionIndex)
    {
        string key = GetKey(planetIndex, missionIndex);
        if (!Data.missionsData.ContainsKey(key))
        {
            Data.missionsData[key] = new MissionSerializationData();
        }
    }

    public static bool IsMissionLocked(int planetIndex, int missionIndex)
    {
        return !Data.missionsData.ContainsKey(GetKey(planetIndex, missionIndex));
    }

    public static bool IsCurrentMissionLocked()
    {
        return IsMissionLocked(RefsCenter.CurrentPlanetIndex, RefsCenter.CurrentMissionIndex);
    }

    public static bool HasNonConsumableItem(string productId)
    {
        return Data.ownedItems.Contains(productId);
    }

    /// <summary>
    /// Boost expiry times are written with DateTime.Now.ToString() (ExpiringItem), so they are read
    /// back in the same culture; an unreadable one counts as expired.
    /// </summary>
    public static bool HasActiveBoostOfType(string productId)
    {
        return GetRemainingBoostTime(productId) > TimeSpan.Zero;
    }

    public static TimeSpan GetRemainingBoostTime(string productId)
    {
        TimeSpan remaining = TimeSpan.Zero;
        DateTime now = DateTime.Now;
        foreach (Boost boost in Data.boosts)
        {
            DateTime expiresAt;
            if (boost.shopItem == productId && DateTime.TryParse(boost.expiresAt, out expiresAt) && expiresAt - now > remaining)
            {
                remaining = expiresAt - now;
            }
        }
        return remaining;
    }

    public static bool PlayerHasAllShips()
    {
        return CountOwnedShips() == DataCenter.shipsDatabase.Get.ships.Count;
    }

    public static bool PlayerHasTwoShips()
    {
        return CountOwnedShips() >= 2;
    }

    /// <summary>
    /// A ship with an empty shopId is owned from the start, as in the workshop.
    /// </summary>
    private static int CountOwnedShips()
    {
        int count = 0;
        foreach (ShipDescription ship in DataCenter.shipsDatabase.Get.ships)
        {
            if (ship.shopId == string.Empty || HasNonConsumableItem(ship.shopId))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// True when every primary weapon is owned and at least at the given level.
    /// </summary>
    public static bool PlayerHasAllWeaponsOnLvL(int level)
    {
        foreach (WeaponInfo weapon in DataCenter.weaponsDatabase.Get.weapons)
        {
            if (weapon.WeaponScript.equipmentType != EquipmentType.PRIMARY_WEAPON)
            {
                continue;
            }
            WeaponSerializationData weaponData;
            if ((weapon.shopId != string.Empty && !HasNonConsumableItem(weapon.shopId))
                || !SerializationSystem.Data.weaponsData.TryGetValue(weapon.weaponID, out weaponData)
                || weaponData.level < level)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// An id seen for the first time gets a new entry, which shows.
    /// </summary>
    public static DialogDataProperty GetDialogDataById(string id)
    {
        DialogData dialogData = Data.dialogData.Find(x => x.id == id);
        if (dialogData == null)
        {
            dialogData = new DialogData(id, new DialogDataProperty());
            Data.dialogData.Add(dialogData);
        }
        return dialogData.dialogDataProperty;
    }

    public static void SetDialogDataById(string id, DialogDataProperty dialogDataProperty)
    {
        DialogData dialogData = Data.dialogData.Find(x => x.id == id);
        if (dialogData == null)
        {
            Data.dialogData.Add(new DialogData(id, dialogDataProperty));
        }
        else
        {
            dialogData.dialogDataProperty = dialogDataProperty;
        }
    }
}
