/*
 * Bridges to an Android Java class through Unity and forwards one static call to it on request.
 */
using UnityEngine;

namespace DeepLink
{
    public class DeepLinkAndroid : IDeepLink
    {
        private AndroidJavaClass ajcDeepLink;

        public DeepLinkAndroid()
        {
            // The class handle is created once here and reused by each later call.
            ajcDeepLink = new AndroidJavaClass("com.deeplink.DeepLinkActivity");
        }

        public void CheckAndNotifyAdjust()
        {
            if (ajcDeepLink != null)
                ajcDeepLink.CallStatic("CheckAndNotifyAdjustOfDeepLink");
        }
    }
}
