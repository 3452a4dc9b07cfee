/// <summary>
/// Names of the five artifacts, one enum value each.
/// </summary>
public enum ArtifactNames
{
    Natori,
    Ea,
    Gawirond,
    Omikron,
    Sharaf
}
