/*
 * Tilts the camera down while obstacles sit above the player ship and eases it back once they
 * clear. Two trigger volumes feed sets of colliders: this object's own trigger fills the external
 * set, and an InternalCameraTrigger fills the internal set through events hooked in Start and
 * unhooked in OnDestroy. Each fixed step turns those sets into a rate that is added to the
 * controller's xRotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraAvoidingObstacles : MonoBehaviour 
{
    public CameraControler cameraControler;

    private HashSet<Collider> internalColliders = new HashSet<Collider>();
    private HashSet<Collider> externalColliders = new HashSet<Collider>();

    public InternalCameraTrigger internalCameraTrigger;

    public float nimCameraYRotation;
    
    private float startRotation;

    private float factor = 0;

    void Start()
    {
        startRotation = cameraControler.xRotation;   

        internalCameraTrigger.OnInternalTriggerEnter += OnInternalTriggerEnter;
        internalCameraTrigger.OnInternalTriggerExit += OnInternalTriggerExit;
    }

    void OnDestroy()
    {
        internalCameraTrigger.OnInternalTriggerEnter -= OnInternalTriggerEnter;
        internalCameraTrigger.OnInternalTriggerExit -= OnInternalTriggerExit;
    }

	void FixedUpdate () 
	{
        // Internal hits take priority over external ones. Each branch eases factor toward its
        // target by fixedDeltaTime times the rate, e.g. 0.02 s × 2 moves it 4% of the gap per
        // step; -1 lowers xRotation, 0 holds it and +1 restores it.
        if(internalColliders.Count > 0)
        {
            factor = Mathf.Lerp(factor, -1f, Time.fixedDeltaTime * 2f);
        }
        else if(externalColliders.Count > 0)
        {
            factor = Mathf.Lerp(factor, 0f, Time.fixedDeltaTime * 6f);
        }
        else
        {
            factor = Mathf.Lerp(factor, 1f, Time.fixedDeltaTime * 2f);
        }

        cameraControler.xRotation +=  factor;
        // The upper bound is the xRotation captured in Start, so the camera never tilts past its
        // starting angle.
        cameraControler.xRotation = Mathf.Clamp(cameraControler.xRotation, nimCameraYRotation, startRotation);
	}

    private void OnInternalTriggerEnter(Collider collider)
    {
        if (RefsCenter.PlayerShip)
        {
            // Only colliders whose lowest point is above the ship's snap point count, and nothing
            // is recorded while no player ship exists.
            if(collider.bounds.min.y > RefsCenter.PlayerShip.snapPoint.position.y)
            {
                internalColliders.Add(collider);
            }
        }
    }

    private void OnInternalTriggerExit(Collider collider)
    {
        internalColliders.Remove(collider);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (RefsCenter.PlayerShip)
        {
            if (collider.bounds.min.y > RefsCenter.PlayerShip.snapPoint.position.y)
            {
                externalColliders.Add(collider);
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        externalColliders.Remove(collider);
    }
}
