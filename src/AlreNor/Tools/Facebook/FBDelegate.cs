/*
 * Wraps one Facebook Graph API GET request in a promise. The constructor stores the route and
 * query parameters and builds the callback, and StartCall schedules the request on the main
 * thread. The callback rejects the promise if the request was cancelled, returned an error string
 * or lacks a result dictionary. Otherwise it resolves the promise with the raw response parsed as
 * a JSON object. The promise is created once per instance, so each instance serves one result.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using AlreNor.Libs.JSON;
using AlreNor.Tools.Unity;
using RSG;

namespace AlreNor.Tools.Facebook
{
    public class FBDelegate
    {
        private FacebookDelegate<IGraphResult> Deleg;
        private Promise<JSONObject> resultPromise;
        private readonly string route;
        private readonly Dictionary<string, string> parameters;
        
        public FBDelegate (string route, Dictionary<string, string> parameters = null)
        {
            this.route = route;
            resultPromise = new Promise<JSONObject>();
            if (parameters == null)
            {
                // A null argument is replaced with an empty dictionary, so the stored parameters
                // are never null.
                parameters = new Dictionary<string, string>();
            }
            this.parameters = parameters;
            Deleg = (IGraphResult result) =>
            {

                    
                if (result.Cancelled || 
                    !string.IsNullOrEmpty (result.Error) ||
                    result.ResultDictionary == null ) 
                {
                    resultPromise.Reject(new Exception("Route : "+route+" Error: " +result.Error + " result : "+result.RawResult));
                    return;
                }
                // Parses RawResult instead of reusing ResultDictionary, so the promise carries
                // this library's JSONObject type.
                var json = Libs.JSON.JSONNode.Parse(result.RawResult).AsObject;

                resultPromise.Resolve(json);

                
            };
        }
 

        public IPromise<AlreNor.Libs.JSON.JSONObject> ResultPromise => resultPromise;

        /// <summary>
        /// Queues the Graph call to run on the main thread in the next Update.
        /// </summary>
        public void StartCall()
        {
            MainThreadExecutor.ExecuteInUpdate(CallGraphApi);
        }


        void CallGraphApi()
        {
            FB.API(route, HttpMethod.GET, Deleg, parameters);
        }
        
        
    }
}
