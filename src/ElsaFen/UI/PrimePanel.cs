/*
 * A MinorPanel tagged with the PanelType that PanelSwitcher loads and compares.
 */
using UnityEngine;

namespace ElsaFen.UI
{
    public class PrimePanel : MinorPanel 
    {
		public PanelType panelType;	
    }
}
