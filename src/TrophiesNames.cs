/// <summary>
/// The six trophies, in shelf order; the names are keys in the save file.
/// </summary>
public enum TrophiesNames
{
    Bogacz,
    NaKoniecSwiata,
    Wyposazony,
    CodziennaRutyna,
    Kolekcjoner,
    PanIWladca,
}
