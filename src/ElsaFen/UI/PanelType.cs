/*
 * Identifies menu panels, giving each one its own bit so that several values can be OR-ed into one
 * mask.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace ElsaFen.UI
{
    public enum PanelType
    {
        /// <summary>
        /// Each value is a distinct power of two: MainPanel | ShopPanel gives 0x21, and (mask &amp;
        /// ShopPanel) != 0 tests for the shop panel alone.
        /// </summary>
        MainPanel = 0x01,
        WorkshopPanel = 0x02,
        MissionsPanel = 0x04,
        SettingsPanel = 0x08,
        RANKS = 0x10,
        ShopPanel = 0x20,
        InputPlayerNamePanel = 0x40,
        FractionPanel = 0x80,
        WeaponsPanel = 0x100,
        BannerPanel = 0x200,
        IntroPanel = 0x400,
        TrophiesPanel = 0x800,
        PlaymodePanel = 0x1000,
        ArtifactsPanel = 0x2000,
        StatisticsPanel = 0x4000,
        ArenaPanel = 0x8000,
        PLAYGROUND = 0x10000,
        InputModePanel = 0x20000,
    }
}
