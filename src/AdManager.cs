/*
 * Wraps Unity Ads so callers can show an ad by AdType and get back a single yes or no result.
 * InitManager sets the static instance and initializes the ads service. ShowAds passes the type to
 * AdsHandler, which picks the placement name, and then turns Unity's ShowResult into a bool.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    private const string androidGameID = "YOUR_ANDROID_GAME_ID";
    private const string iosGameID = "YOUR_IOS_GAME_ID";

    private const string rewardedAds = "rewardedVideo";
    private const string reviveAds = "reviveads";

    public void InitManager()
    {
        instance = this;
        Advertisement.Initialize(androidGameID);
    }

    public void ShowAds(AdType adType, Action<bool> callback)
    {
        // Only ShowResult.Finished counts as success, so a skipped or failed ad reports false.
        AdsHandler(adType, (result =>
        {
            if (result == ShowResult.Finished)
            {
                callback.Invoke(true);
            }
            else
            {
                callback.Invoke(false);
            }
        })); 
    }

    private void AdsHandler(AdType adType, Action<ShowResult> callback)
    {
        var unityAdType = String.Empty;

        switch (adType)
        {
            case AdType.ReviveAds:
                unityAdType = reviveAds;
                break;

            case AdType.RewardAds:
                unityAdType = rewardedAds;
                break;
        }
        
        // When the placement is not ready, or the type matched no case, the callback fires at once
        // with Failed rather than waiting for an ad.
        if (Advertisement.IsReady(unityAdType) && !string.IsNullOrEmpty(unityAdType))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = callback;
            Advertisement.Show(unityAdType, options);
        }
        else
        {
            callback.Invoke(ShowResult.Failed);
        }
    }
}
