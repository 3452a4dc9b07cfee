/*
 * Builds a separate camera for the pause screen that circles the Player-tagged object. The main
 * camera is turned off while this camera is shown. Resume turns the main camera back on and
 * destroys this object, and the camera goes with it. The menu button unpauses the level before
 * loading the main menu.
 */
using ElsaFen.Audio;
using UnityEngine.SceneManagement;
using UnityEngine;
using ElsaFen.Analytics;
using ElsaFen.Popups;

public class PauseMenu : MonoBehaviour
{
    public RectTransform PointerCircle;
    GameObject camObj;
    Transform player;
    Camera mainCamera;

    void OnEnable()
    {
        CreateCamera();
    }

    void OnDisable()
    {
    }

    private void OnDestroy()
    {
    }

    private void CreateCamera()
    {
        camObj = new GameObject();
        var a = camObj.AddComponent<Camera>();
        a.name = "PauseRotatingCamera";
        a.fieldOfView = 35;
        a.clearFlags = CameraClearFlags.Skybox;
        // When no camera is tagged MainCamera, the new camera keeps its default culling mask.
        if (Camera.main != null)
        {
            a.cullingMask = Camera.main.cullingMask;
        }
        a.transform.SetParent(transform);
        a.depth = 3;
        // A Player-tagged object must exist, or this lookup fails.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Places the camera 50 units behind the player. The camera is then rotated from that
        // starting point.
        camObj.transform.position = player.position + (-player.forward * 50); ;
        mainCamera = Camera.main;
        mainCamera.enabled = false;
    }

    public void PauseUpdate(float pauseDeltaTime)
    {
        if (camObj != null && player != null)
        {
            // Turns a fixed 0.5 degrees around the vertical axis on each call, whatever the frame
            // time.
            camObj.transform.RotateAround(player.position, -Vector3.up, 0.5f);
        }
        camObj.transform.LookAt(player);
    }

    void OnAccDataChanged(Vector2 val)
    {
        if (PointerCircle)
        {
            // val.y of 1 places the pointer at y = -60 + 50 = -10.
            PointerCircle.anchoredPosition = new Vector2(0, -60 + (val.y) * 50);
        }
    }

    public void ShopButton()
    {
        AmmoPopup ammoPopup = PopupsManager.ammoPopup.Get;
    }

    public void ResumeButton()
    {
        mainCamera.enabled = true;
        // The pause camera is parented to this object, so it is destroyed too.
        Destroy(gameObject);
    }

    public void MenuButton()
    {
        Singleton<LevelManager>.Instance.UnPause();
        SceneManager.LoadScene("MainMenu");
    }
}
