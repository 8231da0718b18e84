/*
 * Drives AdLogic against AdManager and advances time with EngineLoop. The banner follows ShowAd
 * and HideAd. A video mutes audio until it closes and reports through the static onAdComplete
 * event. Every tenth video is refused, and a refused video leaves the offline ad panel up until it
 * is closed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>The scene with the game started, so AdLogic is initialized.</summary>
    static Scene Started()
    {
        return Game.Start();
    }

    [Fact]
    public void TheBannerShowsOnlyWhileAsked()
    {
        Started();
        AdLogic.Instance.ShowAd();
        Assert.True(Tapdaq.AdManager.BannerShown);
        AdLogic.Instance.HideAd();
        Assert.False(Tapdaq.AdManager.BannerShown);
        Assert.True(Tapdaq.AdManager.IsBannerReady());
    }

    [Fact]
    public void AClosedVideoCompletesAndEveryTenthIsRefused()
    {
        Scene s = Started();
        List<bool> results = new List<bool>();
        AdLogic.onAdComplete += results.Add;
        AdLogic.Instance.ShowVideo();
        // The volume drops to 0 as soon as the video starts, and no result arrives until the
        // video's time has run.
        Assert.Equal(0, AudioListener.volume);
        Assert.Empty(results);
        EngineLoop.Run(Tapdaq.AdManager.VideoSeconds + 0.1f);
        Assert.Equal(new[] { true }, results);
        Assert.Equal(1, AudioListener.volume);
        // One completed video gives 1, and ten give 9, so the refused tenth adds nothing.
        Assert.Equal(1, s.logic.shouldHaveClosedAllAdsCurrentTime);

        for (int i = 2; i <= 10; i++)
        {
            AdLogic.Instance.ShowVideo();
            EngineLoop.Run(Tapdaq.AdManager.VideoSeconds + 0.1f);
        }
        Assert.Equal(10, results.Count);
        // Indexes 8 and 9 are the ninth and tenth videos.
        Assert.Equal(new[] { true, false }, results.GetRange(8, 2));
        Assert.Equal(9, s.logic.shouldHaveClosedAllAdsCurrentTime);
    }

    [Fact]
    public void ARefusedVideoShowsTheOfflineAdUntilItIsClosed()
    {
        Scene s = Started();
        // Nine videos have run, so the next one is the refused tenth.
        for (int i = 1; i < 10; i++)
        {
            AdLogic.Instance.ShowVideo();
            EngineLoop.Run(Tapdaq.AdManager.VideoSeconds + 0.1f);
        }
        s.ad.Show();
        Assert.True(s.ad.offlineAdPanel.activeSelf);
        Assert.Equal(0, s.ad.ScreenIndex());
        s.ad.ClickCloseOfflineAd();
        Assert.False(s.ad.offlineAdPanel.activeSelf);
        Assert.Equal(2, s.ad.ScreenIndex());
    }
}
