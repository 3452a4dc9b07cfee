using UnityEngine;

/// <summary>
/// Empty subclass; all behaviour comes from ElsaFen.Cheater.Cheater.
/// </summary>
public class GalaxyHuntersCheater : ElsaFen.Cheater.Cheater
{
}
