/*
 * Builds scenes with Game.Load or Game.Start and checks level content. Each Background becomes a
 * hidden BackgroundItem line that the backgrounds pool lends and takes back. The level number
 * picks a colour band, and the physics steps fade every background target toward it. A LevelBlock
 * samples its spline into a path and reports its words. Spawn points added in the Game.Start
 * callback produce clusters and rockets. Private state with no accessor is read by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Vectrosity;
using Xunit;

public class LevelTests
{
    [Fact]
    public void EachBackgroundBecomesOneHiddenLineThatBackgroundsLendsAndTakesBack()
    {
        Scene s = Game.Load();
        // GameLogic is disabled, so the step below advances the scene without it running.
        s.logic.enabled = false;
        EngineLoop.Step();

        Background bg = s.ui.Find("Backgrounds").Find("Background 1").GetComponent<Background>();
        Assert.False(bg.gameObject.activeSelf);
        // One BackgroundItem exists per background, and three are expected here.
        BackgroundItem[] items = Object.FindObjectsOfType(typeof(BackgroundItem)) as BackgroundItem[];
        Assert.Equal(3, items.Length);
        BackgroundItem item = System.Array.Find(items, i => i.name == "Background 1-vector");
        // The line is held in a private field, so it is read by reflection.
        VectorLine line = (VectorLine)typeof(BackgroundItem).GetField("line", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item);
        // The first placeholder is of type Item2, so the two Item2 points lead the line.
        Vector3[] local = System.Array.ConvertAll(bg.nodes, n => n.transform.localPosition);
        // The local positions narrow to Vector2, dropping z. After nodes 0 and 3, the rest keep
        // their node order.
        Assert.Equal(new Vector2[] { local[0], local[3], local[1], local[2], local[4], local[5] }, line.points2);
        Assert.Equal(0.089f, line.GetColor(0).a);
        // The item starts with its renderer off until it is lent and enabled.
        Assert.False(item.GetComponent<Renderer>().enabled);

        BackgroundItem a = s.backgrounds.GetBackground();
        BackgroundItem b = s.backgrounds.GetBackground();
        BackgroundItem c = s.backgrounds.GetBackground();
        // Three requests lend three different items, which empties the pool.
        Assert.Equal(3, new[] { a, b, c }.Distinct().Count());
        // With every line lent there is none to give, and the call comes back.
        BackgroundItem none = a;
        // The request runs on a background thread with a two-second Join, so a blocking call fails
        // the test instead of hanging it. Because none starts as a, a null afterwards proves the
        // call returned.
        System.Threading.Thread ask = new System.Threading.Thread(() => none = s.backgrounds.GetBackground()) { IsBackground = true };
        ask.Start();
        Assert.True(ask.Join(2000));
        Assert.Null(none);
        b.Enable();
        Assert.True(b.GetComponent<Renderer>().enabled);
        // Disable hides b and hands it back, so the next request gets that same item.
        b.Disable();
        Assert.False(b.GetComponent<Renderer>().enabled);
        Assert.Same(b, s.backgrounds.GetBackground());
    }

    [Fact]
    public void TheLevelPicksItsColourBandAndThePhysicsStepsFadeTowardIt()
    {
        Scene s = Game.Load();
        s.logic.enabled = false;
        s.logic.currentLevel = 1;
        // From the white start no channel is a whole number of steps from this band colour.
        s.bgManager.color2 = new Color32(200, 10, 90, 255);
        // Level 1 falls in the band of color2, so setBGColor starts a fade whose end colour is
        // that band colour.
        s.bgManager.setBGColor();
        Assert.True(s.bgManager.fadeColor);
        Assert.Equal(s.bgManager.color2.r, s.bgManager.fadeEndColor.r);

        EngineLoop.Step(5);
        Color fading = s.bgManager.backgroundTextures[0].color;
        // Five steps, each lowering red by 0.02 to 0.025 from the white start of 1, leave red
        // between 0.875 and 0.9.
        Assert.InRange(fading.r, 1 - 5 * 0.025f, 1 - 5 * 0.02f);
        // Both textures, azHider, the camera and bgplate get the same colour each step, while the
        // camera's alpha stays 0.
        Assert.Equal(fading.r, s.bgManager.backgroundTextures[1].color.r);
        Assert.Equal(fading.g, s.bgManager.azHider.color.g);
        Assert.Equal(fading.b, s.bgManager.mainCam.backgroundColor.b);
        Assert.Equal(0, s.bgManager.mainCam.backgroundColor.a);
        Assert.Equal(fading.r, s.bgManager.bgplate.color.r);

        // The fade lands on the band colour, stops, and stays there.
        EngineLoop.Run(1.5f);
        Assert.False(s.bgManager.fadeColor);
        // The first pass checks the colours where the fade stopped. The step at its end shows that
        // a further physics step changes nothing.
        for (int i = 0; i < 2; i++)
        {
            Color[] targets = { s.bgManager.backgroundTextures[0].color, s.bgManager.backgroundTextures[1].color,
                s.bgManager.azHider.color, s.bgManager.mainCam.backgroundColor, s.bgManager.bgplate.color };
            // Comparing as Color32 bytes avoids float rounding in the faded channels.
            foreach (Color c in targets)
                Assert.Equal((200, 10, 90), (((Color32)c).r, ((Color32)c).g, ((Color32)c).b));
            Assert.Equal(0, s.bgManager.mainCam.backgroundColor.a);
            EngineLoop.Step();
        }

        // Bands are ascending: level 5 is past color3Start (2) and before color4Start.
        s.logic.currentLevel = 5;
        s.bgManager.setBGColor();
        Assert.Equal(s.bgManager.color3.g, s.bgManager.fadeEndColor.g);
    }

    [Fact]
    public void TheBlockSamplesItsSplineIntoAPathAndSpellsItsWord()
    {
        Scene s = Game.Load();
        LevelBlock block = s.blocks[2];
        block.Enable();
        block.UpdateClusters();

        // Pixels become world units at 2/1920 each, so 300 px gives 0.3125 and -350 px about
        // -0.3646. The 0.9 arc of radius 300 px is then 0.9 × 2π × 0.3125, about 1.767.
        float scale = 2f / 1920f;
        Assert.Equal(300 * scale, block.path[0].x, 4);
        Assert.Equal(-350 * scale, block.path[0].y, 4);
        // Every sample lies over 0.015 from the one before, so the path holds no repeated or
        // crowded points.
        for (int i = 1; i < block.path.Length; i++)
            Assert.True(Vector3.Distance(block.path[i], block.path[i - 1]) > 0.015f);
        // lineEnd 0.9 of the circle of radius 300 pixels.
        Assert.Equal(0.9f * 2 * 3.14159f * 300 * scale, block.Distance, 1);

        Assert.Equal(3, block.nameNumber());
        Assert.Equal("GO", block.getLevelWord());
        Assert.Equal("O", block.getClusterLetter(1, 0));
        Assert.Equal("HUH?", block.getClusterText(7));
        Assert.Equal("NO WORD", s.blocks[0].getLevelWord());
    }

    /// <summary>Level 1 gets every kind of spawn point before the game starts it.</summary>
    [Fact]
    public void CreateSpawnsEveryKindOfClusterAndRocketAndShowsTheBlock()
    {
        Vector3 side1 = Vector3.zero, side2 = Vector3.zero, textSide = Vector3.zero;
        // The callback edits block 0 of the loaded scene before Game.Start begins level 1 with it.
        Scene s = Game.Start(scene =>
        {
            LevelBlock block = scene.blocks[0];
            block.cluster1Text = "AB";
            block.cluster3Text = "XY";
            AddSpawn(block, ClusterSpawnPoint.ClusterType.TextCluster2Letters, -300, 300);
            ClusterSpawnPoint tripple = AddSpawn(block, ClusterSpawnPoint.ClusterType.TrippleNormal, 300, 300);
            side1 = AddChild(tripple, 0, 200);
            side2 = AddChild(tripple, 100, 200);
            textSide = AddChild(AddSpawn(block, ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal, 0, 600), -200, 0);
        });
        GameLogic logic = s.logic;

        // In spawn order, as the assertions read it: 1 is the two-letter cluster, 3 and 4 are the
        // triple's side clusters, and 5 and 6 are the two text clusters.
        Assert.Equal(7, logic.clusterList.Count);
        UILabel[] multi = logic.clusterList[1].GetComponentsInChildren<UILabel>();
        // "AB" fills the first two labels one letter each and leaves the third empty.
        Assert.Equal(new[] { "A", "B", "" }, System.Array.ConvertAll(multi, l => l.text));
        Assert.Equal(side1, logic.clusterList[3].transform.position);
        Assert.Equal(side2, logic.clusterList[4].transform.position);
        Assert.Equal("X", logic.clusterList[5].GetComponentInChildren<UILabel>().text);
        Assert.Equal("Y", logic.clusterList[6].GetComponentInChildren<UILabel>().text);
        // The text side cluster stands where its spawn point's child is (truePosition1).
        Assert.Equal(textSide, logic.clusterList[6].transform.position);

        Assert.Equal(9, logic.rocketList.Count);
        // Five of the nine rockets are children. Index 5 is the triple's RocketMultiple and index
        // 8 is a Double.
        Assert.Equal(5, logic.rocketList.FindAll(r => ((Rocket)r).isChild).Count);
        Rocket tripleRocket = (Rocket)logic.rocketList[5];
        Assert.IsType<RocketMultiple>(tripleRocket);
        Assert.Equal(Rocket.typeRocketDefault.Tripple, tripleRocket.rocketType);
        Assert.Equal(Rocket.typeRocketDefault.Double, ((Rocket)logic.rocketList[8]).rocketType);
        Assert.True(s.blocks[0].gameObject.activeSelf);
        // Game.Start has initialized every cluster, including those from the added spawn points.
        Assert.All(logic.clusterList, c => Assert.True(c.isInitialized));
    }

    static ClusterSpawnPoint AddSpawn(LevelBlock block, ClusterSpawnPoint.ClusterType type, float x, float y)
    {
        GameObject go = new GameObject("Spawn Point");
        // Passing false keeps local values, so the localPosition set next is measured in the
        // block's own space.
        go.transform.SetParent(block.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        ClusterSpawnPoint point = go.AddComponent<ClusterSpawnPoint>();
        point.type = type;
        return point;
    }

    static Vector3 AddChild(ClusterSpawnPoint point, float x, float y)
    {
        GameObject go = new GameObject("Side");
        go.transform.SetParent(point.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // This world position passes through the block's and spawn point's transforms, and the
        // clusters must match it.
        return go.transform.position;
    }
}
