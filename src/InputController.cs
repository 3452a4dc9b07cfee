/*
 * Turns the per-axis values raised by the active input mode into smoothed rotation and movement
 * vectors, and passes fire and weapon-change presses on to WeaponControl. The axis handlers only
 * store the latest raw value. Each FixedUpdate eases the published vectors toward those raw values
 * and sends them through OnTransformChange, then OnRotationChange. onInputStateChange switches the
 * smoothing on or off, and while it is off the published vectors stay zero. Subscriptions are made
 * in Start and removed in OnDestroy.
 */
using PlanetWars.InputControl;
using UnityEngine;

public class InputController : MonoBehaviour {
    public static System.Action<Vector2> OnRotationChange = (a) => { };
    public static System.Action<Vector2> OnTransformChange = (a) => { };

    /// <summary>
    /// Latest raw axis values from the input mode; the smoothed vectors below chase these.
    /// </summary>
    private Vector2 rotateDelta;
    private Vector2 positionDelta;
    public float moveFriction;
    public float rotateFriction;
    /// <summary>
    /// While false, FixedUpdate publishes zero vectors on every step instead of smoothing.
    /// </summary>
    private bool state = true;

    public static System.Action<bool> onInputStateChange = (a) => { };

    //Private
    private Vector2 finalRotateDelta;
    private Vector2 finalPositionDelta;

    public void Start()
    {
        InputModeBase.OnFireMain += OnFireMainWeapon;
        InputModeBase.OnStopFireMain += StopFireMainWeapon;

        InputModeBase.OnFireSecondary += FireSecondaryWeapon;
        InputModeBase.OnStopFireSecondary += StopFireSecondaryWeapon;

        InputModeBase.OnMainWeaponChange += ChangeMainWeapon;
        InputModeBase.OnSecondaryWeaponChange += ChangeSecondaryWeapon;

        InputModeBase.OnRotateChangeX += RotateX;
        InputModeBase.OnRotateChangeY += RotateY;

        InputModeBase.OnPositionChangeX += MoveHorizontally;
        InputModeBase.OnPositionChangeY += MoveVertically;
       

        onInputStateChange += InputStateChange;
    }

    public void OnDestroy()
    {
        InputModeBase.OnFireMain -= OnFireMainWeapon;
        InputModeBase.OnStopFireMain -= StopFireMainWeapon;
        
        InputModeBase.OnFireSecondary -= FireSecondaryWeapon;
        InputModeBase.OnStopFireSecondary -= StopFireSecondaryWeapon;
        
        InputModeBase.OnMainWeaponChange -= ChangeMainWeapon;
        InputModeBase.OnSecondaryWeaponChange -= ChangeSecondaryWeapon;

        InputModeBase.OnRotateChangeX -= RotateX;
        InputModeBase.OnRotateChangeY -= RotateY;
        
        InputModeBase.OnPositionChangeX -= MoveHorizontally;
        InputModeBase.OnPositionChangeY -= MoveVertically;
       

        onInputStateChange -= InputStateChange;
    }

    void MoveHorizontally(float delta)
    {
        positionDelta.x = delta;
    }

    void MoveVertically(float delta)
    {
        positionDelta.y = delta;
    }

    void OnFireMainWeapon()
    {
        WeaponControl.OnPrimaryButtonDown();
    }

    void StopFireMainWeapon()
    {
        WeaponControl.OnPrimaryButtonUp();
    }

    void FireSecondaryWeapon()
    {
        WeaponControl.OnSecondaryButtonDown();
    }

    void StopFireSecondaryWeapon()
    {
        WeaponControl.OnSecondaryButtonUp();
    }

    void ChangeMainWeapon()
    {
        WeaponControl.OnWeaponChangeButtonDown(EquipmentType.PRIMARY_WEAPON);
    }

    void ChangeSecondaryWeapon()
    {
        WeaponControl.OnWeaponChangeButtonDown(EquipmentType.SECONDARY_WEAPON);
    }

    void RotateX(float delta)
    {
        // With revertXAxis off the value is negated, so a delta of 0.4 is stored as -0.4; with it
        // on the sign is kept.
        int reverseVal = PlayerData.Data.revertXAxis ? 1 : -1;
        rotateDelta.x = delta * reverseVal;
    }

    void RotateY(float delta)
    {
        int reverseVal = PlayerData.Data.revertYAxis ? 1 : -1;
        rotateDelta.y = delta * reverseVal;
    }

    void FixedUpdate()
    {
        if(state)
        {
            // The Vector2 values convert to Vector4 with zero z and w, and back again. Lerp clamps
            // its factor to 0..1: with a 0.02 s step and rotateFriction 5 the vector moves 10% of
            // the way each step, and a friction of 50 or more snaps it straight to the target.
            finalRotateDelta = Vector4.Lerp(finalRotateDelta, rotateDelta, Time.deltaTime * rotateFriction);
            finalPositionDelta = Vector4.Lerp(finalPositionDelta, positionDelta, Time.deltaTime * moveFriction);
        }
        else
        {
            finalRotateDelta = Vector2.zero;
            finalPositionDelta = Vector2.zero;
        }


            // Both vectors are published on every physics step, zero or not, so listeners receive
            // a steady stream.
            TransformChange();
            RotationChange();
    }

    void RotationChange()
    {

        OnRotationChange(finalRotateDelta);
    }

    void TransformChange()
    {

        OnTransformChange(finalPositionDelta);
    }

    void InputStateChange(bool state)
    {
        // Only the smoothed vectors are zeroed. The raw deltas keep their last values, so after
        // re-enabling, the output eases back toward them until new input arrives.
        this.state = state;
        finalRotateDelta = Vector2.zero;
        finalPositionDelta = Vector2.zero;
    }
}
