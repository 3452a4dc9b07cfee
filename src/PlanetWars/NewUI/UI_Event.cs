/*
 * Static hub for button state notices: OnButtonStateChange passes a ButtonType and a flag, and its
 * empty default lets it fire without listeners.
 */
using UnityEngine;
using System;

namespace PlanetWars.NewUI
{
public static class UI_Event {

	public enum ButtonType
	{
		BUTTON_TYPE_STEERING,
		BUTTON_TYPE_SHOOTING_PRIMARY,
		BUTTON_TYPE_SHOOTING_SECONDARY,
        BUTTON_TYPE_OTHER,
        BUTTON_TYPE_ALL,
        BUTTON_TYPE_LIFE_BAR,
        BUTTON_TYPE_PAUSE_BUTTON,
        BUTTON_TYPE_NONE,
	}


	public static Action<ButtonType, bool> OnButtonStateChange	= (a,b)=>{};
}
}
