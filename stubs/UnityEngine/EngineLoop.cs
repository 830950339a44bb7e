// Stand-in for the Unity engine's player loop, time, input and coroutines. EngineLoop and
// Input.SetMouseButton are not engine API: they are the host's calls, what the engine itself
// would do between frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>The host's calls: run one frame, or start a fresh empty scene.</summary>
    public static class EngineLoop
    {
        internal static int frame;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> delayed = new List<(Object, float)>();

        public static void Step(float seconds)
        {
            frame++;
            Time.unscaledDeltaTime = seconds;
            Time.unscaledTime += seconds;
            // Unity clamps deltaTime to Time.maximumDeltaTime; here it is always seconds times
            // timeScale, however long the step.
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            var behaviours = GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in behaviours.Where(b => b.live && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in behaviours.Where(b => b.live)) b.Send("Update");
            foreach (var c in coroutines.ToArray())
                if (!c.Step()) coroutines.Remove(c);
            foreach (var d in delayed.Where(d => d.at <= Time.time).ToArray())
            {
                delayed.Remove(d);
                Object.Destroy(d.obj);
            }
        }

        public static void Reset()
        {
            foreach (var g in GameObject.scene) g.inScene = false;
            GameObject.scene.Clear();
            coroutines.Clear();
            delayed.Clear();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            foreach (var a in new[] { Input.held, Input.was, Input.down, Input.up }) Array.Clear(a);
            EventSystem.isPointerOverUI = false;
        }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        /// <summary>
        /// Only buttons 0 to 2 exist here, and a higher index throws IndexOutOfRangeException,
        /// while Unity accepts more mouse buttons.
        /// </summary>
        internal static readonly bool[] held = new bool[3], was = new bool[3], down = new bool[3], up = new bool[3];

        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];

        /// <summary>The host's call: the button's state, seen from the next frame on.</summary>
        public static void SetMouseButton(int button, bool isDown) => held[button] = isDown;

        internal static void NextFrame()
        {
            for (var i = 0; i < held.Length; i++)
            {
                down[i] = held[i] && !was[i];
                up[i] = was[i] && !held[i];
                was[i] = held[i];
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    /// <summary>A running coroutine: one step a frame at most, after Update, while its object is active.</summary>
    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        int frame = -1;
        Func<bool> ready = () => true;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Step()
        {
            if (!owner.gameObject.activeInHierarchy) return false;
            if (frame == EngineLoop.frame || !ready()) return true;
            frame = EngineLoop.frame;
            if (!routine.MoveNext()) return false;
            float time = Time.time, unscaledTime = Time.unscaledTime;
            ready = routine.Current switch
            {
                WaitForSeconds w => () => Time.time >= time + w.seconds,
                WaitForSecondsRealtime w => () => Time.unscaledTime >= unscaledTime + w.seconds,
                _ => () => true
            };
            return true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>The device: it cannot vibrate here, so it says so.</summary>
    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld.Vibrate()");
    }
}
