/*
 * Drives an air enemy that picks one of three configured options at random by weight once its
 * target is within decision distance. It runs that option until the option reports completion.
 * Update divides the starting speed by a rescaled obstacle-avoidance collision factor, triggers
 * decisions and ticks the current option. A coroutine started in OnEnable lengthens the
 * stay-in-place option while the fighter is not moving. Deactivation turns off the cannon and
 * avoidance and clears the current option.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace PlanetWars.Enemies.AI {
	public class Fighter : AirForces {
	    [SerializeField] private float decisionDistance;
		[SerializeField] private CirculationAroundPlayerOption circulationAroundPlayer;
		[SerializeField] private StayInPlaceOption stayInPlaceOption;
		[SerializeField] private FlyAwayFartherFromPlayerOption flyAwayFartherFromPlayerOption;

		private List<Option> options = new List<Option>();
		private Option currentOption;
		private bool decisionLock;
	    private float startSpeed;
	    private Coroutine isEnemyMovingRoutine;

	    [HideInInspector] public float defaultMaxDurationTime;

	    public Enemy3DAvoidObstaclesSystem EnemyTwoAxisAvoidObstaclesSystem { get; set; }
	    public EnemyFlight EnemyFlightModule => (EnemyFlight) moveController;
	    public Cannon Cannon { get; set; }
		public Enemy2DLookAt EnemyLookAt { get; set; }

	    protected override void Start() {
	        base.Start();

	        Cannon = GetEnemyBehaviour<Cannon>();
			EnemyLookAt = GetEnemyBehaviour<Enemy2DLookAt>();
	        EnemyTwoAxisAvoidObstaclesSystem = GetEnemyBehaviour<Enemy3DAvoidObstaclesSystem>();

	        AddOptions();

	        // The base speed is kept so Update can recompute from it each frame instead of
	        // compounding changes.
	        startSpeed = moveController.speed;
	        // Captured once, so IsEnemyMoving can restore the configured value after extending it.
	        defaultMaxDurationTime = stayInPlaceOption.maxDurationTime;
        }

	    public void OnEnable() {
	        isEnemyMovingRoutine = StartCoroutine(IsEnemyMoving());
        }

        protected override void Update() {
	        base.Update();

	        // Freezing forces speed 0; otherwise speed is startSpeed divided by collisionFactor
	        // passed through Scale(0, 1, 1, 2).
	        moveController.speed = freezeMove ? 0 : (startSpeed / EnemyTwoAxisAvoidObstaclesSystem.collisionFactor.Scale(0, 1, 1, 2));

			if (ItsTimeForDecision()) {
				MakeDecision();
			}

	        if (currentOption != null) {
				currentOption.UpdateOption();
			}
		}

	    public void OnDisable() {
	        if (isEnemyMovingRoutine != null) {
	            StopCoroutine(isEnemyMovingRoutine);
	            isEnemyMovingRoutine = null;
	        }
	    }

		private void AddOptions() {
			SetupOption(circulationAroundPlayer);
			SetupOption(stayInPlaceOption);
			SetupOption(flyAwayFartherFromPlayerOption);
		}

		public void SetupOption(Option option) {
			options.Add(option);
			option.fighter = this;
			option.OnFinishOption += OnFinshOptionHandler;
		}

		private void OnFinshOptionHandler(Option obj) {
			decisionLock = false;
			currentOption = null;
		}

		private bool ItsTimeForDecision() {
			// With no target there is no decision. decisionLock blocks new decisions until the
			// running option raises OnFinishOption.
			return CurrentTarget != null ? CurrentTarget.distance < decisionDistance && !decisionLock : false;
		}
		
		private void MakeDecision() {
			float sum = 0;

			// The lock is set before choosing, so Update cannot start a second option while this
			// one runs.
			decisionLock = true;

			options.ForEach(x => sum += x.chance);
			
			// Options are picked by cumulative chance in AddOptions order: circulation, stay in
			// place, fly away. For example, chances 2, 3 and 5 give a sum of 10, and a roll of 4
			// passes 2 but stays under 5, which selects the stay-in-place option.
			float decision = Random.Range(0, sum);

			//here you must really think on what you wanna do
			if (decision < options[0].chance) {
				currentOption = options[0];
			} else if (decision < options[0].chance + options[1].chance) {
				currentOption = options[1];
			} else {
				currentOption = options[2];
			}

			currentOption.StartOption();
		}
		
		protected override void OnActionValueChangedHandler(bool active) {
		    base.OnActionValueChangedHandler(active);
            // While IsStarting is true, only the base handling runs.
            if (IsStarting) {
		        return;
		    }

            Cannon.enabled = active;
		    EnemyTwoAxisAvoidObstaclesSystem.enabled = active;
	        if (!active) {
				// Deactivation makes the rigidbody non-kinematic and drops the running option
				// without its finish event. It also releases the lock, so the next activation
				// decides afresh.
				rigidbody.isKinematic = false;

				currentOption = null;
				decisionLock = false;
			}
		}

	    /// <summary>
	    /// Each second, a fighter that has not moved gets 2 more seconds of maximum stay time, and
	    /// any movement resets it to the default. For example, three still seconds raise a default
	    /// of 5 to 11.
	    /// </summary>
	    private IEnumerator IsEnemyMoving() {
	        while (true) {
	            yield return new WaitForSeconds(1f);

	            if (!EnemyFlightModule.HasEnemyMoved()) {
	                stayInPlaceOption.maxDurationTime += 2f;
	            } else {
	                stayInPlaceOption.maxDurationTime = defaultMaxDurationTime;
	            }
	        }
	    }
    }
}
