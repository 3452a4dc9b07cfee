/*
 * Turns device tilt into rotation input, and on-screen button calls into movement, fire and
 * weapon-change events. Each Update reads the calibrated accelerometer: the x tilt sets horizontal
 * rotation directly, while vertical rotation adds up frame-to-frame changes in z.
 */
using UnityEngine;

namespace PlanetWars.InputControl
{
    public class InputMode0 : InputModeBase
    {
        [SerializeField]
        private GyroscopeSettings gyro;

        private Vector3 acc;
        private Vector2 AccData;
        private Vector3 deltaAcc = Vector3.zero;
        private Matrix4x4 calibrationMatrix;
        private bool isCalibrated;

        private void Update()
        {
            AccelometerInput();
        }

        public void MoveLeft()
        {
            OnPositionChangeX(-1f);
        }

        public void MoveRight()
        {
            OnPositionChangeX(1f);
        }

        public void PositionZero()
        {
            OnPositionChangeX(0f);
            OnPositionChangeY(0f);
        }

        public void MoveForward()
        {
             OnPositionChangeY(1f);
        }

        public void MoveBackward()
        {
            OnPositionChangeY(-1f);
        }
         
        public void ClickFireMain()
        {
            OnFireMain();
        }

        public void ClickFireSecondary()
        {
            OnFireSecondary();
        }

        public void StopFireMain()
        {
            OnStopFireMain();
        }

        public void StopFireSecondary()
        {
            OnStopFireSecondary();
        }

        public void ClickChangeMain()
        {
            OnMainWeaponChange();
        }

        public void ClickChangeSecondary()
        {
            OnSecondaryWeaponChange();
        }

        private void AccelometerInput()
        {
            // Calibration is requested once, on the first Update, and AccData restarts at zero;
            // the first frame's change is measured from the calibrated reading at that moment.
            if(!isCalibrated)
            {
                gyro.CalibrateAccelerometer();
                AccData = new Vector2(0,0);
                deltaAcc = GetAcceleration();
                isCalibrated = true;
            }
            
            acc = GetAcceleration();

            // deltaAcc holds last frame's reading, so this leaves the previous reading minus the
            // current one.
            deltaAcc -= acc;

            //dead zone
            float accXAbs = Mathf.Abs(acc.x);
            if(
                accXAbs < 0.1f && 
                accXAbs > 0.005f
                )
            {
                // Readings between 0.005 and 0.1 in size are scaled by 10 and capped at 0.1, so
                // 0.03 becomes 0.1. The magnitude used below is still the unscaled 0.03.
                acc.x = Mathf.Clamp(acc.x * 10, -0.1f, 0.1f);
            }

            // This is the signed square, doubled: x 0.5 gives 0.5*0.5*2 = 0.5 times sensitivity,
            // and x 0.03 gives 0.1*0.03*2 = 0.006 times sensitivity.
            AccData.x = acc.x * accXAbs * 2 * PlayerData.Data.horizontalSensitivity;
            // Y is a running sum of z changes, so it tracks the tilt since calibration rather than
            // the current frame's motion.
            AccData.y -= deltaAcc.z * PlayerData.Data.verticalSensitivity;

            AccData.x = Mathf.Clamp(AccData.x, -1, 1); 
            AccData.y = Mathf.Clamp(AccData.y, -1, 1);

            OnRotateChangeY(AccData.y * -1);
            OnRotateChangeX(AccData.x);
            deltaAcc = acc;
        }

        public Vector3 GetAcceleration()
        {
           // The raw accelerometer reading, rotated by the matrix built in the gyroscope settings'
           // calibration.
           return gyro.calibrationMatrix.MultiplyVector(Input.acceleration);
        }
    }
}
