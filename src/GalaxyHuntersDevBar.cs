using ElsaFen.DevBar;

/// <summary>
/// Empty subclass; all behaviour comes from the ElsaFen DevBar.
/// </summary>
public class GalaxyHuntersDevBar : DevBar
{
}
