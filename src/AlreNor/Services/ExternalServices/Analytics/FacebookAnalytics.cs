/*
 * Forwards analytics events to Facebook App Events by splitting a colon-separated key into the
 * event name plus "name" and "keyN" parameters, and by moving a "value" parameter into the summed
 * value.
 */
using System.Collections.Generic;
using AlreNor.Tools.Facebook;
using Facebook.Unity;
using UnityEngine;

namespace AlreNor.Services.ExternalServices.Analytics
{
    public class FacebookAnalytics : IAnalyticsProvider
    {
        public bool IsReady => false;

        public void Init()
        {
            FbWraper.Init();
        }

        public void SendEvent(string key, Dictionary<string, object> parameters = null)
        {
            var useValueToSum = false;
            // Example: "level:start:5" splits into [level, start, 5]. It logs event "level" with
            // name="start" (i=1) and key2="5" (i=2).
            var keys = key.Split(':');
            var firstKey = keys[0];
            float? valueToSum = null;
            if (parameters == null)
            {
                useValueToSum = true;
                // Only a null argument gets a new dictionary. A caller's own dictionary is
                // modified in place.
                parameters = new Dictionary<string, object>();
            }
            if (keys.Length > 1)
            {
                for (var i = 1; i < keys.Length; i++)
                {
                    var keyForStats = $"key{i}";
                    if (i == 1)
                    {
                        keyForStats = "name";
                    }
                    // Indexer assignment overwrites any caller parameter of the same name.
                    parameters[keyForStats] = keys[i];
                }
            }
            if (parameters.ContainsKey("value"))
            {
                // This cast unboxes, so the stored object must be a boxed float. A boxed int or
                // double throws InvalidCastException.
                valueToSum = (float) parameters["value"];
                parameters.Remove("value");
            }
            else
            {
                useValueToSum = true;
            }
            // valueToSum stays null when no "value" entry was supplied.
            FB.LogAppEvent(firstKey, valueToSum, parameters);
        }
    }
}
