/*
 * Serializable planet record whose missions are kept as database asset names and loaded on request
 * from Resources through LoadMissionData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Data
{
    [Serializable]
    public class Planet : BuyableBase
    {
        [NonSerialized]
        public int planetIndex;
        public string planetName;
        public string planetDescription;
        public bool isComingSoon;
        public Sprite planetMaterial;

        public List<string> missionsDatabases;

        public Planet(List<MissionData> mission, string planetName, string planetDescription, Sprite planetTexture)
        {
        }

        public MissionData LoadMissionData(int index)
        {
            MissionData missionData = null;
            // Returns null when the index is past the list end, or when the asset is missing or is
            // not a MissionDatabase.
            if (index < missionsDatabases.Count)
            {
                // A list entry "Mission1" loads the Resources asset at DATA/Missions/Mission1.
                var db = Resources.Load(string.Format("DATA/Missions/{0}", missionsDatabases[index])) as MissionDatabase;
                if (db != null)
                {
                    missionData = db.data;
                }
            }
            return missionData;
        }
    }
}
