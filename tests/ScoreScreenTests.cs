/*
 * Exercises the score screen after a run ends. FailLevel3 wins levels 1 and 2 with Game.PlayTo and
 * fails level 3 through Game.FailToScore. Each test then drives one path: continue through an ad
 * or the offline premium panel, restart, a Store-answered unlock, a rocket skin, the leaderboard,
 * rating and other-games links, the side menu, the back key and master mode. Progress is read back
 * from PlayerPrefs keys.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoreScreenTests
{
    /// <summary>Levels 1 and 2 won, level 3 missed: the score screen is up with continue allowed.</summary>
    static Scene FailLevel3()
    {
        Scene s = Game.Start();
        Game.PlayTo(s, 2);
        Game.FailToScore(s);
        return s;
    }

    static bool Shown(UIWidget w)
    {
        return w.gameObject.activeSelf;
    }

    [Fact]
    public void TheScoreScreenStoresTheBestLevelAndOffersButtonsBySaveStateAndMode()
    {
        Scene s = FailLevel3();
        ScreenScore score = s.score;
        // The stored best is 2, the levels won, and the label shows one more, "Level 3".
        Assert.Equal(2, PlayerPrefs.GetInt("SCORE_TOP"));
        Assert.Equal("Level 3", score.txtScore[0].text);
        string[] terms = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "I2Languages.csv"));
        // The info text must be a translated value: some line of I2Languages.csv ends with a comma
        // followed by that text.
        Assert.Contains(terms, line => line.EndsWith("," + score.txtInfo[0].text));
        // With continue allowed, the first button is hidden and the second is shown.
        Assert.Equal(new[] { false, true, true, false, true, true }, score.btnList.Select(Shown));
        Assert.True(Tapdaq.AdManager.BannerShown);

        // With level 3 saved there is nothing to continue: only play. The stored best stays and shows.
        s = Game.Start(scene => { PlayerPrefs.SetInt("LEVEL_CURRENT", 2); PlayerPrefs.SetInt("SCORE_TOP", 5); });
        Game.FailToScore(s);
        Assert.Equal(new[] { true, false, false, false, true, true }, s.score.btnList.Select(Shown));
        // The label again shows the stored best plus one, so 5 gives "Level 6". The lower result
        // does not replace 5.
        Assert.Equal("Level 6", s.score.txtScore[0].text);
        Assert.Equal(5, PlayerPrefs.GetInt("SCORE_TOP"));
    }

    [Fact]
    public void ContinueOnlineGoesThroughTheAdScreenBackIntoTheSameLevel()
    {
        Scene s = FailLevel3();
        s.score.PlayContinue();
        Game.Until(() => s.ad.IsActive());
        // GameAdContinue stays true while the ad screen is up and is cleared when play resumes.
        Assert.True(GameSettings.Instance.GameAdContinue);
        Game.Until(() => Game.Ready(s));
        Assert.False(s.ad.IsActive());
        Assert.False(s.score.IsActive());
        Assert.False(GameSettings.Instance.GameAdContinue);
        // Continue keeps block 2 and the two hits already earned.
        Assert.Same(s.blocks[2], s.logic.blockActive);
        Assert.Equal(2, s.logic.rocketHits);
    }

    [Fact]
    public void ContinueOfflineOpensThePremiumPanel()
    {
        Scene s = FailLevel3();
        // With no network, continue skips the ad and shows the premium panel with its no-internet
        // note.
        Application.internetReachability = NetworkReachability.NotReachable;
        s.score.PlayContinue();
        EngineLoop.Run(1);
        Assert.True(s.score.PremiumRecomendation.activeSelf);
        Assert.True(s.score.noInternetInfo.activeSelf);
        Assert.False(s.ad.IsActive());
    }

    [Fact]
    public void RestartGoesBackToTheSavedLevelWithNoHits()
    {
        Scene s = FailLevel3();
        s.score.PlayRestart();
        Game.Until(() => Game.Ready(s));
        Assert.Same(s.blocks[0], s.logic.blockActive);
        Assert.Equal(0, s.logic.rocketHits);
        Assert.Equal(1, s.logic.numOfReplays);
    }

    [Fact]
    public void UnlockAnsweredUnpaidUnlocksNothing()
    {
        Scene s = FailLevel3();
        // Store has not been set to answer paid, so the unlock fails and its button stays.
        s.score.ClickUnlock();
        Assert.False(PurchaseLogicNew.Instance.HasUnlocked);
        Assert.True(Shown(s.score.btnUnlock));
        // Without the unlock, the premium recommendation replaces the rocket menu.
        s.score.ShowRocketMenu();
        Assert.True(s.score.PremiumRecomendation.activeSelf);
        Assert.False(s.score.RocketMenu.activeSelf);
    }

    [Fact]
    public void ARocketSkinChosenAfterAPaidUnlockReachesTheNextRockets()
    {
        Scene s = FailLevel3();
        // Store answers paid before the click, so the purchase succeeds and the banner hides.
        Store.AnswerPaid(true);
        s.score.ClickUnlock();
        Assert.True(PurchaseLogicNew.Instance.HasUnlocked);
        Assert.False(Tapdaq.AdManager.BannerShown);
        s.score.ShowRocketMenu();
        Assert.True(s.score.RocketMenu.activeSelf);
        s.score.ChangeRocketSprite3();
        Assert.False(s.score.RocketMenu.activeSelf);
        s.score.PlayRestart();
        Game.Until(() => Game.Ready(s));
        Assert.Equal("g_game-rocket-3-enabled", s.logic.activeRocket.shipActiveSprite.spriteName);
    }

    [Fact]
    public void TheLeaderboardTakesThePostedScoreThenLoadsTheFriends()
    {
        Scene s = FailLevel3();
        Leaderboard.AddFriend("Ann", 2);
        s.score.ConnectFacebook();
        s.score.ConnectFacebook();
        List<KeyValuePair<string, int>> scores = null;
        Leaderboard.Load(list => scores = list);
        // The local player's score of 2 appears exactly once among the loaded scores.
        Assert.Single(scores, e => e.Key == Leaderboard.LocalPlayer && e.Value == 2);
        Assert.Equal("Ann", LeadboardList.Instance.GetFriend(1, 3).name);
        Assert.Null(LeadboardList.Instance.GetFriend(3, 5));
    }

    [Fact]
    public void ReviewAndOtherGamesOpenWhatTheyName()
    {
        Scene s = FailLevel3();
        s.score.ClickReview();
        Assert.Equal(1, NPBinding.Utility.RateMyApp.requests);
        s.score.ShowOtherGamesMenu();
        Assert.True(s.score.OtherGamesMenu.activeSelf);
        s.score.GoToOtherGamesStorePage();
        // Exactly one URL is opened.
        Assert.StartsWith("https://play.google.com/store/apps/developer", Application.OpenedURLs.Single());
        s.score.HideOtherGamesMenu();
        Assert.False(s.score.OtherGamesMenu.activeSelf);
    }

    [Fact]
    public void TheSideMenuSlidesOpenAndItsCloseButtonSlidesItBack()
    {
        Scene s = FailLevel3();
        // Opening the menu hides the banner. After 0.6 s the score screen has slid left by 900,
        // the menu background's width.
        s.score.ClickMenu();
        Assert.True(s.sideMenu.gameObject.activeSelf);
        Assert.False(Tapdaq.AdManager.BannerShown);
        EngineLoop.Run(0.6f);
        Assert.Equal(-900, s.score.transform.localPosition.x, 2);
        Assert.Equal(900, s.sideMenu.background.width);
        s.sideMenu.ClickClose();
        // Closing slides it back to 0, hides the menu and its overlay button, and brings the
        // banner back.
        EngineLoop.Run(0.6f);
        Assert.Equal(0, s.score.transform.localPosition.x, 2);
        Assert.False(s.sideMenu.gameObject.activeSelf);
        Assert.False(s.score.btnMenuOverlay.gameObject.activeSelf);
        Assert.True(Tapdaq.AdManager.BannerShown);
    }

    [Fact]
    public void TheBackKeyLeavesTheScoreScreenForANewRun()
    {
        Scene s = FailLevel3();
        // Escape on the score screen starts a new run from block 0.
        EngineLoop.Press(KeyCode.Escape);
        Game.Until(() => Game.Ready(s));
        Assert.False(s.score.IsActive());
        Assert.Same(s.blocks[0], s.logic.blockActive);
    }

    [Fact]
    public void MasterModeStartsFromLevel1AndTheScoreScreenShowsTheMasterRockets()
    {
        Scene s = Game.Start();
        Game.FailToScore(s);
        PlayerPrefs.SetInt("SCORE_TOP_MASTER", 25);
        s.score.ClickShowMastermode();
        Assert.True(s.master.IsActive());
        s.master.ClickPlayMaster();
        // ClickPlayMaster saves MASTERMODE as 1, and the run starts at block 0 with the second
        // rocket skin.
        Assert.Equal(1, PlayerPrefs.GetInt("MASTERMODE"));
        Game.Until(() => Game.Ready(s));
        Assert.False(s.master.IsActive());
        Assert.Same(s.blocks[0], s.logic.blockActive);
        Assert.Equal("g_game-rocket-2-enabled", s.logic.activeRocket.shipActiveSprite.spriteName);

        Game.FailToScore(s);
        EngineLoop.Run(1);
        // In master mode, only the first and fourth of the first four buttons show.
        Assert.Equal(new[] { true, false, false, true }, s.score.btnList.Take(4).Select(Shown));
        // With SCORE_TOP_MASTER at 25, three master rockets are at full alpha and three at 0.25.
        Assert.Equal(new[] { 1f, 1f, 1f, 0.25f, 0.25f, 0.25f }, s.score.masterRocketsDefault.Select(w => w.alpha));
    }
}
