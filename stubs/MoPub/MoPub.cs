// Stand-in for the MoPub ads SDK (an ad service, not rebuilt): there is no ad network here, so the
// SDK never reports that it is initialised.
public class MoPubBase
{
    public static class Consent
    {
        public enum Status { }
    }
}

public class MoPubAndroid : MoPubBase
{
    public static bool IsSdkInitialized => false;
}
