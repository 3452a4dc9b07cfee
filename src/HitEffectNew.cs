/*
 * While enabled, listens on the static OnPlayerHit action. On each hit it starts the Anim
 * coroutine and passes the hit to the HitEffectController on the same object. Hits are ignored
 * when spreadCurve has no keys or no controller was found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitEffectNew : MonoBehaviour
{
    HitEffectController hitEffectController;
    public Color normalColor;
    public Color hitColor;
    public Color currNormalColor;
	public AnimationCurve spreadCurve;

    void OnEnable ()
    {
        hitEffectController = GetComponent<HitEffectController>();
        OnPlayerHit += HandleOnPlayerHit;
    }

    void OnDisable()
    {
        OnPlayerHit -= HandleOnPlayerHit;
    }

    void HandleOnPlayerHit(Vector3 hitPos, Vector3 hitDir)
    {
        if (spreadCurve == null || spreadCurve.length == 0 || hitEffectController == null)
        {
            return;
        }

        StartCoroutine(Anim());
        hitEffectController.Hit(hitPos, hitDir);
	}

    IEnumerator Anim()
    {
        float currTime = 0;
        // The curve's last key time sets how long the coroutine runs, measured in scaled frame
        // time.
        float animTime = this.spreadCurve.keys[this.spreadCurve.length - 1].time;

        while (currTime <= this.spreadCurve.keys[this.spreadCurve.length - 1].time)
        {
            currTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    void StopEffectIfPlaying()
    {
        // Stops every coroutine on this component and copies the controller's current color into
        // currNormalColor.
        StopAllCoroutines();
        
        currNormalColor = hitEffectController.color;
    }

    /// <summary>
    /// Starts with an empty handler, so raising it with no subscribers needs no null check.
    /// </summary>
    public static System.Action<Vector3, Vector3> OnPlayerHit = delegate { };
}
