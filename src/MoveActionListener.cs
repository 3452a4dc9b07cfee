/*
 * Reacts to a path follower reaching a waypoint by scanning waypointsArray for entries with that
 * waypoint number and running the first one whose execute action is stop, pause, jump to another
 * path or complete an objective. Stop and pause act on the MoveOnPath component on the same
 * GameObject, while a jump hands control to its pathManager. The isReady and stoped flags gate
 * every call: a stop sets stoped and a jump clears isReady, so later waypoints are ignored until
 * those flags are reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveActionListener : MonoBehaviour
{
    public List<MoveActionArray> waypointsArray;
    
    public bool isReady;
    public bool stoped;
    MoveOnPath m_moveOnPath;
    /// <summary>
    /// Fetches MoveOnPath from the same GameObject on first use and caches it; while none is found,
    /// the lookup repeats on every access.
    /// </summary>
    MoveOnPath moveOnPath
    {
        get
        {
            if (m_moveOnPath == null)
            {
                m_moveOnPath = GetComponent<MoveOnPath>();
            }
            return m_moveOnPath;
        }
    }

    public void OnReachedWaypoint(int waypoint)
    {
        if(moveOnPath==null || waypointsArray == null || waypointsArray.Count == 0 || stoped || !isReady)
        {
            return;
        }

        // Entries are checked in list order, and the first match with a handled action returns, so
        // a later entry for the same waypoint runs only if earlier ones carry an unhandled action.
        for (int j=0;j< waypointsArray.Count;j++)
        {
            if (waypointsArray[j].waypoint == waypoint)
            {
                if (waypointsArray[j].moveAction == EMoveAction.MOVE_ACTION_EXECUTE)
                {
                    if (waypointsArray[j].moveActionExecute == EMoveActionExecute.STOP)
                    {
                        Stop();
                        return;
                    }
                    if (waypointsArray[j].moveActionExecute == EMoveActionExecute.JUMP_TO_PATH)
                    {
                        JumpToPath(j);
                        return;
                    }
                    if (waypointsArray[j].moveActionExecute == EMoveActionExecute.COMPLETE_AN_OBJECTIVE)
                    {
                        CompleteAnObjective(j);
                        return;
                    }
                    if (waypointsArray[j].moveActionExecute == EMoveActionExecute.PAUSE)
                    {
                        Pause();
                        return;
                    }
                }
            }
        }
    }

    void Stop()
    {
        // Once set, stoped makes OnReachedWaypoint ignore all later waypoints; the event is
        // invoked only when it is non-null.
        stoped = true;
        if(moveOnPath.pathManager.OnMoveStoped!=null)
        moveOnPath.pathManager.OnMoveStoped.Invoke();
    }
    void Pause()
    {
        // Only sets the follower's flag; the listener itself keeps reacting to waypoints.
        moveOnPath.isPaused = true;

    }



    void JumpToPath(int i)
    {
        // isReady is cleared even when targetPath is null, so the listener stays idle until
        // isReady is set true again.
        isReady = false;
        if (waypointsArray[i].targetPath != null)
        {
            // The entry index is passed along with the new waypoint, next waypoint and start
            // direction.
            moveOnPath.pathManager.JumpToPath(waypointsArray[i].targetPath, waypointsArray[i].newWaypoint, waypointsArray[i].newNextWaypoint, waypointsArray[i].newStartDirection, moveOnPath, i);
        }
    }

    void CompleteAnObjective(int i)
    {
        if (waypointsArray[i].objective == null)
        {
            return;
        }

        // The global objective event fires first, then the objective's own event with true.
        if (ObjectiveManager.OnObjectiveCompleted != null)
        {
            ObjectiveManager.OnObjectiveCompleted.Invoke(waypointsArray[i].objective);
        }
        waypointsArray[i].objective.OnObjectiveCompleted.Invoke(true);
    }
}
