/*
 * Shows mission dialog lines in a shared DialogPanel in response to game events. When the game UI
 * begins, it picks the active Dialog asset and resets each entry's in-game destroy list; if the
 * first entry starts on creation, it is shown at once. Event handlers match START_AFTER_EVENT
 * entries to the incoming objective, trigger, item, destroyed object or side objective, and pass
 * them to ReadyToShow, which filters them through shouldShow and queues them. Coroutines wait the
 * delay, show the text and assistant sprite, wait the show time, then hide; hiding chains into a
 * following START_AFTER_CONTINUE entry, or else pops the queue and starts the next queued entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using PlanetWars.ObjectiveSystem.SideObjectives;
using PlanetWars.Enemies;
using System.Linq;


public class DialogManager : MonoBehaviour {
    [Tooltip("Set this to use dialog in editor. This field will be overided by MISSION MANAGER!")]
	public Dialog dialog;
	private DialogPanel m_dialogPanel;
	
	/// <summary>
	/// Resolved by a scene search on first use, and searched again if the cached panel has been
	/// destroyed, since Unity's null check treats destroyed objects as null.
	/// </summary>
	private DialogPanel dialogPanel{
		get{
			if(m_dialogPanel == null){
				m_dialogPanel = GameObject.FindObjectOfType<DialogPanel>();
			}
			return m_dialogPanel;
		}
	}

    /// <summary>
    /// The entry on screen or about to be; coroutines compare against it to tell whether they were
    /// superseded, and nextDialogText searches the list for it.
    /// </summary>
    private DialogObject currentDialog;
    
    /// <summary>
    /// Raised when an entry flagged isLast hides with no continuation following it; the empty
    /// default lets it be invoked with no subscribers.
    /// </summary>
    public static System.Action OnLastDialogPlayed = () => { };

    // Dialog queue may be accesible from system dialog handler (e.g. show conversation between two NPC's in mission start).
    public Queue<DialogObject> q_dialogQueue = new Queue<DialogObject>();

    // This list is player to know if shown dialog is performed inside current level
    private HashSet<string> showedDialogs = new HashSet<string>();

    #region manage handlers
    /// <summary>
    /// Each subscription here is undone in OnDisable; the two lists must stay matched or static
    /// events keep reaching a disabled manager.
    /// </summary>
    void OnEnable(){
		Game_UI.OnGame_UI_Began += HandleOnGameBegan;
		ObjectiveManager.OnObjectiveCompleted += HandleOnObjectiveCompleted;
		ObjectiveManager.OnObjectiveChanged += HandleOnObjectiveChanged;
		TriggerEvent.OnTriggerEnterEvent += HandleOnTriggerEnter;
		InventoryItem.OnCollected += HandleOnCollected;
        DestroyMe.OnDestroyObject += HandleOnObjectDestroyed;
        ObjectiveManager.OnMissionEnd += HandleOnMissionEnd;
        SideObjective.OnSideObjectiveCompleted += HandleOnSideObjectiveCompleted;
	}
	
	void OnDisable(){
		Game_UI.OnGame_UI_Began -= HandleOnGameBegan;
		ObjectiveManager.OnObjectiveCompleted -= HandleOnObjectiveCompleted;
		ObjectiveManager.OnObjectiveChanged -= HandleOnObjectiveChanged;
		TriggerEvent.OnTriggerEnterEvent -= HandleOnTriggerEnter;
		InventoryItem.OnCollected -= HandleOnCollected;
        DestroyMe.OnDestroyObject -= HandleOnObjectDestroyed;
        ObjectiveManager.OnMissionEnd -= HandleOnMissionEnd;
        SideObjective.OnSideObjectiveCompleted -= HandleOnSideObjectiveCompleted;
	}

	/// <summary>
	/// Only a true state loads dialog. The tutorial scene loads its own asset from Resources, other
	/// scenes take the current mission's dialog, and Arena scenes, or scenes with no current
	/// mission, keep whatever dialog is already set.
	/// </summary>
	private void HandleOnGameBegan(bool state)
	{
		if (!state)
			return;

		if (SceneManager.GetActiveScene().name == "Deris_tutorial")
			dialog = Resources.Load(string.Format("OBJECTIVES/Deris_Tutorial/Deris_tutorial_dialog")) as Dialog;
		else if (RefsCenter.CurrentMission != null) {
			if (!(SceneManager.GetActiveScene().name.StartsWith("Arena"))) {
				dialog = RefsCenter.CurrentMission.dialog;
			}
		}

        // Each entry gets a fresh, empty list, so HandleOnObjectDestroyed can only match objects
        // added to these lists after this point.
        for (int i = 0; dialog != null && i < dialog.dialog.Count; i++)
            dialog.dialog[i].objectsToDestroyInGame = new List<GameObject>();

		AssignListeners ();
	}

    void HandleOnMissionEnd(bool success)
    {
    }

    /// <summary>
    /// Matches by name rather than by reference, so any objective sharing the entry's
    /// objectiveEvent name starts it; every matching entry is passed on, not just the first.
    /// </summary>
    private void HandleOnObjectiveCompleted (Objective objective)
    {
		for (int i = 0; dialog != null && i < dialog.dialog.Count; i++) {
			if (dialog.dialog [i].startAfter == StartAfter.START_AFTER_EVENT && dialog.dialog [i].startEvent == StartEvent.START_EVENT_OBJECTIVE_COMPLETED) {
				if (dialog.dialog[i].objectiveEvent != null && dialog.dialog[i].objectiveEvent.name == objective.name) {
					ReadyToShow(dialog.dialog[i]);
				}
			}
        }
    }

	private void HandleOnObjectiveChanged (Objective objective)
	{
        if (objective == null)
            return;

		for (int i = 0; dialog != null && i < dialog.dialog.Count; i++) {
			if (dialog.dialog [i].startAfter == StartAfter.START_AFTER_EVENT && dialog.dialog [i].startEvent == StartEvent.START_EVENT_OBJECTIVE_BEGAN) {
				if (dialog.dialog[i].objectiveEvent != null && dialog.dialog[i].objectiveEvent.name == objective.name) {
					ReadyToShow(dialog.dialog[i]);
				}
			}
		}
	}

	/// <summary>
	/// The entering collider's name is compared with the trigger object's name; a collider named
	/// Gate1 starts entries whose triggerEvent is named Gate1.
	/// </summary>
	private void HandleOnTriggerEnter (Collider coll)
	{
		for (int i = 0; dialog != null && i < dialog.dialog.Count; i++) {
			if (dialog.dialog [i].startAfter == StartAfter.START_AFTER_EVENT && dialog.dialog [i].startEvent == StartEvent.START_EVENT_ON_TRIGGER_ENTER) {
				if (dialog.dialog[i].triggerEvent != null && dialog.dialog[i].triggerEvent.name == coll.name) {
					ReadyToShow(dialog.dialog[i]);
				}
			}
		}
	}

	/// <summary>
	/// Items match by reference to the prefab stored in pref, which DestroyActionManager sets on
	/// the copies it spawns.
	/// </summary>
	private void HandleOnCollected (InventoryItem item)
	{
		for (int i = 0; dialog != null && i < dialog.dialog.Count; i++) {
			if (dialog.dialog [i].startAfter == StartAfter.START_AFTER_EVENT && dialog.dialog [i].startEvent == StartEvent.START_EVENT_ON_COLLECT) {
				if (dialog.dialog [i].itemEvent != null && dialog.dialog[i].itemEvent == item.pref) {
					ReadyToShow(dialog.dialog[i]);
				}
			}
		}
	}

	/// <summary>
	/// An entry fires only when its last listed object is destroyed: with three listed, the first
	/// two destructions just shrink the list and the third calls ReadyToShow.
	/// </summary>
	private void HandleOnObjectDestroyed (GameObject obj, DestructibleObject destructibleObject)
	{
        for (int i = 0; dialog != null && i < dialog.dialog.Count; i++)
            if (dialog.dialog[i].startAfter == StartAfter.START_AFTER_EVENT && dialog.dialog[i].startEvent == StartEvent.START_EVENT_ON_DESTROY_OBJECTS)
            {
                if (dialog.dialog[i].objectsToDestroy != null && dialog.dialog[i].objectsToDestroyInGame.Contains(obj))
                {
                    dialog.dialog[i].objectsToDestroyInGame.Remove(obj);
                    if (dialog.dialog[i].objectsToDestroyInGame.Count == 0)
                    {
                        ReadyToShow(dialog.dialog[i]);
                    }
                }
            }
	}
    /// <summary>
    /// Side objectives match by name, like objectives; a null side objective is ignored.
    /// </summary>
    private void HandleOnSideObjectiveCompleted(SideObjective sideObjective, string text)
    {
        if (sideObjective == null)
            return;
        for (int i = 0; dialog != null && i < dialog.dialog.Count; i++)
        {
            if (dialog.dialog[i].startAfter == StartAfter.START_AFTER_EVENT && dialog.dialog[i].startEvent == StartEvent.START_EVENT_SIDE_OBJECTIVE_SUCCED )
            {
                if (dialog.dialog[i].sideObjectiveEvent != null && dialog.dialog[i].sideObjectiveEvent.name == sideObjective.name)
                {
                    
                    ReadyToShow(dialog.dialog[i]);
                }
            }
        }
    }
    
    #endregion

    #region system

    /// <summary>
    /// An entry already queued is not added twice. When the queue holds a single entry after this
    /// step, that entry starts at once; otherwise it waits until TurnDialog dequeues the head and
    /// LookForQueue starts the next one.
    /// </summary>
    private void ReadyToShow(DialogObject dialogObject)
    {
        if (!shouldShow(dialogObject))
            return;
        
        if (!q_dialogQueue.Contains(dialogObject))
            q_dialogQueue.Enqueue(dialogObject);

        if (q_dialogQueue.Count == 1)
            StartCoroutine(ShowDialog(dialogObject));
    }

    /// <summary>
    /// Hides and initializes the panel before anything is shown. A START_AFTER_CREATE first entry
    /// is shown by index, which bypasses both shouldShow and the queue.
    /// </summary>
    private void AssignListeners(){
		if(dialog == null || dialogPanel == null) return;
		dialogPanel.gameObject.SetActive(false);
		dialogPanel.Init ();
		
		if(dialog.dialog [0].startAfter == StartAfter.START_AFTER_CREATE){
			StartCoroutine(ShowDialog(0));
		}
    }

    /// <summary>
    /// Unlike the DialogObject overload, this waits only showDelay, without the extra 0.2 seconds.
    /// </summary>
    private IEnumerator ShowDialog(int dialog_ID)
    {
        yield return new WaitForSeconds(dialog.dialog[dialog_ID].showDelay);
        
        DialogObject local_currDialog = null;
        currentDialog = dialog.dialog[dialog_ID];
        local_currDialog = dialog.dialog[dialog_ID];
        TurnDialog(true, currentDialog);
        dialogPanel.SetText(dialog.dialog[dialog_ID].text);
        dialogPanel.SetAssistant(GetAssistantSprite());
        yield return new WaitForSeconds(dialog.dialog[dialog_ID].showTime);
        
        // Check if another dialog was launched while this one was on screen.
        if(local_currDialog != null && currentDialog == local_currDialog)
            TurnDialog(false, currentDialog);
    } 
    
    /// <summary>
    /// The fixed 0.2 seconds is added to every event-driven delay, so a showDelay of 1 waits 1.2
    /// seconds. WaitForSeconds uses scaled time, so a timeScale of 0 holds the coroutine.
    /// </summary>
    private IEnumerator ShowDialog(DialogObject dialogObject)
    {
		yield return new WaitForSeconds(0.2f + dialogObject.showDelay);
        
        DialogObject local_currDialog = null;
        currentDialog = dialogObject;
        local_currDialog = dialogObject;
        TurnDialog(true, currentDialog);
        dialogPanel.SetText(dialogObject.text);
        dialogPanel.SetAssistant(GetAssistantSprite());
        yield return new WaitForSeconds(dialogObject.showTime);

        // Check if another dialog was launched while this one was on screen.
        if (local_currDialog != null && currentDialog == local_currDialog)
            TurnDialog(false, local_currDialog);
    }
    
    /// <summary>
    /// A hide request is ignored unless the given entry is still current, so a stale coroutine
    /// cannot close a newer line. A following START_AFTER_CONTINUE entry is shown directly and
    /// leaves the queue head in place; only when the chain ends is the head dequeued, the next
    /// queued entry started and isLast checked.
    /// </summary>
    private void TurnDialog(bool state, DialogObject dialogToDealWith)
    {
        if (state)
        {
            if(!dialogPanel.gameObject.activeSelf){
				dialogPanel.gameObject.SetActive(true);
			}
        }
        else if(dialogToDealWith == currentDialog)
        {
			dialogPanel.gameObject.SetActive(false);
			if(shouldShowNextText){
                StartCoroutine(ShowDialog(nextDialogText));
				// ShowDialog's first step is a wait, so StartCoroutine returns before
				// currentDialog changes, and both reads of nextDialogText give the same entry.
				currentDialog = nextDialogText;
            }
            else
            {
                if(q_dialogQueue.Count > 0)
                    q_dialogQueue.Dequeue();
                currentDialog = null;
                LookForQueue();
                
                if(dialogToDealWith.isLast)
                   OnLastDialogPlayed();
            }
        }
    }
    
    /// <summary>
    /// Without a custom assistant, uses the dialog sprite of the fraction at the player's avatarId.
    /// </summary>
    private Sprite GetAssistantSprite()
    {
		if(currentDialog.useCustomAssistant){
            return currentDialog.customAssistant;      
        }
        else
        {
            return DataCenter.coreData.Get.fractions.fractions[PlayerData.Data.avatarId].avatarDialogSprite;
        }
    }
    #endregion

    #region management
    /// <summary>
    /// Any left click skips a skippable current line through the same hide path as a timeout.
    /// </summary>
    void Update(){
		if(Input.GetMouseButtonDown(0))
			SkipDialogText();
    }
    
    /// <summary>
    /// True when the entry after the current one, in list order, is set to start on continue.
    /// </summary>
    bool shouldShowNextText {
        get
        {
            return nextDialogText != null && nextDialogText.startAfter == StartAfter.START_AFTER_CONTINUE;
        }
    }

    /// <summary>
    /// Records are keyed by DIALOG_ plus the entry's dialog_ID, for example DIALOG_5. With no saved
    /// record the entry always shows, so neither once rule applies. Once-per-game entries show
    /// while the saved flag is true and clear it in player data on first show. Once-per-level
    /// entries are remembered in showedDialogs for the life of this component. If both flags are
    /// set, once-per-game decides.
    /// </summary>
    bool shouldShow(DialogObject dialogObject)
    {
        const string DIALOG_PREFIX = "DIALOG_";
        bool result = false;
        string id = DIALOG_PREFIX + dialogObject.dialog_ID;
        ElsaFen.Serialization.DialogDataProperty dialogDataPropery = GetDialogDataProperty(id);
        if (dialogDataPropery == null)
            return true;
        
        
        if (dialogObject.showOncePerGame)
        {
            result = dialogDataPropery.shouldShow;
            if (result)
            {
                dialogDataPropery.shouldShow = false;
                PlayerData.SetDialogDataById(id, dialogDataPropery);
            }
            return result;
        }

        if (dialogObject.showOncePerLevel)
        {
            if (!showedDialogs.Contains(id))
            {
                result = true;
                showedDialogs.Add(id);
                return result;
            }
            else
                return false;
        }

        return true;
    }
    ElsaFen.Serialization.DialogDataProperty GetDialogDataProperty(string id)
    {
        return PlayerData.GetDialogDataById(id);
    }
    /// <summary>
    /// Searches by reference for the current entry and returns the one after it, or null when the
    /// current entry is last or absent.
    /// </summary>
    DialogObject nextDialogText
    {
        get
        {
            if (currentDialog == null)
                return null;
            
            for(int i = 0; i < dialog.dialog.Count; i++)
            {
                if(dialog.dialog[i] == currentDialog && (i + 1) < dialog.dialog.Count)
                    return dialog.dialog[i+1];
            }
            return null;
        }
    }

    /// <summary>
    /// For an entry with shouldBreakQueue, drops the current and all queued entries and stops every
    /// coroutine on this component, including pending hides; the panel's visibility is left
    /// unchanged.
    /// </summary>
    bool ShouldBreakQueue(DialogObject dialogObject)
    {
        if(dialogObject.shouldBreakQueue)
        {
            currentDialog = null;
            q_dialogQueue.Clear();
            StopAllCoroutines();
            return true;
        }
        else
            return false;
    }
    
    void SkipDialogText()
    {
        if(currentDialog == null)
            return;
        
        if(currentDialog.isSkippable){
            TurnDialog(false, currentDialog);
        }
    }
    
    void DismissDialogText()
    {
        
    }
    #endregion

    /// <summary>
    /// Peeks instead of dequeuing: the head stays queued while it is shown, and TurnDialog removes
    /// it on hide.
    /// </summary>
    void LookForQueue()
    {
        if(q_dialogQueue != null && q_dialogQueue.Count > 0)
            StartCoroutine(ShowDialog(q_dialogQueue.Peek()));

    }
}
