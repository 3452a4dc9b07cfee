/*
 * Runs the take-over button UI. Static events carry trigger entry, exit and completion: entering
 * stores the objective and shows and labels the button, leaving hides it. While TakeOverHold is in
 * effect, Update calls the objective's TakeOverObjective each frame and fills the progress bar;
 * TakeOverRelese or a player hit stops the hold and resets progress.
 */
using PlanetWars.ObjectiveSystem.SideObjectives;
using PlanetWars.Player;
using System;
using UnityEngine;
using UnityEngine.UI;
using ElsaFen.Localization;

public class TakeOverSystem : MonoBehaviour
{
	/// <summary>
	/// All three events start as empty delegates, so Invoke works with no subscribers.
	/// </summary>
	public static Action<ObjectiveBase, string> OnPlayerInsideTakeOverTrigger = delegate ( ObjectiveBase a, string b ) { };
	public static Action OnPlayerOutsideTakeOverTrigger = delegate() { };
	public static Action<ObjectiveBase> OnPlayerHasTaken = delegate ( ObjectiveBase a ) { };

	public Button takeOverButton;
	public Image takeOverProgressBar;
	public LocalizationText takeOverButtonText;
	public ObjectiveBase takeOverObjective { get; set; }

	bool isTakingOver;

	void OnEnable ()
	{
		OnPlayerInsideTakeOverTrigger += HandleOnPlayerInsideTakeOverTrigger;
		OnPlayerOutsideTakeOverTrigger += HandleOnPlayerOutsideTakeOverTrigger;
		PlayerHpManager.OnPlayerHit += HandleOnPlayerHit;
	}

	void OnDisable ()
	{
		OnPlayerInsideTakeOverTrigger -= HandleOnPlayerInsideTakeOverTrigger;
		OnPlayerOutsideTakeOverTrigger -= HandleOnPlayerOutsideTakeOverTrigger;
		PlayerHpManager.OnPlayerHit -= HandleOnPlayerHit;
	}

	private void HandleOnPlayerHit ()
	{
		if (isTakingOver){
			TakeOverRelese();

			// Hiding then showing resets stayTime and the bar while leaving the button visible;
			// hiding only acts when the button is active.
			SetTakeOverButtonState(false);
			SetTakeOverButtonState(true);
		}
	}

	void Update ()
	{
		TakeOver();
	}

	void TakeOver ()
	{
		if ( !isTakingOver )
			return;

        if (takeOverObjective != null)
        {
		    takeOverObjective.TakeOverObjective();
        }

        if ( takeOverProgressBar != null && takeOverObjective != null)
        {
			// Fill is stayTime over time: 1.5 of 3 seconds shows half.
			takeOverProgressBar.fillAmount = takeOverObjective.stayTime / takeOverObjective.time;
        }
	}

	public void TakeOverHold ()
	{
		isTakingOver = true;
	}

	public void TakeOverRelese ()
	{
		if ( takeOverObjective != null )
		{
			takeOverObjective.stayTime = 0;
		}
		isTakingOver = false;
		if ( takeOverProgressBar != null && takeOverObjective != null)
		{
			takeOverProgressBar.fillAmount = takeOverObjective.stayTime / takeOverObjective.time;
		}
	}

	public void SetTakeOverButtonState ( bool state )
	{
		if ( takeOverButton == null )
			return;

		// State changes only when the button's visibility differs, so repeated calls do nothing.
		if ( state == true && !takeOverButton.isActiveAndEnabled )
		{
			takeOverButton.gameObject.SetActive(true);
		}
		if ( state == false && takeOverButton.isActiveAndEnabled )
		{
			// Hiding also ends any hold and zeroes stayTime and the bar, and relies on
			// takeOverObjective and takeOverProgressBar being set.
			isTakingOver = false;
			takeOverButton.gameObject.SetActive(false);
			takeOverObjective.stayTime = 0;
			takeOverProgressBar.fillAmount = 0;
		}
	}

	public void SetTakeOverButtonName ( string textKey )
	{
		if ( takeOverButtonText == null )
			return;

		takeOverButtonText.Key = textKey;
	}

	void HandleOnPlayerInsideTakeOverTrigger ( ObjectiveBase objective, string takeOverButtonText )
	{
		takeOverObjective = objective;

		SetTakeOverButtonState(true);
		SetTakeOverButtonName(takeOverButtonText);
	}

	void HandleOnPlayerOutsideTakeOverTrigger ()
	{
		SetTakeOverButtonState(false);
	}
}
