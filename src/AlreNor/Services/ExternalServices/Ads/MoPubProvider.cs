/*
 * Implements IAdsProvider as a Unity component that holds four Inspector-assigned MoPub id sets
 * (iPhone, iPad, Android phone, Android tablet), a static Instance field, and promise fields for
 * interstitial, rewarded and consent requests. Every readiness query and CanShowPopUp return
 * false, and both consent getters return DENIED. Init, the Unity lifecycle hooks, the banner
 * methods and the GDPR setters have empty bodies. The SDK callbacks either do nothing or write a
 * line to the Unity console. DisplayInterstitial and LoadInterstitial share interPromise: the
 * first swaps in a fresh pending promise, and the second returns whichever promise was stored
 * last. InitCoroutine waits for the Android SDK flag and then marks the ad units initialized.
 */
using System.Collections;
using AlreNor.Libs.JSON;
using AlreNor.Services.ExternalServices.Analytics;
using AlreNor.Services.ExternalServices.Analytics.Events;
using AlreNor.Tools.Unity;
using RSG;
using UnityEngine;

namespace AlreNor.Services.ExternalServices.Ads
{
	public class MoPubProvider:MonoBehaviour, IAdsProvider
	{
		internal static MoPubProvider Instance;

		/// <summary>
		/// Id sets are filled in from the Inspector, one for each device family.
		/// </summary>
		[SerializeField]
		private MoPubPlateformIds iPhone;

		[SerializeField]
		private MoPubPlateformIds iPad;

		[SerializeField]
		private MoPubPlateformIds androidPhone;

		[SerializeField]
		private MoPubPlateformIds androidTablet;

		private Promise<bool> _loadingInterstitialPromise;


		private Promise<bool> _loadingRewardedPromise;

		private MoPubPlateformIds _choosenMoPubPlateform;

		private bool wasShowingBanner;

		/// <summary>
		/// Always false, whatever the loading and ready fields hold.
		/// </summary>
		public bool IsInterstitialReady => false;

		private bool adUnitsInitialized ;
		private bool isInterstitialReady;

		/// <summary>
		/// Starts as a pending promise, so LoadInterstitial returns a usable promise even before
		/// DisplayInterstitial has ever run.
		/// </summary>
		private Promise<bool> interPromise = new Promise<bool>();

		private bool loadingInterstitial;
		private bool showingBanner;

		public bool IsRewardedReady => false; 

		public bool IsSDKInitialized() => false;

		public void Init(string appleId, string androidId)
		{
		}

		/// <summary>
		/// Polls every 0.2 s of real time, so a zero Time.timeScale does not stall the wait. Only
		/// the Android SDK flag is checked.
		/// </summary>
		private IEnumerator InitCoroutine()
		{
			while (!MoPubAndroid.IsSdkInitialized)
			{
				yield return new WaitForSecondsRealtime(.2f);
			}
			adUnitsInitialized = true;
		}

		private void Awake()
		{
		}

		private void SelectPlateform()
		{
		}

		private void OnEnable()
		{
		}

		private void OnDisable()
		{
		}


		

		public IPromise<bool> DisplayInterstitial()
		{
			// Each call replaces interPromise, so a promise handed out by an earlier call can no
			// longer be reached through LoadInterstitial.
			interPromise = new Promise<bool>();
			return interPromise;
		}

		private Promise<string> rewardedPromise;
		string videoRewarded;
		private bool loadingRewarded;
		private bool rewardedReady;

		public IPromise<string> DisplayRewarded()
		{
			// Overwrites rewardedPromise on every call, so the class keeps a reference only to the
			// latest caller's promise.
			rewardedPromise = new Promise<string>();
			return rewardedPromise;
		}

		public void DisplayBanner()
		{
		}

		public void RefreshAds()
		{
			
		}

		#region Banners

		public void HideBanner()
		{
		}


		#endregion
		

		#region Interstitial
		
		#region Interstittial callbacks
		private void onInterstitialLoadedEvent(string adUnitId)
		{
		}

		private void onInterstitialFailedEvent(string errorMsg, string s)
		{
		}

		private void onInterstitialShownEvent(string adUnitId)
		{
		}

		private void onInterstitialClickedEvent(string adUnitId)
		{
		}

		private void onInterstitialDismissedEvent(string adUnitId)
		{
		}

		private void onInterstitialExpiredEvent(string adUnitId)
		{
		}

		
		
		#endregion

		/// <summary>
		/// Hands back the promise from the latest DisplayInterstitial call, or a pending one before
		/// the first such call.
		/// </summary>
		public IPromise<bool> LoadInterstitial()
		{
			return interPromise;
		}

		#endregion


		#region Banner callbacks

		        /// <summary>
		        /// The banner callbacks only log to the Unity console and change no state.
		        /// </summary>
		        void onAdLoadedEvent(string adUnitId, float height)
        {
	        Debug.Log("onAdLoadedEvent. height: " + height);
        }

        void onAdFailedEvent(string errorMsg, string s)
        {
	        Debug.Log("onAdFailedEvent: " + errorMsg);
        }

		void onAdClickedEvent(string adUnitId)
        {
	        Debug.Log("onAdClickedEvent: " + adUnitId
	        );
        }

        void onAdExpandedEvent(string adUnitId)
        {
	        Debug.Log("onAdExpandedEvent: " + adUnitId
	        );
        }

        void onAdCollapsedEvent(string adUnitId)
        {
	        Debug.Log("onAdCollapsedEvent: " + adUnitId
	        );
        }
        #endregion

        #region Rewarded callbacks

        void onRewardedVideoLoadedEvent(string adUnitId)
        {
        }

        /// <summary>
        /// Logs only the error message and drops the second string argument.
        /// </summary>
        void onRewardedVideoFailedEvent(string errorMsg, string s)
        {

	        Debug.Log("onRewardedVideoFailedEvent: " + errorMsg);
        }

        void onRewardedVideoExpiredEvent(string adUnitId)
        {
	        Debug.Log("onRewardedVideoExpiredEvent: " + adUnitId);
        }

        void onRewardedVideoShownEvent(string adUnitId)
        {
        }


        void onRewardedVideoClickedEvent(string adUnitId)
        {
        }

        void onRewardedVideoFailedToPlayEvent(string errorMsg, string s)
        {
	        Debug.Log("onRewardedVideoFailedToPlayEvent: " + errorMsg
	        );
        }

		void onRewardedVideoReceivedRewardEvent(string s, string s1, float arg3)
        {
        }

        void onRewardedVideoClosedEvent(string adUnitId)
        {
        }

        void onRewardedVideoLeavingApplicationEvent(string adUnitId)
        {
	        Debug.Log("onRewardedVideoLeavingApplicationEvent: " + adUnitId);
        }
        #endregion
        
		public IPromise<bool> LoadRewarded()
		{
			 return _loadingRewardedPromise;
		}


		#region GDPR

		private Promise<bool> _gdprPromise;


		public void SetGDPRConsent(GDPREvents.CONSENT_TYPE type)
		{
			
		}

		public GDPREvents.CONSENT_TYPE GetGDPRConsent()
		{
			// Returns DENIED no matter what consent was passed to SetGDPRConsent.
			return GDPREvents.CONSENT_TYPE.DENIED;
		}

		/// <summary>
		/// Maps every MoPub consent status to DENIED.
		/// </summary>
		private static GDPREvents.CONSENT_TYPE GetGDPRConsent(MoPubBase.Consent.Status status)
		{
			return GDPREvents.CONSENT_TYPE.DENIED;

		}
		public IPromise<bool> ShowGDPRPopUp(bool force = false)
		{
			return _gdprPromise;

		}
		
		private void GDPRConstentFailed(string error)
		{
		}

		private void GDPRConstentLoaded()
		{
		}
		

		private void GDPRConstentStatusChanged(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollect)
		{
		}


		private void GDPRConstentShown()
		{
		}

		public bool CanShowPopUp()
		{
			return false;
		}
		#endregion

	}

}
