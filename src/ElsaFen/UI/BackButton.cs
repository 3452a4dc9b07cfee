/*
 * Button component that, while enabled, calls PanelSwitcher.Back on click; with an empty panel
 * history the click does nothing.
 */
using UnityEngine.UI;
using System;

namespace ElsaFen.UI
{
    public class BackButton : PlanetWars.GUI.ButtonExtension<Button>
    {
        public static Action OnBackButton = delegate { };
		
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
			PanelSwitcher.Back();
		}		
    }
}
