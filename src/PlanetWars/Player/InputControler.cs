/*
 * Player component that stores input values for other code to read: it listens to the static
 * InputController rotation and transform events and keeps their latest vectors, and tracks a
 * special flag set through a static delegate. Subscriptions are added on enable and removed on
 * disable, and the frame delay and mouse start position are reset at enable, start and disable.
 */
using DG.Tweening;
using Lean.Touch;
using PlanetWars;
using UniRx;
using UnityEngine;

namespace PlanetWars.Player
{
    public class InputControler : PlayerBehaviour
    {
        #region Handle API
        [HideInInspector]
        public Vector4 SteerDataSmooth;
        [HideInInspector]
        public Vector2 MouseDataSmooth;
        [HideInInspector]
        public Vector2 AccData;
        [HideInInspector]
        public Vector2 AccDataSmooth;

        protected bool isSpecial;

        // Input mode settings:
        private InputControl.InputModeBase inputModeBase;

        public delegate void onSpecialStateChanged(bool state);
        /// <summary>
        /// Static, so one delegate serves every instance; each enabled instance adds its own
        /// handler.
        /// </summary>
        public static onSpecialStateChanged OnSpecialStateChanged;

        #endregion

        // ACCELEROMETER SMOOTH SETTINGS
        [HideInInspector]
        public Vector3 acc;
        protected Vector3 mouseStartPos = Vector3.zero;
        protected int AccStartFrameDelay = 10;

        [HideInInspector]
        public Vector2 RotateDataSmooth = Vector2.zero;

        [HideInInspector]
        public Vector3 deltaAcc = Vector3.zero;

        protected override void Awake()
        {
            base.Awake();
        }

        protected virtual void OnEnable()
        {
            ResetToDefault();
            InputController.OnRotationChange += RotationChange;
            InputController.OnTransformChange += TransformationChange;

            OnSpecialStateChanged += HandleOnSpecialStateChanged;
        }

        protected virtual void OnDisable()
        {
            InputController.OnRotationChange -= RotationChange;
            InputController.OnTransformChange -= TransformationChange;
            OnSpecialStateChanged -= HandleOnSpecialStateChanged;
            ResetToDefault();
        }

        private void TransformationChange(Vector2 pos)
        {
            // The Vector2 converts to a Vector4 with zero z and w: (0.3, -1) is stored as (0.3,
            // -1, 0, 0).
            SteerDataSmooth = pos;
        }

        private void RotationChange(Vector2 pos)
        {
            RotateDataSmooth = pos;
        }

        protected virtual void Start()
        {
            ResetToDefault();
        }



        protected virtual void Update()
        {
            // Returns early until a LevelManager exists and its game has begun.
            if (LevelManager.Instance == null || !LevelManager.Instance.hasGameBegan)
            {
                return;
            }
        }

        protected virtual void HandleOnSpecialStateChanged(bool special)
        {
            isSpecial = special;
        }

        private void ResetToDefault()
        {
            AccStartFrameDelay = 10;
            mouseStartPos = Vector2.zero;
        }

        /// <summary>
        /// The pause delta is not read; the call only freezes the player.
        /// </summary>
        public void PauseUpdate(float pauseDeltaTime)
        {
            PlayerControler.PlayerFreeze();
        }

    }
}
