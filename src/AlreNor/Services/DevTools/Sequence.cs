/*
 * Collects steps in a list through chained Add calls and plays them once as a coroutine on
 * MainThreadExecutor when Run is called. Actions run inline between waits, so consecutive actions
 * run in the same frame. Nothing happens until Run is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlreNor.Tools.Unity;
using UnityEngine;

namespace AlreNor.Services.DevTools
{
    /// <summary>
    /// Delays and actions run once, in order, as a coroutine.
    /// </summary>
    public class Sequence
    {
        // Each step is an Action to call or a yield instruction (null: one frame) to wait on.
        private readonly List<object> steps = new List<object>();

        public static Sequence Create()
        {
            return new Sequence();
        }

        public Sequence AddDelay(float seconds)
        {
            steps.Add(new WaitForSeconds(seconds));
            return this;
        }

        public Sequence AddRealTimeDelay(float seconds)
        {
            steps.Add(new WaitForSecondsRealtime(seconds));
            return this;
        }

        public Sequence AddFrameDelay(int frames)
        {
            // AddFrameDelay(3) adds three null steps, each waiting one frame; a count of 0 or less
            // adds none.
            for (var i = 0; i < frames; i++)
            {
                steps.Add(null);
            }
            return this;
        }

        public Sequence AddAction(Action action)
        {
            steps.Add(action);
            return this;
        }

        public void Run(float delay = 0)
        {
            // MainThreadExecutor.Instance creates its runner object if none exists, so Run works
            // before any runner is in the scene.
            MainThreadExecutor.Instance.StartCoroutine(Steps(delay));
        }

        private IEnumerator Steps(float delay)
        {
            // The start delay uses scaled time; a delay of 0 or less adds no wait.
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            foreach (var step in steps)
            {
                if (step is Action action)
                {
                    action();
                }
                else
                {
                    // Delays added with AddDelay use scaled time and stall while Time.timeScale is
                    // 0. Those added with AddRealTimeDelay still end.
                    yield return step;
                }
            }
        }
    }
}
