using UnityEngine;

namespace AlreNor.Services.ExternalServices.Ads
{
    /// <summary>
    /// Answers for the ads provider on its object.
    /// </summary>
    public class AdsCenter : MonoBehaviour
    {
        public static AdsCenter Instance;

        public bool IsRewardedReady => GetComponent<IAdsProvider>().IsRewardedReady;

        void Awake()
        {
            Instance = this;
        }
    }
}
