// Stand-in-only entry of the engine stand-in (no Unity counterpart): the host and the tests advance frames with it.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static double s_time, s_unscaledTime, s_fixedTime;
        static bool s_inFrame;

        // Destroys every object, clears the scenes, time, input, coroutines and invokes.
        public static void Reset()
        {
            foreach (var go in Registry.LiveGameObjects())
                if (go.IsAlive && go.transform.parent == null)
                    Lifecycle.DestroyNow(go);
            foreach (var so in Registry.LiveScriptables())
                if (so.IsAlive) Lifecycle.DestroyNow(so);
            Registry.Clear();
            Lifecycle.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Resources.ClearCache();
            SceneManager.Reset();
            SceneManager.ClearHandlers();
            Time.Reset();
            Input.ResetState();
            PlayerPrefs.ClearCache();
            Application.ResetPaths();
            s_time = s_unscaledTime = s_fixedTime = 0;
            s_inFrame = false;
            var reset = PhysicsHooks.Reset;
            if (reset != null) reset();
        }

        // Runs one frame of deltaTime seconds (unscaled).
        public static void Step(float deltaTime = 1f / 60f)
        {
            if (s_inFrame) throw new InvalidOperationException("Engine.Step called from inside a frame");
            s_inFrame = true;
            try
            {
                Frame(Math.Max(0f, deltaTime));
            }
            finally
            {
                s_inFrame = false;
            }
        }

        // Runs frames of dt for the given seconds of unscaled time.
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            if (dt <= 0f) dt = 1f / 60f;
            int frames = Math.Max(1, (int)Math.Round(seconds / dt));
            for (int i = 0; i < frames; i++)
                Step(dt);
        }

        // Runs frames of dt until cond holds (checked before each frame) or maxSeconds of unscaled time pass.
        public static bool RunUntil(Func<bool> cond, float maxSeconds, float dt = 1f / 60f)
        {
            if (dt <= 0f) dt = 1f / 60f;
            double elapsed = 0;
            while (true)
            {
                if (cond()) return true;
                if (elapsed >= maxSeconds - 1e-6) return false;
                Step(dt);
                elapsed += dt;
            }
        }

        // Stand-in only: sends OnApplicationPause(paused) (and OnApplicationFocus(!paused)) to the active scripts.
        public static void ApplicationPause(bool paused)
        {
            Messages.SendToAll("OnApplicationPause", paused);
            Messages.SendToAll("OnApplicationFocus", !paused);
        }

        // Stand-in only: sends OnApplicationQuit to the active scripts.
        public static void ApplicationQuit()
        {
            Messages.SendToAll("OnApplicationQuit", null);
        }

        static void Frame(float dt)
        {
            float scaled = dt * Time.timeScale;
            Time.s_frameCount++;
            Time.s_unscaledDeltaTime = dt;
            Time.s_deltaTime = scaled;
            s_time += scaled;
            s_unscaledTime += dt;
            Time.s_time = (float)s_time;
            Time.s_unscaledTime = (float)s_unscaledTime;
            // Realtime here is the sum of the unscaled frame times. Unity's realtimeSinceStartup
            // follows the wall clock.
            Time.s_realtime = (float)s_unscaledTime;
            Time.s_smoothDeltaTime = Time.s_frameCount == 1 ? scaled : Time.s_smoothDeltaTime + (scaled - Time.s_smoothDeltaTime) * 0.2f;
            Input.BeginFrame();
            ResourceLoader.ProcessPending();
            // Scene loads and unloads asked for in the frame before are done early in the frame, so a
            // loaded scene's Start runs before the frame's end.
            SceneManager.ProcessPending();

            Lifecycle.RunStarts();

            double fdt = Time.fixedDeltaTime;
            // Fixed steps repeat until fixed time catches up, with no cap. Unity limits this
            // catch-up by Time.maximumDeltaTime.
            while (s_fixedTime + fdt <= s_time + 1e-6)
            {
                s_fixedTime += fdt;
                Time.s_fixedTime = (float)s_fixedTime;
                Time.s_fixedUnscaledTime = Time.s_fixedTime;
                Time.s_inFixedStep = true;
                try
                {
                    CallAll(Phase.Fixed);
                    var physics = PhysicsHooks.Step;
                    if (physics != null)
                    {
                        try { physics(Time.fixedDeltaTime); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
                    Coroutines.RunFixed();
                }
                finally
                {
                    Time.s_inFixedStep = false;
                }
                fdt = Time.fixedDeltaTime;
            }

            Lifecycle.RunStarts();
            CallAll(Phase.Update);
            Coroutines.RunRegular();
            Invokes.Run();
            CallAll(Phase.Late);
            Coroutines.RunEndOfFrame();
            Application.WriteScreenshots();
            Lifecycle.ProcessDestroys();
            Input.EndFrame();
        }

        enum Phase { Fixed, Update, Late }

        static void CallAll(Phase phase)
        {
            foreach (var go in Registry.LiveGameObjects())
            {
                if (!go.IsAlive || !go.activeInHierarchy) continue;
                var comps = go.m_components;
                for (int i = 0; i < comps.Count; i++)
                {
                    var c = comps[i];
                    if (!c.m_started || !c.m_onEnableCalled || c.m_destroyed) continue;
                    var tm = Messages.Of(c.GetType());
                    var m = phase == Phase.Update ? tm.Update : phase == Phase.Fixed ? tm.FixedUpdate : tm.LateUpdate;
                    if (m == null) continue;
                    Messages.Invoke(c, m, null);
                    if (!go.IsAlive || !go.activeInHierarchy) break;
                    if (i >= comps.Count || !ReferenceEquals(comps[i], c))
                    {
                        i = comps.IndexOf(c);
                        if (i < 0) break;
                    }
                }
            }
        }
    }
}
