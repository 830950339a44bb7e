/*
 * Small game helpers: setting the time scale, a tween counted in real time that reports values
 * through callbacks on MainThreadExecutor's coroutine, a pointer-over-UI test, and transform
 * setters.
 */
using System;
using System.Collections;
using AlreNor.Tools.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlreNor.Services.GameTools
{
    public static class Extensions
    {
        public static void SetTimeScale(float timeScale)
        {
            // Scales Time.deltaTime and scaled waits; 0 pauses them while unscaled time keeps
            // running.
            Time.timeScale = timeScale;
        }

        /// <summary>
        /// Eases from -> to over duration seconds of real time, so it also ends while the time scale
        /// is near 0. onUpdate gets each frame's value and the final one last.
        /// </summary>
        public static void CountTo(float from, float to, float duration, Action<float> onUpdate, Action onComplete, Easings.EasingFunctions easing)
        {
            MainThreadExecutor.Instance.StartCoroutine(Count(from, to, duration, onUpdate, onComplete, easing));
        }

        private static IEnumerator Count(float from, float to, float duration, Action<float> onUpdate, Action onComplete, Easings.EasingFunctions easing)
        {
            // For example, from 0 to 10 over 1 s with linear easing at 60 frames per second gives
            // values 0, about 0.17, 0.33 and so on, one per frame, then 10. A duration of 0 or
            // less skips the loop and sends only the final value.
            for (var t = 0f; t < duration; t += Time.unscaledDeltaTime)
            {
                onUpdate(from + (to - from) * Easings.Interpolate(t / duration, easing));
                yield return null;
            }
            // The loop stops before t reaches duration, so the exact end value is sent separately.
            onUpdate(to);
            // onComplete may be null.
            onComplete?.Invoke();
        }

        public static bool IsTouchOverUIObject(EventSystem eventSystem)
        {
            // True when the default pointer is over a UI object of this event system.
            return eventSystem.IsPointerOverGameObject();
        }

        public static void SetScale(this Transform transform, float scale)
        {
            // Sets a uniform scale on all three axes.
            transform.localScale = new Vector3(scale, scale, scale);
        }

        public static void SetPositionY(this Transform transform, float y)
        {
            var position = transform.position;
            // Only y changes; x and z keep their world values.
            transform.position = new Vector3(position.x, y, position.z);
        }
    }
}
