namespace PlanetWars.InputControl
{
    /// <summary>
    /// Mouse button numbers as Input.GetMouseButton* takes them.
    /// </summary>
    public enum MouseButtons
    {
        left = 0,
        right = 1,
    }
}
