using UnityEngine;

namespace Bazaar
{
    /// <summary>
    /// This class is the base bridge for poolakey and inAppReview.
    /// </summary>
    public class Bridge
    {
        protected AndroidJavaObject bridge;
        protected bool isAndroid;

        /// <summary>
        /// Constructor of this class is initializing the class bridge for calling it`s methods later.
        /// </summary>
        /// <param name="className">Package address of the java class.</param>
        public Bridge(string className)
        {
            // Off Android, bridge stays null, so every member must check isAndroid first. version
            // returns an empty string there.
            isAndroid = Application.platform == RuntimePlatform.Android;
            if (!isAndroid) return;
            // Only the class handle is disposed. The instance returned by getInstance is kept in
            // bridge.
            using (var pluginClass = new AndroidJavaClass(className))
            {
                if (pluginClass != null) bridge = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
            }
        }

        /// <summary>
        /// Gets the version of the native java library. You can join this with the unity version to get the overall version of this plugin.
        /// </summary>
        public string version
        {
            get
            {
                if (!isAndroid) return "";
                return bridge.Call<string>("getVersion");
            }
        }
    }
}
