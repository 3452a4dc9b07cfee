/*
 * Plays this object's Animation component default clip when StartAnim is called.
 */
using UnityEngine;

public class DefaultAnimStart : MonoBehaviour
{
    public void StartAnim()
    {
        GetComponent<Animation>().Play();
    }
}
