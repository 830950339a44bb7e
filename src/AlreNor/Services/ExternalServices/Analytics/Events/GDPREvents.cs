/*
 * Holds the two consent answers, granted or denied, as a nested enum.
 */
namespace AlreNor.Services.ExternalServices.Analytics.Events
{
    public static class GDPREvents
    {
        public enum CONSENT_TYPE { GRANTED, DENIED }
    }
}
