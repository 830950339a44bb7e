/*
 * Builds its provider list on Awake: a new FacebookAnalytics plus the TenjinProvider on the same
 * object. It initialises each provider, then sends every level event to all of them under a key
 * carrying the level number.
 */
using System.Collections.Generic;
using AlreNor.Services.ExternalServices.Analytics;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
    private List<IAnalyticsProvider> providers;

    void Awake()
    {
        // TenjinProvider must already be on this object when Awake runs.
        providers = new List<IAnalyticsProvider> { new FacebookAnalytics(), GetComponent<TenjinProvider>() };
        providers.ForEach(p => p.Init());
    }

    public void SendStart()
    {
        Send("start");
    }

    public void SendRespawn(float progress)
    {
        Send("respawn", progress);
    }

    public void SendEnd()
    {
        Send("end");
    }

    private void Send(string step, float? value = null)
    {
        // Levels count from 1. For example, SendRespawn(0.4f) with currentLevel 2 sends
        // "level:respawn:3" with value 0.4.
        var key = $"level:{step}:{GameManager.Instance.levelManager.currentLevel + 1}";
        foreach (var provider in providers)
        {
            // A fresh dictionary for each provider, since a provider may change it in place.
            provider.SendEvent(key, value == null ? null : new Dictionary<string, object> { { "value", value.Value } });
        }
    }
}
