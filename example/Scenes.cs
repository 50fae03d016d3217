/*
 * Builds, in code, the three scenes the game loads by name, registering each builder method with
 * Engine, and fills the store catalog with product prices. Small helpers create objects with
 * components, inactive holders, positioned points, named materials and ON/OFF toggles. Blanks
 * fills serialized UI fields by reflection, so behaviours find non-null references. Inside each
 * builder a field must be filled before its transform is used as a parent, so filtered Blanks
 * calls run first and a final unfiltered call picks up the remaining fields. NodeCount and
 * NodeSpacing shape the race: path length, road size, finish point and barrier positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FENLANO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;

/// <summary>
/// The scenes the game loads by name, built in code from the game's classes and wired as the
/// Unity editor would save them. Art and UI are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Eleven nodes spaced 150 apart span (11 - 1) × 150 = 1500 units along z. MainGame uses that
    /// length for the road and the finish gizmo.
    /// </summary>
    public const int NodeCount = 11;
    public const float NodeSpacing = 150f;
    /// <summary>
    /// The array position is the bike index: garage bikes and player bikes are built in this order,
    /// and unlock and upgrade keys are named from these entries.
    /// </summary>
    public static readonly string[] BikeNames = { "Scout", "Harley", "Duke", "R1" };

    public static void Register()
    {
        Engine.RegisterScene("Main_Menu", MainMenu);
        Engine.RegisterScene("Main_Game", MainGame);
        Engine.RegisterScene("Bike_Switch", BikeSwitchScene);
        // Products and prices pair up by index, so both arrays must keep the same length, six
        // here.
        string[] products = { "pack1_standard", "pack2_touring", "pack3_sports", "pack4_cruiser", "pack5_luxury", "specialoffer_1" };
        decimal[] prices = { 0.99m, 1.99m, 2.99m, 3.99m, 4.99m, 3.99m };
        for (int i = 0; i < products.Length; i++)
            UnityPurchasing.catalog[products[i]] = prices[i];
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object at its parent's origin; a null
    /// parent leaves it at the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// The object is created active and then switched off, so anything it holds starts hidden until
    /// code activates it.
    /// </summary>
    static GameObject Inactive(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Gives each unset UI field of target (or only those whose names start with one of prefixes)
    /// a blank object named after the field, under parent.
    /// </summary>
    static void Blanks(object target, Transform parent, params string[] prefixes)
    {
        // Public fields, plus private fields marked SerializeField, are the fields Unity
        // serializes, and these are the ones filled here.
        foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
            // A field matches when its name starts with any prefix; with no prefixes given, every
            // serialized field matches.
            if (prefixes.Length > 0 && !prefixes.Any(f.Name.StartsWith)) continue;
            object value = f.GetValue(target);
            Type t = f.FieldType;
            // Only null fields are replaced, so values set earlier, such as toggles, survive later
            // calls. Text and Image get a RectTransform, Button also gets an Image, and a Sprite
            // is a plain object outside the hierarchy.
            if (value == null && t == typeof(GameObject)) value = Make(f.Name, parent);
            else if (value == null && (t == typeof(Text) || t == typeof(Image))) value = Make(f.Name, parent, typeof(RectTransform), t).GetComponent(t);
            else if (value == null && t == typeof(Button)) value = Make(f.Name, parent, typeof(RectTransform), typeof(Image), t).GetComponent(t);
            else if (value == null && t == typeof(RectTransform)) value = Make(f.Name, parent, t).transform;
            else if (value == null && (t == typeof(Animator) || t == typeof(AudioSource))) value = Make(f.Name, parent, t).GetComponent(t);
            else if (value == null && t == typeof(Sprite)) value = new Sprite { name = f.Name };
            else if (t.IsClass && t.IsNested && t.GetCustomAttribute<SerializableAttribute>() != null)
            {
                value = value ?? Activator.CreateInstance(t);
                Blanks(value, parent);
            }
            else continue;
            f.SetValue(target, value);
        }
    }

    static Transform Point(string name, Transform parent, Vector3 local, Vector3 euler = default(Vector3))
    {
        Transform t = Make(name, parent).transform;
        t.localPosition = local;
        // Euler angles are in degrees and apply in local space, like the position.
        t.localRotation = Quaternion.Euler(euler);
        return t;
    }

    static Material[] Materials(string prefix, int count)
    {
        // For example, Materials("Rider_", 5) gives materials named Rider_0 through Rider_4.
        return Enumerable.Range(0, count).Select(i => new Material { name = prefix + i }).ToArray();
    }

    static Transform Toggle(string name, Transform parent)
    {
        Transform t = Make(name, parent, typeof(RectTransform)).transform;
        Add<Image>("Image", t);
        Add<Text>("Text", t).text = "ON";
        Add<Text>("Text (1)", t).text = "OFF";
        return t;
    }

    static void MainMenu()
    {
        Transform canvas = Make("Canvas").transform;
        // Player_DB and Info_Prompter are created at the root with no fields set.
        Make("Player_DB", null, typeof(Player_DB));
        Make("Info_Prompter", null, typeof(Info_Prompter));
        adMobManager ads = Add<adMobManager>("adMobManager");
        ads.interAndroidIDPlay = "interstitial_play";
        ads.interAndroidIDGameFinish = "interstitial_level";
        ads.interAndroidIDGameExit = "interstitial_exit";

        Camera cam = Make("Main Camera", null, typeof(Camera), typeof(DepthOfFieldDeprecated)).GetComponent<Camera>();
        cam.transform.position = new Vector3(0, 2, -6);
        cam.transform.eulerAngles = new Vector3(10, 0, 0);

        GameObject menu = Make("Menu");
        Main_Menu_Manger mmm = menu.AddComponent<Main_Menu_Manger>();
        Garage_Manager gm = menu.AddComponent<Garage_Manager>();
        Level_Manager lm = menu.AddComponent<Level_Manager>();

        mmm.moreGamesURL = "https://example.com/more-games";
        mmm.adGameURL = "https://example.com/ad-game";
        mmm.PP_Music = "Last_MUS";
        mmm.PP_Sound = "Last_SND";
        mmm.PP_Controls = "Last_CTRL";
        mmm.onColor = Color.green;
        // settingsDialogue is filled first because the two toggles and controlsButton are parented
        // under it on the next lines.
        Blanks(mmm, canvas, "settingsDialogue");
        mmm.musicBTN = Toggle("musicBTN", mmm.settingsDialogue.transform);
        mmm.soundBTN = Toggle("soundBTN", mmm.settingsDialogue.transform);
        Blanks(mmm, mmm.settingsDialogue.transform, "controlsButton");
        mmm.garageOBJ = Inactive("Garage", canvas);
        // A single Animator on the inactive garage object serves both the menu manager and the
        // garage manager.
        mmm.garageAnime = gm.garageAnime = mmm.garageOBJ.AddComponent<Animator>();
        // This unfiltered call puts every remaining menu field under the canvas, including
        // iapDialogue, which the shop setup at the end of MainMenu uses as a parent.
        Blanks(mmm, canvas);

        Transform bikes = Make("Garage_Bikes").transform;
        gm.allBikes = new GameObject[BikeNames.Length];
        for (int i = 0; i < BikeNames.Length; i++)
        {
            GameObject bike = Make(BikeNames[i], bikes, typeof(AutoMoveAndRotate));
            Garage_Bike_Stats stats = bike.AddComponent<Garage_Bike_Stats>();
            stats.bikeName = BikeNames[i];
            // Prices scale with the bike index: unlock costs 0, 4000, 8000 and 12000. Index 2 gets
            // upgrades of 1500, 3000 and 6000. Index 0 has an empty lock key; the others use the
            // "UL_" prefix that Special_Offer_Manager reads.
            stats.Prices_Upgrades = new Garage_Bike_Stats.StatsAndPrices
            {
                unlockPrice = 4000 * i,
                bikeLockPF = i == 0 ? "" : "UL_" + BikeNames[i],
                engineUGPF = "EN_" + BikeNames[i],
                brakesUGPF = "BR_" + BikeNames[i],
                tyresUGPF = "TY_" + BikeNames[i],
                baseUpgradePrice = 500 * (i + 1),
                firstUpgradePrice = 1000 * (i + 1),
                secondUpgradePrice = 2000 * (i + 1)
            };
            // The three views are placed relative to the bike, so they follow it wherever the
            // garage moves it.
            stats.engineView = Point("EngineView", bike.transform, new Vector3(1, 1, -1.5f), new Vector3(20, -30, 0));
            stats.tyreView = Point("TyreView", bike.transform, new Vector3(-1.5f, 0.5f, 1), new Vector3(10, 120, 0));
            stats.handlingView = Point("HandlingView", bike.transform, new Vector3(0, 1.5f, 1.5f), new Vector3(30, 180, 0));
            gm.allBikes[i] = bike;
        }

        GameObject rider = Make("Rider", bikes, typeof(Animator));
        gm.riderRen = rider.AddComponent<Renderer>();
        gm.rig = rider.AddComponent<Rider_Idles_Garage>();
        gm.rig.riderAnimator = rider.GetComponent<Animator>();
        gm.rig.idleStates = new string[] { "Idle_1", "Idle_2", "Idle_3" };
        gm.allRiders = Materials("Rider_", 5);
        // The rider starts with the first of the five rider materials.
        gm.riderRen.material = gm.allRiders[0];
        gm.riderCosts = new int[] { 1000, 2000, 3000, 4000 };
        gm.riderUnlockPPs = new string[] { "UL_Rider1", "UL_Rider2", "UL_Rider3", "UL_Rider4" };
        gm.theCam = cam;
        gm.characterSelectionCamPos = Point("CharacterSelectionCamPos", null, new Vector3(3, 1.5f, -3), new Vector3(10, -45, 0));
        gm.levelSelectionInterface = Inactive("levelSelectionInterface", canvas);
        gm.bikeTexts = new Garage_Manager.bikeStats();
        // garageUI, updateUI and purchaseWindow come first because the following calls use their
        // transforms as parents. upgradeStatsHud, filled on the next line, is then the parent for
        // the rest of bikeTexts.
        Blanks(gm, mmm.garageOBJ.transform, "garageUI", "updateUI", "purchaseWindow");
        Blanks(gm, gm.garageUI.transform, "lockIMG", "buyBTN", "freeTrialWindow", "upgradeStatsHud");
        Blanks(gm.bikeTexts, gm.garageUI.transform, "bikeNameHeading", "bikeCostText");
        Blanks(gm.bikeTexts, gm.upgradeStatsHud.transform);
        Blanks(gm, gm.updateUI.transform, "upadteUIText");
        Blanks(gm, gm.purchaseWindow.transform, "purchaseText");
        Blanks(gm, gm.buyBTN.transform, "riderPriceText");
        // The final unfiltered call places every garage field still null under the garage object.
        Blanks(gm, mmm.garageOBJ.transform);

        lm.levelDetails = new Level_Manager.levelPlayerPrefs[4];
        for (int i = 0; i < 4; i++)
        {
            Transform button = Make("Level_" + i, gm.levelSelectionInterface.transform, typeof(RectTransform)).transform;
            // Each level gets keys such as "LV0_UL", "LV0_Stars" and "LV0_BT", a lock image, a
            // number and best-time text, and three star images.
            lm.levelDetails[i] = new Level_Manager.levelPlayerPrefs
            {
                levelNumber = i,
                levelUnlockPF = "LV" + i + "_UL",
                levelStarsPF = "LV" + i + "_Stars",
                levelBestTime = "LV" + i + "_BT",
                lockImage = Add<Image>("Lock", button),
                levelNum = Add<Text>("Number", button),
                bestTimeText = Add<Text>("BestTime", button),
                Stars = Enumerable.Range(1, 3).Select(s => Add<Image>("Star_" + s, button)).ToArray()
            };
            // Displayed numbers start at 1, so level index 0 shows "1".
            lm.levelDetails[i].levelNum.text = (i + 1).ToString();
        }
        // Hiding the first level's lock image makes it look unlocked from the start.
        lm.levelDetails[0].lockImage.gameObject.SetActive(false);
        lm.allTips = new string[] { "Tip: brake before the sharp turns.", "Tip: riding at top speed earns a bonus.", "Tip: every checkpoint adds time to the clock." };
        // loadingScreen must exist before its tip text and loading bar are parented under it.
        Blanks(lm, gm.levelSelectionInterface.transform, "loadingScreen");
        Blanks(lm, lm.loadingScreen.transform, "loadingTipTxt", "loadingBar");
        Blanks(lm, gm.levelSelectionInterface.transform);

        Check_Achievements ca = Add<Check_Achievements>("Achievements");
        string[] keys = { "GSG", "ER", "SC", "KC", "BK", "BS", "RC", "MM", "FH", "LW" };
        string[] ids = { "GET_SET_GO", "EXPERT_RIDER", "STREET_CHAMP", "PLACEHOLDER", "BIKE_KEEPER", "BIG_SHOT", "RACING_CHAMP", "MARVELLOUS_MALES", "FLY_HIGH", "LIKE_THE_WIND" };
        string[] fields = { "GetSetGo", "ExpertRider", "StreetChamp", "kaChing", "BikeKeeper", "BigShot", "RacingChamp", "MarvellousMales", "FlyHigh", "LikeTheWind" };
        string[] idFields = { "getSetGoID", "expertRiderID", "streetChampID", "kaChingID", "bikeKeeperID", "bigShotID", "racingChampID", "marvellousID", "flyHighID", "likeWindID" };
        // The four arrays are read in step by index, ten entries each. Every named public string
        // field receives a "PL_" key and an achievement id. A misspelled field name makes GetField
        // return null, and SetValue then throws.
        for (int i = 0; i < keys.Length; i++)
        {
            typeof(Check_Achievements).GetField(fields[i]).SetValue(ca, "PL_" + keys[i]);
            typeof(Check_Achievements).GetField(idFields[i]).SetValue(ca, "ACHIEVEMENT_ID_" + ids[i]);
        }
        ca.profileName = new Text[] { Add<Text>("ProfileName", canvas) };
        ca.profilePic = new Image[] { Add<Image>("ProfilePic", canvas) };

        GameObject shop = Make("Shop");
        Special_Offer_Manager som = shop.AddComponent<Special_Offer_Manager>();
        In_App_Purchase_Manager iap = shop.AddComponent<In_App_Purchase_Manager>();
        iap.moneyPlayerPref = "PL_Money";
        // Both shop components sit on one object, and the purchase manager keeps a direct
        // reference to the offer manager.
        iap.som = som;
        som.offerWindow = Make("offerWindow", canvas);
        iap.purchaseSuccessfulPrompt = Inactive("purchaseSuccessfulPrompt", canvas);
        Blanks(iap, iap.purchaseSuccessfulPrompt.transform, "purchasePromptContents");
        // mmm.iapDialogue exists only because of the unfiltered Blanks call on the menu manager
        // earlier, so this line must stay after it.
        Blanks(iap, mmm.iapDialogue.transform);
    }

    static void MainGame()
    {
        Transform canvas = Make("Canvas").transform;
        BoxCollider road = Add<BoxCollider>("Road");
        // With 11 nodes at 150 apart, length is 1500.
        float length = (NodeCount - 1) * NodeSpacing;
        // The collider's center is at y = -0.5 with height 1, so its top surface is at y = 0,
        // where BikeControl's downward ray lands. The length + 60 adds 30 units beyond each end of
        // the path.
        road.center = new Vector3(0, -0.5f, length / 2);
        road.size = new Vector3(30, 1, length + 60);

        AI_Path path = Add<AI_Path>("Path");
        path.lineColor = Color.white;
        for (int i = 0; i < NodeCount; i++)
        {
            // Nodes sit at z = 0, 150, …, 1500, in the same order as their indexes.
            path.nodes.Add(Point("Node_" + i, path.transform, new Vector3(0, 0, i * NodeSpacing)));
        }
        // The node index must be below NodeCount; these mark nodes 3, 6 and 7.
        SpeedNode(path, 3, Node_Speed_Info.typeOfSpeed.Increase, 0);
        SpeedNode(path, 6, Node_Speed_Info.typeOfSpeed.Decrease, 0.5f);
        SpeedNode(path, 7, Node_Speed_Info.typeOfSpeed.ReverseDec, 0.5f);
        GizmoObject finish = Add<GizmoObject>("Finish_Gizmo");
        // The finish gizmo sits 2 units above the last node, at z = length.
        finish.transform.position = new Vector3(0, 2, length);

        Camera cam = Make("Race Camera", null, typeof(Camera), typeof(BlurOptimized), typeof(Grayscale)).GetComponent<Camera>();
        BikeCamera bikeCam = cam.gameObject.AddComponent<BikeCamera>();
        cam.gameObject.AddComponent<Starting_Effect>();

        GameObject manager = Make("Game_Manager");
        Menu_Manager mm = manager.AddComponent<Menu_Manager>();
        // Rank_Manager must share this object with Menu_Manager, because it finds Menu_Manager
        // with GetComponent in Awake.
        manager.AddComponent<Rank_Manager>();
        mm.theBikeCam = bikeCam;
        mm.countDownIncSpeed = 0.02f;
        mm.colorFadeSpeed = 0.02f;
        mm.botNames = new List<string> { "Axel", "Bruno", "Carlos", "Dario", "Enzo" };
        mm.playerSkins = Materials("Skin_", 5);
        Transform countDown = Make("CountDown", canvas, typeof(RectTransform)).transform;
        mm.countDownText = Add<Text>("countDownText", countDown);
        mm.typeOfRaceText = Add<Text>("typeOfRaceText", countDown);
        // gameOverScreen and bikeUI are filled first because they become parents below. The
        // screens inside gameOverScreen are then parents for their own fields, and the last call
        // fills the rest under the canvas.
        Blanks(mm, canvas, "gameOverScreen", "bikeUI");
        mm.pauseUI = Inactive("pauseUI", canvas);
        Blanks(mm, mm.gameOverScreen.transform, "raceScreen1", "cpScreen1", "screen2Circle", "levelRewardText", "bonusRewardText", "totalText", "victoryText", "star", "next", "RetryBTN", "transitionAnimation", "rewardAdsDoubleBTN");
        Blanks(mm, mm.raceScreen1.transform, "racePositionScr1Text", "rank", "timing");
        Blanks(mm, mm.cpScreen1.transform, "cp");
        Blanks(mm, mm.screen2Circle.transform, "position");
        Blanks(mm, mm.pauseUI.transform, "soundStatusText", "tchImage", "tiltImage");
        Blanks(mm, mm.bikeUI.transform, "noTiltControls", "raceBTN", "brakeBTN");
        Blanks(mm, canvas);

        mm.playerBikes = new BikeControl[BikeNames.Length];
        for (int i = 0; i < BikeNames.Length; i++)
        {
            BikeControl bc = Bike(BikeNames[i]);
            // Each player bike follows the shared path. Rank_Manager reads playerPosition to rank
            // the player, and Player_Bonuses reads BikeControl on the same object.
            bc.gameObject.AddComponent<playerPosition>().myPath = path;
            bc.gameObject.AddComponent<Player_Bonuses>();
            Transform camPoints = Make("Cam_Points", bc.transform).transform;
            Point("Point_0", camPoints, new Vector3(-5, 2, 5), new Vector3(10, 135, 0));
            Point("Point_1", camPoints, new Vector3(5, 2, 5), new Vector3(10, -135, 0));
            Point("Point_2", camPoints, new Vector3(0, 2.5f, -6), new Vector3(10, 0, 0));
            mm.playerBikes[i] = bc;
        }

        GameObject[] rivals = new GameObject[3];
        for (int i = 0; i < rivals.Length; i++)
        {
            BikeControl bc = Bike("Rival_" + (i + 1));
            AI_Bike_Settings abs = bc.gameObject.AddComponent<AI_Bike_Settings>();
            // Five difficulty levels, with speed and power multipliers running 0.8, 0.85, 0.9,
            // 0.95 and 1.0 for d = 0 to 4.
            abs.difficultyLevels = Enumerable.Range(0, 5).Select(d => new AI_Bike_Settings.difficultyVariables
            {
                name = "Level " + (d + 1),
                waitTime = 3f,
                nodeFollowDistance = 4f,
                maxSpeedMultiplier = 0.8f + 0.05f * d,
                enginePowerMultiplier = 0.8f + 0.05f * d
            }).ToArray();
            abs.Steer_Less_4 = 0.9f;
            abs.Steer_Less_6 = 0.8f;
            abs.Steer_Less_8 = 0.7f;
            abs.Steer_Less_10 = 0.6f;
            abs.Steer_More_10 = 0.5f;
            AI_Movement ai = bc.gameObject.AddComponent<AI_Movement>();
            ai.myPath = path;
            ai.fallDistance = 5f;
            ai.Skill = i + 1;
            // The three rivals start inactive and the same array is shared by every level.
            bc.gameObject.SetActive(false);
            rivals[i] = bc.gameObject;
        }

        string[] names = { "Sprint", "Checkpoint", "Sprint Reverse", "Checkpoint Reverse" };
        mm.allLevels = new Menu_Manager.levels[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Levels 2 and 3 run the path backwards, from node 10 to node 0.
            bool reverse = i >= 2;
            GameObject obstacles = Make("Obstacles_" + i);
            BoxCollider box = Add<BoxCollider>("Barrier_" + i, obstacles.transform);
            // The barrier sits at z = (2 + i) × 150 + 75, so level 0 gets z = 375 and level 3 gets
            // z = 825. x is 4 for levels 0 and 1, 0 for level 2 and -4 for level 3.
            box.transform.position = new Vector3(i == 2 ? 0 : reverse ? -4 : 4, 0, (2 + i) * NodeSpacing + NodeSpacing / 2);
            box.center = new Vector3(0, 1, 0);
            box.size = new Vector3(2, 2, 2);
            // Rewards rise by 100 per level, so level 1 pays 600, 400 and 250. In a checkpoint
            // race Rank_Manager starts the clock at startTime and adds timePerCP for each
            // checkpoint passed.
            mm.allLevels[i] = new Menu_Manager.levels
            {
                name = names[i],
                startPoint = reverse ? NodeCount - 1 : 0,
                endPoint = reverse ? 0 : NodeCount - 1,
                obstacles = obstacles,
                opponents = rivals,
                reward1 = 500 + 100 * i,
                reward2 = 300 + 100 * i,
                reward3 = 150 + 100 * i,
                startTime = 12f,
                timePerCP = 5.5f,
                stars3Time = 12.5f,
                stars2Time = 10f
            };
        }
    }

    static void SpeedNode(AI_Path path, int node, Node_Speed_Info.typeOfSpeed operation, float breakTime)
    {
        Node_Speed_Info info = path.nodes[node].gameObject.AddComponent<Node_Speed_Info>();
        info.operation = operation;
        info.breakTime = breakTime;
    }

    /// <summary>
    /// A bike with its rider ("polySurface14" beside bikerMan), two camera views, a headlight
    /// trail and a rear mirror.
    /// </summary>
    static BikeControl Bike(string name)
    {
        // bikerMan is the transform that BikeCamera.FindBiker aims at. cameraSwitchView entry 0 is
        // View_1, and entry 1 is View_2.
        BikeControl bc = Add<BikeControl>(name);
        Transform rider = Make("Rider", bc.transform).transform;
        bc.bikeSetting.bikerMan = Point("Biker", rider, new Vector3(0, 1.2f, 0));
        Add<Renderer>("polySurface14", rider);
        bc.bikeSetting.cameraSwitchView.Add(Point("View_1", bc.transform, new Vector3(0, 1.4f, 0.3f)));
        bc.bikeSetting.cameraSwitchView.Add(Point("View_2", bc.transform, new Vector3(3, 1, 0), new Vector3(0, -90, 0)));
        FollowLight fl = Add<FollowLight>("Headlight", bc.transform);
        // The light sits on the same object as FollowLight, and the trail is its child.
        fl.target = fl.gameObject.AddComponent<Light>();
        fl.tr = Add<TrailRenderer>("Trail", fl.transform);
        RearLookAt mirror = Add<RearLookAt>("Mirror", bc.transform);
        mirror.transform.localPosition = new Vector3(0, 1.3f, 0.8f);
        // The mirror looks at the rider holder, not at the biker point inside it.
        mirror.target = rider;
        return bc;
    }

    static void BikeSwitchScene()
    {
        Make("Canvas");
        BoxCollider road = Add<BoxCollider>("Road");
        road.size = new Vector3(100, 1, 100);
        // The road's top is at y = 0, spanning 100 × 100 around the origin.
        road.center = new Vector3(0, -0.5f, 0);
        BoxCollider wall = Add<BoxCollider>("Wall");
        // The wall spans x from -10 to 20 at z = 20, across all three bikes' lanes (x = 0, 5, 10).
        // Riding forward, each bike's forward ray hits it and the bike stops.
        wall.center = new Vector3(5, 1, 20);
        wall.size = new Vector3(30, 2, 1);

        BikeSwitch bs = Add<BikeSwitch>("BikeSwitch");
        GameObject cam = Make("Camera", null, typeof(Camera), typeof(BikeCamera));
        Change_Bikes cb = cam.AddComponent<Change_Bikes>();
        bs.MyCamera = cam.transform;
        cb.allBikes = new GameObject[3];
        bs.Bikes = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Character arithmetic names the bikes Bike_A, Bike_B and Bike_C.
            BikeControl bc = Bike("Bike_" + (char)('A' + i));
            bc.transform.position = new Vector3(5 * i, 0, 0);
            cb.allBikes[i] = bc.gameObject;
            bs.Bikes[i] = bc.transform;
        }
    }
}
