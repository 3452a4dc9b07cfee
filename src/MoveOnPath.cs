/*
 * Drives one unit along a graph of cubic Bezier segments owned by a Pathway, reading its settings
 * from the Pathway's parallel lists at arrayNumber. On the first play-mode Update the loaded
 * getter picks the start segment, samples its length, places the unit and adds it to the segment's
 * traffic list. From then on Update moves it at a constant world speed, and OnProgressEnd moves it
 * onto the next segment, chosen by Pathway.ChooseNewRoute. Contact with colliders tagged Enemy
 * either halts the unit or turns it around, which flips forwardDirection and mirrors progress on
 * the same segment.
 */
using System.Collections;
using System.Collections.Generic;
 
using UnityEngine;
using System.Linq;
using PlanetWars.Enemies; 

 
public class MoveOnPath : MonoBehaviour
{ 
    /// <summary>
    /// These settings are overwritten every frame by UpdateValues from the Pathway lists, so values
    /// written here directly do not last while playing.
    /// </summary>
    [HideInInspector] public float speed = 10f;
    [HideInInspector] public Pathway pathManager;
    /// <summary>
    /// Index of this unit's slot in every Pathway per-object list; Pathway.UnplugAt renumbers it
    /// when an earlier slot is removed.
    /// </summary>
    [HideInInspector] public int arrayNumber;
    [HideInInspector] public bool snapToGround;
    [HideInInspector] public bool changeDirection;

    [HideInInspector] public ECollisionBehavior avoidBehavior;
    [HideInInspector] public ERotationAxis rotationAxis;
    [HideInInspector]
    public float rotationMultiplier = 1;

    [HideInInspector]
    public AnimationCurve avoidAnimationCurve = null;
    
    /// <summary>
    /// offset is the sideways distance from the curve along the unit's right axis.
    /// </summary>
    [HideInInspector] public float offset;
    /// <summary>
    /// Position on the current segment from 0 to 1, rebuilt each frame from MicroWaypoint and
    /// MicroProgress.
    /// </summary>
    [HideInInspector] public float currProgress;
    Transform RealEnemyObj;
    Rigidbody RealEnemyObjRigid;
    Vector3 newPos;
    Vector3 newLookAtPos;
    
    
    /// <summary>
    /// currWaypoint is the node the current segment starts from in the direction of travel, and
    /// nextWaypoint is the node it ends at. Both index pathManager.pd_asset.pathPositions.
    /// </summary>
    [HideInInspector] 
    public int currWaypoint;

    private Vector3 currentOffset = Vector3.zero; 

    [HideInInspector]
    public int nextWaypoint;

    [HideInInspector]
    public bool forwardDirection = true;

    
    [HideInInspector]
    public float turnArroundTime=0.5f;

    /// <summary>
    /// Degrees turned, spread over turnArroundTime, during a turn-around.
    /// </summary>
    [HideInInspector]
    public float valueX = 180;

   




    /// <summary>
    /// The four Bezier inputs of the current segment: the start node's position and its outgoing
    /// control point, then the end node's incoming control point and its position. The direction of
    /// travel decides which of F and B is used at each end.
    /// </summary>
    Vector3 currPos;
    Vector3 currPosF;
    Vector3 nextPosB;
    Vector3 nextPosMain;
    /// <summary>
    /// False until Calculate has filled Dist; also cleared while a turn-around or a one-way wait is
    /// in progress.
    /// </summary>
    bool readyForMove=false;
    [HideInInspector]
    public bool finished=false;
    /// <summary>
    /// Set by trigger contact; UpdatePos does nothing while it is set.
    /// </summary>
    bool isInCollisionWay=false;
    /// <summary>
    /// When set, a turn-around request makes the unit wait in place instead of turning.
    /// </summary>
    bool isOnOneWayRoute;

   

    [HideInInspector]

    public bool isPaused = false;

   

    

    DestructibleObject enemyBase;
    /// <summary>
    /// True when a DestructibleObject sits on the same object; enemyBase is refreshed on every read
    /// of loaded.
    /// </summary>
    public bool IsEnemy => enemyBase;

    #region Curve Calculation Variables
    
    /// <summary>
    /// Progress is kept per sample chord: MicroWaypoint indexes Dist, the list of chord lengths of
    /// the sampled curve, and MicroProgress is the fraction covered along that chord.
    /// </summary>
    float MicroProgress;
    int MicroWaypoint;
    List<float> Dist;

    /// <summary>
    /// route is the index of nextWaypoint in the current node's next list when going forward, or in
    /// its prev list when going backward. myRoute indexes pathManager.trafficOnRoute, or is -1 when
    /// the unit is not registered.
    /// </summary>
    int route;
    int myRoute = -1;
    #endregion


    Vector3 CurrentNewPos;
    Vector3 CurrentNewPosNext;  

    public bool m_loaded = false;
    /// <summary>
    /// Runs the one-time setup on first access. Settings are read before the rigidbody is set up
    /// because snapToGround decides its mode. The segment is chosen before the curve is sampled,
    /// and the unit is registered in traffic only after nextWaypoint is known.
    /// </summary>
    bool loaded
    {
        get
        {
            if (!m_loaded)
            {
                UpdateValues();
                RealEnemyObj = transform;

                if (RealEnemyObj != null)
                {
                    RealEnemyObjRigid = RealEnemyObj.GetComponent<Rigidbody>();
                    // With snapToGround the rigidbody becomes dynamic with gravity, so physics
                    // supplies the height while UpdatePos writes only x and z.
                    if (snapToGround && RealEnemyObjRigid != null)
                    {
                        RealEnemyObjRigid.isKinematic = false;
                        RealEnemyObjRigid.useGravity = true;
                    } else if(snapToGround == false && RealEnemyObjRigid != null)
                    {
                        RealEnemyObjRigid.isKinematic = true;
                        RealEnemyObjRigid.useGravity = false;
                    }
                }
                // The slot's start settings name a node and a neighbour. A backward start looks
                // the neighbour up in the node's prev list, a forward start in its next list.
                currWaypoint = pathManager.startWaypoint[arrayNumber];
                int  next = pathManager.startNext[arrayNumber];
                currProgress = pathManager.startProgress[arrayNumber];
                if (pathManager.startDirection[arrayNumber] == EStartDirection.START_DIRECTION_BACKWARD)
                {
                    forwardDirection = false;
                    int curr = 0;
                    // route ends as the last matching index and curr as the first. If startNext is
                    // not a neighbour, curr stays 0 and the first neighbour is used.
                    for (int i = 0; i < pathManager.pd_asset.pathPositions[currWaypoint].positions.prev.Count(); i++)
                    {
                        if (pathManager.pd_asset.pathPositions[currWaypoint].positions.prev[i] == next)
                         route = i;
                    }

                    for (int i = 0; i < pathManager.pd_asset.pathPositions[currWaypoint].positions.prev.Count(); i++)
                    {
                        if (next == pathManager.pd_asset.pathPositions[currWaypoint].positions.prev[i])
                        {
                            curr = i;
                            break;
                        }
                    }
                    nextWaypoint = pathManager.pd_asset.pathPositions[currWaypoint].positions.prev[curr];

                    currPos = pathManager.pd_asset.pathPositions[currWaypoint].positions.mainPosition;
                    // Leaving a node backward uses its B control point and enters the neighbour
                    // through its F point, the mirror of the forward branch.
                    currPosF = pathManager.pd_asset.pathPositions[currWaypoint].positions.controlPointB;
                    nextPosB = pathManager.pd_asset.pathPositions[pathManager.pd_asset.pathPositions[currWaypoint].positions.prev[curr]].positions.controlPointF;
                    nextPosMain = pathManager.pd_asset.pathPositions[pathManager.pd_asset.pathPositions[currWaypoint].positions.prev[curr]].positions.mainPosition;
                }
                else
                {
                    forwardDirection = true;
                    int curr = 0;
                    for (int i = 0; i < pathManager.pd_asset.pathPositions[currWaypoint].positions.next.Count(); i++)
                    {
                        if (pathManager.pd_asset.pathPositions[currWaypoint].positions.next[i] == next)
                            route = i;
                    }

                    for (int i = 0; i < pathManager.pd_asset.pathPositions[currWaypoint].positions.next.Count(); i++)
                    {
                        if (next == pathManager.pd_asset.pathPositions[currWaypoint].positions.next[i])
                        {
                            curr = i;
                            break;
                        }
                    }
                    nextWaypoint = pathManager.pd_asset.pathPositions[currWaypoint].positions.next[curr];

                    currPos = pathManager.pd_asset.pathPositions[currWaypoint].positions.mainPosition;
                    currPosF = pathManager.pd_asset.pathPositions[currWaypoint].positions.controlPointF;
                    nextPosB = pathManager.pd_asset.pathPositions[pathManager.pd_asset.pathPositions[currWaypoint].positions.next[curr]].positions.controlPointB;
                    nextPosMain = pathManager.pd_asset.pathPositions[pathManager.pd_asset.pathPositions[currWaypoint].positions.next[curr]].positions.mainPosition;
                    isOnOneWayRoute = pathManager.pd_asset.pathPositions[currWaypoint].positions.isOneWay;
                }

                #region Curve Calculation

                // Maps 0..1 progress onto 19 sample chords: a start progress of 0.5 gives 9.5, so
                // MicroWaypoint is 9 and MicroProgress is 0.5.
                float CurProgress = 19 * currProgress;

                MicroWaypoint = Mathf.FloorToInt(CurProgress);
                MicroProgress = CurProgress - MicroWaypoint;

                newPos = Bezier.GetPointAtTime(currPos, nextPosMain, currPosF, nextPosB, currProgress);
                // StartCoroutine runs Calculate at once up to its only yield, so Dist is filled
                // and readyForMove is set before the following lines run.
                StartCoroutine(Calculate());
                #endregion


                float y = RealEnemyObj.transform.position.y;


                RealEnemyObj.transform.position = newPos;
                newPos.y = y;
                #region Traffic Initialization
                AddToTraffic();
                #endregion

                // Registers this unit so Pathway.ChooseNewRoute can read its waypoint and
                // direction through the slot index.
                pathManager.pluggedPaths[arrayNumber] = this;
                m_loaded = true;
                readyForMove = true;
               
            }

            enemyBase = GetComponent<DestructibleObject>();
       
            return m_loaded;
        }
    }

    public int GetCurrentWaypoint
    {
        get
        {
            return currWaypoint;
        }
    }

    public int GetCurrentRoute
    {
        get
        {
            return route;
        }
    }

    public bool GetIsForwardDirection
    {
        get
        {
            return forwardDirection;
        }
    }
    public int GetNextWaypoint
    {
        get
        {
            return nextWaypoint;
        }
    }
    /// <summary>
    /// Pathway builds one entry per forward link a to b. A forward unit matches the pair (curr,
    /// next), and a backward unit matches it with the ends swapped. Units in both directions on a
    /// segment therefore share one list, which ChooseNewRoute counts. If no entry matches, myRoute
    /// stays -1 and the unit is not counted anywhere.
    /// </summary>
    void AddToTraffic()
    {
        myRoute = -1;
        if (pathManager.trafficOnRoute == null)
            return; 
        bool isFinnd = false;
        for (int i = 0; i < pathManager.trafficOnRoute.Count(); i++)
        {
            int route1 = pathManager.trafficOnRoute[i].startRoute;
            int route2 = pathManager.trafficOnRoute[i].endRoute;
            if (route1 == currWaypoint && route2 == nextWaypoint)
            {
                myRoute = i;
                isFinnd = true;
                break;
            }
        }

        if (!isFinnd)
        {
            for (int i = 0; i < pathManager.trafficOnRoute.Count(); i++)
            {
                int route1 = pathManager.trafficOnRoute[i].startRoute;
                int route2 = pathManager.trafficOnRoute[i].endRoute;
                if (route1 == nextWaypoint && route2 == currWaypoint)
                {
                    myRoute = i;
                    isFinnd = true;
                    break;
                }
            }
        }
        if (myRoute == -1)
        {
            Debug.Log("Route not found!");
            return;
        }
        pathManager.trafficOnRoute[myRoute].objects.Add(this);
    }

    /// <summary>
    /// Uses the index stored by the last AddToTraffic, so it still finds the right list after the
    /// waypoints have changed.
    /// </summary>
    void RemoveFromTraffic()
    {
        if (myRoute == -1)
        {
            Debug.Log("Route not found!");
            return;
        } 
        pathManager.trafficOnRoute[myRoute].objects.Remove(this);
    }

    /// <summary>
    /// Trigger colliders stay off for the first second, so a freshly placed or spawned unit gets no
    /// trigger events and cannot be stopped or turned during that time.
    /// </summary>
    IEnumerator Start()
    {
        //https://answers.unity.com/questions/833876/sudden-increases-in-frame-times-when-colliders-are.html Trigger bug fix
        Collider[] collids = GetComponents<Collider>();
        for (int i = 0; i < collids.Length; i++)
        {
            if (collids[i].isTrigger)
            {
                collids[i].enabled = false;
            }
        }
        yield return new WaitForSeconds(1);
        for (int i = 0; i < collids.Length; i++)
        {
            if (collids[i].isTrigger)
            {
                collids[i].enabled = true;
            }
        }

    } 

    /// <summary>
    /// The unit leaves its traffic list and frees its Pathway slot; UnplugAt shifts the later slots
    /// down and renumbers their arrayNumber.
    /// </summary>
    void OnDestroy()
    {
        RemoveFromTraffic();
        if (pathManager!=null)
        pathManager.UnplugAt(arrayNumber);
    }

    /// <summary>
    /// Reading loaded performs the one-time setup. A pending direction change is handled after the
    /// move, and not at all while the unit is paused or waiting for readyForMove.
    /// </summary>
    void Update()
    {
        if (Application.isPlaying)
        {
            if (!loaded) return;
            if (!readyForMove||isPaused)
            {
                return;
            }
            UpdateValues();
            UpdatePos();
            if (changeDirection) 
                OnChangeMoveDirection();
        }
    }
    /// <summary>
    /// Copies this slot's settings every frame, so edits to the Pathway lists take effect at once;
    /// arrayNumber must be a valid index in each of those lists.
    /// </summary>
    void UpdateValues()
    {
        avoidBehavior = pathManager.avoidBehavior;
        speed = pathManager.speed[arrayNumber];
        snapToGround = pathManager.snapToGround[arrayNumber];
        rotationAxis = pathManager.rotationAxis[arrayNumber];
        rotationMultiplier = pathManager.rotationMultiplier[arrayNumber];
        turnArroundTime = pathManager.turnArroundTime;
        offset = pathManager.offset[arrayNumber];
    }
    void UpdatePos()
    {
        // No movement happens while the unit is finished at the end of a segment, held by a
        // contact, or waiting for the curve to be sampled.
        if (!RealEnemyObj || !pathManager.pd_asset || pathManager.pd_asset.pathPositions.Count< currWaypoint || pathManager.pd_asset.pathPositions[currWaypoint]==null|| !readyForMove||finished|| isInCollisionWay)
            return;
        
        #region Curve Calculation Movement
        // Dividing by the current chord's length makes the unit cover speed world units per second
        // however the curve parameter is spaced: speed 10, a chord of 2 and deltaTime 0.02 add
        // 0.1.
        MicroProgress += Time.deltaTime * speed / Dist[MicroWaypoint];

        // Any overshoot past 1 is dropped, and at most one chord is crossed per frame.
        if (MicroProgress >= 1f)
        {
            MicroWaypoint += 1;
            MicroProgress = 0f;
        }


        // MicroWaypoint 18 with MicroProgress 0.5 gives 18.5 / 19 ≈ 0.97. Moving on to chord 19
        // gives 1, which ends the segment.
        currProgress = (MicroWaypoint + MicroProgress) / 19f;

         
        #endregion

        if (currProgress >= 1)
        {
            OnProgressEnd();
        }
        // A backward unit faces the other way, so negating its right axis keeps the offset on the
        // same world side of the curve for both directions.
        if (forwardDirection)
            currentOffset = transform.right * offset;
        else
            currentOffset = new Vector3(-transform.right.x, -transform.right.y, -transform.right.z) * offset;

        // CurrentNewPosNext lies just ahead on the curve; it is the facing target and the input
        // for Rotate_X.
        GetCurrentNewPos();
        GetCurrentNewPosNext();

        newPos = CurrentNewPos;
        newLookAtPos = CurrentNewPosNext;
        // With snapToGround the height comes from physics and only x and z follow the curve.
        if (snapToGround)
        {
            newPos.y = RealEnemyObj.transform.position.y;
            newLookAtPos.y = RealEnemyObj.transform.position.y;
        }

        // Pitch is read after LookAt so a steep result between 40 and 320 degrees can be pulled
        // 30% back toward level.
        Vector3 SmoothNewPos = GetSmoothNewPosition(RealEnemyObj.transform.position, newPos + currentOffset);

        // A lerp factor of 5·deltaTime closes about 8% of the gap per frame at 60 frames per
        // second.
        RealEnemyObj.transform.position = SmoothNewPos;
       
        RealEnemyObj.transform.LookAt(newLookAtPos + currentOffset);
        float CurrentAngle = RealEnemyObj.transform.localEulerAngles.x;

        // For example, 60 becomes 42 and 300 becomes 318, while pitches below 40 or above 320 are
        // kept.
        if(CurrentAngle < 320f && CurrentAngle > 40f)
            CurrentAngle = Mathf.LerpAngle(CurrentAngle, 0, 0.3f);

        if (CurrentAngle != RealEnemyObj.transform.localEulerAngles.x)
        RealEnemyObj.transform.localEulerAngles = new Vector3(CurrentAngle, RealEnemyObj.transform.localEulerAngles.y, RealEnemyObj.transform.localEulerAngles.z);

        if (rotationAxis == ERotationAxis.X_Y)
            Rotate_X();
    }

    Vector3 GetSmoothNewPosition(Vector3 currPos, Vector3 pos)
    {
        return Vector3.Lerp(currPos, pos, 5f * Time.deltaTime);
    }
    /// <summary>
    /// Called when progress reaches 1. RemoveFromTraffic runs before the waypoints change.
    /// currWaypoint must be moved on before ChooseNewRoute, because Pathway reads it through
    /// GetCurrentWaypoint. A dead end or a one-way node ahead ends in Finish; otherwise the next
    /// segment is set up and progress starts again from 0.
    /// </summary>
    void OnProgressEnd()
    {
        RemoveFromTraffic();
        if (forwardDirection)
        {
            // A node with no onward links is a dead end: the unit finishes on the segment it just
            // completed, and the listener is told only when Finish reports the node as an
            // objective.
            if (pathManager.pd_asset.pathPositions[nextWaypoint].positions.next == null || pathManager.pd_asset.pathPositions[nextWaypoint].positions.next.Count() == 0
                )
            {
              
                if (Finish(currWaypoint, nextWaypoint, route))
                {
                    OnReach(nextWaypoint);
                }
                return;
            }


            // Saved so that Finish can restore the completed segment if the node after the next
            // one is one-way.
            int temp_CurrentWaypoint = currWaypoint;
            int temp_NextWaypoint = nextWaypoint;
            int temp_Route = route;

            // next[route] is nextWaypoint, so the unit now starts from the node it has just
            // reached.
            currWaypoint = pathManager.pd_asset.pathPositions[currWaypoint].positions.next[route];

            route = pathManager.ChooseNewRoute(arrayNumber); // Choose the next route

            nextWaypoint = pathManager.pd_asset.pathPositions[currWaypoint].positions.next[route];

            // A one-way node ahead is not entered: the unit finishes on the old segment, and
            // OnReach reports the node it is standing on.
            if (pathManager.pd_asset.pathPositions[nextWaypoint].positions.isOneWay)
            {
                if (Finish(temp_CurrentWaypoint, temp_NextWaypoint, temp_Route))
                {
                    OnReach(currWaypoint);
                }
                return;
            }

            currPos = pathManager.pd_asset.pathPositions[currWaypoint].positions.mainPosition;
            currPosF = pathManager.pd_asset.pathPositions[currWaypoint].positions.controlPointF;
            nextPosB = pathManager.pd_asset.pathPositions[pathManager.pd_asset.pathPositions[currWaypoint].positions.next[route]].positions.controlPointB;
            nextPosMain = pathManager.pd_asset.pathPositions[pathManager.pd_asset.pathPositions[currWaypoint].positions.next[route]].positions.mainPosition;
        }
        else
        {
            if (pathManager.pd_asset.pathPositions[nextWaypoint].positions.prev == null || pathManager.pd_asset.pathPositions[nextWaypoint].positions.prev.Count() == 0
                )
            {
        
                if (Finish(currWaypoint, nextWaypoint, route))
                {
                    OnReach(nextWaypoint);

                }
                return;
            }


            int temp_CurrentWaypoint = currWaypoint;
            int temp_NextWaypoint = nextWaypoint;
            int temp_Route = route;

            currWaypoint = pathManager.pd_asset.pathPositions[currWaypoint].positions.prev[route];

            route = pathManager.ChooseNewRoute(arrayNumber); // Choose the next route

            nextWaypoint = pathManager.pd_asset.pathPositions[currWaypoint].positions.prev[route];

            if (pathManager.pd_asset.pathPositions[nextWaypoint].positions.isOneWay)
            {
                if (Finish(temp_CurrentWaypoint, temp_NextWaypoint, temp_Route))
                {
                    OnReach(currWaypoint);
                }
                return;
            }

            currPos = pathManager.pd_asset.pathPositions[currWaypoint].positions.mainPosition;
            currPosF = pathManager.pd_asset.pathPositions[currWaypoint].positions.controlPointB;
            nextPosB = pathManager.pd_asset.pathPositions[pathManager.pd_asset.pathPositions[currWaypoint].positions.prev[route]].positions.controlPointF;
            nextPosMain = pathManager.pd_asset.pathPositions[pathManager.pd_asset.pathPositions[currWaypoint].positions.prev[route]].positions.mainPosition;
        }
        // The micro state is reset to the start of the segment; the next UpdatePos rebuilds
        // currProgress from it.
        currProgress--;
        MicroProgress = 0;
        MicroWaypoint = 0;

     
        isOnOneWayRoute = pathManager.pd_asset.pathPositions[currWaypoint].positions.isOneWay;

        AddToTraffic();
        #region Curve Calculation In on progress End

        // Dist is rebuilt for the new segment before the next frame's movement.
        StartCoroutine(Calculate());
        #endregion

        OnReach(currWaypoint);
    }

    /// <summary>
    /// Sets finished, which stops UpdatePos. Under turn-around behaviour, a node that is not among
    /// the MoveActionListener's waypoints restores the given segment and requests a turn, so the
    /// unit heads back. An objective node, or any node under other behaviours, leaves it stopped.
    /// Returns whether the node is an objective.
    /// </summary>
    bool Finish(int temp_CurrentWaypoint, int temp_NextWaypoint, int temp_Route)
    {
        bool isObjectiveNode = false;
        if (avoidBehavior== ECollisionBehavior.COLLISION_BEHAVIOR_TURN_AROUND)
        {
            MoveActionListener act = GetComponent<MoveActionListener>();
            if (act !=null)
            {
                for (int i=0;i< act.waypointsArray.Count;i++)
                {
                    if (act.waypointsArray[i].waypoint == temp_NextWaypoint)
                        isObjectiveNode = true;
                }

            }
            if (!isObjectiveNode)
            {
                currWaypoint = temp_CurrentWaypoint;
                nextWaypoint = temp_NextWaypoint;
                route = temp_Route;

                changeDirection = true;
            }

        }
        finished = true;
        return isObjectiveNode;
       
    }

    /// <summary>
    /// Passes the node on to a MoveActionListener on the same object, if one exists.
    /// </summary>
    void OnReach(int reachedWaypoint)
    {
        MoveActionListener act = GetComponent<MoveActionListener>();
        if (act != null)
        {
            act.OnReachedWaypoint(reachedWaypoint);
        } 
    }

    /// <summary>
    /// Clears the pause; Pathway.UnPause calls it for every plugged unit.
    /// </summary>
    public void Play()
    {
        isPaused = false;
    }

    /// <summary>
    /// With stop behaviour the contact alone halts the unit, until it ends; a turn halts movement
    /// until Calculate or OneWayDelay sets readyForMove again.
    /// </summary>
    void OnChangeMoveDirection()
    {
        changeDirection = false;
        if (avoidBehavior == ECollisionBehavior.COLLISION_BEHAVIOR_STOP)
        {
            return;
        }
        // Clearing readyForMove halts UpdatePos until the turn or the one-way wait has finished.
        readyForMove = false;

        if (avoidBehavior == ECollisionBehavior.COLLISION_BEHAVIOR_TURN_AROUND)
        {
            // On a one-way route the unit does not turn. It waits with its triggers off and then
            // carries on in the same direction.
            if (isOnOneWayRoute)
            {
                StartCoroutine(OneWayDelay());
            }
            else
            {
                StartCoroutine(ChangeDirectionAnimation());
            }
        }
    }
    /// <summary>
    /// Spins about world up at valueX / turnArroundTime degrees per second, so the defaults give
    /// 360°/s for about 0.5 s, roughly half a turn, before swapping the segment. The time is
    /// checked before each rotation, so one more frame of rotation follows the last check.
    /// </summary>
    IEnumerator ChangeDirectionAnimation()
    {
        bool isFinished = false;
        float timeX = 0;
        while (!isFinished)
        {
            if (timeX < turnArroundTime)
            {
                timeX += Time.deltaTime;
            }
            else
            {
                isFinished = true;
            }
            RealEnemyObj.Rotate(Vector3.up, valueX * Time.deltaTime / turnArroundTime, Space.World);
          
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ApplyChangeDirection();
    }
    /// <summary>
    /// Reverses travel on the same segment by swapping its ends. forwardDirection still holds the
    /// old direction inside the branch, so the forward branch sets up the backward segment, using
    /// the prev list and the B point, and the other branch does the reverse.
    /// </summary>
    void ApplyChangeDirection()
    {
        RemoveFromTraffic();
        int temp = currWaypoint;
        currWaypoint = nextWaypoint;
        nextWaypoint = temp;
        
        AddToTraffic();
        if (forwardDirection)
        {
            for (int i = 0; i < pathManager.pd_asset.pathPositions[currWaypoint].positions.prev.Count(); i++)
            {
                if (pathManager.pd_asset.pathPositions[currWaypoint].positions.prev[i] == nextWaypoint)
                {
                    route = i;
                }
            }

            currPos = pathManager.pd_asset.pathPositions[currWaypoint].positions.mainPosition;
            currPosF = pathManager.pd_asset.pathPositions[currWaypoint].positions.controlPointB;
            nextPosB = pathManager.pd_asset.pathPositions[temp].positions.controlPointF;
            nextPosMain = pathManager.pd_asset.pathPositions[temp].positions.mainPosition;
        }
        else
        {
            for (int i = 0; i < pathManager.pd_asset.pathPositions[currWaypoint].positions.next.Count(); i++)
            {
                if (pathManager.pd_asset.pathPositions[currWaypoint].positions.next[i] == nextWaypoint)
                {
                    route = i;
                }
            }

            currPos = pathManager.pd_asset.pathPositions[currWaypoint].positions.mainPosition;
            currPosF = pathManager.pd_asset.pathPositions[currWaypoint].positions.controlPointF;
            nextPosB = pathManager.pd_asset.pathPositions[temp].positions.controlPointB;
            nextPosMain = pathManager.pd_asset.pathPositions[temp].positions.mainPosition;
        }
        // Mirroring keeps the unit at the same spot on the reversed segment, since (18 −
        // MicroWaypoint) + (1 − MicroProgress) equals 19 minus the old total: 5.4/19 ≈ 0.284
        // becomes 13.6/19 ≈ 0.716. A finished unit stood at the end node, which is now the start,
        // so it begins at 0.
        if (!finished)
        {
            MicroProgress = 1- MicroProgress;
            currProgress = 1 - currProgress;
            MicroWaypoint = (18 - MicroWaypoint);
        }
        else
        {
            MicroProgress = 0;
            currProgress = 0;
            MicroWaypoint = 0;
        }

        forwardDirection = !forwardDirection;
        // The unit trails its curve point, which now lies behind it: it is put on the point, or
        // it would face back at once (and meet again what it turned from).
        GetCurrentNewPos();
        RealEnemyObj.position = new Vector3(CurrentNewPos.x, snapToGround ? RealEnemyObj.position.y : CurrentNewPos.y, CurrentNewPos.z) + currentOffset;
        #region Curve Calculation On Direcion Change
        // Calculate rebuilds Dist and sets readyForMove, which ends the halt started in
        // OnChangeMoveDirection.
        StartCoroutine(Calculate());
        #endregion
        isInCollisionWay = false;
        finished = false;
       
    }

    #region Curve Calculation Method
    /// <summary>
    /// Samples the segment at parameter steps of 0.05 and stores the straight distance between each
    /// pair of consecutive samples in Dist; UpdatePos uses these as chord lengths. Everything up to
    /// the single yield runs during the StartCoroutine call.
    /// </summary>
    IEnumerator Calculate()
    {
        float DistProgress = 0;
        List<Vector3> Positions = new List<Vector3>();
        Dist = new List<float>();
        Vector3 PointPos;
        while (DistProgress <= 1f)
        {
            PointPos = Bezier.GetPointAtTime(currPos, nextPosMain, currPosF, nextPosB, DistProgress);
            DistProgress += 0.05f;
            Positions.Add(PointPos);
        }

        float SegmentLenght = 0;
        for (int i = 1; i < Positions.Count; i++)
        {
            SegmentLenght = Vector3.Distance(Positions[i - 1], Positions[i]);
            Dist.Add(SegmentLenght);
        }
        readyForMove = true;
        yield return Dist;
    }
    #endregion
    /// <summary>
    /// Rolls the unit: z is set to the dot product of forward with the vector to the look-ahead
    /// point, read as degrees and scaled by rotationMultiplier. Backward travel negates the vector.
    /// </summary>
    void Rotate_X()
    {
        Vector3 angle = transform.localEulerAngles;

        if (forwardDirection)
        {
            angle.z = Vector3.Dot(transform.forward, CurrentNewPosNext - transform.position) * rotationMultiplier;
        }
        else
        {
            angle.z = Vector3.Dot(transform.forward, transform.position - CurrentNewPosNext) * rotationMultiplier;
        }
        transform.localEulerAngles = angle;
    }
    void GetCurrentNewPos()
    {
        CurrentNewPos= Bezier.GetPointAtTime(currPos, nextPosMain, currPosF, nextPosB, currProgress);
    } 

    /// <summary>
    /// A point 0.001 beyond the current progress serves as the heading.
    /// </summary>
    void GetCurrentNewPosNext()
    {
        CurrentNewPosNext = Bezier.GetPointAtTime(currPos, nextPosMain, currPosF, nextPosB, currProgress + 0.001f);
    }
   

    /// <summary>
    /// While the unit overlaps an Enemy-tagged collider, a random wait of 0 to 1 second starts.
    /// After it, a stop or turn is requested if the contact is still flagged. The random wait makes
    /// two units touching each other request at different moments.
    /// </summary>
    void OnTriggerStay(Collider coll)
    {
        if (!readyForMove) return;
        if (isInCollisionWay) return;
        if (coll.CompareTag("Enemy"))
        {
            isInCollisionWay = true;
            StartCoroutine(ResetReadyOnMove());
        }
    }
    /// <summary>
    /// Under turn-around behaviour, when two units start from the same node and travel the same
    /// way, only the one with lower progress, the one behind, turns. Units travelling opposite
    /// ways, or on different segment starts, turn, and a collider without MoveOnPath always causes
    /// a turn. Under stop behaviour the flag alone halts the unit.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        if (!readyForMove) return;
        if (isInCollisionWay) return;
        if (coll.CompareTag("Enemy"))
        {
            isInCollisionWay = true;
          
            if (avoidBehavior== ECollisionBehavior.COLLISION_BEHAVIOR_STOP)
            {
                changeDirection = true;
            }
            if (avoidBehavior == ECollisionBehavior.COLLISION_BEHAVIOR_TURN_AROUND)
            {
                MoveOnPath opp = coll.GetComponent<MoveOnPath>();
                if (opp && opp.currWaypoint== currWaypoint && opp.forwardDirection== forwardDirection)
                {
                    if (currProgress < opp.currProgress)
                    {
                        changeDirection = true;
                    }
                }
                else if(opp && (opp.forwardDirection != forwardDirection|| opp.currWaypoint!= currWaypoint))
                {
                    changeDirection = true;
                }
                if (opp == null)
                {
                    changeDirection = true;
                }
            }
        }
    }

    /// <summary>
    /// With stop behaviour leaving contact also requests a direction change, which does not turn
    /// the unit, so it moves on.
    /// </summary>
    void OnTriggerExit(Collider coll)
    {
        if (!readyForMove) return;
        if (coll.CompareTag("Enemy"))
        {
            isInCollisionWay = false;
            if (avoidBehavior== ECollisionBehavior.COLLISION_BEHAVIOR_STOP)
            {
                changeDirection = true;
            }
        }
    }

    /// <summary>
    /// The flag is cleared afterwards, so the unit moves again if no turn follows.
    /// </summary>
    IEnumerator ResetReadyOnMove()
    {
        yield return new WaitForSeconds(Random.Range(0f, 1f));
        if (isInCollisionWay)
            changeDirection = true;
        isInCollisionWay = false;
       
    }
    /// <summary>
    /// Triggers are disabled for one second so the unit can pass the contact without new events,
    /// then movement resumes.
    /// </summary>
    IEnumerator OneWayDelay()
    {
        isInCollisionWay = false;
        Collider[] collids = GetComponents<Collider>();
        for (int i = 0; i < collids.Length; i++)
        {
            if(collids[i].isTrigger)
            {
                collids[i].enabled = false;
            }
        }
        yield return new WaitForSeconds(1);
        for (int i = 0; i < collids.Length; i++)
        {
            if (collids[i].isTrigger)
            {
                collids[i].enabled = true;
            }
        }
        readyForMove = true;
    }
}
