// Stand-in for the ad service: it shows no ad, and never calls GamePlay.ContinueAfterAd by itself.
using UnityEngine;

public class AD : MonoBehaviour
{
    public void RequestInterstitial() { Debug.Log("AD: interstitial requested"); }
    public void ShowInterstitial() { Debug.Log("AD: interstitial asked for, none shown"); }
}
