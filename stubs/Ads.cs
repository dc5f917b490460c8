// A plain stand-in for the ad service: there is no ad network here, so no ad is ever ready, none is
// shown and no reward is ever paid.
using UnityEngine;

public class Ads : MonoBehaviour
{
    public bool adShown;
    ScoreListener scoreListener;

    public void FindScoreListener()
    {
        scoreListener = FindObjectOfType(typeof(ScoreListener)) as ScoreListener;
    }

    public void RequestInterstitial() { }
    public void CacheInterstitial() { }
    public void CacheRewardedVideo() { }
    public void ShowInterstitials() { }
    public void ShowRewardedVideo() { }

    public bool HasRewardedVideo()
    {
        return false;
    }
}
