/*
 * Component that only holds an integer time value.
 */
using UnityEngine;

public class ObjectiveData : MonoBehaviour
{
    public int time;
}
