using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start of the game: it runs the levels, hands taps to the focused rocket, counts hits, and
/// moves between play, the score screen and the ad screen.
/// </summary>
public class GameLogic : MonoBehaviour
{
    public int currentLevel;
    public int rocketHits;
    public int rocketLimit = 100;
    public int numOfReplays;
    public bool failedGame;
    public bool skipNextBackgroundPlate;
    public LevelBlock blockActive;
    public List<Cluster> clusterList = new List<Cluster>();
    public List<IRocket> rocketList = new List<IRocket>();
    public Rocket activeRocket;
    public float rocketMoveSpeedDefault = 0.5f;
    public float rocketDelay = 0.3f;
    public float clusterDelay = 0.1f;
    public float rocketReleaseSpeedRelease = 1f;
    public float rocketReleaseSpeedMultiplier = 1f;
    public int shouldHaveClosedAllAdsCurrentTime;
    public int shouldHaveClosedAllAdsTotal;

    public LevelBlock[] blocks;
    public BlocksCreator blocksCreator;
    public BackgroundManagerScript BGManager;
    public ScreenHUD screenHUD;
    public ScreenAD screenAD;
    public ScreenScore screenScore;
    public ScreenMaster screenMaster;
    public AZAnalytics AZAnalytics;

    private bool isPlaying;
    private IScreens waitingScreen;

    /// <summary>
    /// The chosen rocket skin, kept in the preference Rocket.Boot reads.
    /// </summary>
    public int rocketSprite
    {
        get { return PlayerPrefs.GetInt("rocketSprite"); }
        set { PlayerPrefs.SetInt("rocketSprite", value); }
    }

    /// <summary>
    /// Waits one frame so every other Start has run.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        AdLogic.Instance.Initialize();
        StartRun();
    }

    /// <summary>
    /// Unity sends the pause to scene objects only; the ad library hears it through AdLogic.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        AdLogic.Instance.OnApplicationPause(pauseStatus);
    }

    /// <summary>
    /// A run begins at the saved level, or at 0 in master mode.
    /// </summary>
    void StartRun()
    {
        currentLevel = PlayerPrefs.GetInt("MASTERMODE", 0) == 0 ? PlayerPrefs.GetInt("LEVEL_CURRENT", 0) : 0;
        rocketHits = 0;
        StartLevel();
    }

    void StartLevel()
    {
        Debug.Log("Level " + (currentLevel + 1) + " begins");
        failedGame = false;
        activeRocket = null;
        blockActive = BlockFor(currentLevel + 1);
        blockActive.currentLeveltimerCountDown = blockActive.timeLimit;
        BGManager.setBGColor();
        blockActive.Enable();
        blockActive.UpdateClusters();
        blocksCreator.getTrueClusterPosition(blockActive);
        blocksCreator.Create();

        // Pooled rockets come back with their listeners, so each is added once only, and with the
        // collider that their last hit turned off.
        foreach (Rocket r in rocketList)
        {
            r.SetColliders(true);
            r.OnSuccess -= OnRocketSuccess;
            r.OnSuccess += OnRocketSuccess;
            r.OnFailed -= OnRocketFailed;
            r.OnFailed += OnRocketFailed;
        }
        isPlaying = true;
    }

    LevelBlock BlockFor(int level)
    {
        foreach (LevelBlock block in blocks)
        {
            if (level >= block.levelMin && level <= block.levelMax)
            {
                return block;
            }
        }
        return null;
    }

    void Update()
    {
        if (isPlaying)
        {
            Play();
        }
        else if (waitingScreen != null)
        {
            ReadScreen();
        }
    }

    void Play()
    {
        if (!blockActive.inTransition)
        {
            blockActive.currentLeveltimerCountDown -= Time.deltaTime;
            screenHUD.clock.text = string.Empty + Mathf.CeilToInt(Mathf.Clamp(blockActive.currentLeveltimerCountDown, 0f, blockActive.timeLimit));
            if (blockActive.currentLeveltimerCountDown <= 0f)
            {
                Debug.Log("Time is up");
                EndLevel(false);
                return;
            }
        }

        if (clusterList.TrueForAll(c => c.isFinished))
        {
            EndLevel(true);
            return;
        }

        if (activeRocket == null || activeRocket.isReleased || activeRocket.isFinished)
        {
            activeRocket = null;
            foreach (Rocket r in rocketList)
            {
                if (r.isInitialized && !r.isReleased && !r.isFinished && !r.isChild)
                {
                    activeRocket = r;
                    activeRocket.isFocused = true;
                    break;
                }
            }
        }

        if (activeRocket != null && activeRocket.isInteractionEnabled && Input.GetMouseButtonDown(0))
        {
            activeRocket.Release();
        }
    }

    void OnRocketSuccess(Rocket rocket)
    {
        if (!rocket.isChild)
        {
            rocketHits++;
        }
    }

    void OnRocketFailed(Rocket rocket)
    {
        if (isPlaying)
        {
            Debug.Log("Rocket missed");
            EndLevel(false);
        }
    }

    /// <summary>
    /// A won level moves on once its block has hidden; a failed one, or the last, shows the score
    /// screen.
    /// </summary>
    void EndLevel(bool won)
    {
        isPlaying = false;
        failedGame = !won;
        if (won)
        {
            currentLevel++;
            Debug.Log("Level won, hits: " + rocketHits);
        }
        else
        {
            Debug.Log("Level " + (currentLevel + 1) + " failed, hits: " + rocketHits);
        }
        StartCoroutine(HideLevel(won));
    }

    IEnumerator HideLevel(bool won)
    {
        blockActive.Hide();
        while (blockActive.outTransition)
        {
            yield return null;
        }

        if (won && !CheckGameComplete())
        {
            StartLevel();
        }
        else
        {
            Debug.Log("Score screen");
            screenScore.Show();
            waitingScreen = screenScore;
        }
    }

    /// <summary>
    /// 1 restarts from currentLevel with no hits, 2 plays the same level again keeping the hits,
    /// and 4 goes through the ad screen first.
    /// </summary>
    void ReadScreen()
    {
        int index = waitingScreen.ScreenIndex();
        if (index == 1)
        {
            Debug.Log("Restart");
            waitingScreen = null;
            screenScore.Hide();
            rocketHits = 0;
            StartLevel();
        }
        else if (index == 2)
        {
            Debug.Log("Continue");
            if (waitingScreen == screenAD)
            {
                GameSettings.Instance.GameAdContinue = false;
                HideAD();
            }
            else
            {
                screenScore.Hide();
            }
            waitingScreen = null;
            StartLevel();
        }
        else if (index == 4)
        {
            Debug.Log("Ad before continue");
            GameSettings.Instance.GameAdContinue = true;
            screenScore.Hide();
            screenAD.Show();
            waitingScreen = screenAD;
        }
    }

    public void ShowHUD()
    {
        screenHUD.Show();
    }

    public void PushGameLevelBegin()
    {
        AZAnalytics.SendLevelBeginEvent(currentLevel + 1);
    }

    public void HideAD()
    {
        screenAD.Hide();
    }

    public void ShowMaster()
    {
        screenMaster.Show();
    }

    /// <summary>
    /// Ends the live level at once (inLevel) or the score screen, then starts a new run.
    /// </summary>
    public void ResetGame(bool inLevel)
    {
        if (inLevel)
        {
            isPlaying = false;
            blockActive.InstantDestroy();
            blockActive.Disable();
        }
        else
        {
            screenScore.Hide();
        }
        waitingScreen = null;
        StartRun();
    }

    /// <summary>
    /// True when no block holds the next level.
    /// </summary>
    public bool CheckGameComplete()
    {
        return BlockFor(currentLevel + 1) == null;
    }
}
