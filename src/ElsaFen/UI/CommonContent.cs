/*
 * Shared UI content that shows or hides itself whenever PanelSwitcher changes panel, depending on
 * visibleIn.
 */
using UnityEngine;
namespace ElsaFen.UI
{
    public class CommonContent : MinorPanel
    {
		[HideInInspector]
        public PanelType visibleIn;
        protected override void Awake()
        {
            base.Awake();
            PanelSwitcher.OnPanelChanged += HandlePanelChange;
        }
		
        protected virtual void OnDestroy()
        {
            PanelSwitcher.OnPanelChanged -= HandlePanelChange;
        }
		
        protected virtual void HandlePanelChange(PrimePanel panel)
        {
           // visibleIn acts as a bit mask: with visibleIn = A|B and panel type B, (A|B)&B == B, so
           // the content shows.
           Set( (visibleIn & panel.panelType) == panel.panelType );   
        }
		
    }
}
