/*
 * Component holding a color and a debug-display flag, which starts enabled.
 */
using UnityEngine;

public class HolderColor : MonoBehaviour
{
    public  Color color;
    public  bool  showDebug = true;
}
