namespace PlanetWars.NewUI
{
    /// <summary>
    /// Marks the components that own a New UI material: UI_Button, UI_Image and UI_IndependentText.
    /// </summary>
    public interface UI_Interface
    {
    }
}
