/*
 * Activates one object from inputObjects as the current input scheme, chosen from the saved input
 * mode or cycled on request, and responds to three static events while enabled.
 */
using System.Collections.Generic;
using PlanetWars.InputControl;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputEventListener : MonoBehaviour {

    public static System.Action OnInputModeChangeDevBarClicked = () => { };

    public static System.Action OnInputModeChange = () => { };

    public static System.Action OnDisableAllInputEvent = () => { };
    public List<GameObject> inputObjects;
	// Use this for initialization
	void Start () {
        // The tutorial scene skips this, so no scheme is activated at start there.
        if(SceneManager.GetActiveScene().name != "Deris_tutorial")
        {
            SetInputMode();
        }
	}
	
	void OnEnable()
    {
        OnInputModeChangeDevBarClicked += ChangeActiveInputMode;
        OnInputModeChange += SetInputMode;
        OnDisableAllInputEvent += DeactivateAll;
    }

    void OnDisable()
    {
        OnInputModeChangeDevBarClicked -= ChangeActiveInputMode;
        OnInputModeChange -= SetInputMode;
        OnDisableAllInputEvent -= DeactivateAll;
    }

    void SetInputMode()
    {
        DeactivateAll();
        // The saved mode is used directly as a list index, so inputObjects must be ordered to
        // match it.
        inputObjects[PlayerData.Data.inputMode].SetActive(true);
    }

    void ChangeActiveInputMode()
    {
        // Cycles accelerometer to classic stick to mouse and back to accelerometer, using
        // InputType values as indices. If none of those three is active, nothing changes.
        if(inputObjects[(int)InputType.accelerometer].activeSelf)
        {
            DeactivateAll();
            inputObjects[(int)InputType.classicStick].SetActive(true); 
        }
        else if(inputObjects[(int)InputType.classicStick].activeSelf)
        {
            DeactivateAll();
            inputObjects[(int)InputType.mouseInput].SetActive(true); 
        }
        else if(inputObjects[(int)InputType.mouseInput].activeSelf)
        {
            DeactivateAll();
            inputObjects[(int)InputType.accelerometer].SetActive(true); 
        }
    }

    void DeactivateAll()
    {
        foreach(var g in inputObjects)
        {
            g.SetActive(false);
        }
    }
}
