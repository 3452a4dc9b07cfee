/*
 * Serializable skin entry whose materials are loaded from a SkinMaterials asset under DATA/Skins.
 */
using System;
using System.Collections.Generic;
using PlanetWars.Data;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PlanetWars.Data
{
    [Serializable]
    public class Skin : BuyableBase
    {
        const string SKINS_PATH = "DATA/Skins";

        public string skinName;
        public Sprite icon;
        public string skinsMaterialsFile;

        /// <summary>
        /// Each read runs a new Resources.Load, for example DATA/Skins/Red. It returns null when
        /// the asset is missing or has the wrong type.
        /// </summary>
        public List<Material> SkinMaterials
        {
            get
            {
                var skinMaterialsData =
                    Resources.Load(string.Format("{0}/{1}", SKINS_PATH, skinsMaterialsFile)) as SkinMaterials;
                return skinMaterialsData == null ? null : skinMaterialsData.materials;
            }
        }
    }
}
