/*
 * Ads and analytics front. Every call is handed to the ad network / analytics service
 * (Services.AdNetwork). A rewarded ad reports back on a later frame: watched runs onSuccess, closed
 * early runs onFail, no ad loaded runs onError (onFail when no onError is given). The caller
 * grants the reward in onSuccess; nothing here grants anything.
 */
using Services;

public class AdControl : Util.Singleton<AdControl>
{
    /// <summary>
    /// 激励视频
    /// </summary>
    public void ShowRwAd(string adId, AndroidControl.Callback onSuccess = null, AndroidControl.Callback onFail = null, AndroidControl.Callback onError = null)
    {
        AdNetwork.ShowRewarded(adId, result =>
        {
            switch (result)
            {
                case AdNetwork.RewardResult.Watched:
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                    break;
                case AdNetwork.RewardResult.NotLoaded:
                    if (onError != null)
                    {
                        onError();
                    }
                    else if (onFail != null)
                    {
                        onFail();
                    }
                    break;
                default:
                    if (onFail != null)
                    {
                        onFail();
                    }
                    break;
            }
        });
    }

    /// <summary>
    /// 插屏广告
    /// </summary>
    public void ShowIntAd(string adId)
    {
        AdNetwork.ShowInterstitial(adId);
    }

    /// <summary>
    /// 开屏广告
    /// </summary>
    public void ShowSplash()
    {
        AdNetwork.ShowSplash();
    }

    /// <summary>
    /// 信息流广告, width -1 = full screen width
    /// </summary>
    public void ShowMessageAd(string adId, int width, int height)
    {
        AdNetwork.ShowFeed(adId, width, height);
    }

    public void HideMessageAd()
    {
        AdNetwork.HideFeed();
    }

    /// <summary>
    /// 友盟统计
    /// </summary>
    public void UMStatistics(string eventId, object data)
    {
        AdNetwork.TrackEvent(eventId, data);
    }
}
