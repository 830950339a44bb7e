using System.Collections.Generic;
using UnityEngine;

#if UNITY_ANDROID || UNITY_IOS
using TenjinSDK;
#endif

namespace AlreNor.Services.ExternalServices.Analytics
{
    public class TenjinProvider : MonoBehaviour, IAnalyticsProvider
    {
        private static readonly string API_KEY = "YOUR_TENJIN_API_KEY";

        public  BaseTenjin TenjinInstance;
        public bool IsReady => false;

        void Start()
        {
        }

        void IAnalyticsProvider.Init()
        {
        }

        public void SendEvent(string key, Dictionary<string, object> parameters = null)
		{
        }

        void OnApplicationPause(bool pause)
        {
        }
        

    }

}
