/*
 * A menu tutorial step that stores its text plus arrow and dialog placement, and reports
 * completion by checking a PlayerData counter for its action type together with the panel
 * PanelSwitcher currently shows. Editor context-menu commands copy the arrow and dialog positions
 * from scene objects found by name into these fields, and write them back to those objects.
 */
using ElsaFen.UI;
using UnityEngine;

namespace PlanetWars.MenuTutorial
{
    public class MenuTutorialAction :MonoBehaviour
    {
        public TutorialActionType actionType;
        public string text;
        public Vector2 arrowCoordinates;
        public float zArrowRotation;

        public Vector2 dialogCoordinates;
        /// <summary>
        /// Checks if the Action was completed.
        /// </summary>
        public bool IsActionCompleted()
        {
            if (actionType == TutorialActionType.WORKSHOP)
            {
                return PlayerData.Data.workshopOpened > 0 && IsPanelOpened(PanelType.WorkshopPanel);
            }

            if (actionType == TutorialActionType.POPUP)
            {
                return PlayerData.Data.buyPopupOpened > 0 && IsPanelOpened(PanelType.WorkshopPanel);
            }

            if (actionType == TutorialActionType.SHIPBOUGHT)
            {
                return PlayerData.Data.firstShipBought > 0 && IsPanelOpened(PanelType.WorkshopPanel);
            }

            if (actionType == TutorialActionType.MENU)
            {
                // MENU needs menuOpened above 1 and MENU2 needs it above 2, so one counter marks
                // two menu visits: a value of 2 completes MENU but not MENU2.
                return PlayerData.Data.menuOpened > 1 && IsPanelOpened(PanelType.MainPanel);
            }

            if (actionType == TutorialActionType.ARMORY)
            {
                return PlayerData.Data.weaponsOpened > 0 && IsPanelOpened(PanelType.WeaponsPanel);
            }

            if (actionType == TutorialActionType.POPUP2)
            {
                // Like MENU2, this reuses the POPUP counter and needs a second buy popup opening,
                // this time on the weapons panel.
                return PlayerData.Data.buyPopupOpened > 1 && IsPanelOpened(PanelType.WeaponsPanel);
            }

            if (actionType == TutorialActionType.HASWEAPON)
            {
                return PlayerData.Data.primaryWeapons.Count > 0 && IsPanelOpened(PanelType.WeaponsPanel);
            }

            if (actionType == TutorialActionType.TABSECONDARY)
            {
                return PlayerData.Data.secondaryTabsClicked > 0 && IsPanelOpened(PanelType.WeaponsPanel);
            }

            if (actionType == TutorialActionType.MENU2)
            {
                return PlayerData.Data.menuOpened > 2 && IsPanelOpened(PanelType.MainPanel);
            }

            if (actionType == TutorialActionType.PLAYMODEPANEL)
            {
                return PlayerData.Data.playmodeOpened > 0 && IsPanelOpened(PanelType.PlaymodePanel);
            }

            if (actionType == TutorialActionType.MISSIONPANEL)
            {
                return PlayerData.Data.missionsOpened > 0 && IsPanelOpened(PanelType.MissionsPanel);
            }

            if (actionType == TutorialActionType.MISSION)
            {
                return PlayerData.Data.menuTutorialCompleted > 0 && IsPanelOpened(PanelType.MissionsPanel);
            }


            return false;
        }

        private bool IsPanelOpened(PanelType panel)
        {
            // Gives false when no panel is current, so every action type stays incomplete until a
            // panel has been set.
            return PanelSwitcher.currentPanel != null && PanelSwitcher.currentPanel.panelType == panel;
        }
        
        [ContextMenu("CopyArrowPosition")]        
        public void CopyArrowPosition()
        {
        // Records the arrow's current anchored position and z angle so RevertArrowAndDialog can
        // put it back later.
        arrowCoordinates =GameObject.Find("MenuTutorial_Arrow").GetComponent<RectTransform>().anchoredPosition;
        zArrowRotation = GameObject.Find("MenuTutorial_Arrow").GetComponent<RectTransform>().localEulerAngles.z;
        }
        
        [ContextMenu("CopyDialogPosition")]        
        public void CopyDialogPosition()
        {
        	// Records the dialog panel's current anchored position for RevertArrowAndDialog to
        	// restore.
        	dialogCoordinates = GameObject.Find("MenuTutorial_DialogPanel").GetComponent<RectTransform>().anchoredPosition;
        }
        
        
        [ContextMenu("RevertArrowAndDialog")]
        public void RevertArrowAndDialog()
        {
            GameObject.Find("MenuTutorial_DialogPanel").GetComponent<RectTransform>().anchoredPosition =  dialogCoordinates;
	        GameObject.Find("MenuTutorial_Arrow").GetComponent<RectTransform>().anchoredPosition =  arrowCoordinates;
	        // The x and y angles are set to zero, so only the z rotation saved by
	        // CopyArrowPosition is restored.
	        GameObject.Find("MenuTutorial_Arrow").GetComponent<RectTransform>().localEulerAngles =  new Vector3(0f,0f,zArrowRotation);
        }
    }
}
