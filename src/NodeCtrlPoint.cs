/*
 * On Start, a control point finds its one sibling under the shared parent, which must have exactly
 * two children; otherwise it logs an error and keeps no sibling.
 */
using UnityEngine;

public class NodeCtrlPoint : MonoBehaviour
{
    private Transform OpositeCtrlPointPtr;

    void Start()
    {
        FindOpositeCtrlPoint();
    }

    private void FindOpositeCtrlPoint()
    {
        if (transform.parent.childCount != 2)
        {
            Debug.LogError(transform.parent.name + " has invalid control point count");
            return;
        }
        OpositeCtrlPointPtr = transform.parent.GetChild(0);
        if (OpositeCtrlPointPtr.Equals(transform))
        {
            OpositeCtrlPointPtr = transform.parent.GetChild(1);
        }
    }
}
