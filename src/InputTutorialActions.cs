/*
 * Drives the tutorial's control layout. Static events let tutorial steps show or hide the
 * joysticks, lock single ScrollRect drag axes, make the joystick images ignore touches, and toggle
 * groups of fire, weapon-change and arrow objects. Handlers are attached in OnEnable only when the
 * active scene is the tutorial, and handlersAdded records this so OnDestroy removes what was
 * added. Every event starts with an empty delegate, so raising one outside the tutorial does
 * nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InputTutorialActions : MonoBehaviour
{
    public static Action onRotateJoyShow = () => { };
    public static Action onMoveJoyShow = () => { };
    public static Action onHideAllJoys = () => { };

    /// <summary>
    /// The first argument picks the rotate stick (true) or the move stick (false); the second
    /// enables or disables that drag axis.
    /// </summary>
    public static Action<bool, bool> onChangeVerticalState = (a, b) => { };
    public static Action<bool, bool> onChangeHorizontalState = (a, b) => { };
    public static Action<bool> onChangeRaycast = (a) => { };

    public static Action<bool> onChangePrimaryShotButtonsState = (a) => { };
    public static Action<bool> onChangeSecondaryShotButtonsState = (a) => { };

    /// <summary>
    /// The bool is the target visibility: true activates the joysticks and the fire and
    /// weapon-change buttons, false hides them. The arrows are left alone.
    /// </summary>
    public static Action<bool> onHideAllButtons = (a) => { };

    public static Action<bool> onSideArrowStateChange = (a) => { };
    public static Action<bool> onForwardBackwardArrowsStateChanged = (a) => { };

    /// <summary>
    /// Scene objects assigned in the inspector; ChangeState walks each list in full.
    /// </summary>
    [SerializeField]
    private GameObject rotateJoy;
    [SerializeField]
    private GameObject moveJoy;
    [SerializeField]
    private GameObject rotateJoyImage;
    [SerializeField]
    private GameObject moveJoyImage;
    [SerializeField]
    private List<GameObject> primaryShotButtons;
    [SerializeField]
    private List<GameObject> secondaryShotButtons;
    [SerializeField]
    private List<GameObject> sideArrows;
    [SerializeField]
    private List<GameObject> forwardBackwardArrows;
    [SerializeField]
    private List<GameObject> changeWeaponButton;

    /// <summary>
    /// Set once the handlers are attached, so OnDestroy unsubscribes only in an instance from the
    /// tutorial scene.
    /// </summary>
    private bool handlersAdded;

    private void OnEnable()
    {
        // Outside the tutorial nothing is subscribed and the serialized objects are never touched.
        if(SceneManager.GetActiveScene().name == "Deris_tutorial")
        {
            handlersAdded = true;
            onRotateJoyShow += RotateJoyAction;
            onMoveJoyShow += MoveJoyAction;
            onHideAllJoys += HideAllJoys;

            onChangeVerticalState += ChangeVerticalState;
            onChangeHorizontalState += ChangeHorizontalState;
            onChangeRaycast += ChangeRaycast;

            onChangePrimaryShotButtonsState += PrimaryShotButtonsStateChange;
            onChangeSecondaryShotButtonsState += SecondaryShotButtonChange;

            onHideAllButtons += ChangeAllButtonsState;

            onForwardBackwardArrowsStateChanged += ForwardBackwardArrowStateChange;
            onSideArrowStateChange += SideArrowsStateChange;
        }

        
    }

    /// <summary>
    /// Handlers are removed on destroy, not disable, so a disabled instance still responds. By
    /// then another scene may be active, so the check is whether they were added.
    /// </summary>
    private void OnDestroy()
    {
        if(handlersAdded)
        {
            onRotateJoyShow -= RotateJoyAction;
            onMoveJoyShow -= MoveJoyAction;
            onHideAllJoys -= HideAllJoys;

            onChangeVerticalState -= ChangeVerticalState;
            onChangeHorizontalState -= ChangeHorizontalState;
            onChangeRaycast -= ChangeRaycast;

            onChangePrimaryShotButtonsState -= PrimaryShotButtonsStateChange;
            onChangeSecondaryShotButtonsState -= SecondaryShotButtonChange;

            onHideAllButtons -= ChangeAllButtonsState;
            
            onForwardBackwardArrowsStateChanged -= ForwardBackwardArrowStateChange;
            onSideArrowStateChange -= SideArrowsStateChange;
        }
    }

    private void RotateJoyAction()
    {
        rotateJoy.SetActive(true);
    }

    private void MoveJoyAction()
    {
        moveJoy.SetActive(true);
    }

    private void HideAllJoys()
    {
        moveJoy.SetActive(false);
        rotateJoy.SetActive(false);
    }

    /// <summary>
    /// Applies one visibility to both sticks and to the primary, secondary and weapon-change
    /// groups. The side and forward/backward arrows have their own events.
    /// </summary>
    private void ChangeAllButtonsState(bool state)
    {
        rotateJoy.SetActive(state);
        moveJoy.SetActive(state);
        
        PrimaryShotButtonsStateChange(state);
        SecondaryShotButtonChange(state);
        ChangeWeaponsButtonStateChange(state);
    }

    private void ChangeHorizontalState(bool isRotateJoy, bool shouldBeEnabled)
    {
        GameObject joyStick;
        if(isRotateJoy)
        {
            joyStick = rotateJoy;
        }
        else
        {
            joyStick = moveJoy;
        }

        // The joystick object is expected to carry a ScrollRect. Turning off an axis stops the
        // stick from moving along it when dragged.
        ScrollRect scrollRect = joyStick.GetComponent<ScrollRect>();
        scrollRect.horizontal = shouldBeEnabled;
    }

    private void ChangeVerticalState(bool isRotateJoy, bool shouldBeEnabled)
    {
        GameObject joyStick;
        if(isRotateJoy)
        {
            joyStick = rotateJoy;
        }
        else
        {
            joyStick = moveJoy;
        }

        ScrollRect scrollRect = joyStick.GetComponent<ScrollRect>();
        scrollRect.vertical = shouldBeEnabled;
    }

    /// <summary>
    /// With raycastTarget off the images no longer receive pointer events, so neither stick can be
    /// grabbed.
    /// </summary>
    private void ChangeRaycast(bool state)
    {
        rotateJoyImage.GetComponent<Image>().raycastTarget = state;
        moveJoyImage.GetComponent<Image>().raycastTarget = state;
    }

    private void PrimaryShotButtonsStateChange(bool state)
    {
        ChangeState(state, primaryShotButtons);
    }

    private void SecondaryShotButtonChange(bool state)
    {
        ChangeState(state, secondaryShotButtons);
    }

    private void SideArrowsStateChange(bool state)
    {
        ChangeState(state, sideArrows);
    }

    private void ForwardBackwardArrowStateChange(bool state)
    {
        ChangeState(state, forwardBackwardArrows);
    }

    private void ChangeWeaponsButtonStateChange(bool state)
    {
        ChangeState(state, changeWeaponButton);
    }

    /// <summary>
    /// Sets every object in the list to the same active state; an empty list does nothing.
    /// </summary>
    private void ChangeState(bool state, List<GameObject> objects)
    {
        foreach(var g in objects)
        {
            g.SetActive(state);
        }
    }
}
