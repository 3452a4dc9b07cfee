/*
 * Runs the gyroscope part of a settings screen. If the input-mode object is active, it shows the
 * gyro panel, loads the slider from the saved horizontal sensitivity and starts a loop that moves
 * a marker to follow the acceleration reading every frame. Calibration stores calibrationMatrix
 * and can come from the button or from the static calibrateGyro action. Moving the slider writes
 * both sensitivities back to PlayerData.
 */
using System.Collections;
using System.Collections.Generic;
using PlanetWars.InputControl;
using UnityEngine;
using UnityEngine.UI;

public class GyroscopeSettings : MonoBehaviour
{
    [SerializeField]
    private GameObject inputMode;
    public Slider sensitivitySlider;
    [SerializeField]
    private GameObject gyro;
    [SerializeField]
    private Button calibrateButton;
    [SerializeField]
    private RectTransform calibratePoint;

    private InputMode0 input;

    /// <summary>
    /// Starts as an empty lambda, so invoking it never hits a null delegate even when nothing is
    /// subscribed.
    /// </summary>
    public static System.Action calibrateGyro = () => { };

    [HideInInspector]
    public Matrix4x4 calibrationMatrix;

    private Vector3 wantedDeadzone = Vector3.zero;

    void OnEnable()
    {
        if (inputMode.activeSelf)
        {
            gyro.SetActive(true);
            // This is the inverse of OnSensitivityChanged. A stored horizontal value of 2.1 gives
            // (2.1 - 0.1) / 4 = 0.5.
            sensitivitySlider.normalizedValue = (PlayerData.Data.horizontalSensitivity - 0.1f) / 4;
            input = inputMode.GetComponent<InputMode0>();
            StartCoroutine(GyroscopeCalibration());
        }
        else
        {
            gyro.SetActive(false);
        }
        calibrateGyro += CalibrateAccelerometer;
    }

    void OnDisable()
    {
        calibrateGyro -= CalibrateAccelerometer;
        // Ends the endless GyroscopeCalibration loop; the next OnEnable starts it again.
        this.StopAllCoroutines();
    }

    public void CalibrateAccelerometer()
    {
        wantedDeadzone = Input.acceleration;
        //Calculate a rotation which will rotate current gravity into the reference calibration vector.
        Quaternion rotateTo = Quaternion.FromToRotation(new Vector3(0f, 90f, -1f), wantedDeadzone);
        // Rotates the fixed reference vector onto the current acceleration. The stored inverse
        // undoes that rotation.
        Matrix4x4 rotMatrix = Matrix4x4.TRS(Vector3.zero, rotateTo, new Vector3(1, 1, 1));
        //Create the reference calibration matrix using the rotation matrix.      
        calibrationMatrix = rotMatrix.inverse;
    }

    public void OnSensitivityChanged()
    {
        // A normalized value from 0 to 1 maps horizontal to 0.1..4.1 and vertical to 0.1..2.3. At
        // 0.5 they become 2.1 and 1.2.
        PlayerData.Data.horizontalSensitivity = 0.1f + sensitivitySlider.normalizedValue * 4;
        PlayerData.Data.verticalSensitivity = 0.1f + sensitivitySlider.normalizedValue * 2.2f;
    }

    public void OnCalibrationButtonClick()
    {
        if (calibrateButton != null)
        {
            CalibrateAccelerometer();
        }
    }

    IEnumerator GyroscopeCalibration()
    {
        while (true)
        {
            CalibratePosition(input.GetAcceleration());

            yield return new WaitForEndOfFrame();
        }
    }

    void CalibratePosition(Vector3 pos)
    {
        Vector3 nullDir = new Vector3(0, 1, 0);

        // Offsets are measured from (0, 1, 0) and scaled by 30. A reading of (0.1, 1, 0) puts the
        // marker at (3, 0, 0).
        calibratePoint.transform.localPosition = (pos - nullDir) * 30;
    }
}
