// Stand-in for the ad service the game calls: it shows no ad, it prints that one was shown.
using UnityEngine;

public class ShowAd : MonoBehaviour
{
    public void ShowInterstitial() => Engine.Print("ad shown: interstitial");
    public void ShowRewardVideoAd() => Engine.Print("ad shown: reward video");
}
