// Stand-in for the ad service: showAd() counts and logs the ad it would show; it shows nothing.
using UnityEngine;

public static class AdManager
{
    public static int AdsShown { get; internal set; }

    public static void showAd()
    {
        AdsShown++;
        Debug.Log("Ad " + AdsShown);
    }
}
