/*
 * Flies the player ship from the smoothed input it inherits from InputControler: SteerDataSmooth.y
 * drives throttle, SteerDataSmooth.x strafes and rolls the model, and RotateDataSmooth turns. Each
 * physics step moves the root transform directly along ShipModelRoot's forward, keeps the height
 * between the level's min and max, rotates the model root and tilts ShipModel. Hitting a "Blocker"
 * or "Terrain" object starts a coroutine that pushes the ship along the contact normal for about
 * 0.7 s while normal movement is held. The engine pitch follows input in Update. FixedUpdate does
 * nothing while the game is paused or after a tutorial rocket action.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PlanetWars.Inventory.GameDatabase;
using PlanetWars.Tutorial;

using UnityEngine;

namespace PlanetWars.Player
{
    public class PlayerControler : InputControler
    {
        Transform root;
        public Transform ShipModelRoot;
        public Transform ShipModel;
        public Transform CamLookAtPoint;

        [HideInInspector]
        public Vector3 lastRigidPosition;

        protected Rigidbody rigid;

        [Tooltip("Zakres zmian oscylacji dźwięku głównego silnika w zależności od prędkości.")]
        [Range(0f, 0.8f)]
        public float MainPitchRange = 0.5f;


        [Tooltip("Referencja do audio głównego silnika, który powinien być wewnątrz prefaba samolotu, na poziomie mesha modelu.")]
        public AudioSource EngineAudio;

        float currSpeed;
        bool isControllsDisabled;
        float throtlle;

        [HideInInspector]
        public float smoothTrottle;

        [HideInInspector]
        public float speed;
        /// <summary>
        /// Scales the ship's speed while an arena speed pickup lasts.
        /// </summary>
        [HideInInspector]
        public float speedMultiplier = 1f;
        Vector3 lastPos;
        bool hasPlayerBeenBlocked;

        private float MinFlyHeight = 100f; // will change depending on the scene type
        private float MaxFlyHeight = 500f; // will change depending on the scene type

        protected float mainPitchDefault = 1f;

        public float climb = 5.5f;
        public float maxTurnSpeed = 100f;
        public float strafeValue = 100f;
        public float strafeRotateValue = 20f;

        [Range(0.9f, 3f)]
        [Tooltip("Parametr odpowiadajacy za zasieg patrzenia w pionie. Def wart to 1.2")]
        public float VerticalSightFactor = 1.2f;

        [Tooltip("Obrót modelu względem osi Z, w zależności od wychylenia (skrętu) modelu")]
        public float RotateZByHorizVal = 50f;
        public float RotateZByHorizValSmoothFact = 1f;

        [Tooltip("Maksymalna prędkość wsteczna wyrażona jako % od MaxSpeed.")]
        [Range(0f,100f)]
        public float MaxBackwardSpeed = 40f;

        [Tooltip("Wartość zerowa dźwigni ( polożenie w stosunku do całej dlugości slidera ) w której samolot stoi w miejscu, a poniżej której się cofa. ")]
        [Range( 0f , 0.5f )]
        public float trottleZeroValue = 0.2f;

        [Tooltip("Reakcja dźwigni na zmiane jej wartości.")]
        [Range( 0.05f , 7f )]
        public float trottleSmooth = 1f;

        [Tooltip("Vertykalne ograniczenie obrotu modelu w stosunku do patrzenia kamery. 1.0 - model zwrócony tak jak patrzy kamera, 0.0 - model nie obraca sie w pionie.")]
        [Range( 0f , 1f )]
        public float ModelRotateLimit = 1.0f;

        public static Action PlayerFreeze = () => { };

        public float ShipSpeed
        {
            get
            {
                return playerShip.Statistics.speed;
            }
        }

        public float currentSpeed
        {
            get
            {
                return rigid ? rigid.velocity.magnitude : 0f;
            }
        }

        /// <summary>
        /// currSpeed includes speedMultiplier and the climb or dive factor, so this ratio can
        /// exceed 1.
        /// </summary>
        public float GetCurrentSpeedPercentage
        {
            get
            {
                return currSpeed / playerShip.Statistics.speed;
            }
        }

        protected override void Start()
        {
            base.Start();

            if (PlayerData.Data.soundMuted == 1 && EngineAudio)
                EngineAudio.gameObject.SetActive(false);

            rigid = GetComponent<Rigidbody>();
            // Subscribed here and removed in OnDestroy, so the freeze hook lasts for the object's
            // whole lifetime.
            PlayerFreeze += PausePlayer;
            LevelManager lvlManager = LevelManager.Instance;
            if (lvlManager)
            {
                // Without a LevelManager the defaults of 100 and 500 stay in force.
                MinFlyHeight = lvlManager.MinFlyHeight;
                MaxFlyHeight = lvlManager.MaxFlyHeight;
            }
            else
            {
                Debug.Log("LevelManager not found!");
            }

            root = gameObject.transform;

            if (EngineAudio)
            {
                mainPitchDefault = EngineAudio.pitch;
            }

            throtlle = 0f;
        }

        public void OnDestroy()
        {
            PlayerFreeze -= PausePlayer;
        }

        /// <summary>
        /// Snaps back to the position recorded at the end of the last flying step.
        /// </summary>
        void PausePlayer()
        {
            rigid.transform.position = lastRigidPosition;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            TutorialManager.OnRunRocketAction += HandleOnRunRocketAction;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            TutorialManager.OnRunRocketAction -= HandleOnRunRocketAction;
        }

        void HandleOnRunRocketAction()
        {
            // This class never sets the flag back to false, so the flying step stays off from here
            // on.
            isControllsDisabled = true;
        }

        protected override void Update()
        {
            base.Update();

            UpdateEngineSound();
        }

        protected void FixedUpdate()
        {
            if ((LevelManager.Instance && LevelManager.Instance.isGamePaused) || isControllsDisabled)
            {
                return;
            }

            Flying_Update_0();
        }

        private void UpdateEngineSound()
        {
            if (EngineAudio && MainPitchRange > 0.01f)
            {
                // Reverse input is scaled by MaxBackwardSpeed percent. With defaults, input -1
                // gives -0.4 and pitch 1 - 0.4 × 0.5 = 0.8, while full forward gives 1.5.
                float steerValue = SteerDataSmooth.y;
                if (steerValue < 0f)
                {
                    steerValue *= MaxBackwardSpeed * 0.01f;
                }
                float pitch = mainPitchDefault + steerValue * MainPitchRange;
                EngineAudio.pitch = pitch;
            }
        }

        private void Flying_Update_0()
        {
            ThrottleCalculation();

            // Eases toward the target throttle at trottleSmooth per second; inside FixedUpdate,
            // deltaTime is the fixed step.
            smoothTrottle = Mathf.Lerp(smoothTrottle, throtlle, Time.deltaTime * trottleSmooth);

            float moveValue;
            // The sine of the nose angle, +1 straight up. Climbing straight up with climb 5.5
            // scales movement by 1 - 2/5.5 ≈ 0.64, and diving straight down scales it by 1 + 1.5 =
            // 2.5.
            float climbRotation = Vector3.Dot(Vector3.up, ShipModelRoot.forward);
            if (climbRotation > 0)
            {
                moveValue = (1 - (climbRotation * 2 / climb)) * smoothTrottle;
            }
            else
            {
                moveValue = (1 - (climbRotation * 1.5f)) * smoothTrottle;
            }
            float applyMoveValue = moveValue * playerShip.Statistics.speed * speedMultiplier;
            Vector3 applyMove = ShipModelRoot.forward * applyMoveValue;

            // Vertical motion is cut at the ceiling going up, at the floor going down, and
            // whenever throttle is below trottleZeroValue. This includes all reverse and low
            // forward throttle, e.g. 0.1.
            if ((root.transform.position.y >= MaxFlyHeight && applyMove.y > 0)
             || (root.transform.position.y <= MinFlyHeight && applyMove.y < 0)
             || (throtlle < trottleZeroValue))
            {
                applyMove.y = 0;
            }

            // Translate without a Space argument works in the root's local axes. Each step removes
            // 10% of the overshoot: at y 510 with a ceiling of 500, that is 1 unit.
            if (root.transform.position.y > MaxFlyHeight) // go down if the sky limit is reached
            {
                root.transform.Translate((root.transform.position.y - MaxFlyHeight) * Vector3.down * 0.1f);
            }

            if (root.transform.position.y < MinFlyHeight) // go up if the ground limit is reached
            {
                // The offset is negative below the floor, so down × negative pushes upward: y 90
                // with a floor of 100 moves 1 unit.
                root.transform.Translate((root.transform.position.y - MinFlyHeight) * Vector3.down * 0.1f);
            }

            if (!hasPlayerBeenBlocked)
            {
                root.transform.Translate(applyMove * Time.fixedDeltaTime, Space.World);
            }

            // Stored for PausePlayer to snap back to.
            lastRigidPosition = rigid.transform.position;
            currSpeed = applyMove.magnitude;

            // The extra climbRotation term adds positive X rotation while the nose is up (and
            // negative while down), which in Unity pitches the nose back toward level. Pitch is
            // doubled and yaw turns about world up.
            float limitTurn = Time.deltaTime * maxTurnSpeed;
            climbRotation = Vector3.Dot(ShipModelRoot.forward, Vector3.up) * VerticalSightFactor;
            ShipModelRoot.Rotate((RotateDataSmooth.y + climbRotation) * limitTurn * 2, 0, 0);
            ShipModelRoot.Rotate(0, -RotateDataSmooth.x * limitTurn, 0, Space.World);

            Vector3 ship_Rotation;
            ship_Rotation = ShipModel.localEulerAngles;
            // Rolls the visible model against strafe input: full strafe with strafeRotateValue 20
            // gives -20 degrees.
            ship_Rotation.z = (-SteerDataSmooth.x * strafeRotateValue);

            // Unity reports pitch as 0..90 or 270..360; this turns it into a signed angle, e.g.
            // 330 becomes 30. Multiplying by 1 - ModelRotateLimit means 1 gives the model no local
            // counter-pitch, while 0.5 gives it 15 in that example.
            var X = ShipModelRoot.eulerAngles.x > 90 ? 360 - ShipModelRoot.eulerAngles.x : -ShipModelRoot.eulerAngles.x;
            ship_Rotation.x = X * (1 - ModelRotateLimit);

            ShipModel.localEulerAngles = ship_Rotation;

            Vector3 shipModelRoot_Rotation = ShipModelRoot.localEulerAngles;
            float zRotate = shipModelRoot_Rotation.z;

            // Unwraps roll so the Lerp does not travel the long way round. With the default 50,
            // anything from 60 up is treated as negative, e.g. 350 becomes -10.
            if (zRotate >= RotateZByHorizVal + 10f)
            {
                zRotate -= 360f;
            }

            shipModelRoot_Rotation.z = Mathf.Lerp(zRotate, RotateDataSmooth.x * RotateZByHorizVal, Time.deltaTime * RotateZByHorizValSmoothFact);
            ShipModelRoot.localEulerAngles = shipModelRoot_Rotation;

            // Cross(up, forward) points to the ship's right, so positive strafe input moves right.
            Vector3 direction = Vector3.Cross(root.up, ShipModel.forward).normalized;

            if (!hasPlayerBeenBlocked)
            {
                root.transform.Translate(SteerDataSmooth.x * Time.fixedDeltaTime * strafeValue * direction, Space.World);
            }

            CalculateSpeed();
        }

        void ThrottleCalculation()
        {
            if (SteerDataSmooth.y >= 0)
            {
                throtlle = SteerDataSmooth.y;
            }
            else
            {
                throtlle = SteerDataSmooth.y * trottleZeroValue;
            }
        }

        void CalculateSpeed()
        {
            // Measures actual displacement per frame, which includes strafing and collision
            // pushes, unlike currSpeed.
            speed = ((transform.position - lastPos).magnitude / Time.deltaTime);
            lastPos = transform.position;
        }

        /// <summary>
        /// Freezes only Y motion above the ceiling; the bit operations leave the other constraints
        /// untouched.
        /// </summary>
        void FreezeYPositionOnPhysics()
        {
            if (transform.position.y > MaxFlyHeight)
            {
                rigid.constraints |= RigidbodyConstraints.FreezePositionY;
            }
            else
            {
                rigid.constraints &= ~RigidbodyConstraints.FreezePositionY;
            }
        }

        void OnCollisionEnter(Collision coll)
        {
            // A Blocker push starts only when none is running, but Terrain pushes start
            // regardless; whichever coroutine ends first clears hasPlayerBeenBlocked.
            if (coll.gameObject.CompareTag("Blocker"))
            {
                if (!hasPlayerBeenBlocked)
                {
                    StartCoroutine(BlockPlayer(coll));
                }
            }

            if (coll.gameObject.CompareTag("Terrain"))
            {
                StartCoroutine(BlockPlayerSimple(coll));
            }
        }

        IEnumerator BlockPlayer(Collision coll)
        {
            hasPlayerBeenBlocked = true;
            // Loads the warning prefab from Resources and hides it when the Blocker's show is
            // false.
            GameObject BlockWarning = Instantiate(Resources.Load("BlockWarning")) as GameObject;
            if (!coll.gameObject.GetComponent<Blocker>().show)
            {
                BlockWarning.SetActive(false);
            }
            BlockWarning.transform.position = coll.contacts[0].point;
            float progress = 0f;
            // Pushes 0.5 units per rendered frame along the first contact normal until 0.7 s of
            // scaled time pass, about 21 units at 60 frames per second. Meanwhile the warning
            // turns to face the player on its Y axis only.
            while (progress < 0.7f)
            {
                root.transform.Translate(coll.contacts[0].normal * 0.5f, Space.World);
                BlockWarning.transform.LookAt(transform.position);
                BlockWarning.transform.localEulerAngles = new Vector3(0, BlockWarning.transform.localEulerAngles.y, 0);

                progress += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            Destroy(BlockWarning);
            hasPlayerBeenBlocked = false;
        }

        IEnumerator BlockPlayerSimple(Collision coll)
        {
            hasPlayerBeenBlocked = true;
            float progress = 0f;
            while (progress < 0.7f)
            {
                root.transform.Translate(coll.contacts[0].normal * 0.5f, Space.World);
                progress += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            hasPlayerBeenBlocked = false;
        }
    }
}
