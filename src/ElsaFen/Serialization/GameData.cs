using System;
using System.Collections.Generic;
using PlanetWars.Data;
using PlanetWars.Player;

namespace ElsaFen.Serialization
{
    /// <summary>
    /// Everything the save file holds. The constructor leaves the collections empty, because
    /// JsonConvert.PopulateObject adds the saved entries to them; InitData fills a new game.
    /// </summary>
    [Serializable]
    public class GameData
    {
        private const int BogaczGoldNeeded = 100000;
        private const int WyposazonyLevelNeeded = 10;
        private const int CodziennaRutynaDaysNeeded = 7;
        private const int PanIWladcaDestroyedNeeded = 1000;

        public PlayerSerializationData playerData = new PlayerSerializationData();
        public Dictionary<ShipType, ShipSerializationData> shipData = new Dictionary<ShipType, ShipSerializationData>();
        public Dictionary<WeaponType, WeaponSerializationData> weaponsData = new Dictionary<WeaponType, WeaponSerializationData>();
        public Dictionary<TrophiesNames, TrophiesSerializationData> trophiesData = new Dictionary<TrophiesNames, TrophiesSerializationData>();
        public Dictionary<ArtifactNames, ArtifactSerializationData> artifactsData = new Dictionary<ArtifactNames, ArtifactSerializationData>();
        public DateTime saveDate;

        public void InitData()
        {
            playerData.primaryWeapons = new List<WeaponType>();
            playerData.secondaryWeapons = new List<WeaponType>();
            playerData.shouldSendNotifications = 1;
            // The middle of the gyroscope sensitivity slider (GyroscopeSettings).
            playerData.horizontalSensitivity = 2.1f;
            playerData.verticalSensitivity = 1.2f;
            CoreData coreData = DataCenter.coreData.Get;
            if (coreData != null && coreData.energy != null)
            {
                playerData.energy = coreData.energy.startEnergyCapacity;
            }

            shipData.Clear();
            foreach (ShipType ship in Enum.GetValues(typeof(ShipType)))
            {
                shipData[ship] = new ShipSerializationData();
            }

            // Level 1 is the first level; upgrade prices start at level 2 (WeaponButton.CalcPrice).
            weaponsData.Clear();
            foreach (WeaponType weapon in Enum.GetValues(typeof(WeaponType)))
            {
                weaponsData[weapon] = new WeaponSerializationData { level = 1 };
            }

            trophiesData.Clear();
            foreach (TrophiesNames trophy in Enum.GetValues(typeof(TrophiesNames)))
            {
                trophiesData[trophy] = new TrophiesSerializationData { amountNeeded = GetTrophyTarget(trophy) };
            }

            artifactsData.Clear();
            foreach (ArtifactNames artifact in Enum.GetValues(typeof(ArtifactNames)))
            {
                artifactsData[artifact] = new ArtifactSerializationData();
            }
        }

        /// <summary>
        /// Bogacz counts gold earned, Wyposazony the level of every primary weapon, CodziennaRutyna
        /// days logged in a row, PanIWladca both enemies and buildings destroyed; Kolekcjoner
        /// needs every ship and NaKoniecSwiata every star of the four planets.
        /// </summary>
        private static int GetTrophyTarget(TrophiesNames trophy)
        {
            switch (trophy)
            {
                case TrophiesNames.Bogacz:
                    return BogaczGoldNeeded;
                case TrophiesNames.Wyposazony:
                    return WyposazonyLevelNeeded;
                case TrophiesNames.CodziennaRutyna:
                    return CodziennaRutynaDaysNeeded;
                case TrophiesNames.PanIWladca:
                    return PanIWladcaDestroyedNeeded;
                case TrophiesNames.Kolekcjoner:
                    return Enum.GetValues(typeof(ShipType)).Length;
                case TrophiesNames.NaKoniecSwiata:
                    return 4;
            }
            return 0;
        }
    }
}
