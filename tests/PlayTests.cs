/*
 * Plays levels with Game helpers: Hit fires the focused rocket, Miss spoils the shot, Until
 * advances the engine until a condition holds, and Ready tells when the next level is playable.
 * The tests check that hits count and wins move on a block, that a split rocket releases its
 * children with mirrored headings, and that a fail hides the level's objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void TapsFireTheFocusedRocketsHitsCountAndWonLevelsMoveOn()
    {
        Scene s = Game.Start();
        GameLogic logic = s.logic;
        Rocket rocket = logic.activeRocket;
        Assert.True(rocket.isFocused);
        Game.Hit(s);
        Assert.True(rocket.isReleased);
        Game.Until(() => logic.rocketHits == 1);
        Assert.NotEmpty(Object.FindObjectsOfType(typeof(ClusterExplosion)));
        Game.Until(() => Game.Ready(s));
        Assert.Equal(1, logic.currentLevel);
        Assert.Same(s.blocks[1], logic.blockActive);

        // The split rocket hands its heading to its first child and the opposite to its second.
        Rocket split = logic.activeRocket;
        Rocket[] children = logic.rocketList.Cast<Rocket>().Where(r => r.isChild).ToArray();
        Game.Hit(s);
        Assert.All(children, c => Assert.True(c.isReleased));
        // The first child keeps the parent's heading, while the second has the x of its right
        // vector mirrored.
        Assert.Equal(-split.transform.right, -children[0].transform.right);
        Assert.Equal(split.transform.right.x, -children[1].transform.right.x, 4);
        // One trail exists per released child.
        Assert.Equal(2, Object.FindObjectsOfType(typeof(RocketTrail)).Length);
        Game.Until(() => logic.currentLevel == 2);
        Assert.Equal(2, logic.rocketHits);
        Game.Until(() => Game.Ready(s));
        Assert.Same(s.blocks[2], logic.blockActive);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AMissByWallOrClockFailsTheLevelAndShowsTheScoreScreen(bool byWall)
    {
        Scene s = Game.Start();
        GameLogic logic = s.logic;
        Cluster cluster = logic.clusterList[0];
        Rocket rocket = logic.activeRocket;
        // Without Game.Miss, the rocket is never fired and the level fails only when the clock
        // runs out.
        if (byWall)
            Game.Miss(s);
        Game.Until(() => logic.failedGame);
        Assert.Equal(byWall, logic.blockActive.currentLeveltimerCountDown > 0);
        Game.Until(() => s.score.IsActive());
        Assert.False(s.blocks[0].gameObject.activeSelf);
        Assert.False(cluster.gameObject.activeSelf);
        Assert.False(rocket.gameObject.activeSelf);
        // After the fail, all three background items are back in the pool.
        Assert.Equal(3, new[] { s.backgrounds.GetBackground(), s.backgrounds.GetBackground(), s.backgrounds.GetBackground() }.Distinct().Count());
        Assert.Equal(0, logic.rocketHits);
    }
}
