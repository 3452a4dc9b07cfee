using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a CanvasGroup in or out in real time, so it works while the game is paused. FadeOff
/// turns the object off once it is transparent; callers turn it on again before FadeOn.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class FadeCanvasGroup : MonoBehaviour
{
    [SerializeField]
    private float fadeTime = 0.3f;

    private CanvasGroup canvasGroup;
    private bool fadingOn;

    private CanvasGroup Group
    {
        get
        {
            if (canvasGroup == null)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }
            return canvasGroup;
        }
    }

    public void FadeOn()
    {
        StartFade(true, Group.alpha);
    }

    public void FadeOff()
    {
        StartFade(false, Group.alpha);
    }

    /// <summary>
    /// Plays the last fade again from its start.
    /// </summary>
    public void Refresh()
    {
        StartFade(fadingOn, fadingOn ? 0f : 1f);
    }

    private void StartFade(bool on, float from)
    {
        fadingOn = on;
        StopAllCoroutines();
        Group.alpha = from;

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Fade(on ? 1f : 0f));
        }
        else
        {
            Finish(on ? 1f : 0f);
        }
    }

    private IEnumerator Fade(float to)
    {
        float from = Group.alpha;
        float progress = 0f;

        while (progress < 1f)
        {
            progress = fadeTime > 0f ? progress + Time.unscaledDeltaTime / fadeTime : 1f;
            Group.alpha = Mathf.Lerp(from, to, progress);
            yield return null;
        }

        Finish(to);
    }

    private void Finish(float alpha)
    {
        Group.alpha = alpha;

        if (alpha == 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
