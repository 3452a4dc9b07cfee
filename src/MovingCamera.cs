using System;
using System.Collections.Generic;
using ElsaFen.UI;
using UnityEngine;

/// <summary>
/// Eases the menu camera to the point of the panel on screen. PanelType values are flags, so one
/// point can serve several panels; a panel without a point leaves the camera where it is.
/// </summary>
public class MovingCamera : MonoBehaviour
{
    [Serializable]
    public class CameraPoint
    {
        public PanelType panels;
        public Transform point;
    }

    [SerializeField]
    private List<CameraPoint> cameraPoints = new List<CameraPoint>();
    [SerializeField]
    private float speed = 2f;

    private Transform target;

    private void OnEnable()
    {
        PanelSwitcher.OnPanelChanged += HandlePanelChanged;
        if (PanelSwitcher.currentPanel)
        {
            HandlePanelChanged(PanelSwitcher.currentPanel);
        }
    }

    private void OnDisable()
    {
        PanelSwitcher.OnPanelChanged -= HandlePanelChanged;
    }

    private void Update()
    {
        if (!target)
        {
            return;
        }

        float t = Mathf.Clamp01(Time.deltaTime * speed);
        transform.position = Vector3.Lerp(transform.position, target.position, t);
        transform.rotation = Quaternion.Slerp(transform.rotation, target.rotation, t);
    }

    /// <summary>
    /// Puts the camera on the panel's point at once.
    /// </summary>
    public void InstantMoveCamera(PanelType panelType)
    {
        Transform point = FindPoint(panelType);
        if (point)
        {
            target = point;
            transform.position = point.position;
            transform.rotation = point.rotation;
        }
    }

    private void HandlePanelChanged(PrimePanel panel)
    {
        Transform point = panel ? FindPoint(panel.panelType) : null;
        if (point)
        {
            target = point;
        }
    }

    private Transform FindPoint(PanelType panelType)
    {
        CameraPoint cameraPoint = cameraPoints.Find(x => (x.panels & panelType) != 0);
        return cameraPoint != null ? cameraPoint.point : null;
    }
}
