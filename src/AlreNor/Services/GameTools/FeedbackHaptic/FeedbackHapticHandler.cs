/*
 * Makes the device vibrate for haptic feedback. The type argument does not change the call, so
 * every type gives the same vibration.
 */
using UnityEngine;

namespace AlreNor.Services.GameTools.FeedbackHaptic
{
    public enum FeedbackHapticType { ImpactMedium }

    public static class FeedbackHapticHandler
    {
        public static void Trigger(FeedbackHapticType type)
        {
            Handheld.Vibrate();
        }
    }
}
