/*
 * Intro screen: when shown, it snaps the main menu camera to this panel's spot and disables the
 * camera rotation component. FinishIntro waits half a real-time second and then shows
 * FractionPanel through PanelSwitcher.
 */
using ElsaFen.UI;
using System.Collections;
using UnityEngine;

namespace PlanetWars.GUI
{
    public class IntroPanel : PrimePanel
    {
        protected override void ShowContent()
        {
            base.ShowContent();

            Singleton<MainMenuRefsCenter>.Instance.movingCamera.InstantMoveCamera(panelType);
            Singleton<MainMenuRefsCenter>.Instance.camRotate.enabled = false;
        }

        public void FinishIntro()
        {
            StartCoroutine(ShowFade());
        }

        public IEnumerator ShowFade()
        {
            yield return new WaitForSecondsRealtime(0.5f);
            ElsaFen.UI.PanelSwitcher.ShowPanel(ElsaFen.UI.PanelType.FractionPanel, false);
            
        }
    }
}
