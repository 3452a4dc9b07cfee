/*
 * Marks in PlayerData that the play-mode panel has been opened before the base class shows it.
 */
using ElsaFen.UI;
using PlanetWars.Data;

namespace PlanetWars.GUI
{
	public class PlaymodePanel : PrimePanel
	{
		protected override void ShowContent()
		{
			PlayerData.Data.playmodeOpened = 1;
			base.ShowContent();
		}
	}
}
