/*
 * AdsCenter asks only this of the provider on its object: whether a rewarded ad is ready.
 */
namespace AlreNor.Services.ExternalServices.Ads
{
    public interface IAdsProvider
    {
        bool IsRewardedReady { get; }
    }
}
