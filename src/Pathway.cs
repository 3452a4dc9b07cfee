/*
 * Owns a path graph loaded from a PathData asset and the units travelling on it. Each unit holds a
 * slot, an index shared by the per-object setting lists, pluggedObjects and pluggedPaths, which
 * MoveOnPath reads through its arrayNumber; AddMoveOnPath and PlugNewObject append a slot, and
 * UnplugAt removes one and renumbers the rest. On the first play-mode Update the asset is loaded,
 * existing objects get movers, and one traffic list is built per directed link; ChooseNewRoute
 * later picks a unit's next link by how busy the lists are. Spawn points flagged per waypoint
 * create units on a timed cycle once loading has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

[System.Serializable]
[ExecuteInEditMode]
public class Pathway : MonoBehaviour
{ 
    private GameObject mTEMP =null;
    /// <summary>
    /// Created on first read, after every object tagged TEMP has been destroyed; Hide sends
    /// HideWaypointMain to its children and destroys it.
    /// </summary>
    private GameObject TEMP
    { 
        get
        { 
            if (mTEMP == null)
            {
                GameObject[] end=GameObject.FindGameObjectsWithTag("TEMP");
                for (int a=0; a<end.Length; a++)
                {
                    Destroy(end[a]);
                }

                mTEMP=new GameObject ();
                mTEMP.name="_TEMP";
            }
            return mTEMP;
        }
    }

    public List<PathPosition> pathData;
    public List<PathPosition> pathDataPlayMode;
    /// <summary>
    /// The lists from startProgress to offset, together with showObject, pluggedObjects and
    /// pluggedPaths, run in parallel: entry i of each belongs to slot i, so every addition or
    /// removal has to touch all of them at the same index.
    /// </summary>
    public List<float> startProgress;
    public List<int> startWaypoint;
    public List<int> startNext;
    public List<bool> showObject;
    public List<float> speed;
    public List<bool> snapToGround;
    public List<ERotationAxis> rotationAxis;
    public List<EStartDirection> startDirection;
    public List<float> rotationMultiplier;
    public List<float> offset;

    /// <summary>
    /// The path graph; the next and prev lists of each node hold indices into its pathPositions.
    /// </summary>
    public PathData pd_asset;
    public PathData pd_asset_temp;

    public bool waypointList_foldout;
    public List<Waypoints> WaypointsList;
    public List<GameObject> pluggedObjects;
    public List<GameObject> tempPluggedObjects;
    public List<MoveOnPath> pluggedPaths;
    /// <summary>
    /// One entry per directed link from a node to a member of its next list, holding the units
    /// currently on that link in either direction.
    /// </summary>
    public List<TrafficOnRoute> trafficOnRoute;
    /// <summary>
    /// spawnPointData and isSpawnPoint are indexed by waypoint number.
    /// </summary>
    public List<SpawnPoint> spawnPointData;
    public List<bool> isSpawnPoint;
    public List<PlanetWars.Enemies.DestructibleObject> attachedEnemies;
    
    /// <summary>
    /// Spawning is paused while this is false.
    /// </summary>
    public bool isActive = true;
    
    private bool m_loaded=false;
    
    public ECollisionBehavior avoidBehavior = ECollisionBehavior.COLLISION_BEHAVIOR_TURN_AROUND;

    /// <summary>
    /// Copied into the MoveActionListener given to each new unit; when the list is empty, units get
    /// no listener.
    /// </summary>
    [SerializeField]
    public List<MoveActionArray> moveActions = new List<MoveActionArray>();
    
    public float turnArroundTime= 0.5f;
    
    /// <summary>
    /// Part of the Resources name under which the path asset is loaded.
    /// </summary>
    public int this_ID;
    public  bool generateID= false;

    public int A;

	public System.Action OnMoveStoped;

    public bool isDataLoaded = false;
    
    public void UnPause()
    {
        foreach(var mov in pluggedPaths)
        {
            mov.Play();   
        }
    }
    
    void OnDestroy()
    {
        Hide();
    }
    
    /// <summary>
    /// Appends one slot's settings, creating any missing list first. Objects plugged in the editor
    /// are shown and those plugged in play mode are not. No mover is added here; play-mode callers
    /// run AddMoveOnPath with the matching index beforehand.
    /// </summary>
    public void PlugNewObject(GameObject obj, float startProgress, int startWaypoint, int startNext,
        float speed, bool snapToGround, ERotationAxis rotationAxis, EStartDirection startDirection,
        float rotationMultiplier, float offset)
    {
        if (this.startDirection == null) this.startDirection = new List<EStartDirection>();
        if (this.startProgress == null) this.startProgress = new List<float>();
        if (this.startWaypoint == null) this.startWaypoint = new List<int>();
        if (this.startNext == null) this.startNext = new List<int>();
        if (this.speed == null) this.speed = new List<float>();
        if (this.snapToGround == null) this.snapToGround = new List<bool>();
        if (this.rotationAxis == null) this.rotationAxis = new List<ERotationAxis>();
        if (this.rotationMultiplier == null) this.rotationMultiplier = new List<float>();
        if (this.offset == null) this.offset = new List<float>();
        if (this.pluggedObjects == null) this.pluggedObjects = new List<GameObject>();
        if (this.showObject == null) this.showObject = new List<bool>();

        this.startDirection.Add(startDirection);
        this.startProgress.Add(startProgress);
        this.startWaypoint.Add(startWaypoint);
        this.startNext.Add(startNext);
        this.speed.Add(speed);
        this.snapToGround.Add(snapToGround);
        this.rotationAxis.Add(rotationAxis);
        this.rotationMultiplier.Add(rotationMultiplier);
        this.offset.Add(offset);

        if (Application.isPlaying == false)
        {
            this.showObject.Add(true);
        }
        else
        {
            this.showObject.Add(false);
        }
        this.pluggedObjects.Add(obj);
    }

    /// <summary>
    /// In play mode the object's listener and mover components are destroyed first. The slot is
    /// then removed from every list, and each remaining mover's arrayNumber is set to its new
    /// index: after removing slot 2 of 5, the movers in slots 3 and 4 become 2 and 3.
    /// </summary>
    public void UnplugAt(int position)
    {
        if (Application.isPlaying == true)
        {
            if (this.pluggedObjects[position] != null)
            {
                MoveActionListener ct = this.pluggedObjects[position].GetComponent<MoveActionListener>();
                if (ct != null)
                    Destroy(ct);

                MoveOnPath mp = this.pluggedObjects[position].GetComponent<MoveOnPath>();
                if (mp != null)
                    Destroy(mp);
            }
        }

        startDirection.RemoveAt(position);
        startProgress.RemoveAt(position);
        startWaypoint.RemoveAt(position);
        startNext.RemoveAt(position);
        speed.RemoveAt(position);
        snapToGround.RemoveAt(position);
        rotationAxis.RemoveAt(position);
        rotationMultiplier.RemoveAt(position);
        offset.RemoveAt(position);
        if (showObject != null && showObject.Count() > position)
        {
            showObject.RemoveAt(position);
        }

        pluggedObjects.RemoveAt(position);



        if (pluggedPaths != null && pluggedPaths.Count > position)
        {
            pluggedPaths.RemoveAt(position);
        }

        if (pluggedPaths == null || pluggedPaths.Count() == 0)
            return;

        for (int a = 0; a < pluggedPaths.Count(); a++)
        {
            pluggedPaths[a].arrayNumber = a;
        }
    }

    /// <summary>
    /// The new mover's arrayNumber is the current count of pluggedPaths, while PlugNewObject
    /// appends to the setting lists, so both refer to the same slot only when those lists have the
    /// same length.
    /// </summary>
    public void RePluggObject(GameObject obj, float startProgress, int startWaypoint, int startNext,
        float speed, bool snapToGround, ERotationAxis rotationAxis, EStartDirection startDirection,
        float rotationMultiplier, float offset, int inArray)
    {
        if (this.pluggedPaths == null)
            this.pluggedPaths = new List<MoveOnPath>();

        this.AddMoveOnPath(obj, this.pluggedPaths.Count());
        this.PlugNewObject(obj, startProgress, startWaypoint, startNext, speed, snapToGround, rotationAxis, startDirection,
                rotationMultiplier, offset);
    }
    
    /// <summary>
    /// Rebuilds each scene node's Next list from the asset's next indices, mapped through
    /// WaypointsList; the pass ends at the first node whose asset entry has no next list.
    /// </summary>
    private void UpdateWaypoints()
    {
        for (int a = 0; a < WaypointsList.Count; a++)
        {
            NodeWaypointMain wp = WaypointsList[a].mainWaypoint.GetComponent<NodeWaypointMain>();
            List<NodeWaypointMain> newTempNext = new List<NodeWaypointMain>();

            if (pd_asset.pathPositions[a].positions.next == null)
                return;

            if (wp.Next == null)
                wp.Next = new List<NodeWaypointMain>();

            for (int f = 0; f < pd_asset.pathPositions[a].positions.next.Count; f++)
            {
                newTempNext.Add(WaypointsList[pd_asset.pathPositions[a].positions.next[f]].mainWaypoint.GetComponent<NodeWaypointMain>());
            }
            wp.Next = newTempNext;
        }
    }
    
    /// <summary>
    /// In edit mode the asset reference is also dropped; in play mode it is kept, so a later load
    /// reuses it.
    /// </summary>
    public void Hide()
    {
        if(mTEMP)
        {
            foreach(Transform child in mTEMP.transform)
            {
                child.SendMessage("HideWaypointMain");
            }
            
            DestroyImmediate (mTEMP);
        }

        if (!Application.isPlaying)
        { 
            pd_asset = null;
        }
        
        WaypointsList = new List<Waypoints>();
        isDataLoaded = false;
    }
    
    /// <summary>
    /// Runs from Update in play mode. It stays false until an asset with pathPositions is found, so
    /// loading is retried every frame until one is. A node 0 whose next list is [1, 2] yields the
    /// entries "0-1" and "0-2".
    /// </summary>
    private bool loaded
    {
        get
        {
            if (m_loaded == false)
            {
                LoadDataFile_PlayMode();
                
                if (pd_asset == null) return false;
                if (pd_asset.pathPositions == null) return false;
                
                AssignChilds();
                
                trafficOnRoute= new List<TrafficOnRoute>();
                
                int waypoints=0;
                
                // Links come only from next lists, so a backward unit finds its link with the ends
                // swapped.
                for (int a = 0; a < pd_asset.pathPositions.Count(); a++)
                {
                    waypoints+=pd_asset.pathPositions[a].positions.next.Count();
                    
                    for(int b =0; b<pd_asset.pathPositions[a].positions.next.Count(); b++)
                    {
                        int nextPos= pd_asset.pathPositions[a].positions.next[b];
                        
                        trafficOnRoute.Add(new TrafficOnRoute( 
                            (a.ToString()+"-"+nextPos.ToString()),
                                a,
                                nextPos,
                                new List<MoveOnPath>()));
                    }
                }
            
                m_loaded = true;
            }
            
            return m_loaded;
        }
    }
    private List<SpawnPointList> spawnPoints;
    /// <summary>
    /// Spawn points start half a second in, and UpdateSpawnPoints also waits for loading to finish.
    /// </summary>
    private IEnumerator Start()
    {
        if (Application.isPlaying)
        {
            yield return new WaitForSeconds(0.5f);
            IntitializeSpawnPoints();
        }
    }

    /// <summary>
    /// Gives each pre-plugged object a mover whose arrayNumber equals its index, so slot order is
    /// kept; the loop ends at the first null entry.
    /// </summary>
    private void AssignChilds()
    {
        if (pluggedObjects == null) return;
        
        if(pluggedPaths == null) pluggedPaths=new  List<MoveOnPath>();
        
        for(int a=0; a<pluggedObjects.Count (); a++)
        {
            if (pluggedObjects[a] == null) return;
            this.AddMoveOnPath(pluggedObjects[a], a);
        }
    }

    /// <summary>
    /// arrayNumber must equal the mover's index in pluggedPaths, because the mover reads its
    /// settings and ChooseNewRoute reads the mover by that number. The listener gets the same
    /// MoveActionArray entries as moveActions, so they are shared rather than copied.
    /// </summary>
    private void AddMoveOnPath(GameObject participant, int arrayNumber)
    {
        participant.AddComponent<MoveOnPath>();
        MoveOnPath MoP = participant.GetComponent<MoveOnPath>();
        MoP.pathManager = this;
        MoP.arrayNumber = arrayNumber;
        
        this.pluggedPaths.Add(MoP);

        if (moveActions != null && moveActions.Count > 0)
        {
            MoveActionListener ct = participant.AddComponent<MoveActionListener>();

            if (ct.waypointsArray == null)
                ct.waypointsArray = new List<MoveActionArray>();

            for (int i = 0; i < moveActions.Count; i++)
            {
                ct.waypointsArray.Add(moveActions[i]);
            }

            ct.isReady = true;
        }
    }

    void Update()
    {
        if (Application.isPlaying == true)
        {
            if (!loaded) return;
        }
    }

    /// <summary>
    /// Returns true only if every setting list exists.
    /// </summary>
    bool CheckForNull()
    {
        if (startDirection == null)
            return false;
        if (startProgress == null)
            return false;
        if (startWaypoint == null)
            return false;
        if (startNext == null)
            return false;
        if (speed == null)
            return false;
        if (snapToGround == null)
            return false;
        if (rotationAxis == null)
            return false;
        if (startDirection == null)
            return false;
        if (rotationMultiplier == null)
            return false;
        if (offset == null)
            return false;
        if (showObject == null)
            return false;

        return true;
    }

    /// <summary>
    /// Places a slot's object at its start point on the curve, facing a point 0.01 further along.
    /// It returns without change when startNext is not linked to startWaypoint in the start
    /// direction.
    /// </summary>
    public void RefreshObjectPosition(int childNumber)
    {
        bool foundNext = false;
        int nextNumber = 0;
        if (!CheckForNull())
            return;

        Vector3 waypoint1Position, waypoint2Position, cp1Position,cp2Position;

        if (startDirection[childNumber] == EStartDirection.START_DIRECTION_FORWARD)
        {
            for (int a = 0; a < pd_asset.pathPositions[startWaypoint[childNumber]].positions.next.Count(); a++)
            {				
                if (startNext[childNumber] == pd_asset.pathPositions[startWaypoint[childNumber]].positions.next[a])
                {
                    nextNumber = a;
                    foundNext = true;
                    break;
                }
            }

            if (!foundNext)
                return;

            waypoint1Position = pd_asset.pathPositions[startWaypoint[childNumber]].positions.mainPosition;
            cp1Position = pd_asset.pathPositions[startWaypoint[childNumber]].positions.controlPointF;
            cp2Position = pd_asset.pathPositions[pd_asset.pathPositions[startWaypoint[childNumber]].positions.next[nextNumber]].positions.controlPointB;
            waypoint2Position = pd_asset.pathPositions[pd_asset.pathPositions[startWaypoint[childNumber]].positions.next[nextNumber]].positions.mainPosition;
        }
        else
        {
            for (int a = 0; a < pd_asset.pathPositions[startWaypoint[childNumber]].positions.prev.Count(); a++)
            {				
                if (startNext[childNumber] == pd_asset.pathPositions[startWaypoint[childNumber]].positions.prev[a])
                {
                    nextNumber = a;
                    foundNext = true;
                    break;
                }
            }

            if (!foundNext)
                return;

            waypoint1Position = pd_asset.pathPositions[startWaypoint[childNumber]].positions.mainPosition;
            cp1Position = pd_asset.pathPositions[startWaypoint[childNumber]].positions.controlPointB;
            cp2Position = pd_asset.pathPositions[pd_asset.pathPositions[startWaypoint[childNumber]].positions.prev[nextNumber]].positions.controlPointF;
            waypoint2Position = pd_asset.pathPositions[pd_asset.pathPositions[startWaypoint[childNumber]].positions.prev[nextNumber]].positions.mainPosition;            
        }

        Vector3 pos = Bezier.GetPointAtTime(waypoint1Position, waypoint2Position, cp1Position, cp2Position, startProgress[childNumber]);
        Vector3 lookAt = Bezier.GetPointAtTime(waypoint1Position, waypoint2Position, cp1Position, cp2Position, startProgress[childNumber] + 0.01f);

        pluggedObjects[childNumber].transform.position = pos;
        pluggedObjects[childNumber].transform.LookAt(lookAt);
    }

    /// <summary>
    /// Returns an index into the unit's current node's next list when it goes forward, or its prev
    /// list when it goes backward. The node is read from the unit's mover, so the caller must have
    /// moved currWaypoint on first.
    /// </summary>
    public int ChooseNewRoute (int ArrayNumber)
    {
        int myWaypoint = pluggedPaths[ArrayNumber].GetCurrentWaypoint;
        bool forward= pluggedPaths[ArrayNumber].GetIsForwardDirection;
        
        int nextTempLenght;
        List<AvailableRoutes> availableRoutes= new List<AvailableRoutes>();
        
        if (forward)
        {
            nextTempLenght = pd_asset.pathPositions[myWaypoint].positions.next.Count();
            
            for(int a=0; a<nextTempLenght; a++)
            {
                int startRoute= myWaypoint;
                int endRoute= pd_asset.pathPositions[myWaypoint].positions.next[a];

                // Neighbours marked one-way are skipped. The rest are paired with their traffic
                // entry: the link (node, neighbour) when going forward, or (neighbour, node) when
                // going backward.
                if (pd_asset.pathPositions[pd_asset.pathPositions[myWaypoint].positions.next[a]].positions.isOneWay)
                {
                    continue;
                }

                for( int b=0; b< trafficOnRoute.Count(); b++)
                {
                    if (
                        trafficOnRoute[b].startRoute == startRoute
                        && trafficOnRoute[b].endRoute == endRoute
                        )
                    {
                        availableRoutes.Add(new AvailableRoutes(b, trafficOnRoute[b].endRoute));
                        break;
                    }
                }
            }
        }
        else
        {
            nextTempLenght = pd_asset.pathPositions[myWaypoint].positions.prev.Count();
            
            for(int a=0; a<nextTempLenght; a++)
            {
                int startRoute= pd_asset.pathPositions[myWaypoint].positions.prev[a];
                int endRoute= myWaypoint;

                if (pd_asset.pathPositions[pd_asset.pathPositions[myWaypoint].positions.prev[a]].positions.isOneWay)
                {
                    continue;
                }

                for( int b=0; b< trafficOnRoute.Count(); b++)
                {
                    if (
                        trafficOnRoute[b].startRoute == startRoute
                        && trafficOnRoute[b].endRoute == endRoute
                        )
                    {
                        availableRoutes.Add(new AvailableRoutes(b, trafficOnRoute[b].startRoute));
                        break;
                    }
                }
            }
        }
        
        // With no candidate left, index 0, the first neighbour, is returned.
        if (availableRoutes.Count() == 0)
        {
            return 0;
        }
        
        //take out all states where guarded by oneway pass
        for (int g = 0; g < availableRoutes.Count(); g++)
        {
            if (forward)
            {
                if (pd_asset.pathPositions[trafficOnRoute[availableRoutes[g].position].endRoute].positions.isOneWay
                    && availableRoutes[g].endRoute == trafficOnRoute[availableRoutes[g].position].endRoute)
                {
                    availableRoutes.RemoveAt(g--);
                }
            }
            else
            {
                if (pd_asset.pathPositions[trafficOnRoute[availableRoutes[g].position].startRoute].positions.isOneWay
                    && availableRoutes[g].endRoute == trafficOnRoute[availableRoutes[g].position].startRoute)
                {
                    availableRoutes.RemoveAt(g--);
                }
            }
        }

        if (nextTempLenght == 0)
        {
            Debug.Log("Ain't found any next waypoint.");
            return -1;
        }
        
        // A single neighbour returns 0 without checking traffic.
        if (nextTempLenght == 1)
        {
            return 0;
        }

        List<TrafficOnAvailableRoutes> availableRoutesWithTraffic = new List<TrafficOnAvailableRoutes>();
        
        for (int a = 0; a < availableRoutes.Count (); a++)
        {
            availableRoutesWithTraffic.Add(
                new TrafficOnAvailableRoutes(
                    availableRoutes[a].position,
                    trafficOnRoute[availableRoutes[a].position].objects.Count()
                    )
                );
        }

        // OrderBy is stable, so among equal counts the neighbour listed first stays first and is
        // the one chosen.
        availableRoutesWithTraffic = availableRoutesWithTraffic.OrderBy(o=>o.traffic).ToList();
        
        List<TrafficOnAvailableRoutes> availableRoutesWithLowTraffic= new List<TrafficOnAvailableRoutes>();
        
        availableRoutesWithLowTraffic.Add(availableRoutesWithTraffic[0]);
        
        for (int a = 1; a < availableRoutesWithTraffic.Count(); a++)
        {
            if (availableRoutesWithLowTraffic[0].traffic == availableRoutesWithTraffic[a].traffic)
            {
                availableRoutesWithLowTraffic.Add(availableRoutesWithTraffic[a]);
            }
        }
        
        // Ties are broken by adding 1 for each unit on a tied route that moves against this unit's
        // direction. Two routes with 2 units each, one of them holding an opposing unit, score 3
        // and 2, so the second is chosen. Tied empty routes are not rescored.
        if (availableRoutesWithLowTraffic.Count()>1 
            && availableRoutesWithLowTraffic[0].traffic!=0)
        {						
            int listLenght= availableRoutesWithLowTraffic[0].traffic;

            for (int a = 0; a < availableRoutesWithLowTraffic.Count(); a++)
            {
                for (int b = 0; b < listLenght; b++)
                {
                    if ( trafficOnRoute[availableRoutesWithLowTraffic[a].position].
                        objects[b].forwardDirection!=forward)
                    {
                        availableRoutesWithLowTraffic[a].traffic += 1;
                    }				
                }
            }

            availableRoutesWithLowTraffic
            = availableRoutesWithLowTraffic.OrderBy(o=>o.traffic).ToList();		
        }

        // Maps the chosen traffic entry back to its position in the next or prev list.
        for (int a = 0; a < nextTempLenght; a++)
        {
            if (forward)
            {
                if (pd_asset.pathPositions[myWaypoint].positions.next[a] == trafficOnRoute[availableRoutesWithLowTraffic[0].position].endRoute)
                {
                    return a;
                }
            }
            else
            {
                if (pd_asset.pathPositions[myWaypoint].positions.prev[a] == trafficOnRoute[availableRoutesWithLowTraffic[0].position].startRoute)
                {
                    return a;
                }
            }
        }

        Debug.Log("It's pretty bad. Found multiple routes, but cannot choose one. return -1");
        return -1;
    }
    
    /// <summary>
    /// Loads only when no asset is assigned, from Resources under DATA/PATHS/ followed by the
    /// object name and this_ID in parentheses: an object named Road with this_ID 3 loads
    /// DATA/PATHS/Road(3).
    /// </summary>
    private void LoadDataFile_PlayMode()
    {
        if (!pd_asset)
        {
            
            string path = gameObject.name + "(" + this_ID + ")";
            
            pd_asset = Resources.Load("DATA/PATHS/" + path, typeof(PathData)) as PathData;
            pathDataPlayMode = new List<PathPosition>();
            
            if (pd_asset == null)
            {
                return;
            }
            
            if (pd_asset.pathPositions == null)
            {
                return;
            }
            
            pathDataPlayMode = pd_asset.pathPositions;
        }
    }
    
    public void JumpToPath(Pathway path, int waypoint, int next, EStartDirection direction, MoveOnPath attachedObject,int arrayPos)
    {
        StartCoroutine(JumpToPathDelay(path, waypoint, next, direction, attachedObject,arrayPos));
    }
    
    /// <summary>
    /// Settings are copied before the mover is destroyed, since its OnDestroy frees its slot on
    /// this path. Yielding lets the deferred destroy take place before a new mover is added on the
    /// target path, starting at progress 0 from waypoint toward next.
    /// </summary>
    private IEnumerator JumpToPathDelay(Pathway path, int waypoint, int next, EStartDirection direction, MoveOnPath attachedObject,int arrayPos)
    {
        GameObject obj = attachedObject.gameObject;
        float  startProgress = 0;
        int startWaypoint = waypoint;
        int startNext = next;
        float speed = attachedObject.speed;
        bool snapToGround = attachedObject.snapToGround;
        ERotationAxis rotationAxis = attachedObject.rotationAxis;
        EStartDirection startDirection = direction;
        float rotationMultiplier = attachedObject.rotationMultiplier;
        float offset = attachedObject.offset;

        Destroy(attachedObject);
        yield return new WaitForSeconds(0);

        path.RePluggObject(obj, startProgress, startWaypoint, startNext, speed, snapToGround, rotationAxis, startDirection, rotationMultiplier, offset,arrayPos);
    }
    
    /// <summary>
    /// Each waypoint flagged in isSpawnPoint becomes a spawn point with state 0, and each runs its
    /// own coroutine.
    /// </summary>
    private void IntitializeSpawnPoints()
    {
        spawnPoints = new List<SpawnPointList>();
        if (isSpawnPoint == null) return;

        for (int a = 0; a < isSpawnPoint.Count(); a++)
        {
            if (isSpawnPoint[a] == true)
            {
                spawnPoints.Add(new SpawnPointList(a, 0, 0));
            }
        }

        for (int a = 0; a < spawnPoints.Count(); a++)
        {
            StartCoroutine(UpdateSpawnPoints(spawnPoints[a],true));
        }
    }

	/// <summary>
	/// Cycles through the spawn point's entries: state counts 1, 2, … up to the number of entries,
	/// then wraps to 1, or ends the loop for a one-time point, so 3 entries give 1, 2, 3, 1, 2, ….
	/// When ifLessThan is above 0, spawning waits while the Pathway holds that many plugged objects
	/// or more. While isActive is false nothing is spawned, but the wait still passes.
	/// </summary>
	private IEnumerator UpdateSpawnPoints(SpawnPointList spawnPoint, bool multipleTimes)
	{
        while (!m_loaded) {
            yield return new WaitForSeconds(Time.deltaTime);
        }
		yield return new WaitForSeconds(spawnPointData[spawnPoint.number].Delay);

        while (multipleTimes)
        {
            if (isActive)
            {
                if (spawnPointData[spawnPoint.number].ifLessThan > 0)
                {
                    while (this.pluggedObjects.Count() >= spawnPointData[spawnPoint.number].ifLessThan)
                    {
                        yield return new WaitForSeconds(Time.deltaTime);
                    }
                }

                spawnPoint.state += 1;
                if (spawnPoint.state > spawnPointData[spawnPoint.number].spawnPointData.Count())
                {
                    if (spawnPointData[spawnPoint.number].isOneTime == true)
                    {
                        multipleTimes = false;
                        break;
                    }
                    else
                        spawnPoint.state = 1;
                }

                SpawnObject(spawnPoint);
            }
            
            // The wait after a spawn comes from the entry just used, so each entry sets the gap
            // before the next one; before the first spawn it comes from the first entry.
            yield return new WaitForSeconds(spawnPointData[spawnPoint.number].spawnPointData[Mathf.Max(spawnPoint.state - 1, 0)].WaitFor);
        }

	}
	
	/// <summary>
	/// Creates the object from entry state − 1 at this spawn point's waypoint with progress 0.
	/// Nothing is created when the entry has no object. The copy stays inactive while its mover is
	/// added and its slot appended, and is activated afterwards.
	/// </summary>
	void SpawnObject(SpawnPointList spawnPoint)
	{
		GameObject tempObject=spawnPointData[spawnPoint.number].spawnPointData[spawnPoint.state - 1].Object;
		if (tempObject == null)
		{
			return;
		}
        
		float  startProgress = 0;
		int startWaypoint = spawnPoint.number;
		int startNext = spawnPointData[spawnPoint.number].spawnPointData[spawnPoint.state - 1].nextWaypoint;
		float speed = spawnPointData[spawnPoint.number].spawnPointData[spawnPoint.state - 1].Speed;
		bool snapToGround = spawnPointData[spawnPoint.number].spawnPointData[spawnPoint.state - 1].SnapToGroud;
		ERotationAxis rotationAxis = spawnPointData[spawnPoint.number].spawnPointData[spawnPoint.state - 1].RotationAxis;
		EStartDirection startDirection = spawnPointData[spawnPoint.number].spawnPointData[spawnPoint.state - 1].StartDirection;
		float rotationMultiplier = spawnPointData[spawnPoint.number].spawnPointData[spawnPoint.state - 1].rotationMultiplier;
		float offset = spawnPointData[spawnPoint.number].spawnPointData[spawnPoint.state - 1].X_Offset;
      
		GameObject spawn = GameObject.Instantiate(spawnPointData[spawnPoint.number].spawnPointData[spawnPoint.state - 1].Object);
		spawn.SetActive(false);
        if (this.pluggedPaths == null)
            this.pluggedPaths = new List<MoveOnPath>();
        AddMoveOnPath(spawn, this.pluggedPaths.Count());
		PlugNewObject(spawn, startProgress,
          	startWaypoint, startNext, speed, snapToGround,
          	rotationAxis, startDirection, rotationMultiplier, offset);
		spawn.SetActive(true);
	}
}

#region Custom Data Classes

/// <summary>
/// One node of the path graph; positionInArray stores its index.
/// </summary>
[System.Serializable]
public class PathPosition
{
    public PathDataControlls positions;
    public int positionInArray;
    
    public PathPosition(PathDataControlls Positions, int PositionInArray)
    {
        this.positions = Positions;
        this.positionInArray = PositionInArray;
    }
    
    /// <summary>
    /// A node's shape and links. A forward segment from node i to node j uses i.mainPosition,
    /// i.controlPointF, j.controlPointB and j.mainPosition; a backward segment swaps F and B. next
    /// and prev hold neighbour indices, and a node with isOneWay set is not chosen as a next node,
    /// so units stop before it.
    /// </summary>
    [System.Serializable]
    public class PathDataControlls
    {
        public Vector3 mainPosition;
        public Vector3 controlPointF;
        public Vector3 controlPointB;
        public bool isOneWay;
        
        public List<int> next;
        public List<int> prev;
        public Vector4 offsets;
        
        public PathDataControlls(Vector3 MainPosition, Vector3 ControlPointF, Vector3 ControlPointB, List<int> Next, Vector4 Offsets, List<int> Prev, bool IsOneWay)
        {
            this.mainPosition = MainPosition;
            this.controlPointF = ControlPointF;
            this.controlPointB = ControlPointB;
            this.next = Next;
            this.offsets = Offsets;
            this.prev = Prev;
            this.isOneWay = IsOneWay;
        }
    }
}

[System.Serializable]
public class Waypoints
{
    /// <summary>
    /// Scene transforms for a node and its two control points.
    /// </summary>
    public Transform mainWaypoint;
    public Transform controlPointF;
    public Transform controlPointB;
    
    public Waypoints(Transform MainWaypoint, Transform ControlPointF, Transform ControlPointB)
    {
        this.mainWaypoint = MainWaypoint;
        this.controlPointF = ControlPointF;
        this.controlPointB = ControlPointB;
    }
}

[System.Serializable]
public class Traffic
{
    public List<MoveOnPath> objects;
    
    public Traffic(List<MoveOnPath> objects)
    {
        this.objects = objects;
    }
    
}

[System.Serializable]
public class TrafficOnRoute
{
    /// <summary>
    /// startRoute and endRoute are waypoint indices; objects holds the units on this link in either
    /// direction.
    /// </summary>
    public string RouteName;
    public int startRoute;
    public int endRoute;
    public List<MoveOnPath> objects;
    
    public TrafficOnRoute(string RouteName,
                          int startRoute,
                          int endRoute,
                            List<MoveOnPath> objects)
    {
        this.RouteName = RouteName;
        this.objects = objects;
        this.startRoute = startRoute;
        this.endRoute = endRoute;
    }
}

[System.Serializable]
public class AvailableRoutes
{
    /// <summary>
    /// position indexes trafficOnRoute; endRoute is the neighbour waypoint reached through it.
    /// </summary>
    public int position;
    public int endRoute;
    
    public AvailableRoutes(int position, int endRoute)
    {
        this.position = position;
        this.endRoute = endRoute;
    }
}

[System.Serializable]
public class TrafficOnAvailableRoutes
{
    public int position;
    /// <summary>
    /// traffic starts as the unit count on the route and may be raised by the tie break in
    /// ChooseNewRoute.
    /// </summary>
    public int traffic;
    
    public TrafficOnAvailableRoutes(int position, int traffic)
    {
        this.position = position;
        this.traffic = traffic;
    }
}

[System.Serializable]
public class SpawnPoint
{
    public List<SpawnPointData> spawnPointData;

    /// <summary>
    /// isOneTime stops the cycle after the last entry. Delay is the wait before the first spawn.
    /// ifLessThan caps the plugged object count when it is above 0.
    /// </summary>
    public bool isOneTime;
    public float Delay;
    public int ifLessThan;

    public SpawnPoint(List<SpawnPoint.SpawnPointData> spawnPointData,
                            bool isOneTime,
                            float Delay,
                            int ifLessThan)
    {
        this.spawnPointData = spawnPointData;
        this.isOneTime = isOneTime;
        this.Delay = Delay;
        this.ifLessThan = ifLessThan;
    }

    [System.Serializable]
    public class SpawnPointData
    {
        public GameObject Object;
        public int nextWaypoint;
        public float Speed;
        public bool SnapToGroud;
        public ERotationAxis RotationAxis;
        public float X_Offset;
        public EStartDirection StartDirection;
        public float rotationMultiplier;
        /// <summary>
        /// The wait after this entry has been spawned.
        /// </summary>
        public float WaitFor;
        
        public SpawnPointData(GameObject Object,
        int nextWaypoint,
        float Speed,
        bool SnapToGroud,
        ERotationAxis RotationAxis,
        float X_Offset,
        EStartDirection StartDirection,
        float rotationMultiplier,
        float WaitFor)
        {
            this.Object = Object;
            this.nextWaypoint = nextWaypoint;
            this.Speed = Speed;
            this.SnapToGroud = SnapToGroud;
            this.RotationAxis = RotationAxis;
            this.X_Offset = X_Offset;
            this.StartDirection = StartDirection;
            this.rotationMultiplier = rotationMultiplier;
            this.WaitFor = WaitFor;
        }
    }
}

[System.Serializable]
public class SpawnPointList
{
    /// <summary>
    /// number is both the waypoint index and the index into spawnPointData; state is the 1-based
    /// index of the entry last spawned, 0 before the first spawn.
    /// </summary>
    public int number;
    public int state;
    public float time;

    public SpawnPointList(int number, int state, float time)
    {
        this.number = number;
        this.state = state;
        this.time = time;
    }
}

#endregion

#region Overrides

public class AfterDelete : MonoBehaviour
{
    
}
#endregion
