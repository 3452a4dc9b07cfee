using PlanetWars.MenuTutorial;
using UnityEngine;

/// <summary>
/// The main menu scene's objects that panels loaded from Resources cannot reference themselves.
/// </summary>
public class MainMenuRefsCenter : Singleton<MainMenuRefsCenter>
{
    public MovingCamera movingCamera;
    public SideRotate camRotate;
    public GameObject shipRoot;
    public Transform workshopCameraPosition;
    public Transform trophiesPosition;
    public Transform[] trophiesCameraHolders;
    public Transform artifactPosition;
    public Transform[] artifactsCameraHolder;
    public GameObject worldUI;
    public GameObject fadePanel;
    public FadeCanvasGroup fadeCanGroup;
    public MenuTutorialManager menuTutorialManager;
    public Banner banner;
}
