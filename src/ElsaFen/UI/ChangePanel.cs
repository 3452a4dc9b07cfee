/*
 * While enabled, a click opens panelType through PanelSwitcher.ShowPanel and pushes the current
 * panel onto the back history.
 */
using UnityEngine.UI;

namespace ElsaFen.UI
{
	public class ChangePanel : PlanetWars.GUI.ButtonExtension<Button>
	{
		public PanelType panelType;
		
		private void OnEnable()
		{
			if(Button)
				Button.onClick.AddListener(OnClick);
		}
		
		private void OnDisable()
		{
			if(Button)
				Button.onClick.RemoveListener(OnClick);
		}

		public virtual void OnClick()
		{
			PanelSwitcher.ShowPanel(panelType, true);
		}	
	}
}
