/*
 * Actions named by the menu tutorial, numbered from WORKSHOP at 0 to MISSION at 11.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.MenuTutorial
{
    public enum TutorialActionType
    {
        WORKSHOP, POPUP, SHIPBOUGHT, MENU, ARMORY, POPUP2, HASWEAPON, TABSECONDARY, MENU2, PLAYMODEPANEL, MISSIONPANEL, MISSION
    }
}
