/// <summary>
/// 2D sounds played through SoundSystem. ButtonClick comes first, so a click sound left unset
/// plays the button click.
/// </summary>
public enum SoundId
{
    ButtonClick,
    AvatarShow,
    GoldCollected,
    ItemCollected,
    ObjectiveComplited,
    SideObjectiveComplited,
    MissionComplited,
    MissionFailed,
    ShowLoadingScreen,
    HideLoadingScreen,
}
