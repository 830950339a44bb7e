/*
 * A serializable class that declares no members.
 */
namespace AlreNor.Services.ExternalServices.Ads
{
    [System.Serializable]
    public class MoPubPlateformIds
    {
    }
}
