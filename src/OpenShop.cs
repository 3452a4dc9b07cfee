/*
 * Writes the chosen item category into ShopPanel's static field before showing panelType, so the
 * value is in place when the panel appears.
 */
using ElsaFen.UI;
using PlanetWars.GUI;
using UnityEngine;
using UnityEngine.UI;

public class OpenShop : ChangePanel
{
    public ItemType whatToOpen;

    public override void OnClick()
    {
        ShopPanel.whatToOpen = whatToOpen;
            ElsaFen.UI.PanelSwitcher.ShowPanel(panelType, true);
    }
}
