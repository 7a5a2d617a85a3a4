// The host's part: builds each scene's objects as its scene file holds them, wired as in the Inspector.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Holds each scene's clickable things: a name, the object whose activeness gates it, and what
    /// its onClick would call. Names may repeat, as the two Restart buttons do.
    /// </summary>
    static readonly List<(string name, GameObject go, System.Action click)> buttons = new List<(string, GameObject, System.Action)>();
    /// <summary>
    /// Holds the menu panels that Show reports while they are active.
    /// </summary>
    static readonly List<GameObject> panels = new List<GameObject>();
    /// <summary>
    /// Register sets this before any scene is built, and Moto reads it for the player's bike only.
    /// </summary>
    static bool tilt;

    /// <summary>
    /// In build-index order. With tilt the player's bike steers by the device tilt.
    /// </summary>
    public static void Register(bool useTilt)
    {
        tilt = useTilt;
        // The order of these calls gives each scene its build index, which LoadScene passes to
        // OnLevelWasLoaded: FirstScene 0, LevelSelect 1, Game 2, Lvl 3.
        Engine.AddScene("FirstScene", () => Build(FirstScene));
        Engine.AddScene("LevelSelect", () => Build(LevelSelect));
        Engine.AddScene("Game", () => Build(Game));
        Engine.AddScene("Lvl", () => Build(Lvl));
    }

    static void Build(System.Action build)
    {
        // Both lists are cleared before each build, so Tap and Show see only the loaded scene's
        // entries, even for objects kept across loads.
        buttons.Clear();
        panels.Clear();
        build();
    }

    /// <summary>
    /// Calls what the onClick of the scene's active button of that name would call.
    /// </summary>
    public static void Tap(string name)
    {
        // With no match, FirstOrDefault gives a tuple of nulls, and its null click is the
        // not-found test below. Only an active button counts, so of the two Restart buttons the
        // one in the shown menu is tapped, and a button in a hidden panel answers No button.
        var button = buttons.FirstOrDefault(b => b.name == name && b.go != null && b.go.activeInHierarchy);
        if (button.click == null)
        {
            System.Console.WriteLine("No button " + name);
            return;
        }
        // An exception from the action is logged as an error, so the command loop goes on.
        try
        {
            button.click();
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Prints each active Text, each active ProgressBar's fill and each active menu panel.
    /// </summary>
    public static void Show()
    {
        foreach (Text t in Object.FindObjectsOfType<Text>())
            System.Console.WriteLine(t.gameObject.name + ": " + t.text.Replace("\n", "\\n"));
        foreach (ProgressBar b in Object.FindObjectsOfType<ProgressBar>())
            System.Console.WriteLine(b.gameObject.name + " bar: " + (b.horizontal ? b.mask.anchorMax.x : b.mask.anchorMax.y).ToString("0.00"));
        foreach (GameObject p in panels.Where(p => p != null && p.activeInHierarchy))
            System.Console.WriteLine(p.name + " shown");
    }

    /// <summary>
    /// Builds the opening menu: a Play button, the ads controller with its unit IDs and Unity Ads
    /// game ID, and the text label given to its console field.
    /// </summary>
    static void FirstScene()
    {
        var firstScene = new GameObject("FirstScene").AddComponent<FirstScene>();
        RectTransform canvas = Ui("Canvas", null);
        Button("Play", Ui("Play", canvas).gameObject, firstScene.Play);
        var ads = new GameObject("AdsController").AddComponent<AdsController>();
        ads.topBannerUnitIdAndroid = "top-banner-unit";
        ads.largeBannerUnitIdAndroid = "large-banner-unit";
        ads.mixedBannerUnitIdAndroid = "mixed-banner-unit";
        ads.useUnityAds = true;
        ads.unityAdsGameID = 1000001;
        ads.console = Label("console", canvas);
    }

    /// <summary>
    /// Builds the upgrade menu: money and stat labels, three upgrade buttons, four level icons, and
    /// a load menu shown from the start.
    /// </summary>
    static void LevelSelect()
    {
        RectTransform canvas = Ui("Canvas", null);
        var levelSelect = Ui("LevelSelect", canvas).gameObject.AddComponent<LevelSelect>();
        levelSelect.lblBalance = Label("lblBalance", canvas);
        levelSelect.lblMaxSpeed = Label("lblMaxSpeed", canvas);
        levelSelect.lblUpgradeSpeedCost = Label("lblUpgradeSpeedCost", canvas);
        levelSelect.lblHealth = Label("lblHealth", canvas);
        levelSelect.lblUpgradeHealthCost = Label("lblUpgradeHealthCost", canvas);
        Button("UpgradeSpeed", Ui("UpgradeSpeed", canvas).gameObject, levelSelect.UpgradeSpeed);
        Button("UpgradeHealth", Ui("UpgradeHealth", canvas).gameObject, levelSelect.UpgradeHealth);
        Button("GetMoney", Ui("GetMoney", canvas).gameObject, levelSelect.GetMoney);
        var open = new Sprite { name = "open" };
        var closed = new Sprite { name = "closed" };
        // Icons Level0 to Level3 are children of the LevelSelect object. Each is a button named as
        // itself that calls its own Click, with its cost label named Level0Cost and so on.
        for (int i = 0; i < 4; i++)
        {
            RectTransform iconRect = Ui("Level" + i, levelSelect.transform);
            var icon = iconRect.gameObject.AddComponent<LevelSelectIcon>();
            icon.levelSelectMenu = levelSelect;
            icon.levelNum = i;
            icon.openSprite = open;
            icon.closeSprite = closed;
            icon.img = iconRect.gameObject.AddComponent<Image>();
            icon.lblCost = Label("Level" + i + "Cost", iconRect);
            Button("Level" + i, iconRect.gameObject, icon.Click);
        }
        Loader(canvas);
    }

    /// <summary>
    /// Builds the race: the HUD bars and menus, the finish, 13 bikes, the shot seeker, both road
    /// creators and an Ader.
    /// </summary>
    static void Game()
    {
        RectTransform canvas = Ui("Canvas", null);
        var game = new GameObject("GameController").AddComponent<GameController>();
        game.hp = Bar("hp", canvas);
        game.nitro = Bar("nitro", canvas);
        game.arrow = Ui("Arrow", canvas).gameObject.AddComponent<Arrow>();
        game.winMenu = Panel("winMenu", canvas);
        game.failMenu = Panel("failMenu", canvas);
        Button("Restart", Ui("Restart", game.winMenu).gameObject, game.Restart);
        // Both Restart buttons sit in panels that start hidden, so Tap reaches one only after the
        // game shows its menu.
        Button("Restart", Ui("Restart", game.failMenu).gameObject, game.Restart);
        game.placeText = Label("placeText", canvas);
        game.placeText.gameObject.SetActive(false);
        // A trigger 40 wide and 10 high across the road at z = 1000 marks the finish.
        game.finish = Box("Finish", null, new Vector3(0, 0, 1000), new Vector3(40, 10, 1), true).AddComponent<Finish>();
        game.loader = Loader(canvas);

        // The player's bike behind a grid of 12 rivals: 13 = 7 + 2*3 bikes for level 3.
        MotoAI player = Moto("Player", false, new Vector3(0, 0, -9));
        game.player = player;
        for (int i = 0; i < 12; i++)
            Moto("Rival" + i, true, new Vector3(-4 + 2 * (i % 5), 0, -3 * (i / 5)));
        Button("AttackLeft", Ui("AttackLeft", canvas).gameObject, player.AttackLeft);
        Button("AttackRight", Ui("AttackRight", canvas).gameObject, player.AttackRight);
        // Two buttons stand for the two calls, one for Nitro(true) and one for Nitro(false).
        Button("NitroOn", Ui("NitroOn", canvas).gameObject, () => player.Nitro(true));
        Button("NitroOff", Ui("NitroOff", canvas).gameObject, () => player.Nitro(false));

        // A trigger box 20 by 4 by 20 at the origin, with an inactive template for its aim marker.
        var seeker = Box("ShotTargetSeeker", null, Vector3.zero, new Vector3(20, 4, 20), true).AddComponent<ShotTargetSeeker>();
        seeker.player = player;
        seeker.delta = new Vector3(0, 2, 0);
        seeker.aimPref = Template(new GameObject("Aim")).AddComponent<Billboard>();
        Button("Shot", Ui("Shot", canvas).gameObject, seeker.Shot);

        var roads = new GameObject("RoadCreator").AddComponent<RoadCreator>();
        roads.roads = new[] { Piece(Template(new GameObject("RoadPiece")), 50) };
        // The car template is a solid box carrying Obstacle and Car, and that one Car goes to both
        // road creators.
        GameObject carObject = Template(Box("Car", null, Vector3.zero, new Vector3(2, 1.5f, 4), false));
        carObject.AddComponent<Obstacle>();
        Car car = carObject.AddComponent<Car>();
        roads.cars = new[] { car };
        // Pickups are inactive trigger templates 1.5 by 2 by 1.5, and each bonus script's go is
        // set to its own object.
        GameObject ammo = Pickup("Ammo"), nitro = Pickup("Nitro"), lifes = Pickup("Lifes");
        ammo.AddComponent<Ammo>().go = ammo;
        nitro.AddComponent<Nitro>().go = nitro;
        lifes.AddComponent<Lifes>().go = lifes;
        roads.bonusPrefs = new[] { ammo.transform, nitro.transform, lifes.transform };

        // Made before its pieces, so it moves a piece ahead before the piece culls itself.
        var leapfrog = new GameObject("RoadCreator2").AddComponent<RoadCreator2>();
        leapfrog.autoPrefs = new[] { car };
        leapfrog.roadOne = Piece(new GameObject("RoadOne"), 100);
        leapfrog.roadTwo = Piece(new GameObject("RoadTwo"), 100);
        // RoadOne is at z = 0 and RoadTwo at z = 100, so with lengths of 100 they are placed one
        // length apart.
        leapfrog.roadTwo.transform.position = new Vector3(0, 0, 100);
        leapfrog.forwardPositions = new[] { 1.5f, 4.5f };
        // The backward positions mirror the forward ones about zero.
        leapfrog.backwardPositions = new[] { -1.5f, -4.5f };

        new GameObject("Ader").AddComponent<Ader>();
    }

    /// <summary>
    /// Builds a scene with only an OpenLevel button, which calls OpenNextLevel.OpenLevel.
    /// </summary>
    static void Lvl()
    {
        var openNextLevel = new GameObject("OpenNextLevel").AddComponent<OpenNextLevel>();
        Button("OpenLevel", Ui("OpenLevel", Ui("Canvas", null)).gameObject, openNextLevel.OpenLevel);
    }

    /// <summary>
    /// Builds a bike: a solid 1 by 1.5 by 2 box with a Rigidbody, a two-layer Animator, a Biker
    /// trigger above it and two hidden weapons. A rival also gets a CollisionSolver and two
    /// sensors; the player gets a camera 3 up and 6 behind.
    /// </summary>
    static MotoAI Moto(string name, bool ai, Vector3 position)
    {
        GameObject root = Box(name, null, position, new Vector3(1, 1.5f, 2), false);
        var moto = root.AddComponent<MotoAI>();
        moto.AI = ai;
        // Only the player's bike can steer by tilt, and only when Register got true.
        moto.useAccelerometr = tilt && !ai;
        moto.bike = root.transform;
        root.AddComponent<Rigidbody>();
        root.AddComponent<Animator>().layerCount = 2;
        Box("Biker", root.transform, new Vector3(0, 1, 0), new Vector3(0.6f, 1, 0.6f), true).AddComponent<Biker>().moto = moto;
        moto.leftWeapon = Weapon("LeftWeapon", root.transform, -1);
        moto.rightWeapon = Weapon("RightWeapon", root.transform, 1);
        if (ai)
        {
            root.AddComponent<CollisionSolver>();
            // The sensors reach forward from the bike's position. BikerSensor spans z 0 to 12 and
            // is 6 wide; ObstacleSensor spans z 0 to 30 and is 4 wide.
            Box("BikerSensor", root.transform, new Vector3(0, 1, 6), new Vector3(6, 2, 12), true).AddComponent<BikerSensor>().ai = moto;
            Box("ObstacleSensor", root.transform, new Vector3(0, 1, 15), new Vector3(4, 2, 30), true).AddComponent<ObstacleSensor>().ai = moto;
        }
        else
        {
            GameObject cam = new GameObject("Camera");
            cam.transform.parent = root.transform;
            cam.transform.localPosition = new Vector3(0, 3, -6);
            cam.AddComponent<Camera>();
        }
        return moto;
    }

    /// <summary>
    /// Reaches a rival within 1 ahead and 1 sideways on its side; shown only while swung.
    /// </summary>
    static GameObject Weapon(string name, Transform moto, int hand)
    {
        // With hand -1 the box is 1.2 wide, centred at x = -0.8, so it spans x -1.4 to -0.2 and z
        // -0.5 to 1.5 around the bike; hand 1 mirrors it.
        GameObject weapon = Box(name, moto, new Vector3(0.8f * hand, 1, 0.5f), new Vector3(1.2f, 1, 2), true);
        weapon.AddComponent<Weapon>().hand = hand;
        // While inactive, the weapon meets no trigger.
        weapon.SetActive(false);
        return weapon;
    }

    static GameObject Box(string name, Transform parent, Vector3 localPosition, Vector3 size, bool trigger)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        // With a null parent, the local position is the world position.
        go.transform.localPosition = localPosition;
        Collider box = go.AddComponent<Collider>();
        box.size = size;
        // The trigger flag decides whether the box only reports overlaps or is solid.
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Pickup(string name) => Template(Box(name, null, Vector3.zero, new Vector3(1.5f, 2, 1.5f), true));

    static RoadDistance Piece(GameObject go, float length)
    {
        // A road piece is Road plus a RoadDistance that holds its length.
        go.AddComponent<Road>();
        RoadDistance piece = go.AddComponent<RoadDistance>();
        piece.length = length;
        return piece;
    }

    /// <summary>
    /// A prefab: kept inactive, it gets no messages; Instantiate makes active copies.
    /// </summary>
    static GameObject Template(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static RectTransform Ui(string name, Transform parent)
    {
        // Passing typeof(RectTransform) makes the object's transform a RectTransform, which the
        // cast relies on.
        var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rt.parent = parent;
        return rt;
    }

    static Text Label(string name, Transform parent) => Ui(name, parent).gameObject.AddComponent<Text>();

    /// <summary>
    /// Only records the entry for Tap; nothing is added to the object.
    /// </summary>
    static void Button(string name, GameObject go, System.Action click) => buttons.Add((name, go, click));

    /// <summary>
    /// A menu panel, hidden until the game shows it.
    /// </summary>
    static RectTransform Panel(string name, Transform parent)
    {
        RectTransform panel = Ui(name, parent);
        panel.gameObject.SetActive(false);
        panels.Add(panel.gameObject);
        return panel;
    }

    static SceneLoader Loader(Transform canvas)
    {
        var loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
        loader.loadMenu = Panel("loadMenu", canvas);
        // The load menu is registered as a panel like the others, so Show lists it while it is
        // active, but unlike them it starts shown.
        loader.loadMenu.gameObject.SetActive(true);
        loader.progress = Bar("loadBar", loader.loadMenu);
        return loader;
    }

    /// <summary>
    /// A horizontal bar with its mask, and the bg under the mask.
    /// </summary>
    static ProgressBar Bar(string name, Transform parent)
    {
        RectTransform bar = Ui(name, parent);
        var progress = bar.gameObject.AddComponent<ProgressBar>();
        progress.horizontal = true;
        // The mask is the bar's child and bg is the mask's child. Show reads the mask's
        // anchorMax.x because the bar is horizontal.
        progress.mask = Ui("mask", bar);
        progress.bg = Ui("bg", progress.mask);
        return progress;
    }
}
