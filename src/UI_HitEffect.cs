/*
 * Shows a direction marker on the UI each time OnPlayerHit fires: a pooled pointer, or an immortal
 * variant while the player's HP manager reports immortality, is placed under this object, turned
 * toward the hit direction, faded along a curve, then deactivated. Each hit runs its own
 * coroutine, so markers can overlap.
 */
using PlanetWars;
using PlanetWars.ObjectPoolSystem;
using PlanetWars.Player;
using System;
using System.Collections;
using UnityEngine;

// Class Info: Use to hit feedback on UI when player hit something.
public class UI_HitEffect : MonoBehaviour, IObjectPoolElement
{
    [SerializeField]
    private GameObject              hitPointerPrefab;
    [SerializeField]
    private GameObject              immortalPointerPrefab;
    [SerializeField]
    private AnimationCurve          anim;
    private PlayerHpManager         phm;

    #region Unity
    void OnEnable()
    {
        OnPlayerHit         += HandleOnPlayerHit;
        // The pool of ten hit pointers is set up at the end of the frame, not in OnEnable itself.
        StartCoroutine(InitObjectPooler());
    }

    void OnDisable()
    {
        OnPlayerHit         -= HandleOnPlayerHit;
    }
    #endregion

    #region Handlers
    void HandleOnPlayerHit(Vector3 dir)
    {
        StartCoroutine(HitAnim(dir));
    }
    #endregion

    #region Calculation
    float SignedAngle(Vector3 a, Vector3 b)
    {
        // Vector3.Angle gives 0 to 180 degrees; the sign of the cross product's y picks the side,
        // and a zero cross product counts as positive.
        float angle = Vector3.Angle(a, b);
        return angle * Mathf.Sign(Vector3.Cross(a, b).y);
    }
    #endregion

    IEnumerator HitAnim(Vector3 dir)
    {
        phm = RefsCenter.PlayerShip.GetPlayerBehaviour<PlayerHpManager>();
        GameObject new_pointer;
        if (phm.isImmortal)
        {
            new_pointer = ObjectPooler.PoolObject(immortalPointerPrefab);
        }
        else
        {
            new_pointer     = ObjectPooler.PoolObject(hitPointerPrefab);
        }
        new_pointer.SetActive(true);
        new_pointer.transform.SetParent(transform, false );
        AssignRotation( new_pointer.transform , dir );

        UI_HitEffectPointer pointer         = new_pointer.GetComponent< UI_HitEffectPointer >();

        
        float animTime                      = 0;
        // The last key time sets the duration, but the curve is sampled by progress from 0 to 1:
        // with a last key at 2 seconds, after 1 second it is evaluated at 0.5.
        float animLenght                    = anim.keys[ anim.length - 1].time;        

        while ( animTime < animLenght )
        {
            animTime += Time.deltaTime;
            pointer.SetImageAlpha(anim.Evaluate( animTime / animLenght ));
            yield return new WaitForEndOfFrame();
        }
        new_pointer.SetActive(false);
    }

    void AssignRotation(Transform hitPointer, Vector3 dir)
    {
        Vector3 a                           = new Vector3( dir.x, 0, dir.z );
        Vector3 b                           = RefsCenter.PlayerShip.shipModelRoot.right;
                b                           = new Vector3( b.x, 0, b.z ); 
        // Heights are dropped first. A hit direction (0, 0, 1) with ship right (1, 0, 0) gives 90
        // plus 90, so 180; LerpAngle at t of 1 wraps results to above -180 and up to 180, so 260
        // becomes -100.
        float   angle                       = Mathf.LerpAngle( 0, 90 + SignedAngle(a,b), 1 );

        hitPointer.localEulerAngles         = new Vector3(0, 0, angle );

    }

    public IEnumerator InitObjectPooler()
    {
        yield return new WaitForEndOfFrame();
        ObjectPooler.Init( hitPointerPrefab, 10 );
    }

    public static Action<Vector3> OnPlayerHit = (a) => { };
}
