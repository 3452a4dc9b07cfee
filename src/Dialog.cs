/*
 * Asset holding an editable, ordered list of dialog entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialog : ScriptableObject
{
    public List<DialogObject> dialog = new List<DialogObject>();
}
