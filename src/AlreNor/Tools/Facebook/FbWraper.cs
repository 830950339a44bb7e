/*
 * Initialises the Facebook SDK only while it does not already report being initialised.
 */
using Facebook.Unity;

namespace AlreNor.Tools.Facebook
{
    public static class FbWraper
    {
        public static void Init()
        {
            if (!FB.IsInitialized)
            {
                FB.Init();
            }
        }
    }
}
