using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that has no MonoBehaviour of its own. The runner object is created on
/// first use, survives scene loads and is created again if something destroyed it.
/// </summary>
public static class DelayedProcess
{
    private static Runner runner;

    private static Runner GetRunner()
    {
        if (runner == null)
        {
            GameObject go = new GameObject("DelayedProcess");
            go.hideFlags = HideFlags.HideInHierarchy;
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        return runner;
    }

    /// <summary>
    /// The returned Coroutine can be yielded from another coroutine to wait for this one.
    /// </summary>
    public static Coroutine RunCoroutine(IEnumerator routine)
    {
        return GetRunner().StartCoroutine(routine);
    }

    private class Runner : MonoBehaviour
    {
    }
}
