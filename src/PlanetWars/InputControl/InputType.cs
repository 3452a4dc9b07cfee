namespace PlanetWars.InputControl
{
    /// <summary>
    /// Input modes; each value is the index of its object in InputEventListener.inputObjects and
    /// the value kept in the save as inputMode.
    /// </summary>
    public enum InputType
    {
        accelerometer = 0,
        classicStick = 1,
        mouseInput = 2,
    }
}
