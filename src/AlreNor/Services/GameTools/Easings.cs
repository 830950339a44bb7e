/*
 * Maps progress t from 0 to 1 through one of four easing curves. Any value not matched falls back
 * to linear, returning t.
 */
using UnityEngine;

namespace AlreNor.Services.GameTools
{
    public static class Easings
    {
        public enum EasingFunctions { Linear, SineEaseInOut, CircularEaseOut, ElasticEaseOut }

        /// <summary>
        /// The eased value of t, from 0 at t = 0 to 1 at t = 1.
        /// </summary>
        public static float Interpolate(float t, EasingFunctions function)
        {
            switch (function)
            {
                case EasingFunctions.SineEaseInOut:
                    // Gives 0.5 at t = 0.5, with zero slope at both ends.
                    return 0.5f * (1 - Mathf.Cos(t * Mathf.PI));
                case EasingFunctions.CircularEaseOut:
                    // A quarter circle: t = 0.5 gives sqrt(0.75), about 0.87, so most of the
                    // change happens early.
                    return Mathf.Sqrt((2 - t) * t);
                case EasingFunctions.ElasticEaseOut:
                    // Overshoots and settles. At t = 0, sin(-6.5π) = -1 gives 0; at t = 1,
                    // sin(-13π) = 0 gives 1.
                    return Mathf.Sin(-13 * Mathf.PI / 2 * (t + 1)) * Mathf.Pow(2, -10 * t) + 1;
                default:
                    return t;
            }
        }
    }
}
