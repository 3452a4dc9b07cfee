/*
 * Pairs a holder id with a Weapon reference, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Holder : MonoBehaviour
{
    public int holderID;
    public Weapon weapon;
}
