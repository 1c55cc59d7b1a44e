// Stand-in for the ad service: it logs each request and shows no ad.
using UnityEngine;

public class AdService
{
    public static readonly AdService gg = new AdService();

    public void RequestBanner() => Debug.Log("AdService: banner requested (stand-in, nothing shown)");
    public void UserOptToWatchAd() => Debug.Log("AdService: rewarded ad offered (stand-in, nothing shown)");
}
