/*
 * Stores a waypoint node's place in a path: its manager, its index, its Next and Prev neighbour
 * lists and a one-way flag. It also reads control-point positions from the node's first two
 * children.
 */
using System.Collections.Generic;
using UnityEngine;


[ExecuteInEditMode]
public class NodeWaypointMain : MonoBehaviour
{
    [HideInInspector]public Pathway pathManager;

    [HideInInspector] public int arrayNumber;
    public List<NodeWaypointMain> Next;
    
    public bool isOneWay;
    [HideInInspector]public List<NodeWaypointMain> Prev;

    bool hide;

    Color myBlack = new Color(0, 1, 0.3f, 0.7f);

    GUIStyle guiStyle = new GUIStyle();

    public Vector3 GetCtrlPointPos(int index)
    {
        // The index is clamped to 0 or 1, so 5 reads child 1 and -2 reads child 0.
        return transform.GetChild(Mathf.Clamp(index, 0, 1)).position;
    }
   
}
