// Stand-in for the Chartboost ads SDK (Chartboost, CBLocation): shows no ad; each call writes one Debug.Log line naming it.
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string mName;

        CBLocation(string name) { mName = name; }

        public override string ToString() { return mName; }
    }

    public class Chartboost
    {
        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("ChartboostSDK.Chartboost.showInterstitial(" + location + ")");
        }
    }
}
