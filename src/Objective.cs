/*
 * Runs one mission objective built from its direct children. Activate leads to a coroutine that
 * loads the icon data, scans the children if needed, waits the delay, then shows icons, enables
 * the objects, unlocks and starts a watcher for the objective type. Watchers poll the objects
 * list, the gather list, the timers or the trigger flag, and they end in ObjectiveDone.
 * ObjectiveDone notifies ObjectiveManager and then this objective's OnObjectiveCompleted with true
 * or false. RemoveMe drops an object and the icon at the same index, so the objects and icons
 * lists must keep the same order. Until activation the objective stays locked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using PlanetWars.Enemies;
using PlanetWars.ProceduralContent.AsteroidField;
using PlanetWars.ProceduralContent;
using PlanetWars.Planets.PlanetGameModes;
using PlanetWars.Planets.PlanetGameModes.Hardcore;

[SelectionBase, DisallowMultipleComponent]
public class Objective : ObjectiveBase
{
    public string objectiveName;
    public string objectiveDescription;
    public EObjectiveType objectiveType;
    public bool isCompleted;
    private bool updateTime;
    public int scoreValue;
    public int timeLeft;
    public float delay;

    public bool delaySpawn;
    public bool disable_3D_Arrow;
    public bool disableIcon;

    /// <summary>
    /// Protect objectives fail once the watched objects drop to this count or fewer.
    /// </summary>
    public int protectObjectCount;

    public int gatherObjectCount;
    public InventoryItem gatherInventory;
    public List<InventoryItem> gatherList;

    public int stepsNeeded;
    /// <summary>
    /// Steps counted by IncrementThisObjective; it also rises while the objective is inactive.
    /// </summary>
    private int counter;

    /// <summary>
    /// Shown only while the objective is unlocked; it is hidden by lock, by Deactivate and by a
    /// failed exit.
    /// </summary>
    public GameObject StayArea;

    ObjectiveGlobalData globalData;

    [HideInInspector]
    public Ally ally;
    [HideInInspector]
    public float allyStartHp;
    public UnityEvent action;
    public bool m_isActive;

    public float iconHeight = 50;

    public delegate void onObjectiveUpdated(Objective objective);
    /// <summary>
    /// Static, so it carries updates from every Objective; it is raised when an object is removed
    /// or an item is collected.
    /// </summary>
    public static onObjectiveUpdated OnObjectiveUpdated;

    /// <summary>
    /// Rebuilt from the children at runtime rather than saved. The watchers react when its count
    /// changes.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> objects;

    public List<Objective> connectedObjectives = new List<Objective>();

    /// <summary>
    /// Both start as empty delegates, so they can be raised without a null check. The bool is true
    /// on success and false on failure.
    /// </summary>
    public System.Action<bool> OnObjectiveCompleted = delegate { };
    public System.Action<Objective> OnObjectiveBegan = delegate { };

    public bool isActive { get { return m_isActive; } }
    /// <summary>
    /// Arena objectives start no watcher here; raising this event is all that activation does for
    /// them.
    /// </summary>
    public static System.Action<Objective> OnArenaStarted = delegate { };

    /// <summary>
    /// Init waits for the end of the first frame, so the scan and the lock come after that frame's
    /// other Start calls.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        Init();
    }

    /// <summary>
    /// Finishes an Activate that arrived while the GameObject was inactive, because a coroutine
    /// can't be started on an inactive object.
    /// </summary>
    private void OnEnable()
    {
        if (activateWhenReady)
            StartCoroutine(ActivateDealyed());
    }

    void FindGlobalData()
    {
        // Loaded on each activation. ShowIcon reads it, so it must be loaded before the icons are
        // shown.
        globalData = Resources.Load("DATA/OBJECTIVE_GLOBAL_DATA", typeof(ObjectiveGlobalData)) as ObjectiveGlobalData;

        if (globalData == null)
        {
            Debug.LogError("OBJECTIVE_GLOBAL_DATA Not found!");
        }
    }

    /// <summary>
    /// Number of objects found by the scan; it keeps that value while objects shrinks.
    /// </summary>
    public int objectStartCount;
    /// <summary>
    /// Collects every direct child that has no ObjectiveObject and gives it an ObjectiveListener
    /// that points back here. When spawning is delayed, the child is hidden until EnableObjects
    /// shows it.
    /// </summary>
    void FindObjects()
    {
        objects = new List<GameObject>();

        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            ObjectiveObject checkIfObjectiveObject = child.GetComponent<ObjectiveObject>();
            if (checkIfObjectiveObject != null)
                continue;
            objects.Add(child);

            ObjectiveListener oL = child.GetComponent<ObjectiveListener>();

            if (oL == null)
                oL = child.AddComponent<ObjectiveListener>();

            oL.connectedObjective = this;

            if (delay > 0 && delaySpawn)
                child.SetActive(false);
        }

        objectStartCount = objects.Count;

        // If several children carry an Ally, the last one wins, and its HP at scan time is kept as
        // allyStartHp.
        foreach (GameObject obj in objects)
        {
            if (obj.GetComponent<Ally>() != null)
            {
                ally = obj.GetComponent<Ally>();
                allyStartHp = ally.Hp;
            }
        }
    }

    private bool activateWhenReady;

    /// <summary>
    /// Scans only when no objects are known yet, so a scan done by activation is not repeated. An
    /// objective that isn't active yet is then locked.
    /// </summary>
    public void Init()
    {
        if (objects == null || objects.Count == 0)
            FindObjects();

        if (!isActive)
            LockObjective();
    }

    /// <summary>
    /// Makes each destructible child untouchable and turns off this object's collider and stay
    /// area. With the collider off, no trigger callbacks reach the objective before it is unlocked.
    /// </summary>
    public void LockObjective()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            DestructibleObject untouchabale = transform.GetChild(i).GetComponent<DestructibleObject>();

            if (untouchabale != null)
                untouchabale.IsUntouchable = true;

            Collider collider = transform.GetComponent<Collider>();

            if (collider != null)
                collider.enabled = false;

            if (StayArea != null)
                StayArea.SetActive(false);
        }
    }

    /// <summary>
    /// Reverses LockObjective and then raises OnObjectiveBegan, so listeners only hear of the
    /// objective once it can be interacted with.
    /// </summary>
    public void UnlockObjective ()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            DestructibleObject untouchabale = transform.GetChild(i).GetComponent<DestructibleObject>();

            if (untouchabale != null)
                untouchabale.IsUntouchable = false;

            Collider collider = transform.GetComponent<Collider>();

            if (collider != null)
                collider.enabled = true;

            if (StayArea != null)
                StayArea.SetActive(true);
        }

        OnObjectiveBegan(this);
    }

    /// <summary>
    /// Seconds counted by StartCounter; the protect watcher reads it too.
    /// </summary>
    public float currTime;
    public void Activate()
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine(ActivateDealyed());
        else
            activateWhenReady = true;
    }

    /// <summary>
    /// With a positive delay and no delaySpawn, the objects show at once and the icons after the
    /// wait. Otherwise everything appears together after the wait. For example, with delay 3 and
    /// delaySpawn on, the children hidden by FindObjects stay hidden for 3 s, then the icons,
    /// objects and unlock all come at once.
    /// </summary>
    IEnumerator ActivateDealyed()
    {
        yield return new WaitForEndOfFrame();

        FindGlobalData();

        if (objects == null || objects.Count == 0)
            FindObjects();

        if (delay > 0 && !delaySpawn)
            EnableObjects();

        yield return new WaitForSeconds(delay);
        ShowIcon();

        // The manager is told before the objects are enabled and the objective is unlocked.
        if (ObjectiveManager.OnObjectiveChanged != null)
            ObjectiveManager.OnObjectiveChanged(this);

        if (delay <= 0 || delaySpawn)
            EnableObjects();

        m_isActive = true;
        activateWhenReady = false;
        UnlockObjective();

        // The first three type checks are separate ifs, so destroy-all, gather-all and protect
        // objectives also reach the final time check and get a counter when time is above zero.
        // That counter is what advances currTime for the protect watcher.
        if (objectiveType == EObjectiveType.OBJECTIVE_TYPE_DESTROY_ALL)
        {
            StartCoroutine(DestroyAllObjective ( false ));
        }

        if (objectiveType == EObjectiveType.OBJECTIVE_TYPE_GATHER_ALL)
        {
            StartCoroutine(GatherAllObjectiveCoroutine());
        }

        if (objectiveType == EObjectiveType.OBJECTIVE_TYPE_PROTECT)
        {
            StartCoroutine(ProtectObjective());
        }

        if (objectiveType == EObjectiveType.OBJECTIVE_TYPE_HOLD_TO_ACTION)
        {
            StartCoroutine(TakeOverObjectiveCoroutine());
        }

        else if (objectiveType == EObjectiveType.SPECIAL_OBJECTIVE_TYPE_PICKUP)
        {
            StartCoroutine(PickUpCoroutine());
        }

        else if (objectiveType == EObjectiveType.OBJECTIVE_TYPE_STAY_INSIDE_FOR)
        {
            StartCoroutine(CheckIfIsInsideAnyTrigger());
        }

        else if (objectiveType == EObjectiveType.OBJECTIVE_TYPE_ARENA)
        {
            OnArenaStarted(this);
        }

        else if (time > 0) 
        {
            StartCoroutine(StartCounter());
        }
    }

    /// <summary>
    /// Skips entries that are destroyed or already active.
    /// </summary>
    private void EnableObjects()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] != null)
            {
                if (!objects[i].activeSelf)
                {
                    objects[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Clears the active flag that every watcher and trigger handler checks, disables the component
    /// and hides the stay area. Index -1 makes DestroyIcons remove every icon.
    /// </summary>
    public void Deactivate()
    {
        m_isActive = false;
        enabled = false;

        if (StayArea != null)
            StayArea.SetActive(false);

        DestroyIcons(-1);
    }

    /// <summary>
    /// Gives each non-null object its own icon that follows it, or one icon on the objective itself
    /// when the list is empty. Nothing shows if disableIcon is set or GetIcon returns null for this
    /// type. Icons are added in objects order, which RemoveMe relies on.
    /// </summary>
    void ShowIcon()
    {
        if (disableIcon)
            return;

        GameObject icon;

        GameObject iconPrefab = globalData.GetIcon(objectiveType);
        if (iconPrefab == null)
            return;
        if (objects.Count > 0)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] == null)
                    continue;
                icon = GameObject.Instantiate(iconPrefab);
                icons.Add(icon);
                icon.transform.position = new Vector3(objects[i].transform.position.x, objects[i].transform.position.y, objects[i].transform.position.z);
               AssignObjectiveIcon(icon, objects[i].transform);
            }
        }
        else
        {
            icon = GameObject.Instantiate(iconPrefab);
            icons.Add(icon);
            icon.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            AssignObjectiveIcon(icon, transform);
        }
    }

    /// <summary>
    /// The icon prefab must carry an ObjectiveIcon component.
    /// </summary>
    void AssignObjectiveIcon(GameObject icon, Transform transformToFollow)
    {
        ObjectiveIcon iconScript = icon.GetComponent<ObjectiveIcon>();
        iconScript.height = iconHeight;
        iconScript.objectiveType = objectiveType;
        iconScript.transformToFollow = transformToFollow;
    }

    /// <summary>
    /// Polls until no objects remain and then completes. It ends without a result if the objective
    /// goes inactive first. Failure on timeout comes from StartCounter through OnTimeExpired.
    /// </summary>
    IEnumerator DestroyAllObjective(bool hasEvent)
    {
        while (isActive && !isCompleted && objects != null && objects.Count != 0)
        {
            // Waits twice the last frame's delta, roughly two frames, with the length fixed when
            // the wait object is created.
            yield return new WaitForSeconds(2 * Time.deltaTime);
        }

        if (isActive && !isCompleted)
            ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_COMPLETED);
    }

    /// <summary>
    /// Runs while more than protectObjectCount objects remain. With 3 objects and
    /// protectObjectCount 1, lasting until currTime passes time completes the objective, while
    /// losing two objects first fails it. currTime only advances if StartCounter runs, which needs
    /// time above zero.
    /// </summary>
    IEnumerator ProtectObjective()
    {
        int protectCount = protectObjectCount;
        
        while (isActive && objects != null && objects.Count > protectCount)
        {
            if (currTime > time)
            {
                ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_COMPLETED);
                yield break;
            }
            yield return new WaitForSeconds(2 * Time.deltaTime);
        }

        if (isActive && !isCompleted)
            ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_FAILED);
    }

    /// <summary>
    /// Fails as soon as the object count differs from its value at the start. Success comes from
    /// TakeOverObjective instead.
    /// </summary>
    IEnumerator TakeOverObjectiveCoroutine()
    {
        int protectCount = objects.Count;

        while (isActive && objects != null && objects.Count == protectCount)
        {
            yield return new WaitForSeconds(2 * Time.deltaTime);
        }

        if (isActive && !isCompleted)
            ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_FAILED);
    }

    /// <summary>
    /// Does nothing without a player ship. Otherwise it registers this objective with the ship's
    /// Pickup component, which must exist, and fails when the object count changes.
    /// </summary>
    IEnumerator PickUpCoroutine()
    {
        if (!RefsCenter.PlayerShip)
            yield break;
        int protectCount = objects.Count;
        RefsCenter.PlayerShip.GetComponent<Pickup>().objectiveBase = this;

        while (isActive && objects != null && objects.Count == protectCount)
        {
            yield return new WaitForSeconds(2 * Time.deltaTime);
        }

        if (isActive && !isCompleted)
            ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_FAILED);
    }

    /// <summary>
    /// Completes once CollectElement has added gatherObjectCount items; with a count of 4, it
    /// completes on the fourth item.
    /// </summary>
    IEnumerator GatherAllObjectiveCoroutine()
    {
        while (isActive && gatherList.Count < gatherObjectCount)
        {
            yield return new WaitForSeconds(2 * Time.deltaTime);
        }

        if (isActive && !isCompleted)
            ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_COMPLETED);
    }

    /// <summary>
    /// Each call adds one frame's delta to stayTime through the base. With time 3 at 60 fps, about
    /// 180 calls complete the objective.
    /// </summary>
    public override void TakeOverObjective()
    {
        base.TakeOverObjective();
        if (isActive && !isCompleted && stayTime >= time)
        {
            ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_COMPLETED);
            // Completion is reported before TakeOverSystem is told. The collider is then removed,
            // so no more trigger enter or exit events reach this objective.
            TakeOverSystem.OnPlayerHasTaken(this);
            TakeOverSystem.OnPlayerOutsideTakeOverTrigger();
            Destroy(GetComponent<Collider>());
        }
        
    }

    /// <summary>
    /// Counts up by frame delta until time seconds pass, and timeLeft holds the whole seconds left.
    /// For example, time 60 and currTime 12.7 give 60 - 12 = 48. The loop ends early only when
    /// isCompleted is set, and OnTimeExpired runs either way.
    /// </summary>
    IEnumerator StartCounter()
    {
        while (!isCompleted && currTime < time)
        {
            currTime += Time.deltaTime;

            timeLeft = time - (int)currTime;

            yield return new WaitForEndOfFrame();
        }
        OnTimeExpired();
    }

    /// <summary>
    /// Only destroy-all objectives fail on timeout; for any other type the counter ends without a
    /// result.
    /// </summary>
    void OnTimeExpired()
    {
        if (isActive && !isCompleted && (objectiveType == EObjectiveType.OBJECTIVE_TYPE_DESTROY_ALL))
        {
             ObjectiveDone (ObjectiveResult.OBJECTIVE_RESULT_FAILED);
        }
    }

    /// <summary>
    /// The index is taken before removal, so the icon at the same position can be destroyed.
    /// </summary>
    public void RemoveMe(GameObject me)
    {
        int position = objects.FindIndex(x => x.gameObject.Equals(me));

        objects.Remove(me);

        DestroyIcons(position);

        if (OnObjectiveUpdated != null)
            OnObjectiveUpdated(this);
    }

    /// <summary>
    /// Adds the item even while inactive; the gather watcher compares the list size with
    /// gatherObjectCount.
    /// </summary>
    public void CollectElement (InventoryItem inventoryItem)
    {
        gatherList.Add(inventoryItem);

        if (OnObjectiveUpdated != null)
            OnObjectiveUpdated(this);
    }

    /// <summary>
    /// Kept in the same order as objects and trimmed by index alongside it.
    /// </summary>
    List<GameObject> icons = new List<GameObject>();
    /// <summary>
    /// A valid index destroys and removes one icon, shifting later icons down as objects.Remove
    /// does. Any other value, such as -1, destroys all icons and clears the list.
    /// </summary>
    void DestroyIcons(int pos)
    {
        if(pos >= 0 && pos < icons.Count)
        {
            GameObject icon = icons[pos];

            if (icon != null)
                Destroy(icon);

            icons.RemoveAt(pos);

        } else
        {
            if (icons.Count <= 0)
                return;

            for ( int i = 0; i < icons.Count; i ++)
            {
                GameObject icon = icons[i];

                if (icon == null)
                    continue;

                Destroy(icon);
            }

            icons.Clear();
        }
    }

    #region INTERACTION

    /// <summary>
    /// Only the player-tagged collider, and only while the objective is active and not completed,
    /// opens the take-over prompt for hold and pickup objectives. The prompt uses the button text
    /// from ObjectiveBase.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        if (!coll.CompareTag("Player") || !isActive || isCompleted)
            return;

        if (objectiveType == EObjectiveType.OBJECTIVE_TYPE_HOLD_TO_ACTION ||
            objectiveType == EObjectiveType.SPECIAL_OBJECTIVE_TYPE_PICKUP)
        {
            TakeOverSystem.OnPlayerInsideTakeOverTrigger(this, TakeOverButtonText);
        }
    }

    /// <summary>
    /// Leaving a stay or pickup area while active fails the objective at once and resets stayTime.
    /// Hold and pickup objectives also close the take-over prompt.
    /// </summary>
    void OnTriggerExit(Collider coll)
    {
        if (!coll.CompareTag("Player"))
            return;

		if (objectiveType == EObjectiveType.OBJECTIVE_TYPE_STAY_INSIDE_FOR ||
            objectiveType == EObjectiveType.SPECIAL_OBJECTIVE_TYPE_PICKUP)
		{	
            if (isActive)
            {
                isInsideTrigger = false;
                stayTime = 0;
                ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_FAILED);

                if (StayArea != null)
                    StayArea.SetActive(false);
            }
        }
        if(objectiveType == EObjectiveType.OBJECTIVE_TYPE_HOLD_TO_ACTION ||
            objectiveType == EObjectiveType.SPECIAL_OBJECTIVE_TYPE_PICKUP)
        {
            TakeOverSystem.OnPlayerOutsideTakeOverTrigger();
        }
    }

    /// <summary>
    /// Set by OnTriggerStay and cleared by OnTriggerExit; CheckIfIsInsideAnyTrigger reads it every
    /// frame.
    /// </summary>
    private bool isInsideTrigger;
    /// <summary>
    /// OnTriggerStay may be a coroutine; the flag is set at once, so an exit later in the same
    /// frame clears it, and is cleared only on exit.
    /// </summary>
    IEnumerator OnTriggerStay(Collider coll)
    {
        if (!coll.CompareTag("Player"))
            yield break;

        if ( isActive && !isCompleted)
        {
            if (objectiveType == EObjectiveType.OBJECTIVE_TYPE_STAY_INSIDE_FOR ||
                objectiveType == EObjectiveType.SPECIAL_OBJECTIVE_TYPE_PICKUP)
            {
                isInsideTrigger = true;
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Runs for the objective's lifetime and adds each frame's delta while the player is inside.
    /// With time 10, the player needs 10 s of continuous stay, because an exit resets stayTime and
    /// fails the objective. Destroying the collider on success stops further trigger events.
    /// </summary>
    IEnumerator CheckIfIsInsideAnyTrigger()
    {
        while ( true)
        {
            if (isActive && !isCompleted && isInsideTrigger)
            {
                stayTime += Time.deltaTime;
                if (stayTime >= time)
                {
                    ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_COMPLETED);
                    Destroy(GetComponent<Collider>());
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    #endregion

    #region EVENTS

    /// <summary>
    /// Completes the objective only if it is active and not yet completed.
    /// </summary>
    public void CompleteThisObjective()
    {
        if (isActive && !isCompleted)
        {
            ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_COMPLETED);
        }
    }

    /// <summary>
    /// The count rises even while inactive, but completion is only checked on a call made while
    /// active. With stepsNeeded 3, the third call completes the objective if it is active by then.
    /// </summary>
    public void IncrementThisObjective()
    {
        counter++;

        if (isActive && !isCompleted && counter >= stepsNeeded)
            ObjectiveDone(ObjectiveResult.OBJECTIVE_RESULT_COMPLETED);
    }

    public enum ObjectiveResult
    {
        OBJECTIVE_RESULT_COMPLETED,
        OBJECTIVE_RESULT_FAILED
    }

    /// <summary>
    /// Reports to ObjectiveManager's static callbacks first, then to this objective's own
    /// OnObjectiveCompleted with the success flag.
    /// </summary>
    private void ObjectiveDone(ObjectiveResult objectiveResult)
    {
        if (objectiveResult == ObjectiveResult.OBJECTIVE_RESULT_COMPLETED)
        {
            if (ObjectiveManager.OnObjectiveCompleted != null)
                ObjectiveManager.OnObjectiveCompleted(this);

            if (objectiveType == EObjectiveType.OBJECTIVE_TYPE_DESTROY_ALL)
            {
                // In one scene, picked by name, a destroy-all success also hides the object named
                // TakeOverButton when it is found.
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Trython2_5")
                {
                    GameObject c = GameObject.Find("TakeOverButton");
                    if (c != null)
                        c.SetActive(false);
                }
            }

            OnObjectiveCompleted(true);
        }
        else
        {
            ObjectiveManager.OnObjectiveFailed(this);
            OnObjectiveCompleted(false);
        }
    }

    #endregion
}
