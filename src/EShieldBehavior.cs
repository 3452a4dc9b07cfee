/// <summary>
/// Shield display choice: visible or invisible.
/// </summary>
public enum EShieldBehavior
{
    VISIBLE,            
    INVISIBLE
}
