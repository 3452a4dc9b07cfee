/*
 * Serializable settings for one dialog entry: its text, show delay and duration, and
 * once-per-level or once-per-game limits. It also holds the start condition, the objective, side
 * objective, trigger collider or item it can wait on, objects to destroy, and an optional custom
 * assistant sprite.
 */
using PlanetWars.ObjectiveSystem.SideObjectives;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DialogObject
{
    public int dialog_ID;
    public string dialogName;
    public string text;
    public bool showOncePerLevel;
    public bool showOncePerGame;
    public float showDelay = 1f;
    public float showTime = 5f;
    public StartAfter startAfter;
    public StartEvent startEvent;
    public bool isSkippable;
    public bool shouldBreakQueue;
    public bool isLast;
    public List<GameObject> objectsToDestroy = new List<GameObject>();
    public List<GameObject> objectsToDestroyInGame = new List<GameObject>();
    public Objective objectiveEvent;
    public SideObjective sideObjectiveEvent;
    public Collider triggerEvent;
    public InventoryItem itemEvent;
    public bool useCustomAssistant;
    public Sprite customAssistant;
    public bool editorFade;

    /// <summary>
    /// Sets only the name and ID; every other field keeps its default.
    /// </summary>
    public DialogObject(
        string dialogName,    
        int dialog_ID
    ) {
        this.dialogName = dialogName;
        this.dialog_ID = dialog_ID;
    }
}
