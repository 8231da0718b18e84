// Stand-in for the Tapdaq ad network SDK (not rebuilt): banners and rewarded videos become ready
// when requested, and a shown video "plays" for a few seconds of game time before the viewer
// closes it. No ad is fetched or shown.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq
{
    public enum TDMBannerSize
    {
        Standard
    }

    public enum TDBannerPosition
    {
        Top
    }

    public class TDAdEvent
    {
        public string adType;
        public string tag;

        public TDAdEvent(string adType, string tag)
        {
            this.adType = adType;
            this.tag = tag;
        }
    }

    public class TDVideoReward
    {
    }

    public static class TDCallbacks
    {
        public static event Action TapdaqConfigLoaded;
        public static event Action<TDAdEvent> AdAvailable;
        public static event Action<TDVideoReward> RewardVideoValidated;
        public static event Action<TDAdEvent> AdClosed;
        public static event Action<TDAdEvent> AdDidDisplay;

        internal static void Reset()
        {
            TapdaqConfigLoaded = null;
            AdAvailable = null;
            RewardVideoValidated = null;
            AdClosed = null;
            AdDidDisplay = null;
        }

        internal static void ConfigLoaded() { if (TapdaqConfigLoaded != null) TapdaqConfigLoaded(); }
        internal static void Available(TDAdEvent e) { if (AdAvailable != null) AdAvailable(e); }
        internal static void Validated(TDVideoReward r) { if (RewardVideoValidated != null) RewardVideoValidated(r); }
        internal static void Closed(TDAdEvent e) { if (AdClosed != null) AdClosed(e); }
        internal static void Displayed(TDAdEvent e) { if (AdDidDisplay != null) AdDidDisplay(e); }
    }

    public static class AdManager
    {
        /// <summary>Seconds of game time a shown video runs before the viewer closes it.</summary>
        public const float VideoSeconds = 1f;
        static bool bannerReady;
        static readonly HashSet<string> videosReady = new HashSet<string>();

        /// <summary>True while a banner is on screen.</summary>
        public static bool BannerShown { get; private set; }

        internal static void Reset()
        {
            bannerReady = false;
            BannerShown = false;
            videosReady.Clear();
            TDCallbacks.Reset();
        }

        public static void Init()
        {
            // The config-loaded event is raised at once, inside Init, whereas the real SDK reports
            // it only after loading its configuration.
            TDCallbacks.ConfigLoaded();
        }

        public static void LaunchMediationDebugger()
        {
            Debug.Log("Tapdaq: mediation debugger");
        }

        public static void OnApplicationPause(bool paused)
        {
        }

        public static void RequestBanner(TDMBannerSize size)
        {
            // The banner is marked ready and AdAvailable is raised before the call returns,
            // whereas the real SDK loads the ad and reports it later. LoadRewardedVideo does the
            // same for videos.
            bannerReady = true;
            TDCallbacks.Available(new TDAdEvent("BANNER", null));
        }

        public static bool IsBannerReady()
        {
            return bannerReady;
        }

        public static void ShowBanner(TDBannerPosition position)
        {
            if (bannerReady)
                BannerShown = true;
        }

        public static void HideBanner()
        {
            BannerShown = false;
        }

        public static void LoadRewardedVideo(string tag)
        {
            videosReady.Add(tag);
            TDCallbacks.Available(new TDAdEvent("REWARD_AD", tag));
        }

        public static bool IsRewardedVideoReady(string tag)
        {
            return videosReady.Contains(tag);
        }

        /// <summary>A ready video displays, and is closed by the viewer VideoSeconds later.</summary>
        public static void ShowRewardVideo(string tag)
        {
            if (!videosReady.Remove(tag))
                return;
            GameObject player = new GameObject("Tapdaq video " + tag);
            player.AddComponent<VideoPlayer>().StartCoroutine(Play(player, tag));
        }

        static IEnumerator Play(GameObject player, string tag)
        {
            yield return null;
            TDCallbacks.Displayed(new TDAdEvent("REWARD_AD", tag));
            yield return new WaitForSeconds(VideoSeconds);
            TDCallbacks.Validated(new TDVideoReward());
            TDCallbacks.Closed(new TDAdEvent("REWARD_AD", tag));
            player.SetActive(false);
        }

        class VideoPlayer : MonoBehaviour
        {
        }
    }
}
