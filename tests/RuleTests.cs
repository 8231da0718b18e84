/*
 * Checks single rules: per-channel sound cooldowns, ResourcePool reuse, the start block chosen
 * from the saved level, the score screen after the last level, cluster placement on a tall
 * display, named fade coroutines, master rank indexing and cluster readiness. Most tests begin
 * from Game.Load so the singletons they call exist.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void ASoundChannelPlaysAtMostOncePerCooldown()
    {
        Scene s = Game.Load();
        AudioClip clip = PrefabAudioManager.Instance.click;
        Assert.True(SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, clip, SoundEffectChannels.Game));
        // A second play on the same channel within the 0.03-second cooldown is refused. Another
        // channel keeps its own cooldown and plays.
        Assert.False(SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, clip, SoundEffectChannels.Game));
        Assert.True(SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, clip, SoundEffectChannels.Rocket));
        // Two steps let the cooldown run out, so the Game channel plays again.
        EngineLoop.Step(2);
        Assert.True(SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, clip, SoundEffectChannels.Game));
    }

    [Fact]
    public void ThePoolReusesOnlyReturnedObjects()
    {
        Scene s = Game.Load();
        GameObject a = ResourcePool.Fetch("Cluster 0", Vector3.zero, Quaternion.identity, s.ui);
        // a is still out, so the pool makes a new object for b.
        GameObject b = ResourcePool.Fetch("Cluster 0", Vector3.zero, Quaternion.identity);
        Assert.NotSame(a, b);
        Assert.True(a.activeSelf);
        // Returning a deactivates it and makes it the object that the next fetch of that name
        // reuses, moved to the given position and parented as asked.
        ResourcePool.ReturnManually(a);
        Assert.False(a.activeSelf);
        GameObject again = ResourcePool.Fetch("Cluster 0", new Vector3(0.5f, 0, 0), Quaternion.identity, s.ui);
        Assert.Same(a, again);
        Assert.True(again.activeSelf);
        Assert.Equal(0.5f, again.transform.position.x, 4);
        Assert.Same(s.ui, again.transform.parent);
    }

    [Fact]
    public void TheRunStartsAtTheSavedLevelInTheBlockWhoseRangeHoldsIt()
    {
        Scene s = Game.Start(scene =>
        {
            // Block 1 ends at 5 and block 2 covers 6 to 9, so a saved level of 4 places the run in
            // block 1.
            scene.blocks[1].levelMax = 5;
            scene.blocks[2].levelMin = 6;
            scene.blocks[2].levelMax = 9;
            PlayerPrefs.SetInt("LEVEL_CURRENT", 4);
        });
        Assert.Same(s.blocks[1], s.logic.blockActive);
        Assert.False(s.logic.CheckGameComplete());
        s.logic.currentLevel = 8;
        // The game is complete only at the last block's levelMax of 9.
        Assert.False(s.logic.CheckGameComplete());
        s.logic.currentLevel = 9;
        Assert.True(s.logic.CheckGameComplete());
    }

    [Fact]
    public void WinningTheLastLevelShowsTheScoreScreen()
    {
        // With block 0 as the only block, winning level 1 is winning the last level.
        Scene s = Game.Start(scene => scene.logic.blocks = new[] { scene.blocks[0] });
        Game.Hit(s);
        Game.Until(() => s.score.IsActive() && !s.score.InTransition());
        Assert.False(s.logic.failedGame);
        Assert.Equal(1, s.logic.currentLevel);
        // Only the first three buttons are checked, and of those only the first is shown.
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(s.score.btnList, b => b.gameObject.activeSelf)[..3]);
    }

    [Fact]
    public void OnTheTallNotchedScreenClustersMoveTowardTheOrigin()
    {
        Vector3 spawn = Vector3.zero, side = Vector3.zero;
        Scene s = Game.Start(scene =>
        {
            // The display size is set before the run starts, so placement sees the tall screen.
            Display.displays[0].systemWidth = 1125;
            Display.displays[0].systemHeight = 2436;
            // Level 1 runs in block 1. Its split spawn point and that point's first child are
            // recorded in world space before placement.
            PlayerPrefs.SetInt("LEVEL_CURRENT", 1);
            ClusterSpawnPoint split = scene.blocks[1].GetComponentInChildren<ClusterSpawnPoint>();
            spawn = split.transform.position;
            side = split.transform.GetChild(0).position;
        });
        // The split cluster and its side cluster move alike.
        Vector3 placed = s.logic.clusterList[0].transform.position;
        // y and x shrink by different divisors, and the placement method on s.creator applies the
        // same x divisor to any point.
        Assert.Equal(spawn.y / 1.2728443f, placed.y, 3);
        Assert.Equal(side.x / 1.19863f, s.logic.clusterList[1].transform.position.x, 3);
        Assert.Equal(new Vector3(10, 10, 0).x / 1.19863f, s.creator.iPhoneXPlacementFix(new Vector3(10, 10, 0)).x, 4);
    }

    [Fact]
    public void FadesStopByNameAndInactiveWidgetsChangeAtOnce()
    {
        Scene s = Game.Load();
        UIWidget clock = s.hud.clock;
        clock.alpha = 0;
        // The fade-in lasts 0.4 seconds with no delay, so half way the alpha lies between 0.3 and
        // 0.7.
        NGUIExtension.FadeIn(clock, 0.4f, 0);
        EngineLoop.Run(0.2f);
        Assert.InRange(clock.alpha, 0.3f, 0.7f);
        // Stopping the coroutine by its name "DoFade" freezes alpha where it is.
        clock.StopCoroutine("DoFade");
        float stopped = clock.alpha;
        EngineLoop.Run(0.4f);
        Assert.Equal(stopped, clock.alpha);

        s.hud.gameObject.SetActive(false);
        // On an inactive widget the fade sets the end alpha at once, ignoring the 0.4-second
        // duration and the 0.1 delay.
        NGUIExtension.FadeOut(clock, 0.4f, 0.1f);
        Assert.Equal(0, clock.alpha);
    }

    [Fact]
    public void MasterRanksComeOnePerTenPointsUpToFive()
    {
        // One rank per ten points: 9 gives 0 and 10 gives 1, while 99, which would be 9, is capped
        // at 5.
        Assert.Equal(0, MasterIndexUtil.GetIndex(9));
        Assert.Equal(1, MasterIndexUtil.GetIndex(10));
        Assert.Equal(5, MasterIndexUtil.GetIndex(99));
    }

    [Fact]
    public void OnlyInitializedClustersShowAndAHitFinishesThem()
    {
        Scene s = Game.Load();
        Cluster c = ResourcePool.Fetch("Cluster 0", Vector3.zero, Quaternion.identity).GetComponent<Cluster>();
        // Boot's last arguments come back later: 2 is what Hit returns and 7 is the sprite depth.
        c.Boot(0.1f, ClusterSpawnPoint.ClusterType.Normal, 2, 7);
        EngineLoop.Run(0.5f);
        // Until isInitialized is set, the collider stays off however long ago the boot delay
        // passed.
        Assert.False(c.GetComponent<Collider2D>().enabled);
        c.isInitialized = true;
        EngineLoop.Run(0.06f);
        // The 0.1 delay counts from initialization: 0.06 s later the collider is still off, and
        // 0.12 s later it is on.
        Assert.False(c.GetComponent<Collider2D>().enabled);
        EngineLoop.Run(0.06f);
        Assert.True(c.GetComponent<Collider2D>().enabled);
        Assert.Equal(2, c.Hit());
        Assert.True(c.isFinished);
        // A hit finishes the cluster and turns its collider off.
        Assert.False(c.GetComponent<Collider2D>().enabled);
        Assert.Equal(7, c.GetComponentInChildren<UISprite>().depth);
    }
}
