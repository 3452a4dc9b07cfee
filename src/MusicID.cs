/// <summary>
/// Music tracks of the sounds database.
/// </summary>
public enum MusicID
{
    MainMenu,
    Mission,
    Arena,
}
