/*
 * When the game starts, a control point finds its sibling under the same waypoint parent. It logs
 * an error and stops if the parent does not have exactly two children.
 */
using UnityEngine;

public class WaypointCtrlPoint : MonoBehaviour
{
    [HideInInspector] public Pathway pathManager;
    Transform OpositeCtrlPointPtr;
    // Start is called before the first frame update
    void Start()
    {
        FindOpositeCtrlPoint();
    }

    void FindOpositeCtrlPoint()
    {
        if (transform.parent.childCount != 2)
        {
            Debug.LogError(transform.parent.name + " has invalid control point count");
            return;
        }

        // Takes child 0, and if that is this point, takes child 1 instead, so the stored transform
        // is always the other one of the pair.
        OpositeCtrlPointPtr = transform.parent.GetChild(0);
        if (OpositeCtrlPointPtr.Equals(transform))
            OpositeCtrlPointPtr = transform.parent.GetChild(1);
    }


}
