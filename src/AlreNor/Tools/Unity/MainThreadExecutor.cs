using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlreNor.Tools.Unity
{
    /// <summary>
    /// Runs queued actions in its next Update; also the runner of the DevTools coroutines.
    /// Creates its own GameObject the first time none exists.
    /// </summary>
    public class MainThreadExecutor : MonoBehaviour
    {
        private static MainThreadExecutor instance;
        private readonly Queue<Action> actions = new Queue<Action>();

        internal static MainThreadExecutor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("MainThreadExecutor").AddComponent<MainThreadExecutor>();
                }
                return instance;
            }
        }

        public static void ExecuteInUpdate(Action action)
        {
            var queue = Instance.actions;
            lock (queue)
            {
                queue.Enqueue(action);
            }
        }

        void Update()
        {
            Action[] toRun;
            lock (actions)
            {
                toRun = actions.ToArray();
                actions.Clear();
            }
            foreach (var action in toRun)
            {
                action();
            }
        }
    }
}
