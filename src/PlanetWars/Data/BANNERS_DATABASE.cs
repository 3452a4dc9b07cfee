/*
 * Asset catalog of banner parts: shapes, patterns, colors and handles. Each part derives from
 * BannerElement, which adds a sprite to BuyableBase. The four lists are serialized private fields,
 * edited in the Inspector and exposed through read-only properties that return the lists
 * themselves. GetBannerHandle picks the handle that fits the current player's avatar and level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PlanetWars.Data
{
    [CreateAssetMenuAttribute(menuName = "More/Banners Database", fileName = "BANNERS_DATABASE", order = 2)]
    public class BannersDatabase : AdvScriptableObject
    {
        [SerializeField]
        List<BannerShape> bannersShapes;
        [SerializeField]
        List<BannerPattern> bannersPatterns;
        [SerializeField]
        List<BannerColor> bannersColors;
        [SerializeField]
        List<BannerHandle> bannersHandles;

        public BannersDatabase(List<BannerShape> bannersShapes, List<BannerPattern> bannersPatterns, List<BannerColor> bannersColors, List<BannerHandle> bannersHandles)
        {
            this.bannersShapes = bannersShapes;
            this.bannersPatterns = bannersPatterns;
            this.bannersColors = bannersColors;
            this.bannersHandles = bannersHandles;
        }

        public List<BannerShape> BannersShapes
        {
            get
            {
                return bannersShapes;
            }
        }

        public List<BannerPattern> BannersPatterns
        {
            get
            {
                return bannersPatterns;
            }
        }

        public List<BannerColor> BannersColors
        {
            get
            {
                return bannersColors;
            }
        }

        public List<BannerHandle> BannersHandles
        {
            get
            {
                return bannersHandles;
            }
        }

        /// <summary>
        /// Rounds the player's level down to a multiple of 5 by integer division, then finds the
        /// first handle with the same avatarId and exactly that minLevel. For example, level 13
        /// gives 13 / 5 = 2, and 2 * 5 = 10, so levels 10 to 14 all look for minLevel 10. Handles
        /// whose minLevel is not a multiple of 5 never match. If nothing matches, Find returns
        /// null.
        /// </summary>
        public BannerHandle GetBannerHandle()
        {
            int floorLevel = PlayerData.Data.level / 5 * 5;
            return bannersHandles.Find(x => x.avatarId == PlayerData.Data.avatarId && x.minLevel == floorLevel);
        }
    }

    [Serializable]
    public class BannerElement : BuyableBase
    {
        public Sprite image;
    }

    [Serializable]
    public class BannerShape : BannerElement
    {
        public Texture texture1;
        public Texture texture2;
    }

    [Serializable]
    public class BannerPattern : BannerElement
    {
        public Texture texture;
    }

    [Serializable]
    public class BannerColor : BannerElement
    {
        public Color color;
        public Color color2;
        public Color color3;
    }

    [Serializable]
    public class BannerHandle : BannerElement
    {
        /// <summary>
        /// Both values are matched exactly by GetBannerHandle, and minLevel only matches when it is
        /// a multiple of 5.
        /// </summary>
        public int avatarId;
        public int minLevel;
        public Mesh meshToApply;
    }
}
