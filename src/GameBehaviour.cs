using System;

/// <summary>
/// Whether gameplay has started: false while a scene loads, true once the player has tapped to
/// continue on the loading screen.
/// </summary>
public static class GameBehaviour
{
    public static bool gameStarted;

    public static Action OnSceneReady = () => { };
}
