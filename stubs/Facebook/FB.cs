// Stand-in for the Facebook SDK for Unity (a sign-in service, not rebuilt): the Graph API answers
// from an in-memory graph, route -> JSON text, that the host or a test fills; a route not in it
// is answered with an error, as the Graph API answers an unknown path. App events are logged.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { GET }

    public interface IGraphResult
    {
        bool Cancelled { get; }
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public static class FB
    {
        /// <summary>The in-memory graph: route to JSON text.</summary>
        public static readonly Dictionary<string, string> Graph = new Dictionary<string, string>();

        public static bool IsInitialized { get; private set; }

        public static void Init() => IsInitialized = true;

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            callback(Graph.TryGetValue(query, out var json)
                ? new GraphResult { RawResult = json, ResultDictionary = JsonSerializer.Deserialize<Dictionary<string, object>>(json) }
                : new GraphResult { Error = "Unknown path components: /" + query });
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log($"FB.LogAppEvent {logEvent} valueToSum={valueToSum} {JsonSerializer.Serialize(parameters)}");
        }

        class GraphResult : IGraphResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; set; }
            public IDictionary<string, object> ResultDictionary { get; set; }
            public string RawResult { get; set; }
        }
    }
}
