/*
 * Holds a tutorial arrow object and the list of tutorial action ids tied to this button.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuTutorialButton : MonoBehaviour
{
    public GameObject arrow;
    public List<int> tutorialActionIds = new List<int>();
}
