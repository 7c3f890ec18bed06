// Stand-in for the Umeng analytics SDK (Analytics, GA): no network; each call writes one Debug.Log line naming it.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng.Analytics.StartWithAppKeyAndChannelId(" + appKey + ", " + channelId + ")");
        }

        public static void SetLogEnabled(bool value)
        {
            Debug.Log("Umeng.Analytics.SetLogEnabled(" + value + ")");
        }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level)
        {
            Debug.Log("Umeng.GA.StartLevel(" + level + ")");
        }
    }
}
