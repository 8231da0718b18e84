/*
 * Wraps the Tapdaq ad SDK behind one lazily created AdLogic: Initialize subscribes the SDK
 * callbacks once and starts the SDK, and the config-loaded callback requests a standard banner and
 * preloads the rewarded video tagged "az_game_over". Banners follow the _showAdBanner flag, so a
 * banner that loads after ShowAd is shown as soon as it is available. ShowVideo plays the rewarded
 * video when it is ready, muting sound and counting the attempt on GameLogic. Closing the video
 * restores sound and portrait orientation, reloads the video and raises onAdComplete.
 */
using UnityEngine;
using System;

public class AdLogic : ScriptableObject
{
    /// <summary>
    /// Counts every ShowVideo call, including calls where no video plays; this count decides which
    /// calls are answered without an ad.
    /// </summary>
    private int numOfOnlineAdsShown;
    public GameLogic gl;
    private static AdLogic _instance = null;

    public static AdLogic Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(typeof(AdLogic)) as AdLogic;
            }

            return _instance;
        }
    }

    private bool _isInitialized;
    private bool _showAdBanner;
    
    public static event Action<bool> onAdComplete;               // bool param is true of the ad completed and false if it could not be shown
    public static event Action onComplete;

    public void Initialize()
    {
        // Stops a repeat call from subscribing the callbacks again, which would run every handler
        // twice per event.
        if (_isInitialized)
            return;


        _isInitialized = true;

        Tapdaq.TDCallbacks.TapdaqConfigLoaded += OnTapdaqConfigLoaded;
        Tapdaq.TDCallbacks.AdAvailable += OnAdAvailable;
        Tapdaq.TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
        Tapdaq.TDCallbacks.AdClosed += OnAdUserClosed;
        Tapdaq.TDCallbacks.AdDidDisplay += OnAdDisplayed;
        Tapdaq.AdManager.Init();
    }

    void OnTapdaqConfigLoaded()
    {
        Debug.Log("Banner is configured NOOOW");
        Tapdaq.AdManager.RequestBanner(Tapdaq.TDMBannerSize.Standard);
        Tapdaq.AdManager.LoadRewardedVideo("az_game_over");
    }

    public void DebugMe()
    {
        Debug.Log("LETS LAUNCH LaunchMediationDebugger");
        Tapdaq.AdManager.LaunchMediationDebugger();
    }

    /// <summary>
    /// This type is a ScriptableObject, so Unity does not send it this message on its own;
    /// GameLogic hands it on.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        Tapdaq.AdManager.OnApplicationPause(pauseStatus);
    }

    void OnAdAvailable(Tapdaq.TDAdEvent e)
    {
        Debug.Log("on ad available " + e.adType);
        // Loading a banner does not show it: it appears only if ShowAd has asked for one and
        // HideAd hasn't cleared that request since.
        if (e.adType == "BANNER")
        {
            Debug.Log("Banner is ready TOO SHOW");
            if (_showAdBanner)
            {
                ShowAd();
            }
        }
        else if(e.adType == "REWARD_AD" && e.tag == "az_game_over")
        {
        }
    }

    public void ShowAd()
    {
        // The flag is set before the readiness check so that, if no banner is loaded yet,
        // OnAdAvailable shows it once it arrives.
        _showAdBanner = true;

        Debug.Log("show ad banner " + Tapdaq.AdManager.IsBannerReady());
        
        if(Tapdaq.AdManager.IsBannerReady())
        {
            Debug.Log("Show here");
            Tapdaq.AdManager.ShowBanner(Tapdaq.TDBannerPosition.Top);
        }
    }

    public void HideAd()
    {
        _showAdBanner = false;

        Tapdaq.AdManager.HideBanner();

        Tapdaq.AdManager.RequestBanner(Tapdaq.TDMBannerSize.Standard);
    }

    public void ShowVideo()
    {      
        numOfOnlineAdsShown++;

        // The count rises before this test, so calls 10, 20, 30 and so on raise
        // onAdComplete(false) without trying to show a video; calls 1 to 9 try normally.
        if(numOfOnlineAdsShown % 10 == 0)
        {
            if (onAdComplete != null)
                onAdComplete(false);

        } else if(Tapdaq.AdManager.IsRewardedVideoReady("az_game_over"))
        {
            // Sound stays muted until OnAdComplete sets the volume back to 1 after the user closes
            // the video.
            AudioListener.volume = 0;

            Tapdaq.AdManager.ShowRewardVideo("az_game_over");

            if (gl != null)
            {
                gl.shouldHaveClosedAllAdsCurrentTime = gl.shouldHaveClosedAllAdsCurrentTime + 1;
            } else if (gl == null)
            {
                // If no GameLogic is found, the video still plays but the attempt isn't counted.
                gl = FindObjectOfType(typeof(GameLogic)) as GameLogic;

                if (gl != null)
                {
                    gl.shouldHaveClosedAllAdsCurrentTime = gl.shouldHaveClosedAllAdsCurrentTime + 1;
                }
            }
        }
        else
        {
            if (onAdComplete != null)
                onAdComplete(false);

            Tapdaq.AdManager.LoadRewardedVideo("az_game_over");
        }
        
    }

    void OnRewardVideoValidated(Tapdaq.TDVideoReward videoReward)
    {
        Tapdaq.AdManager.LoadRewardedVideo("az_game_over");
    }

    void OnAdUserClosed(Tapdaq.TDAdEvent e)
    {
        if (e.adType == "REWARD_AD")
        {
            Debug.Log("user closed the ad");
            Tapdaq.AdManager.LoadRewardedVideo("az_game_over");
            OnAdComplete(true);
        }
    }

    private void OnAdComplete(bool adShown)
    {
        Debug.Log("ad is shown: " + adShown);
        AudioListener.volume = 1;

        Screen.orientation = ScreenOrientation.Portrait;
        if (onAdComplete != null)
            onAdComplete(true);
        
    }

    public void showOfflineAd()
    {
        if (gl == null)
        {
            gl = FindObjectOfType(typeof(GameLogic)) as GameLogic;
        }

        if (GameSettings.adShowOffline)
        {
            gl.screenAD.startAdd();
        }
        else
        {
            gl.screenAD.startAdd ();
        }
    }

    public void finishAd()
    {
        if (gl == null)
        {
            gl = FindObjectOfType(typeof(GameLogic)) as GameLogic;
        }

        AudioListener.volume = 1;
        gl.screenAD.finishAdd();
        gl.screenAD.finishAdd();
    }

    public void OnAdDisplayed(Tapdaq.TDAdEvent e)
    {
        if (gl == null)
        {
            gl = FindObjectOfType(typeof(GameLogic)) as GameLogic;
        }

        // Brings the total up to the per-show count whenever any ad displays, so after a display
        // the two fields are equal.
        if (gl.shouldHaveClosedAllAdsTotal != gl.shouldHaveClosedAllAdsCurrentTime)
        {
            gl.shouldHaveClosedAllAdsTotal = gl.shouldHaveClosedAllAdsCurrentTime;
        }
    }
}
