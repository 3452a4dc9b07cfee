using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaFen.UI
{
    /// <summary>
    /// Drives the main-menu screens, keeping a single current PrimePanel instantiated from a
    /// Resources prefab under the canvas. On each change the old panel is destroyed and its type is
    /// pushed onto a stack that Back pops. State is static, so other classes call ShowPanel and
    /// Back directly, but the canvas is set only once this component's Awake has run.
    /// </summary>
    public class PanelSwitcher : MonoBehaviour
    {
        public static PrimePanel currentPanel;

        public static Action<PrimePanel> BeforePanelChanged = delegate { };
        public static Action<PrimePanel> OnPanelChanged = delegate { };

        public static Stack<PanelType> panelsHistory = new Stack<PanelType>();

        public PanelType startPanel;
        public static PanelType nextPanel;

        private static Canvas canvas;
        [SerializeField] private Canvas mainCanvas;

        private void Awake()
        {
            canvas = mainCanvas;
        }

        private void Start()
        {
            ShowPanel(startPanel, true);
        }

        private void OnDestroy()
        {
            currentPanel = null;
        }

        /// <summary>
        /// Example: from A, ShowPanel(B) pushes A and ShowPanel(C) pushes B; Back then pops B and
        /// shows it without pushing C, leaving just A. Requesting the panel already shown does
        /// nothing.
        /// </summary>
        public static void ShowPanel(PanelType type, bool addToHistory = true)
        {
            if (currentPanel && currentPanel.panelType == type)
                return;
            HidePreviousPanel(addToHistory);
            ShowNewPanel(type);
            nextPanel = type;
        }

        public static void Back()
        {
            if (panelsHistory.Count > 0)
            {
                ShowPanel(panelsHistory.Pop(), false);
            }
        }
		
		private static void HidePreviousPanel(bool addToHistory)
		 {
             if (currentPanel)
            {
                currentPanel.Hide();
                if(addToHistory)				
                    panelsHistory.Push(currentPanel.panelType);
            }
         }
		
		private static void ShowNewPanel(PanelType type)
		 {
            BeforePanelChanged(currentPanel);
            UnloadPanel();
            // When the prefab is active, its MinorPanel.Awake runs during Instantiate and hides
            // the content, so it stays hidden while OnPanelChanged listeners run and only Show
            // makes it visible. If no prefab matches, currentPanel becomes null after the old
            // panel was destroyed.
            currentPanel = LoadPanel(type);
            if (currentPanel != null)
            {
                OnPanelChanged(currentPanel);
                currentPanel.Show();
            }
         }
	
        private static PrimePanel LoadPanel(PanelType type)
        {
            PrimePanel loadedPanel = null;
            GameObject panel = Resources.Load(GetPath(type)) as GameObject;
            if(panel != null)
            {
                GameObject loadedPanelObj = Instantiate(panel);
                loadedPanelObj.transform.SetParent(canvas.transform, false);
                loadedPanel = loadedPanelObj.GetComponent<PrimePanel>();
            }		
            return loadedPanel;
        }
	
        private static void UnloadPanel()
        {
            Resources.UnloadUnusedAssets();
            if (currentPanel != null)
            {
                Destroy(currentPanel.gameObject);
            }
        }
	
        private static string GetPath(PanelType type)
        {
            // The enum name of the type forms the prefab path inside a Resources folder.
            return string.Format("UI/MainMenuPanels/{0}", type);
        }

        public static bool CurrectPanelIsType(PanelType type)
        {
            return currentPanel == null ? false : currentPanel.panelType == type;
        }
    }
}
