/*
 * Reads two ScrollRect virtual sticks, one for movement and one for rotation, and forwards button
 * presses as fire and weapon-change events. While a stick is dragged, its position is mapped to
 * -1..1, shaped by an animation curve and sent out. After release, Update eases the vector back to
 * zero, moves the stick to match and keeps sending the shrinking values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.InputControl
{
    public class InputMode1 : InputModeBase
    {
        [SerializeField]
        private AnimationCurve joystickSensitivity;

        [SerializeField]
        private ScrollRect joystickPointerMove;
        private bool touchPresentMove;
        private Vector2 movementVector;

        [SerializeField]
        private ScrollRect joystickPointerRotate;
        private bool touchPresentRotate;
        private Vector2 rotateVector;

        /// <summary>
        /// True between main fire press and release. While it is set, the released rotate stick
        /// stops sending its vertical value.
        /// </summary>
        private bool isFiring;

        [SerializeField]
        private float lerpSpeed = 1.5f;

        public void ClickFireMain()
        {
            OnFireMain();
            isFiring = true;
        }

        public void ClickFireSecondary()
        {
            OnFireSecondary();
        }

        public void StopFireMain()
        {
            OnStopFireMain();
            isFiring = false;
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

        public void BeginDragRotate()
        {
            touchPresentRotate = true;
        }

        public void EndDragRotate()
        {
            touchPresentRotate = false;
        }

        public void OnValueChangedRotate(Vector2 value)
        {
            // Values that arrive outside a drag are ignored; Update controls the stick after
            // release.
            if(touchPresentRotate)
            {
                // Flips and rescales: a normalized 0.5 gives 0, 0 gives 1, and 1 gives -1.
                rotateVector.x = (((1.0f - value.x) - 0.5f) * 2);
                rotateVector.y = (((1.0f - value.y) - 0.5f) * 2);

                // The curve is sampled at the magnitude and multiplies the signed value, so 0.6
                // with a curve value of 0.5 becomes 0.3.
                rotateVector.x *= joystickSensitivity.Evaluate(Math.Abs(rotateVector.x));
                rotateVector.y *= joystickSensitivity.Evaluate(Math.Abs(rotateVector.y));

                OnRotateChangeY(rotateVector.y);
                OnRotateChangeX(rotateVector.x);
            }     
        }

        public void BeginDragMove()
        {
            touchPresentMove = true;
        }

        public void EndDragMove()
        {
            touchPresentMove = false;
        }

        public void OnValueChangedMove(Vector2 value)
        {
            if(touchPresentMove)
            {
                movementVector.x = (((1.0f - value.x) - 0.5f) * 2);
                movementVector.y = (((1.0f - value.y) - 0.5f) * 2);

                movementVector.x *= joystickSensitivity.Evaluate(Math.Abs(movementVector.x));
                movementVector.y *= joystickSensitivity.Evaluate(Math.Abs(movementVector.y));
                
                OnPositionChangeY(movementVector.y);
                OnPositionChangeX(movementVector.x);
            }
            
        }

        void Update()
        {
            if(!touchPresentMove)
            {
                movementVector = LerpToZero(movementVector);
                // This is the inverse of the mapping in OnValueChangedMove, so the stick graphic
                // follows the shrinking vector.
                joystickPointerMove.normalizedPosition = (-movementVector / 2) + new Vector2(0.5f, 0.5f);

                OnPositionChangeX(movementVector.x);
                OnPositionChangeY(movementVector.y);
            }

            if(!touchPresentRotate)
            {
                rotateVector = LerpToZero(rotateVector);
                
                if(!isFiring)
                {
                    OnRotateChangeY(rotateVector.y);
                }
                
                joystickPointerRotate.normalizedPosition = (-rotateVector / 2) + new Vector2(0.5f, 0.5f);

                OnRotateChangeX(rotateVector.x);
            }
        }

        Vector2 LerpToZero(Vector2 vec2)
        {
            // The lerp factor is deltaTime*lerpSpeed. At 0.016 s and 1.5, each frame keeps about
            // 97.6% of the vector, so it approaches zero without reaching it exactly.
            return Vector2.Lerp(vec2, Vector2.zero, Time.deltaTime * lerpSpeed);
        }
    }
}
