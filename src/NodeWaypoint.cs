/*
 * Waypoint linked to Next nodes; control point indexes clamp to children 0 and 1.
 */
using UnityEngine;

public class NodeWaypoint : MonoBehaviour
{
    public NodeWaypoint[] Next;

    public Vector3 GetCtrlPointPos(int index)
    {
        return transform.GetChild(Mathf.Clamp(index, 0, 1)).position;
    }
}
