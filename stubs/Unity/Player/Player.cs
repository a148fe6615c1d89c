// Stand-in for the Unity player (the engine's host loop): boots a scene, steps frames at a fixed time step,
// runs the work other threads post to the main thread, and runs until the game is idle after each command.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Player
    {
        public const float FrameTime = 1f / 30;
        // After a command: run until idle, at most this much game time (and IdleRealSeconds of real time).
        public const float IdleGameSeconds = 20, IdleRealSeconds = 30, TimerHorizon = 2;

        static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        static readonly SemaphoreSlim posted = new SemaphoreSlim(0);
        static readonly List<Func<bool>> busyChecks = new List<Func<bool>>();
        internal static bool quit;

        // Where Debug.Log* write, prefixed "[Log] ", "[Warning] ", "[Error] ", "[Exception] ". The player's stdout is
        // the screen, so the default is stderr.
        public static System.IO.TextWriter LogWriter { get; set; } = Console.Error;

        // True once Application.Quit or the quit command ran.
        public static bool HasQuit => quit;

        // Clears scenes (their objects are destroyed), time, queued work, busy checks, loaded assets and prefs cache.
        public static void Reset()
        {
            foreach (GameObject root in Engine.Scenes.SelectMany(s => s.roots).ToList()) Engine.DestroyNow(root);
            Engine.Reset();
            Time.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            while (queue.TryDequeue(out _)) { }
            lock (busyChecks) busyChecks.Clear();
            quit = false;
        }

        // Loads the first scene and runs until the game is idle.
        public static void Boot(string firstSceneName)
        {
            SceneManager.LoadScene(firstSceneName);
            RunUntilIdle();
        }

        // Thread-safe: the action runs on the player's thread at the start of the next frame.
        public static void RunOnMainThread(Action action)
        {
            queue.Enqueue(action);
            posted.Release();
        }

        // While any check answers true (e.g. a request in flight), RunUntilIdle keeps running frames.
        public static void AddBusyCheck(Func<bool> check)
        {
            lock (busyChecks) busyChecks.Add(check);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !quit; i++) Frame();
        }

        static void Frame()
        {
            Time.Advance(FrameTime);
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out Action a); n--)
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            Engine.RunOperations();
            Engine.RunStarts();
            Engine.RunMessage("FixedUpdate");   // one fixed step per frame
            Engine.RunMessage("Update");
            Engine.RunInvokes();
            Engine.RunCoroutines(false);
            Engine.RunMessage("LateUpdate");
            Engine.RunCoroutines(true);
            Engine.ProcessDestroys();
        }

        static bool Busy()
        {
            Func<bool>[] checks;
            lock (busyChecks) checks = busyChecks.ToArray();
            foreach (Func<bool> check in checks)
            {
                try
                {
                    if (check()) return true;
                }
                catch (Exception e) { Debug.LogException(e); }
            }
            return false;
        }

        // Runs frames until no busy check answers true, no work is queued and no Invoke/WaitForSeconds/destroy/scene
        // load is due within TimerHorizon seconds (one that fired three times in this run counts as periodic and is not
        // waited for); bounded by IdleGameSeconds of game time and IdleRealSeconds of real time.
        public static void RunUntilIdle()
        {
            float start = Time.unscaledTime;
            var clock = Stopwatch.StartNew();
            Engine.timerFires.Clear();
            while (!quit)
            {
                Frame();
                bool busy = Busy();
                if (busy && queue.IsEmpty) posted.Wait(10);
                if (!busy && queue.IsEmpty && !Engine.TimersPending(TimerHorizon)) return;
                if (Time.unscaledTime - start >= IdleGameSeconds || clock.Elapsed.TotalSeconds >= IdleRealSeconds) return;
            }
        }

        // Runs frames for that much unscaled game time, then until idle.
        public static void Wait(float seconds)
        {
            Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime)));
            RunUntilIdle();
        }
    }
}
