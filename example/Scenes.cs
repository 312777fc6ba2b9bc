/*
 * Builds each scene's objects in code when the engine loads it by name. Register maps three names
 * to builder methods. The builders compose a few helpers. Obj makes a named object with a
 * MeshRenderer under a parent given as a Transform, Component or GameObject. Text and Button add a
 * TextMesh and a box collider. Fill gives a component's still-null Transform and TextMesh fields
 * children named after the fields. Row lays out evenly spaced children. Engine.Template turns a
 * finished object into a template the scripts instantiate. Host finds objects by the names given
 * here, so these names are what session files refer to.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part of the engine: a builder for each scene the scripts load (scene files are not
/// written). Each creates the objects that scene holds, the components on them and the references
/// their public fields expect, the templates the scripts instantiate, and the physics settings.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Field makes UILayer ignore every layer, makes GroundOnly ignore all layers but FieldLayer,
    /// and puts the field on FieldLayer. The player template sits on Team1.
    /// </summary>
    public const int UILayer = 5, Team1 = 8, Team2 = 9, FieldLayer = 10, GroundOnly = 11;

    /// <summary>
    /// This must run before any scene is loaded by name, as Host does before LoadNow("MainMenu").
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Field", Field);
        Engine.RegisterScene("WinGame", WinGame);
    }

    // ---- helpers ----

    static GameObject Obj(string name, object parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // Transform is tried before Component because a Transform is also a Component. A null or
        // other parent leaves the object at the root.
        go.transform.parent = parent as Transform ?? (parent as Component)?.transform ?? (parent as GameObject)?.transform;
        // Coordinates are local to the parent. For example, the Loading text at (0, 0, 5) under
        // the menu camera sits five units along the camera's local z.
        go.transform.localPosition = new Vector3(x, y, z);
        // Every object gets a renderer, so Host's Visible can see it and builders can hide one by
        // disabling renderer, as with the loading panel.
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static TextMesh Text(string name, object parent, string text, float x = 0, float y = 0, float z = 0)
    {
        var mesh = Obj(name, parent, x, y, z).AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    /// <summary>Something tapped: a labelled box.</summary>
    static GameObject Button(string name, object parent, string label, float x, float y, float z, float w = 6, float h = 3, float d = 1)
    {
        GameObject go = Text(name, parent, label, x, y, z).gameObject;
        // The box gives UITouchControl's raycasts something to hit. It defaults to 6 by 3 by 1
        // around the label.
        go.AddComponent<BoxCollider>().size = new Vector3(w, h, d);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>Fills a component's unset Transform and TextMesh fields with children named after them.</summary>
    static T Fill<T>(T c) where T : Component
    {
        // Only fields that are still null are filled, so a field assigned before Fill, like
        // MenuBack's textField, is kept. Fields of other types stay untouched.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
            if (f.FieldType == typeof(Transform)) f.SetValue(c, Obj(f.Name, c).transform);
            else if (f.FieldType == typeof(TextMesh)) f.SetValue(c, Text(f.Name, c, ""));
        return c;
    }

    static Transform[] Row(string name, object parent, int count, float dx, float y = 0, bool shown = true) =>
        Enumerable.Range(0, count).Select(i =>
        {
            // Children are centred on the parent at (i - (count - 1) / 2) × dx. Three stars with
            // dx 2 land at x -2, 0 and 2. Five with dx 1.5 land at -3, -1.5, 0, 1.5 and 3.
            var go = Obj(name + (i + 1), parent, (i - (count - 1) / 2f) * dx, y);
            // A hidden row keeps its objects and transforms but disables their renderers, so
            // Visible skips them.
            go.GetComponent<Renderer>().enabled = shown;
            return go.transform;
        }).ToArray();

    static GameObject Effect(string name)
    {
        var go = Obj(name);
        go.AddComponent<ParticleEmitter>();
        // Effects exist only as templates, not as live scene objects.
        return Engine.Template(go);
    }

    /// <summary>
    /// Uses a loaded texture when the resource exists, otherwise an empty Texture2D that carries
    /// only the name.
    /// </summary>
    static Texture Art(string name) => (Texture)Resources.Load(name) ?? new Texture2D { name = name };

    // ---- MainMenu ----

    static void MainMenu()
    {
        Add<GameLoadSave>(Obj("GameLoadSave"));
        // The MainCamera tag makes this the camera Camera.main returns and the one Host tries
        // first.
        var cam = Obj("Main Camera", null, 0, 0, -30);
        cam.tag = "MainCamera";
        Add<Camera>(cam).fieldOfView = 40;
        var menuCamera = Add<MenuCamera>(cam);
        // The level select and roster areas are built at x 200 and x 400, matching the x of these
        // camera goals.
        menuCamera.caroselGoal = new Vector3(0, 0, -30);
        menuCamera.levelSelectGoal = new Vector3(200, -10, -60);
        menuCamera.rosterGoal = new Vector3(400, 50, -86);
        menuCamera.loadingPanel = Text("Loading", cam, "Loading...", 0, 0, 5).transform;
        // The loading panel starts hidden.
        menuCamera.loadingPanel.renderer.enabled = false;
        menuCamera.menuFade = Obj("Fade", cam, 0, 0, 1).transform;

        // Each dialog gets its title, logo and other fields from Fill before they are positioned.
        MenuDialog dialog = Dialog("Dialog", cam);
        // Both dialogs get a child named CloseDialog, so a session tapping that name reaches
        // whichever one GameObject.Find returns.
        Button("CloseDialog", dialog, "Close", 0, -14, 0);
        MenuDialog small = Dialog("SmallDialog", cam);
        small.title.text = "Reset game?";
        small.body.text = "All players and stars are lost.";
        Button("ResetGame", small, "Reset", -6, -8, 0);
        Button("CloseDialog", small, "Cancel", 6, -8, 0);

        var items = Obj("Items");
        items.tag = "Carosel";
        var carosel = Add<MenuCarosel>(items);
        carosel.menuCamera = menuCamera;
        // Five items, one for each label placed below.
        carosel.items = 5;
        carosel.dialog = dialog;
        carosel.smallDialog = small;
        carosel.shield = Obj("Shield", items, 0, 0, -21).transform;
        string[] labels = { "Play", "Roster", "Reset Game", "Credits", "Instructions" };
        // Labels sit on a circle of radius 20 at 72° steps. k = 0 gives (0, 0, -20), nearest the
        // camera at z -30. k = 1 gives about (19.0, 0, -6.2).
        for (int k = 0; k < 5; k++)
            Text(labels[k], items, labels[k], 20 * (float)Math.Sin(72 * k * Mathf.Deg2Rad), 0, -20 * (float)Math.Cos(72 * k * Mathf.Deg2Rad));

        var levelArea = Obj("LevelSelect", null, 200, 0, 0);
        menuCamera.backLevelSelect = Back(levelArea, -25, 10);
        var levels = Add<MenuLevelController>(Obj("Levels", levelArea, 0, 80, 0));
        levels.gamesPerPage = 4;
        levels.itemHeight = 8;
        // Three page slots, at x -90, at 0, and at x 45 pushed back to z 30.
        levels.pageSlots = new[] { Obj("Slot0", levels, -90).transform, Obj("Slot1", levels).transform, Obj("Slot2", levels, 45, 0, 30).transform };
        levels.levelItem = LevelItemTemplate();
        levels.pageGroup = PageTemplate();
        levels.settingsPrefab = SettingsTemplate();
        menuCamera.menuLevelSelect = levels;

        var rosterArea = Obj("RosterArea", null, 400, 0, 0);
        menuCamera.backRoster = Back(rosterArea, -30, 20);
        var roster = Add<MenuRoster>(Obj("Roster", rosterArea, 0, 200, 0));
        roster.openPos = new Vector3(0, -170, -10);
        roster.rosterTitle = Text("RosterTitle", rosterArea, "Roster", 0, -40, 0).transform;
        roster.rosterInfo = Text("RosterInfo", rosterArea, "Tap a player to see his stats", 0, 10, 5).transform;
        string[] positions = { "Quarterback", "Center", "Left Guard", "Right Guard", "Left Tackle", "Right Tackle",
                               "Tight End", "Running Back", "Left End", "Right End", "Slot Receiver" };
        // The first six pads form a row at y -200 with x = (i - 2.5) × 18, from -45 to 45. The
        // other five sit at y -232 with x = (i - 8) × 18, from -36 to 36.
        roster.pads = positions.Select((p, i) => Pad(p, roster, i < 6 ? (i - 2.5f) * 18 : (i - 8) * 18, i < 6 ? -200 : -232)).ToArray();
        Button("SwapPosition", roster, "Swap", -35, -165, -10);
        roster.infoBox = InfoBox(roster);
        menuCamera.menuRoster = roster;

        // The UIController object carries both the menu router and its touch control. The touch
        // control is given the router directly.
        var ui = Obj("UIController");
        var manager = Add<MenuUIMananger>(ui);
        manager.MenuCamera = menuCamera;
        manager.menuLevelController = levels;
        manager.menuCarosel = carosel;
        var touch = Add<MenuUITouchControl>(ui);
        touch.uiManager = manager;
        touch.tapTime = 0.5f;
    }

    static MenuDialog Dialog(string name, GameObject cam)
    {
        // Fill creates the dialog's children before the title and logo are moved. The logo starts
        // hidden.
        var dialog = Fill(Add<MenuDialog>(Obj(name, cam, 0, 0, -10)));
        dialog.title.transform.localPosition = new Vector3(0, 10, 0);
        dialog.logo.localPosition = new Vector3(0, 16, 0);
        dialog.logo.renderer.enabled = false;
        return dialog;
    }

    /// <summary>
    /// The Back area is a 10 by 4 box. textField is set before Fill, so Fill only makes the
    /// remaining fields.
    /// </summary>
    static MenuBack Back(GameObject parent, float x, float y)
    {
        var go = Obj("Back", parent, x, y);
        go.AddComponent<BoxCollider>().size = new Vector3(10, 4, 1);
        var back = Add<MenuBack>(go);
        back.textField = Text("textField", go, "Back").transform;
        back.textColor = Color.white;
        return Fill(back);
    }

    static GameObject LevelItemTemplate()
    {
        var go = Obj("LevelItem");
        go.tag = "LevelItem";
        go.AddComponent<BoxCollider>().size = new Vector3(30, 6, 1);
        var item = Fill(Add<MenuLevelItem>(go));
        item.description.transform.localPosition = new Vector3(0, -2, 0);
        // Each level item has three hidden stars spaced 2 apart.
        item.stars = Row("Star", go, 3, 2, 0, false);
        return Engine.Template(go);
    }

    static GameObject PageTemplate()
    {
        var page = Fill(Add<MenuPageController>(Obj("Page")));
        page.titleOpen = 10;
        page.titleClosed = 6;
        page.info.transform.localPosition = new Vector3(0, 6, 0);
        return Engine.Template(page.gameObject);
    }

    static GameObject SettingsTemplate()
    {
        var settings = Add<SettingsContainer>(Obj("GameSettings"));
        // These arrays are left at their defaults: null assets, null names and zero vectors. The
        // second uniform and badge texture entries are null.
        settings.teamData = new TextAsset[5];
        settings.AINames = new string[11];
        settings.AIStats = new Vector3[11];
        settings.uniformTextures = new[] { Art("Uniform_Home"), null };
        settings.badgeTextures = new[] { Art("MenuBadge_Home"), null };
        return Engine.Template(settings.gameObject);
    }

    static MenuRosterPad Pad(string position, MenuRoster roster, float x, float y)
    {
        var go = Obj(position, roster, x, y);
        var label = Obj("Label", go, 0, -4);
        // Each pad's Label holds four empty texts named Name, Pos, Rank and Exp.
        foreach (string part in new[] { "Name", "Pos", "Rank", "Exp" }) Text(part, label, "");
        var pad = Add<MenuRosterPad>(go);
        pad.menuPlayer = Obj("Model", go, 0, 2).transform;
        return pad;
    }

    static MenuInfoBox InfoBox(MenuRoster roster)
    {
        // Fill makes the info box's text fields before they are given wording. The swap message
        // starts hidden.
        var box = Fill(Add<MenuInfoBox>(Obj("InfoBox", roster, 35, -170, -10)));
        box.rosterMenu = roster;
        box.rosterTitle.text = "Player stats";
        box.rosterInfo.text = "Each rank earns a point to spend";
        box.rosterGreen.text = "Green ranks have points";
        box.swapMessage.text = "Tap a player to swap positions";
        box.swapMessage.renderer.enabled = false;
        // Three hidden rows of five pips, at heights 3, 1.5 and 0.
        box.strength = Row("Strength", box, 5, 1.5f, 3, false);
        box.speed = Row("Speed", box, 5, 1.5f, 1.5f, false);
        box.balance = Row("Balance", box, 5, 1.5f, 0, false);
        Button("BuyStrength", box, "+Strength", -8, -6, 0);
        Button("BuySpeed", box, "+Speed", 0, -6, 0);
        Button("BuyBalance", box, "+Balance", 8, -6, 0);
        Button("ResetStats", box, "Reset stats", 0, -10, 0);
        return box;
    }

    // ---- Field ----

    static void Field()
    {
        // Thirty-two iterations cover every layer. UILayer collides with nothing, itself included,
        // and GroundOnly collides only with FieldLayer.
        for (int layer = 0; layer < 32; layer++)
        {
            Physics.IgnoreLayerCollision(UILayer, layer);
            if (layer != FieldLayer) Physics.IgnoreLayerCollision(GroundOnly, layer);
        }

        Add<GameLoadSave>(Obj("GameLoadSave"));
        var field = Obj("Field");
        field.tag = "Field";
        field.layer = FieldLayer;
        // The ground box is 60 wide and 130 long. Its centre at -0.5 with a height of 1 puts its
        // top at y 0.
        var ground = field.AddComponent<BoxCollider>();
        ground.size = new Vector3(60, 1, 130);
        ground.center = new Vector3(0, -0.5f, 0);
        // Field lines sit 0.01 above the ground top.
        Add<TextureScroller>(Obj("FieldLines", field, 0, 0.01f)).scrollSpeed = new Vector2(0, 0.05f);
        Add<TransformSpinner>(Obj("Sky", null, 0, 60)).spinSpeed = new Vector3(0, 1, 0);

        // The camera starts at the same position as viewPlay.
        var cam = Obj("Main Camera", null, 0, 12, -14);
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        var gameCamera = Add<GameCamera>(cam);
        gameCamera.viewPlay = new Vector3(0, 12, -14);
        gameCamera.viewCloseUp = new Vector3(0, 6, -8);
        gameCamera.lookAhead = 8;
        gameCamera.pressToContinue = Text("PressToContinue", cam, "Tap to continue", 0, -0.7f, 2).transform;
        var clock = Add<GameClock>(Obj("Clock", cam, 2.6f, 1.4f, 4));
        // The time dial is a small 0.8 by 0.8 by 0.1 box with no label, placed on UILayer.
        clock.dial = Button("TimeDial", clock, "", 0, 0, 0, 0.8f, 0.8f, 0.1f).transform;
        clock.dial.gameObject.layer = UILayer;
        clock.timeText = Text("TimeText", clock, "", 0, -0.5f);
        clock.pauseWarning = Text("PauseWarning", clock, "Time stands still", -2.6f, -2.2f).transform;
        // Fill runs after the named fields are set, so it only creates children for the fields
        // still empty.
        Fill(clock);
        var fps = Obj("FPS", cam);
        // FPS shows through a GUIText, which Visible reports without any camera test.
        Add<GUIText>(fps);
        Add<FPSCounter>(fps);

        // The ball's height of 0.2 equals its sphere radius, so it starts resting on the ground
        // top.
        var ball = Obj("Ball", null, 0, 0.2f, 0);
        ball.tag = "Ball";
        Add<SphereCollider>(ball).radius = 0.2f;
        Add<Rigidbody>(ball);
        Add<ObjectBall>(ball);
        Add<EffectShadow>(Obj("Shadow", ball));

        // Each slot becomes a child named after its role at (x, 0, z), so several children share
        // names such as Lineman.
        var team1 = Team("Team1", TeamType.Offense, Formation("Formation1", new[] {
            ("Quarterback", 0f, -5f), ("Center", 0f, -1.5f), ("Lineman", -2.5f, -1.5f), ("Lineman", 2.5f, -1.5f),
            ("Lineman", -5f, -1.5f), ("Lineman", 5f, -1.5f), ("TightEnd", 7.5f, -1.5f), ("Runningback", 3f, -6f),
            ("WideReceiver", -15f, -1.5f), ("WideReceiver", 15f, -1.5f), ("WideReceiver", -10f, -3f) }));
        var team2 = Team("Team2", TeamType.Defense, Formation("Formation2", new[] {
            ("Lineman", -3.75f, 1.5f), ("Lineman", -1.25f, 1.5f), ("Lineman", 1.25f, 1.5f), ("Lineman", 3.75f, 1.5f),
            ("Linebacker", -6f, 6f), ("Linebacker", 6f, 6f), ("MiddleLinebacker", 0f, 5f),
            ("Cornerback", -15f, 3f), ("Cornerback", 15f, 3f), ("Safety", -8f, 15f), ("Safety", 8f, 15f) }));
        // Slots index Formation1's array: 6 is the TightEnd, 8 and 9 the outer WideReceivers, 10
        // the third. Passing currentFormation works because Team stored the formation's transform.
        Route(team1.currentFormation, 6, (7.5f, 8), (4, 18));
        Route(team1.currentFormation, 8, (-15, 12), (-6, 24));
        Route(team1.currentFormation, 9, (15, 12), (6, 24));
        Route(team1.currentFormation, 10, (-10, 20));

        // The game's touch control runs before the menu's, which may load the next level.
        var ui = Obj("UIController");
        // UIMananger is added before UITouchControl, and UITouchControl's Start looks the router
        // up on the object named UIController.
        Add<UIMananger>(ui);
        Add<UITouchControl>(ui);

        var gameObject = Obj("GameController");
        var game = Add<GameController>(gameObject);
        Add<GameTimeControl>(gameObject);
        Sounds(Add<SoundController>(gameObject));
        Add<AudioSource>(gameObject);
        Add<CarePackageLaunch>(gameObject).packagePrefab = CarePackageTemplate();
        var ai = Add<DefenseAI>(gameObject);
        ai.thinkTime = 0.5f;
        ai.teamController = team2;
        ai.opponentController = team1;
        // The defense marker is parked at x 100, beside the field.
        ai.testMarker = Obj("DefenseMarker", null, 100).transform;

        game.gameClock = clock;
        game.ball = ball.transform;
        // Markers are built at x 500, and only non-empty texts get a label.
        game.markerBallDown = Marker("BallDownMarker", "Down");
        game.markerFirstDown = Marker("FirstDownMarker", "First down!");
        game.markerPassComplete = Marker("PassCompleteMarker", "Complete");
        game.markerPassTarget = Marker("PassTargetMarker", "");
        game.markerTouchDown = Marker("TouchDownMarker", "TOUCHDOWN!");
        game.markerLOS = Obj("LineOfScrimmage").transform;
        game.markerFirstDownLine = Obj("FirstDownLine").transform;
        game.markerDistance = DistanceMarker();
        game.markerHikeButton = HikeButton();
        game.markerBallCarrier = Fill(Add<ObjectCarrierMarker>(Obj("CarrierMarker")));
        // The carrier marker's colours are set after Fill has made its children.
        game.markerBallCarrier.nameColor = Color.white;
        game.markerBallCarrier.posColor = Color.yellow;
        game.markerPassControl = PassControl();
        game.markerExpPrefab = ExpMarkerTemplate();
        var help = Add<HelpTextControl>(Obj("HelpText", null, 100));
        help.pathText = Text("PathText", help, "Drag from a player to draw his route", -6, 0.1f, -3);
        help.aimText = Text("AimText", help, "Drag the handle behind the quarterback to aim", 0, 0.1f, -8);
        help.throwText = Text("ThrowText", help, "Let go to throw", 0, 0.1f, -10);
        game.helpTextControl = help;
        game.planningTime = 5;
        game.inGameMenu = InGameMenu();

        var compositor = Add<SceneCompositor>(Obj("Compositor"));
        compositor.startValue = 3000;
        // The compositor is given the field and both scrimmage markers.
        compositor.sceneItems = new[] { field.transform, game.markerLOS, game.markerFirstDownLine };
    }

    static ObjectFormation Formation(string name, (string type, float x, float z)[] slots)
    {
        var formation = Add<ObjectFormation>(Obj(name));
        // Each slot's transform becomes a child of the formation, in the order given.
        formation.positions = slots.Select(s => Obj(s.type, formation, s.x, 0, s.z).transform).ToArray();
        return formation;
    }

    static void Route(Transform formation, int slot, params (float x, float z)[] nodes)
    {
        Transform start = formation.GetComponent<ObjectFormation>().positions[slot];
        // The route controller goes on the slot object, but its nodes are children of the
        // formation, named Node1, Node2 and so on. Routes therefore repeat node names.
        Add<PreSetPathController>(start.gameObject).pathNodes =
            nodes.Select((n, i) => Obj("Node" + (i + 1), formation, n.x, 0, n.z).transform).ToArray();
    }

    static TeamController Team(string name, TeamType side, ObjectFormation formation)
    {
        var team = Add<TeamController>(Obj(name));
        team.side = side;
        team.currentFormation = formation.transform;
        team.uniform = new Material();
        // Each team builds its own player template.
        team.playerPrefab = PlayerTemplate();
        return team;
    }

    static GameObject PlayerTemplate()
    {
        var go = Obj("Player");
        go.tag = "Player";
        go.layer = Team1;
        var body = Add<Rigidbody>(go);
        body.mass = 20;
        body.drag = 5;
        // The capsule is centred one unit up, the height Host aims taps at.
        Add<CapsuleCollider>(go).center = new Vector3(0, 1, 0);
        var unit = Add<UnitController>(go);
        var mover = Add<UnitMover>(go);
        var animator = Add<UnitAnimator>(go);
        var paths = Add<UnitPathController>(go);
        var model = Obj("Player", go);
        Add<Animation>(model);
        // The bones form a chain, so Hips, TorsoTwist and Torso each add their offset to the ones
        // above.
        var torsoTwist = Obj("TorsoTwist", Obj("Hips", model, 0, 1), 0, 0.2f);
        var torso = Obj("Torso", torsoTwist, 0, 0.3f);
        Obj("Head", torso, 0, 0.6f);
        Obj("RightHand", Obj("RightElbow", Obj("RightShoulder", torso, 0.3f, 0.4f), 0, -0.3f), 0, -0.3f);
        unit.torsoTwist = torsoTwist.transform;
        unit.unitMesh = Obj("Mesh", go, 0, 1).transform;
        unit.footDust = Add<ParticleEmitter>(Obj("Dust", go));
        unit.collisionEffect = Effect("HitEffect");
        mover.baseSpeed = 2;
        animator.Unit = model.transform;
        animator.dustEffect = Effect("DustEffect");
        animator.sprintThreshold = 2.2f;
        // Path is made without Obj, so it carries the LineRenderer alone and gets no MeshRenderer.
        var path = new GameObject("Path");
        path.transform.parent = go.transform;
        paths.pathLine = Add<LineRenderer>(path);
        paths.selector = Obj("Selector", go).transform;
        paths.receiverIcon = Obj("ReceiverIcon", go, 0, 2.5f).transform;
        Add<EffectShadow>(Obj("Shadow", go));
        return Engine.Template(go);
    }

    static void Sounds(SoundController sound)
    {
        // Every public AudioClip field gets a clip named after the field with a capital first
        // letter; for example, a field named kick would get Kick.
        foreach (FieldInfo f in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(sound, new AudioClip { name = char.ToUpper(f.Name[0]) + f.Name.Substring(1) });
        // hits is an array, so the AudioClip filter above skips it and it is filled here with two
        // clips.
        sound.hits = new[] { new AudioClip { name = "Hit1" }, new AudioClip { name = "Hit2" } };
    }

    static GameObject CarePackageTemplate()
    {
        var go = Obj("CarePackage");
        go.tag = "CarePackage";
        Add<BoxCollider>(go);
        Add<Rigidbody>(go).drag = 0.5f;
        // The pickup effect is a template, and only its emitter is handed over.
        Add<CarePackageControl>(go).packagePickUp = Effect("PackagePickUp").GetComponent<ParticleEmitter>();
        return Engine.Template(go);
    }

    static ObjectMarker Marker(string name, string text)
    {
        var marker = Fill(Add<ObjectMarker>(Obj(name, null, 500)));
        // Markers are shrunk to a tenth after Fill has made their children.
        marker.transform.localScale = Vector3.one * 0.1f;
        if (text != "") Text("Label", marker, text, 0, 1);
        return marker;
    }

    static ObjectDistanceMarker DistanceMarker()
    {
        var marker = Add<ObjectDistanceMarker>(Obj("DistanceMarker", null, 100));
        marker.gainLabel = Text("GainLabel", marker, "Yards gained", 0, 1.5f);
        marker.lossLabel = Text("LossLabel", marker, "Yards lost", 0, 1.5f);
        marker.touchdownLabel = Text("TouchdownLabel", marker, "Touchdown!", 0, 2.5f);
        // Both keys have tangent 1, so the curve runs straight from (0, 0) to (1, 1).
        marker.slideCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
        return Fill(marker);
    }

    static ObjectHikeButton HikeButton()
    {
        var hike = Add<ObjectHikeButton>(Obj("HikeButton", null, 500));
        // The 3 by 3 by 3 box is scaled to a tenth with its object, so it spans 0.3 units.
        hike.button = Button("Hike", hike, "HIKE", 0, 3, 0, 3, 3, 3).transform;
        hike.button.gameObject.layer = UILayer;
        hike.button.localScale = Vector3.one * 0.1f;
        hike.downLabel = Text("DownLabel", hike, "down", 0, 5);
        hike.yardLabel = Text("YardLabel", hike, "to go", 0, 4.5f);
        return Fill(hike);
    }

    static ObjectPassControl PassControl()
    {
        var control = Add<ObjectPassControl>(Obj("PassControl", null, 0, 0.01f, -100));
        // The handle is the only part with a collider: 2 by 1 by 2, on UILayer, two units behind
        // the control.
        var handle = Obj("Handle", control, 0, 0, -2);
        handle.layer = UILayer;
        handle.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        // Arc, Cursor and Connector are bare children with renderers only.
        foreach (string part in new[] { "Arc", "Cursor", "Connector" }) Obj(part, control);
        control.controlMat = new Material();
        control.controlScale = 3;
        return control;
    }

    static GameObject ExpMarkerTemplate()
    {
        var marker = Fill(Add<ObjectExpMarker>(Obj("ExpMarker")));
        marker.playerName.transform.localPosition = new Vector3(0, 3, 0);
        marker.message.transform.localPosition = new Vector3(0, 2.5f, 0);
        // Ten rank objects spaced 0.3 apart. Unlike the other rows, they start shown.
        marker.rankNumbers = Row("Rank", marker, 10, 0.3f, 2);
        return Engine.Template(marker.gameObject);
    }

    static MenuInGame InGameMenu()
    {
        var menu = Add<MenuInGame>(Obj("InGameMenu", null, 1000));
        // The in-game menu sits at x 1000 with its own camera and touch control, away from the
        // field camera.
        var cameraObject = Obj("MenuCamera", null, 1000, 1.5f, -9);
        menu.inGameCamera = Add<Camera>(cameraObject);
        Add<UISimpleTouchControl>(cameraObject);
        menu.menuBackground = Obj("MenuBackground", menu, 0, 1.5f, 2).transform;
        // The background starts fully transparent. Visible's alpha test applies only to text, so
        // this does not hide it from Look.
        menu.menuBackground.renderer.material.color = new Color(0, 0, 0, 0);
        menu.menuGlobe = Obj("Globe", menu, 0, 10, 1).transform;

        menu.landingRoot = Obj("Landing", menu, 0, 10).transform;
        menu.landingBadgeOffense = Obj("BadgeOffense", menu.landingRoot, 60).transform;
        menu.landingBadgeDefense = Obj("BadgeDefense", menu.landingRoot, -60).transform;
        menu.landingLevelTitle = Text("LevelTitle", menu.landingRoot, "", 0, 2);
        menu.landingLevelDesc = Text("LevelDescription", menu.landingRoot, "", 0, 0.8f);
        menu.landingMissionText = Text("MissionText", menu.landingRoot, "", 0, -0.5f);
        Text("TapToStart", menu.landingRoot, "Tap to start", 0, -2);

        // Each menu root sits 10 above the menu, the same spot as the landing root.
        menu.victoryRoot = Obj("Victory", menu, 0, 10).transform;
        menu.victoryLogo = Text("VictoryLogo", menu.victoryRoot, "Victory!", 0, 2.5f).transform;
        // Star texts start at y -20, below the hidden goal row at y 1.
        menu.victoryStars = Enumerable.Range(1, 3).Select(i => Text("Star" + i, menu.victoryRoot, "*", (i - 2) * 2, -20).transform).ToArray();
        menu.victoryStarGoals = Row("StarGoal", menu.victoryRoot, 3, 2, 1, false);
        Button("NextGameButton", menu.victoryRoot, "Next game", -3.5f, -2, 0, 3, 1);
        Button("ReplayButton", menu.victoryRoot, "Replay", 0, -2, 0, 3, 1);
        // MainMenu and ReplayButton names repeat across the victory, game-over and pause roots, so
        // Host reaches only one of each.
        Button("MainMenu", menu.victoryRoot, "Main menu", 3.5f, -2, 0, 3, 1);

        menu.gameOverRoot = Obj("GameOver", menu, 0, 10).transform;
        Text("GameOverTitle", menu.gameOverRoot, "Game over", 0, 2.5f);
        menu.gameOverReason = Text("Reason", menu.gameOverRoot, "", 0, 1);
        Button("ReplayButton", menu.gameOverRoot, "Replay", -2, -2, 0, 3, 1);
        Button("MainMenu", menu.gameOverRoot, "Main menu", 2, -2, 0, 3, 1);

        menu.pauseRoot = Obj("Pause", menu, 0, 10).transform;
        Text("PauseTitle", menu.pauseRoot, "Paused", 0, 2);
        Button("ResumeButton", menu.pauseRoot, "Resume", -2, -1, 0, 3, 1);
        Button("MainMenu", menu.pauseRoot, "Main menu", 2, -1, 0, 3, 1);
        return menu;
    }

    // ---- WinGame ----

    static void WinGame()
    {
        Add<GameLoadSave>(Obj("GameLoadSave"));
        var cam = Obj("Main Camera", null, 0, 0, -10);
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        // The win screen's only target is this 10 by 4 button.
        Button("WinGameMenu", null, "You won the season! Tap to go on.", 0, 0, 0, 10, 4);
        var ui = Obj("UIController");
        // The same router and touch control as Field handle the tap here.
        Add<UIMananger>(ui);
        Add<UITouchControl>(ui);
    }
}
