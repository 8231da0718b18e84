/*
 * Assembles the whole game scene in code under one root object that stays inactive while it is
 * built, so no component's Awake runs until every reference is wired. Build creates the game
 * logic, the backgrounds, four edge walls, three level blocks with their spawn points, the
 * resource pool and its prefabs, the screens, and the audio and analytics objects. It then hands
 * the shared references to GameLogic and activates the root last. The prefabs are kept outside the
 * root, where the pool clones them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds in code what the game's Unity scene and prefabs hold, in NGUI's pixel units under a UI
/// root scaled to the 1080 x 1920 screen. Blank widgets stand for the art.
/// </summary>
public class Scene
{
    /// <summary>Where the level paths circle, in block pixels.</summary>
    public static readonly Vector3 PathCentre = new Vector3(0, -350, 0);
    /// <summary>
    /// Together with PathCentre this gives the circle that every level spline follows and around
    /// which the level 2 split spawn point is placed.
    /// </summary>
    public const float PathRadius = 300;

    public GameObject root;
    public Transform ui;
    public GameLogic logic;
    public BlocksCreator creator;
    /// <summary>
    /// Index 0 holds level 1, index 1 level 2 and index 2 level 3, and the same array is handed to
    /// GameLogic.
    /// </summary>
    public LevelBlock[] blocks;
    public Backgrounds backgrounds;
    public BackgroundManagerScript bgManager;
    public BackgroundPlate plate;
    public ResourcePool pool;
    public ScreenHUD hud;
    public ScreenScore score;
    public ScreenAD ad;
    public ScreenMaster master;
    public ScreenSideMenu sideMenu;

    /// <summary>The scene, active: every Awake has run; Start runs in the first frame.</summary>
    public static Scene Build()
    {
        Scene s = new Scene();
        s.root = new GameObject("Scene");
        // The root is switched off before anything is added, so components created under it get no
        // Awake or OnEnable until it is activated at the end of Build, when every field below is
        // already set.
        s.root.SetActive(false);
        Transform ui = s.ui = Make("UI Root", s.root.transform, 0, 0).transform;
        // The factor 2/1920 maps the 1920-pixel screen height onto two world units, so a widget at
        // y = 960 sits at world y = 1, and all child positions below stay in pixels.
        ui.localScale = Vector3.one * (2f / 1920f);

        // GameLogic must exist before BuildBackground runs, because the background manager is
        // handed this reference.
        s.logic = Make("GameLogic", s.root.transform, 0, 0).AddComponent<GameLogic>();
        s.BuildBackground();
        Make("Trails", ui, 0, 0);
        // Each wall box lies just outside the 1080 x 1920 screen. The top one is centred at y =
        // 1110 and is 300 high, so it spans 960 to 1260 and its inner edge is the screen's top
        // edge. The side walls at x = ±690 are 300 wide, so they start at ±540, half the screen
        // width.
        Wall(ui, 0, 1110, 1600, 300);
        Wall(ui, 0, -1110, 1600, 300);
        Wall(ui, -690, 0, 300, 2600);
        Wall(ui, 690, 0, 300, 2600);

        s.creator = Make("Levels", ui, 0, 0).AddComponent<BlocksCreator>();
        s.blocks = new LevelBlock[3];
        // Level 1 has a single Normal cluster 350 pixels above the block's origin, in the block's
        // local space.
        s.blocks[0] = Block(s.creator.transform, 1);
        Spawn(s.blocks[0], ClusterSpawnPoint.ClusterType.Normal, new Vector3(0, 350, 0));
        s.blocks[1] = Block(s.creator.transform, 2);
        // radial is the unit vector at 0.4433 radians, about (0.903, 0.429). touch is where that
        // vector meets the path circle, about (271, -221). heading is radial turned 90 degrees
        // counterclockwise, which is the circle's tangent at that point, about (-0.429, 0.903).
        Vector3 radial = Direction(0.4433f);
        Vector3 touch = PathCentre + radial * PathRadius;
        Vector3 heading = new Vector3(-radial.y, radial.x, 0);
        // The split spawn point sits 400 pixels along the tangent from the touch point, at about
        // (99, 140).
        ClusterSpawnPoint split = Spawn(s.blocks[1], ClusterSpawnPoint.ClusterType.DoubleNormal, touch + heading * 400);
        // Side is a child of the spawn point, so -800 along the heading places it 400 pixels on
        // the other side of the touch point, at about (443, -582), mirroring the spawn point
        // across it.
        Make("Side", split.transform, 0, 0).transform.localPosition = heading * -800;
        s.blocks[2] = Block(s.creator.transform, 3);
        // Level 3 holds two text clusters 300 pixels apart, and its texts are set on the block
        // rather than on the spawn points.
        s.blocks[2].cluster0Text = "G";
        s.blocks[2].cluster1Text = "O";
        Spawn(s.blocks[2], ClusterSpawnPoint.ClusterType.TextCluster, new Vector3(-150, 400, 0));
        Spawn(s.blocks[2], ClusterSpawnPoint.ClusterType.TextCluster, new Vector3(150, 400, 0));

        s.pool = Make("ResourcePool", s.root.transform, 0, 0).AddComponent<ResourcePool>();
        // The prefab list must be in place before activation, because ResourcePool.Take looks a
        // prefab up by comparing its name with the requested key.
        s.pool.prefabs = Prefabs();
        s.BuildScreens();

        GameObject sound = Make("SoundEffectPlayer", s.root.transform, 0, 0);
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundEffectPlayer>();
        PrefabAudioManager audio = Make("PrefabAudioManager", s.root.transform, 0, 0).AddComponent<PrefabAudioManager>();
        audio.rocket = new AudioClip("rocket");
        audio.click = new AudioClip("click");
        audio.gameSuccess = new AudioClip("gameSuccess");
        Make("App42PushLogic", s.root.transform, 0, 0).AddComponent<App42PushLogic>();

        // Every reference GameLogic needs is assigned while the root is still inactive, so all of
        // them are present when its Awake runs.
        GameLogic l = s.logic;
        l.blocks = s.blocks;
        l.blocksCreator = s.creator;
        l.BGManager = s.bgManager;
        l.screenHUD = s.hud;
        l.screenAD = s.ad;
        l.screenScore = s.score;
        l.screenMaster = s.master;
        l.AZAnalytics = Make("AZAnalytics", s.root.transform, 0, 0).AddComponent<AZAnalytics>();

        // Activating the root runs Awake and OnEnable for every component on an active path. The
        // level blocks and the screens that were set inactive stay asleep until they are shown.
        s.root.SetActive(true);
        return s;
    }

    /// <summary>
    /// Builds three backgrounds of six item placeholders each, the background manager with its
    /// textures, camera and colours, the plate and the friend-name label. It reads logic, so Build
    /// must create GameLogic before calling it.
    /// </summary>
    void BuildBackground()
    {
        Transform bgs = Make("Backgrounds", ui, 0, 0).transform;
        backgrounds = bgs.gameObject.AddComponent<Backgrounds>();
        Material material = new Material("background line");
        // One material instance is shared by all three backgrounds.
        for (int b = 1; b <= 3; b++)
        {
            Background bg = Make("Background " + b, bgs, 0, 0).AddComponent<Background>();
            bg.material = material;
            for (int i = 0; i < 6; i++)
            {
                // Items move 40 pixels right and 200 pixels down per index, starting from x = 100
                // × b; for example, background 2, item 4 sits at (280, -800).
                BackgroundItemPlaceHolder holder = Make("Item", bg.transform, 100 * b + 40 * i, -200 * i).AddComponent<BackgroundItemPlaceHolder>();
                // Indices 0 and 3 get Item2, and the other four get Item1.
                holder.type = i % 3 == 0 ? BackgroundItemPlaceHolder.BgItemType.Item2 : BackgroundItemPlaceHolder.BgItemType.Item1;
            }
        }

        bgManager = Make("BackgroundManager", ui, 0, 0).AddComponent<BackgroundManagerScript>();
        bgManager.GL = logic;
        bgManager.backgroundTextures = new List<UITexture> { Widget<UITexture>("Backdrop", ui), Widget<UITexture>("Backdrop Glow", ui) };
        bgManager.bgplate = Widget<UITexture>("BG Plate Texture", ui);
        bgManager.azHider = Widget<UISprite>("Hider", ui);
        // The camera hangs directly on the root, outside the UI root, so its transform is not
        // scaled by it.
        bgManager.mainCam = Make("Main Camera", root.transform, 0, 0).AddComponent<Camera>();
        bgManager.color1 = new Color32(40, 60, 120, 255);
        bgManager.color2 = new Color32(120, 40, 90, 255);
        bgManager.color3 = new Color32(30, 110, 70, 255);
        bgManager.color2Start = 1;
        bgManager.color3Start = 2;
        bgManager.color4Start = bgManager.color5Start = bgManager.color6Start = bgManager.color7Start = 1000;
        bgManager.color8Start = bgManager.color9Start = bgManager.color10Start = bgManager.color11Start = 1000;
        bgManager.color12Start = bgManager.color13Start = bgManager.color14Start = bgManager.color15Start = 1000;

        plate = Make("BackgroundPlate", ui, 0, 0).AddComponent<BackgroundPlate>();
        plate.sprite = Widget<UISprite>("Plate", plate.transform);
        UILabel friend = Widget<UILabel>("Friend Name", ui);
        // The label is also given to a FriendNameDisplay component on the same object, which holds
        // it as its label field.
        friend.gameObject.AddComponent<FriendNameDisplay>().label = friend;
    }

    /// <summary>
    /// Builds the HUD, the ad, master and score screens, and the side menu. Every screen except the
    /// HUD ends inactive, so its Awake runs only when it is first shown.
    /// </summary>
    void BuildScreens()
    {
        hud = Make("ScreenHUD", ui, 0, 0).AddComponent<ScreenHUD>();
        hud.clock = Widget<UILabel>("Clock", hud.transform);
        hud.clockbg = Widget<UISprite>("Clock Background", hud.transform);

        GameObject adObject = Make("ScreenAD", ui, 0, 0);
        ad = adObject.AddComponent<ScreenAD>();
        ad.offlineAdPanel = Make("Offline Ad", adObject.transform, 0, 0);
        ad.offlineAdPanel.SetActive(false);
        // The offline ad panel is switched off first, and then its whole screen.
        adObject.SetActive(false);

        GameObject masterObject = Make("ScreenMaster", ui, 0, 0);
        master = masterObject.AddComponent<ScreenMaster>();
        masterObject.SetActive(false);

        GameObject screen = Make("ScreenScore", ui, 0, 0);
        screen.AddComponent<AndroidBack>();
        score = screen.AddComponent<ScreenScore>();
        Transform t = screen.transform;
        sideMenu = Make("Side Menu", t, 0, 0).AddComponent<ScreenSideMenu>();
        sideMenu.background = Widget<UISprite>("Side Menu Background", sideMenu.transform);
        sideMenu.gameObject.SetActive(false);
        // A single side menu object serves as both bgMenu and sideMenu.
        score.bgMenu = score.sideMenu = sideMenu;
        score.widgetDefault = Make("Default", t, 0, 0);
        score.widgetTV = Make("TV", t, 0, 0);
        UIWidget startBg = Widget<UISprite>("Start Background", t);
        // The start background is as wide as the full 1080-pixel screen.
        startBg.width = 1080;
        score.startBg = new[] { startBg.gameObject };
        score.txtScore = new[] { Widget<UILabel>("Score", t) };
        score.txtScoreTop = new[] { Widget<UILabel>("Score Top", t) };
        score.txtInfo = new[] { Widget<UILabel>("Info", t) };
        score.txtInfoNewBest = new[] { Widget<UILabel>("Info New Best", t) };
        score.bgScore = new UIWidget[] { Widget<UISprite>("Score Background", t) };
        score.bgScoreNewBest = new UIWidget[] { Widget<UISprite>("Score Background New Best", t) };
        score.line = Widget<UISprite>("Line", t);
        score.gridMainButtons = Make("Buttons", t, 0, -300).AddComponent<UIGrid>();
        // The order of this array is the order of btnList, so index 1, Continue, is the button
        // that carries the video icon.
        string[] buttons = { "Play", "Continue", "Restart", "Master", "Rockets", "Other Games" };
        score.btnList = new UIWidget[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
            score.btnList[i] = Widget<UISprite>(buttons[i], score.gridMainButtons.transform);
        score.btnListVideoIcon = Widget<UISprite>("Video Icon", score.btnList[1].transform);
        score.btnUnlock = Widget<UISprite>("Unlock", score.gridMainButtons.transform);
        UIWidget menuButton = Widget<UISprite>("Menu Button", t);
        // Of the score screen's widgets, only the menu button gets a collider, 120 x 120 pixels.
        menuButton.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(120, 120);
        score.btnMenu = new[] { menuButton };
        score.labelPlayAgain1 = new[] { Widget<UILabel>("Play Again", t) };
        score.btnMenuOverlay = Widget<UISprite>("Menu Overlay", t);
        score.masterRocketsDefault = new UIWidget[6];
        for (int i = 0; i < 6; i++)
            score.masterRocketsDefault[i] = Widget<UISprite>("Master Rocket " + i, t);
        // The TV rocket list is left empty, while the default list holds six sprites.
        score.masterRocketsTV = new UIWidget[0];

        score.RocketMenu = Make("Rocket Menu", t, 0, 0);
        Widget<UITexture>("background", score.RocketMenu.transform);
        Transform skins = Make("Rockets", score.RocketMenu.transform, 0, 0).transform;
        score.rocketSkins = new List<UISprite>();
        for (int i = 0; i < 6; i++)
            score.rocketSkins.Add(Widget<UISprite>("Skin " + i, skins));
        score.RocketMenu.SetActive(false);
        score.PremiumRecomendation = Make("Premium", t, 0, 0);
        Widget<UITexture>("Premium Background", score.PremiumRecomendation.transform);
        score.PremiumRecomendation.SetActive(false);
        score.noInternetInfo = Make("No Internet", t, 0, 0);
        score.noInternetInfo.SetActive(false);
        score.OtherGamesMenu = Make("Other Games Menu", t, 0, 0);
        Widget<UITexture>("background", score.OtherGamesMenu.transform);
        score.OtherGamesMenu.SetActive(false);
        GameObject particles = Make("High Score Particles", t, 0, 0);
        // The ParticleSystem is added before HighScoreParticleScript, whose TriggerParticles plays
        // the ParticleSystem found on this same object.
        particles.AddComponent<ParticleSystem>();
        score.highScoreParticle = particles.AddComponent<HighScoreParticleScript>();
        // The score screen is deactivated only after all its children are built, so none of its
        // components wake before GameLogic holds the screen.
        screen.SetActive(false);
    }

    /// <summary>
    /// Creates an inactive level block whose spline circles the path centre. The block allows only
    /// the given level and has a 10-second time limit.
    /// </summary>
    static LevelBlock Block(Transform parent, int level)
    {
        GameObject go = Make("Level " + level, parent, 0, 0);
        RageSpline spline = go.AddComponent<RageSpline>();
        // There are 25 points, one every 15 degrees from 0 to 360, so the last point repeats the
        // first and closes the circle; point 6, at 90 degrees, is (0, -50).
        spline.spline.points = new Vector3[25];
        for (int i = 0; i <= 24; i++)
        {
            spline.spline.points[i] = PathCentre + Direction(i * Mathf.Deg2Rad * 15f) * PathRadius;
        }
        LevelBlock block = go.AddComponent<LevelBlock>();
        block.levelMin = block.levelMax = level;
        block.timeLimit = 10;
        block.speedOffset = 2.5f;
        // The block is left inactive, and its spawn points are added while it is off.
        go.SetActive(false);
        return block;
    }

    /// <summary>
    /// Returns the unit vector turned counterclockwise from +x; the angle is computed in double and
    /// the result is cast to float.
    /// </summary>
    static Vector3 Direction(float radians)
    {
        return new Vector3((float)System.Math.Cos(radians), (float)System.Math.Sin(radians), 0);
    }

    static ClusterSpawnPoint Spawn(LevelBlock block, ClusterSpawnPoint.ClusterType type, Vector3 position)
    {
        ClusterSpawnPoint point = Make("Spawn Point", block.transform, 0, 0).AddComponent<ClusterSpawnPoint>();
        // The position is local to the block.
        point.transform.localPosition = position;
        point.type = type;
        return point;
    }

    /// <summary>
    /// A wall is an art-less object tagged OutsideWall that carries only a collider, sized in the
    /// parent's pixels.
    /// </summary>
    static void Wall(Transform parent, float x, float y, float width, float height)
    {
        GameObject wall = Make("Wall", parent, x, y);
        wall.tag = "OutsideWall";
        wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    /// <summary>
    /// Prefab names are the pool keys: ResourcePool.Take clones the first prefab whose name equals
    /// the key, so every name here must be unique and match the keys that are fetched.
    /// </summary>
    static GameObject[] Prefabs()
    {
        List<GameObject> list = new List<GameObject>();
        list.Add(RocketPrefab("Rocket", false, Rocket.typeRocketDefault.Normal));
        list.Add(RocketPrefab("Rocket Double", true, Rocket.typeRocketDefault.Double));
        list.Add(RocketPrefab("Rocket Tripple", true, Rocket.typeRocketDefault.Tripple));
        GameObject trail = Prefab("Rocket Trail");
        trail.AddComponent<ParticleSystem>();
        // The trail carries two particle systems, its own and one on a child named Sparks.
        Make("Sparks", trail.transform, 0, 0).AddComponent<ParticleSystem>();
        trail.AddComponent<RocketTrail>();
        list.Add(trail);
        // The plain cluster gets no letter labels, TextCluster gets one and TextClusterMulti gets
        // three.
        list.Add(ClusterPrefab("Cluster 0", 0));
        list.Add(ClusterPrefab("TextCluster", 1));
        list.Add(ClusterPrefab("TextClusterMulti", 3));
        // Each explosion prefab pairs a ParticleSystem with a ClusterExplosion on the same object.
        foreach (string name in new[] { "Cluster Explosion 1", "Cluster Explosion 2", "Cluster Explosion 3", "Cluster Explosion Letter3" })
        {
            GameObject explosion = Prefab(name);
            explosion.AddComponent<ParticleSystem>();
            explosion.AddComponent<ClusterExplosion>();
            list.Add(explosion);
        }
        return list.ToArray();
    }

    /// <summary>
    /// A rocket prefab has a 60 x 60 collider, a Rigidbody2D, and active, inactive, ring and hex
    /// sprites wired to its script.
    /// </summary>
    static GameObject RocketPrefab(string name, bool multiple, Rocket.typeRocketDefault type)
    {
        GameObject go = Prefab(name);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
        // The RocketMultiple result is stored in a Rocket variable, so every field set below
        // applies to both kinds of rocket.
        Rocket r = multiple ? go.AddComponent<RocketMultiple>() : go.AddComponent<Rocket>();
        r._rocketType = type;
        r.shipActiveSprite = Widget<UISprite>("Ship Active", go.transform);
        r.shipActive = r.shipActiveSprite.gameObject;
        r.shipInactiveSprite = Widget<UISprite>("Ship Inactive", go.transform);
        r.shipInactive = r.shipInactiveSprite.gameObject;
        // The disabled sprite is nested under the inactive sprite, so it is visible only while
        // that object is active.
        Widget<UISprite>("Ship Disabled", r.shipInactive.transform);
        r.shipRing = Widget<UISprite>("Ring", go.transform).gameObject;
        r.shipHex = Widget<UISprite>("Hex", go.transform).gameObject;
        return go;
    }

    /// <summary>
    /// A cluster prefab is tagged Cluster and has a 120 x 120 collider, which Cluster.Boot switches
    /// off until the cluster is shown. It holds one art sprite and one UILabel child per letter,
    /// and changeLetterTransform repositions those labels in child order.
    /// </summary>
    static GameObject ClusterPrefab(string name, int letters)
    {
        GameObject go = Prefab(name);
        go.tag = "Cluster";
        go.AddComponent<BoxCollider2D>().size = new Vector2(120, 120);
        go.AddComponent<Cluster>();
        Widget<UISprite>("Cluster Art", go.transform);
        for (int i = 0; i < letters; i++)
            Widget<UILabel>("Letter " + i, go.transform);
        return go;
    }

    /// <summary>A prefab: kept inactive, outside the scene, for the pool to clone.</summary>
    static GameObject Prefab(string name)
    {
        // Because it has no parent and stays inactive, no Awake ever runs on the prefab itself;
        // ResourcePool.Take activates each clone instead.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static T Widget<T>(string name, Transform parent) where T : UIWidget
    {
        // Returns a T added to a new child object placed at the parent's origin.
        return Make(name, parent, 0, 0).AddComponent<T>();
    }

    static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the local values, so x and y are given in the parent's pixel units.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }
}
