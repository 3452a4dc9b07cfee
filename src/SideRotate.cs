using UnityEngine;

/// <summary>
/// Eases the menu camera rig toward a target pose, or back to its starting pose when there is no
/// target; on the Left side the rig is shifted so that the subject shows on the left of the screen.
/// </summary>
public class SideRotate : MonoBehaviour
{
    public enum DisplaySide
    {
        Left,
        Center
    }

    [SerializeField]
    private float speed = 2f;
    [SerializeField]
    private float sideOffset = 1f;

    private Transform target;
    private DisplaySide side = DisplaySide.Center;
    private Vector3 startPosition;
    private Quaternion startRotation;

    private void Awake()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    private void Update()
    {
        Vector3 position = target ? target.position : startPosition;
        Quaternion rotation = target ? target.rotation : startRotation;

        if (side == DisplaySide.Left)
        {
            position += rotation * Vector3.right * sideOffset;
        }

        float t = Mathf.Clamp01(Time.deltaTime * speed);
        transform.position = Vector3.Lerp(transform.position, position, t);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, t);
    }

    /// <summary>
    /// A null target sends the rig back to its starting pose.
    /// </summary>
    public void SetRotTarget(Transform target, DisplaySide side)
    {
        this.target = target;
        this.side = side;
    }
}
