/*
 * Keeps the chase camera behind the player ship on each physics step. It eases this object's
 * rotation and the camera root's rotation toward the ship model, optionally damps roll, then
 * places and zooms the camera from the PlayerControler's smoothed throttle. Start must find a
 * PlayerControler among the parents, because the ship model transform comes from it. While a
 * Game_UI pause event has set isPaused, FixedUpdate returns before touching anything, so the
 * MoveCamera coroutine alone drives the local position.
 */
using PlanetWars.Player;
using System.Collections;
using UnityEngine;

public class CameraControler : MonoBehaviour
{
    float lastRotate;

    [System.NonSerialized]
    public float xRotation;

    [SerializeField] private Transform cameraRoot;
    [SerializeField] private Transform xRotateObject;

    [SerializeField] private Vector3 backSpeedOffset;
    [SerializeField] private Vector3 maxSpeedOffset;
    [SerializeField] private Vector3 boostOffset;
    [SerializeField] private Vector3 pauseOffset;

    public Vector3 destroyOffset;

    [SerializeField] private AnimationCurve pauseMoveAnimation;

    [SerializeField] private float lerpSpeed = 1f;
    /// <summary>
    /// Per-second rates: the Slerp factor is fixedDeltaTime times the speed, e.g. 0.02 s × 5 = 0.1
    /// of the remaining angle per step.
    /// </summary>
    [SerializeField] private float lerpSpeed2 = 5f;

    [Tooltip("Ograniczenie rotacji kamery w osi Z, podczas skręcania, wyrażone w %. Znaczy: 0 - kamera zablokowana w poziomie, 1 - bez zmian")]
    [Range(0.0f, 1.0f)]
    public float CamZRotateScale = 1f;

    PlayerControler playerCtrl;

    public float fov_Back = 43f;
    public float fov_Normal = 45f;
    public float fov_MaxSpeed = 50f;
    public float fov_Boost = 55f;

    Transform ShipModel;

    Camera m_camera;
    Camera[] cameras;

    Vector3 normalPos { get { return Vector3.zero; } }

    bool isPaused;

    public Camera GetCamera
    {
        get
        {
            if (m_camera == null)
            {
                m_camera = GetComponent<Camera>();
            }

            return m_camera;
        }
    }

    void OnEnable()
    {
        Game_UI.OnGame_UI_Pause += HandleOnGame_UI_Pause;
    }

    void OnDisable()
    {
        Game_UI.OnGame_UI_Pause -= HandleOnGame_UI_Pause;
    }

    void Awake()
    {
        if (xRotateObject)
            xRotation = xRotateObject.localRotation.eulerAngles.x;
    }

    void Start()
    {
        cameras = GetComponentsInChildren<Camera>();

        playerCtrl = GetComponentInParent<PlayerControler>();
        if (!playerCtrl)
        {
            Debug.LogError("Nie znaleziono skryptu PlayerControler.");
        }

        ShipModel = playerCtrl.ShipModelRoot;
    }

    void FixedUpdate()
    {
        if (isPaused)
        {
            return;
        }

        // Resetting to identity first makes the Slerp start from the parent's rotation. This
        // object therefore sits a fixed fraction of the way toward the ship (2% at lerpSpeed 1 and
        // a 0.02 s step) instead of converging over time.
        transform.localRotation = Quaternion.identity;
        transform.rotation = Quaternion.Slerp(transform.rotation, ShipModel.rotation, Time.fixedDeltaTime * lerpSpeed);

        cameraRoot.localRotation = cameraRoot.localRotation;

        // This Slerp starts from cameraRoot's current rotation, so unlike the one above it closes
        // the gap a little more on every step.
        Quaternion newRotation = Quaternion.Slerp(cameraRoot.rotation, ShipModel.rotation, Time.fixedDeltaTime * lerpSpeed2);
        xRotateObject.localRotation = Quaternion.Euler(xRotation, 0, 0);

        // Near 1 the Euler round trip is skipped. Otherwise, with scale 0.5, a roll of 350 becomes
        // -10 and then -5.
        if ( CamZRotateScale < 0.99f )
        {
            Vector3 euler = newRotation.eulerAngles;
            // Euler z comes back in 0..360; values above 180 are shifted to negative, so 350
            // becomes -10 and scales toward 0 instead of toward 180.
            if (euler.z>180)
            {
                euler.z -= 360;
            }
            euler.z *= CamZRotateScale;
            newRotation.eulerAngles = euler;
        }

        cameraRoot.rotation = newRotation;

        Vector3 localPos;
        // Forward throttle is already 0..1, but reverse throttle is at most trottleZeroValue in
        // size, so dividing by it maps full reverse to 1. For example, -0.1 / 0.2 = 0.5 puts the
        // camera halfway to backSpeedOffset.
        if (playerCtrl.smoothTrottle >= 0)
        {
            localPos = Vector3.Lerp(normalPos, maxSpeedOffset, playerCtrl.smoothTrottle);
        }
        else
        {
            localPos = Vector3.Lerp(normalPos, backSpeedOffset, -playerCtrl.smoothTrottle / playerCtrl.trottleZeroValue);
        }

        transform.localPosition = localPos;

        float newfov;
        // The field of view uses the same split: with the defaults, throttle 0.5 gives 47.5 and
        // full reverse gives 43.
        if (playerCtrl.smoothTrottle >= 0)
        {
            newfov = Mathf.Lerp(fov_Normal, fov_MaxSpeed, playerCtrl.smoothTrottle);
        }
        else
        {
            newfov = Mathf.Lerp(fov_Normal, fov_Back, -playerCtrl.smoothTrottle / playerCtrl.trottleZeroValue);
        }

        GetCamera.fieldOfView = newfov;
        foreach (Camera camera in cameras)
            camera.fieldOfView = newfov;
    }

    private void HandleOnGame_UI_Pause(bool state)
    {
        isPaused = (state) ? true : false;
    }

    /// <summary>
    /// Eases the local position between normalPos and pauseOffset in about half a second of real
    /// time, since progress grows by 2 per unscaled second. When the move ends with state false, it
    /// clears isPaused and unpauses the LevelManager.
    /// </summary>
    private IEnumerator MoveCamera(bool state)
    {
        Vector3 newPos = (state) ? pauseOffset : normalPos;
        Vector3 lastPos = (state) ? normalPos : pauseOffset;

        float progress = 0f;

        while (progress < 1f)
        {
            progress += 2f * Time.unscaledDeltaTime;

            transform.localPosition = Vector3.Lerp(lastPos, newPos, pauseMoveAnimation.Evaluate(progress));

            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        isPaused = !(state) ? false : true;

        if (!isPaused && LevelManager.Instance != null)
        {
            LevelManager.Instance.UnPause();
        }
    }
}
