// The host example: it plays the engine's part. It builds the assets and scenes in code (blank art),
// loads the menu, then reads one command a line, runs it and one frame, and prints what a player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Printed once at start and again for any line that fits no command form, a wrong word count
    /// included.
    /// </summary>
    const string Usage = "commands: call Type.Method [arg] | set Type.path value | get Type.path | wait seconds | texts";

    /// <summary>
    /// Every material Mat makes is built on this shader, so Build sets it before its first Mat
    /// call. The scene builders run later and reuse it.
    /// </summary>
    static Shader standard;
    /// <summary>
    /// Kept in statics so that each load screen scene, built whenever it is loaded, reuses the
    /// sprites Build made once.
    /// </summary>
    static Sprite[] trackBackgrounds, menuBackgrounds;

    public static void Main()
    {
        Build();
        Console.WriteLine(Usage);
        string line;
        // The loop ends at end of input, where ReadLine gives null.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
        Host.Quit();
    }

    public static void Build()
    {
        Host.Reset();
        standard = Shader.Find("Standard");
        trackBackgrounds = new[] { Blank("HarbourBackground"), Blank("ForestBackground"), Blank("DesertBackground") };
        menuBackgrounds = new[] { Blank("GarageBackground"), Blank("NightBackground") };

        Material rimPart = Mat("Rim"), spokes = Mat("Spokes"), spokesSpin = Mat("SpokesSpin"), tyre = Mat("Tyre"), tread = Mat("Tread");
        Material frontDisc = Mat("BrakeDiscFront"), rearDisc = Mat("BrakeDiscRear"), rimCenter = Mat("RimCenter");
        spokes.SetTexture("_MainTex", new Texture2D(256, 256));
        tyre.SetTexture("_MainTex", new Texture2D(256, 256));
        // CarPrefab picks from this array by index, so the order must stay: 0 rim, 1 spokes, 2
        // spinning spokes, 3 tyre, 4 tread, 5 front disc, 6 rear disc, 7 rim centre.
        Material[] parts = { rimPart, spokes, spokesSpin, tyre, tread, frontDisc, rearDisc, rimCenter };

        RCC_ChangableSpoilers spoilers = new RCC_ChangableSpoilers();
        spoilers.cars = new RCC_ChangableSpoilers.Car[3];
        string[] names = { "Hatch", "Coupe", "Drift King" };
        int[] prices = { 0, 50000, 120000 };
        // Each car gets its own paint and rim material objects, so painting one car's material
        // leaves the others alone. Torque and mass step with the index: k=0 gives 2590 and 1200,
        // k=1 gives 3885 and 1100, k=2 gives 5180 and 1000. The stock colour moves from (0.8, 0.1,
        // 0.1) to (0.2, 0.1, 0.7).
        for (int k = 0; k < 3; k++)
        {
            RCC_ChangableSpoilers.Car car = new RCC_ChangableSpoilers.Car();
            car.name = names[k];
            car.price = prices[k];
            car.carColor = Mat("Paint" + k);
            car.rimColor = Mat("RimPaint" + k);
            car.stockCarColor = new Color(0.8f - 0.3f * k, 0.1f, 0.1f + 0.3f * k);
            car.stockRimColor = new Color(0.7f, 0.7f, 0.7f);
            // The stock rim takes this car's rim material, the one CarSpawnerMenu paints with the
            // saved rim colour.
            car.stockRim = RimModel("StockRim" + k, car.rimColor);
            car.car = CarPrefab(k, 2590f + 1295f * k, 1200f - 100f * k, car.carColor, car.stockRim, parts);
            spoilers.cars[k] = car;
        }
        Host.AddResource("RCCAssets/RCC_ChangableSpoilers", spoilers);

        RCC_ChangableWheels wheels = new RCC_ChangableWheels();
        wheels.wheels = new RCC_ChangableWheels.ChangableWheels[3];
        // Alternative rims at indices 0 to 2, named Rim1 to Rim3. CarSpawnerMenu uses index -1 for
        // a car's stock rim instead.
        for (int k = 0; k < 3; k++)
        {
            wheels.wheels[k] = new RCC_ChangableWheels.ChangableWheels();
            wheels.wheels[k].wheel = RimModel("Rim" + (k + 1), Mat("RimModel" + (k + 1)));
        }
        Host.AddResource("RCCAssets/RCC_ChangableWheels", wheels);

        // Scenes are registered as builder delegates and are not run here. Both load screens share
        // one builder that differs only in toMenu, and all three tracks share TrackScene.
        Host.AddScene("Menu", MenuScene);
        Host.AddScene("LoadScreen", () => LoadScreenScene(false));
        Host.AddScene("LoadScreenToMenu", () => LoadScreenScene(true));
        foreach (string track in new[] { "Harbour", "Forest", "Desert" })
        {
            Host.AddScene(track, TrackScene);
        }
        Host.LoadFirstScene();
        Host.Frame();
    }

    static Material Mat(string name)
    {
        Material m = new Material(standard);
        m.name = name;
        m.color = Color.white;
        return m;
    }

    /// <summary>
    /// A 1280 by 720 sprite over the whole texture, with its pivot at the lower-left corner
    /// (Vector2.zero) and one pixel per unit.
    /// </summary>
    static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(1280, 720), new Rect(0, 0, 1280, 720), Vector2.zero, 1f);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// A stereo clip at 44100 samples a second, with the sample count truncated to an int: 1 second
    /// gives 44100 samples, 180 seconds gives 7938000.
    /// </summary>
    static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false);
    }

    /// <summary>
    /// The parent is set before localPosition, so the position is taken relative to the parent.
    /// With a null parent it is a world position.
    /// </summary>
    static GameObject Child(string name, Transform parent, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// A renderer on a new child at the parent's origin. Passing several materials gives it several
    /// slots, as the tyre gets both tyre and tread.
    /// </summary>
    static MeshRenderer Part(string name, Transform parent, params Material[] materials)
    {
        MeshRenderer renderer = Child(name, parent, Vector3.zero).AddComponent<MeshRenderer>();
        renderer.materials = materials;
        return renderer;
    }

    /// <summary>
    /// A loose, unparented rim object that serves as a template. CarPrefab and
    /// CarSpawnerMenu.SetWheels copy it into wheels with Instantiate.
    /// </summary>
    static GameObject RimModel(string name, Material material)
    {
        GameObject rim = new GameObject(name);
        rim.AddComponent<MeshRenderer>().material = material;
        return rim;
    }

    // The car prefab: the controller, dashboard, tyre smoke and spin effect over four wheels.
    static Transform CarPrefab(int k, float torque, float mass, Material paint, GameObject stockRim, Material[] parts)
    {
        GameObject car = new GameObject("Car" + k);
        RCC_CarControllerV3 controller = car.AddComponent<RCC_CarControllerV3>();
        // These are the car's stock values. CarSpawnerMenu reads them back as power and weight,
        // and CarSpawner overrides them with saved ones.
        controller.engineTorque = torque;
        car.AddComponent<Rigidbody>().mass = mass;
        Part("Body", car.transform, paint);

        Cluster cluster = car.AddComponent<Cluster>();
        cluster.speedNeedle = Child("SpeedNeedle", car.transform, new Vector3(-0.3f, 0.8f, 0.6f));
        cluster.rpmNeedle = Child("RpmNeedle", car.transform, new Vector3(-0.5f, 0.8f, 0.6f));
        cluster.speedFactor = 1f;
        cluster.rpmFactor = 240f;
        cluster.clusterMaterial = Mat("Cluster");
        cluster.needleMaterial = Mat("Needle");
        cluster.needleMaterial.color = new Color(1f, 0.2f, 0f);

        DynamicTyreSmoke smoke = car.AddComponent<DynamicTyreSmoke>();
        smoke.frontBrakeDisc = parts[5];
        smoke.rearBrakeDisc = parts[6];

        SpinEffect spin = car.AddComponent<SpinEffect>();
        spin.matRim = parts[0];
        spin.matSpokes = parts[1];
        spin.matSpokesSpin = parts[2];
        spin.matTyre = parts[3];
        spin.matTread = parts[4];
        spin.matBrakeDisk = parts[5];
        spin.spokesNo = 5;
        spin.loadConfig = new TextAsset("5,True,True,True,128,0,0,0,0,90,1.5,10,CubeRoot,0.1,10,50,True,0.5");
        spin.wheels = new SpinWheel[4];
        string[] wheelNames = { "Wheel_FL", "Wheel_FR", "Wheel_RL", "Wheel_RR" };
        for (int w = 0; w < 4; w++)
        {
            // w % 2 picks the side (x -0.8 for FL and RL, 0.8 for FR and RR) and w < 2 picks the
            // axle (z 1.3 front, -1.3 rear). CarSpawnerMenu finds the wheels by these exact names.
            GameObject wheel = Child(wheelNames[w], car.transform, new Vector3(w % 2 == 0 ? -0.8f : 0.8f, -0.3f, w < 2 ? 1.3f : -1.3f));
            wheel.AddComponent<RCC_WheelCollider>();
            SpinWheel spinWheel = wheel.AddComponent<SpinWheel>();
            spinWheel.spokes = Part("Spokes", wheel.transform, parts[1]);
            spinWheel.spokesSpin = Part("SpokesSpin", wheel.transform, parts[2]);
            spinWheel.tyre = Part("Tyre", wheel.transform, parts[3], parts[4]);
            // Wheels 0 and 1 take the front disc material, wheels 2 and 3 the rear one.
            spinWheel.brakeDisk = Part("BrakeDisk", wheel.transform, parts[w < 2 ? 5 : 6]);
            spinWheel.rimCenter = Part("RimCenter", wheel.transform, parts[7]);
            spin.wheels[w] = spinWheel;
            GameObject rim = Object.Instantiate(stockRim) as GameObject;
            // The name Rim is what CarSpawnerMenu.SetWheels looks up to find and replace this
            // copy.
            rim.name = "Rim";
            rim.transform.parent = wheel.transform;
            Child("RCCWheelSlipAsphalt(Clone)", wheel.transform, Vector3.zero).AddComponent<ParticleSystem>().startColor = new Color(0.8f, 0.8f, 0.8f);
            Child("RCCWheelSlipSand(Clone)", wheel.transform, Vector3.zero);
        }
        // Starts inactive. CarSpawnerMenu.ShowRollcage finds it by the name Rollcage and toggles
        // it.
        Child("Rollcage", car.transform, Vector3.zero).SetActive(false);
        Child("HeadF", car.transform, new Vector3(-0.4f, 0.9f, 0f));
        return car.transform;
    }

    static void MenuScene()
    {
        GameObject music = new GameObject("MusicPlayer");
        music.AddComponent<AudioSource>().clip = Clip("Theme", 180f);
        music.AddComponent<MusicPlayer>();
        new GameObject("CarSpawner").AddComponent<CarSpawnerMenu>();

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 1.5f, -6f);
        camera.AddComponent<Camera>();
        CarCameras cameras = camera.AddComponent<CarCameras>();
        // View 0 sits exactly where the camera starts, so CarCameras leaves the camera still at
        // cameraIndex 0. It only moves once the index turns to 1, the rim view at (2, 0.5, -2).
        cameras.cameraPositions = new[] { new GameObject("CarView").transform, new GameObject("RimView").transform };
        cameras.cameraPositions[0].position = camera.transform.position;
        cameras.cameraPositions[1].position = new Vector3(2f, 0.5f, -2f);

        GameObject menuObject = new GameObject("Menu");
        menuObject.AddComponent<AudioSource>();
        Menu menu = menuObject.AddComponent<Menu>();
        menu.selectedMenuOptionColor = new Color(1f, 0.6f, 0f);
        menu.unavaliableSceneColor = Color.grey;
        menu.garageMaterial = Mat("Garage");
        menu.garageTextures = new Texture[] { new Texture2D(512, 512), new Texture2D(512, 512), new Texture2D(512, 512) };
        for (int i = 0; i < 3; i++)
        {
            menu.garageTextures[i].name = "Garage" + i;
        }
        menu.click1 = Clip("Click1", 0.2f);
        menu.click2 = Clip("Click2", 0.2f);
        menu.click3 = Clip("Click3", 0.2f);
        menu.click4 = Clip("Click4", 0.2f);
        menu.denySound = Clip("Deny", 0.4f);
        menu.repairSounds = new[] { Clip("Wrench", 1f), Clip("Drill", 1f) };
        menu.paintSounds = new[] { Clip("Spray", 1f), Clip("Brush", 1f) };
        // In this layout mainCanvas stays visible and names no fields, while every canvas marked
        // '-' is hidden after filling. purchaseRimText goes under purchaseRimButton, which itself
        // goes under wheelSelectCanvas. The last group names only moreMoneyCanvas, so it is made
        // with nothing in it.
        Fill(menu, "mainCanvas: ; -garageCanvas: carSelectButton wheelSelectButton paintSelectButton suspensionSelectButton engineSelectButton weightSelectButton garageSelectButton;"
            + "-carSelectCanvas: previousCar nextCar carPrice purchaseCarButton carPowerStore carTorqueStore carWeightStore;"
            + "-wheelSelectCanvas: previousRim nextRim rimPrice purchaseRimButton; purchaseRimButton: purchaseRimText;"
            + "-paintCanvas: r g b smootnessSlider metalicSlider pearlSlider colorSample paintTargetText purchasePaintButton;"
            + "-suspensionCanvas: height frontCamber rearCamber offset; -garageSelectCanvas: previousGarage nextGarage garagePrice purchaseGarageButton;"
            + "-engineCanvas: carPower carTorque stage stagePrice purchaseStageButton engineStockButton engineStage1Button engineStage2Button engineStage3Button;"
            + "-weightCanvas: weight weightPrice weightStage purchaseWeightButton weightStockButton weightStage1Button weightStage2Button weightStage3Button;"
            + "-settingsCanvas: musicVolumeSlider lowButton mediumButton highButton; -facebookCanvas: facebookRewardText; -playCanvas: ; -moreMoneyCanvas: ");
        // These fields exist only once Fill has run, so their texts are set after it.
        menu.rimPrice.text = "$20000";
        menu.purchaseRimText.text = "Buy rim";
        menu.garagePrice.GetComponent<Text>().text = "$100000";
        menu.facebookRewardText.GetComponent<Text>().text = "Like us: $10000";
        menu.paintTargetText.text = "Rim";

        menu.sceneButtons = new Menu.Scene[3];
        for (int k = 0; k < 3; k++)
        {
            // The buttons go under playCanvas, which Fill made and hid above.
            menu.sceneButtons[k].button = Child("Track" + (k + 1) + "Button", menu.playCanvas.transform, Vector3.zero);
            menu.sceneButtons[k].button.AddComponent<Image>();
            menu.sceneButtons[k].highScoreText = Child("Track" + (k + 1) + "Lock", menu.sceneButtons[k].button.transform, Vector3.zero).AddComponent<Text>();
            // Only the first track is playable and its lock text is empty. Track 2 shows "30000
            // points on track 1 unlock it", and track 3 names track 2.
            menu.sceneButtons[k].highScoreText.text = k == 0 ? string.Empty : "30000 points on track " + k + " unlock it";
            menu.sceneButtons[k].isPlayable = k == 0;
        }
    }

    static void LoadScreenScene(bool toMenu)
    {
        LoadScreen screen = new GameObject("LoadScreen").AddComponent<LoadScreen>();
        // toMenu is false for the LoadScreen scene and true for LoadScreenToMenu. Both background
        // sets are handed over either way.
        screen.loadMenu = toMenu;
        screen.backgrounds = trackBackgrounds;
        screen.toMenuBackgrounds = menuBackgrounds;
        // The empty name before the colon puts both fields on the load screen's own object, and
        // since there is no '-', nothing is hidden.
        Fill(screen, ": background backBackground");
    }

    static void TrackScene()
    {
        new GameObject("CarSpawner").AddComponent<CarSpawner>();
        new GameObject("Ads").AddComponent<Ads>();
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<RCC_Camera>();

        CheckPoints checkPoints = new GameObject("CheckPoints").AddComponent<CheckPoints>();
        checkPoints.checkpoints = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Checkpoints sit at (0, 0, 150), (150, 0, 150) and (150, 0, 0), and all start
            // inactive. CheckPoints.SpawnCheckpoint activates one at a time.
            checkPoints.checkpoints[i] = Child("Checkpoint" + (i + 1), checkPoints.transform, new Vector3(i == 0 ? 0f : 150f, 0f, i == 2 ? 0f : 150f));
            checkPoints.checkpoints[i].SetActive(false);
        }

        ScoreListener score = new GameObject("ScoreListener").AddComponent<ScoreListener>();
        // shifter is a field under gameCanvas and also the canvas for currentGearText, so the gear
        // text is nested two levels deep. gameOverCanvas and pauseCanvas are hidden; topCanvas and
        // gameCanvas stay shown.
        Fill(score, "topCanvas: overallScore timer; gameCanvas: currentScore shifter; shifter: currentGearText;"
            + "-gameOverCanvas: finalScore moneyEarned bestScore biggestAngle_ highestDriftSpeed_ biggestDrift_ specialEventBonus_ highestScore doubleMoneyButton;"
            + "-pauseCanvas: musicVolumeSlider");
        // topCanvas exists only after Fill, so its Animation is added here.
        score.topCanvas.AddComponent<Animation>();

        GameObject fadeCanvas = new GameObject("FadeCanvas");
        fadeCanvas.AddComponent<Canvas>();
        GameObject black = Child("Black", fadeCanvas.transform, Vector3.zero);
        FadeIn fade = black.AddComponent<FadeIn>();
        fade.bg = black.AddComponent<Image>();
        fade.Canvas = fadeCanvas;

        new GameObject("Countdown").AddComponent<Destroyer>().destroyAfter = 3f;
    }

    // Fills the empty UI fields of a behaviour with blank objects of their type, each under the
    // canvas the layout names for it ("-canvas: field field; ...", '-' for a hidden canvas, none for
    // the behaviour's own object). A plain GameObject field is filled only where the layout names it.
    static void Fill(MonoBehaviour target, string layout)
    {
        // Maps each named field to the canvas field it goes under. A canvas named only as a group
        // head maps to the empty string, which means the behaviour's own object.
        Dictionary<string, string> parentOf = new Dictionary<string, string>();
        List<string> hidden = new List<string>();
        foreach (string group in layout.Split(';'))
        {
            string[] parts = group.Split(':');
            // The '-' is stripped from the name but still marks the canvas as hidden.
            string canvas = parts[0].Trim().TrimStart('-');
            if (parts[0].Trim().StartsWith("-"))
            {
                hidden.Add(canvas);
            }
            // A canvas already placed as a field of an earlier group keeps that parent, as shifter
            // stays under gameCanvas in the track layout.
            if (canvas.Length > 0 && !parentOf.ContainsKey(canvas))
            {
                parentOf[canvas] = string.Empty;
            }
            // A later mention of a field overwrites its parent. Every group needs a colon, or
            // parts[1] is out of range.
            foreach (string field in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                parentOf[field] = canvas;
            }
        }
        // Every public field is visited, so a null UI field is filled under the behaviour's own
        // object even when the layout never names it.
        foreach (FieldInfo field in target.GetType().GetFields())
        {
            Filled(target, field, parentOf);
        }
        // Hiding waits until every field is filled, so each canvas's children already exist when
        // it is deactivated. Each hidden name must be a public GameObject field of the target.
        foreach (string canvas in hidden)
        {
            ((GameObject)target.GetType().GetField(canvas).GetValue(target)).SetActive(false);
        }
    }

    /// <summary>
    /// Returns the field's value, creating it first when it is a null UI field, or a null
    /// GameObject field named in the layout. Any other null field stays null. A field's parent
    /// canvas is filled first through recursion, so the order of groups in the layout does not
    /// matter.
    /// </summary>
    static object Filled(MonoBehaviour target, FieldInfo field, Dictionary<string, string> parentOf)
    {
        Type type = field.FieldType;
        object value = field.GetValue(target);
        bool ui = type == typeof(Text) || type == typeof(Image) || type == typeof(Slider) || type == typeof(Button) || type == typeof(Animation);
        // An existing value is kept as is. This covers a field set before Fill and a canvas
        // already made as another field's parent, so nothing is made twice.
        if (value != null || !(ui || (type == typeof(GameObject) && parentOf.ContainsKey(field.Name))))
        {
            return value;
        }
        string parentName;
        Transform parent = target.transform;
        // The parent canvas comes back from the same method, created now if it is still null.
        if (parentOf.TryGetValue(field.Name, out parentName) && parentName.Length > 0)
        {
            parent = ((GameObject)Filled(target, target.GetType().GetField(parentName), parentOf)).transform;
        }
        GameObject go = Child(field.Name, parent, Vector3.zero);
        if (type == typeof(GameObject))
        {
            // A GameObject field whose name ends in Canvas gets a Canvas, which Shown checks. Any
            // other GameObject field gets an Image and a Text.
            if (field.Name.EndsWith("Canvas"))
            {
                go.AddComponent<Canvas>();
            }
            else
            {
                go.AddComponent<Image>();
                go.AddComponent<Text>();
            }
            value = go;
        }
        else
        {
            // Calls AddComponent<T> through reflection, with the field's type as T.
            value = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
            if (type == typeof(Button))
            {
                // A Button also gets a Text on its own object.
                go.AddComponent<Text>();
            }
        }
        field.SetValue(target, value);
        return value;
    }

    // Runs one typed command, then one frame (wait runs 60 frames a second).
    public static void Run(string line)
    {
        // The line is split into at most three words, so a set or call argument keeps its spaces:
        // "set Menu.x hello world" gives the value "hello world".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words.Length == 2 && words[0] == "wait")
            {
                // Seconds become frames at 60 a second, rounded: wait 0.5 runs 30 frames, wait
                // 0.01 runs 1, wait 0 runs none. The early return means wait adds no extra frame.
                int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60f);
                for (int i = 0; i < frames; i++)
                {
                    Host.Frame();
                }
                return;
            }
            // Prints the active scene's name, then the object name and text of each enabled,
            // non-empty Text. FindObjectsOfType returns only active objects, so texts under a
            // canvas deactivated by Fill are already left out. Shown then drops texts under a
            // disabled Canvas component.
            if (words.Length == 1 && words[0] == "texts")
            {
                Console.WriteLine(SceneManager.GetActiveScene().name);
                foreach (Text text in Object.FindObjectsOfType(typeof(Text)))
                {
                    if (text.enabled && text.text.Length > 0 && Shown(text.transform))
                    {
                        Console.WriteLine("  " + text.gameObject.name + " " + text.text);
                    }
                }
            }
            else if (words.Length >= 2 && words[0] == "call")
            {
                // The last dot splits the path from the method name, so "A.b.M" calls M on the
                // value of member b of the scene's A. A name with no dot throws and is printed as
                // an error.
                int dot = words[1].LastIndexOf('.');
                object target = Path(words[1].Substring(0, dot), null);
                MethodInfo method = target.GetType().GetMethod(words[1].Substring(dot + 1));
                if (method == null)
                {
                    throw new Exception(words[1] + " is not a button");
                }
                ParameterInfo[] parameters = method.GetParameters();
                // Only parameterless and one-parameter methods work here, since only the third
                // word is converted. A method that needs an argument but gets no third word
                // throws, and the error is printed.
                method.Invoke(target, parameters.Length == 0 ? null : new[] { Value(words[2], parameters[0].ParameterType, target) });
            }
            else if (words.Length == 3 && words[0] == "set")
            {
                Path(words[1], words[2]);
            }
            else if (words.Length == 2 && words[0] == "get")
            {
                object value = Path(words[1], null);
                // Unity objects print by name, anything else with invariant formatting (0.5 prints
                // with a dot). A null member prints as nothing after the equals sign.
                Console.WriteLine(words[1] + " = " + (value is Object o ? o.name : string.Format(CultureInfo.InvariantCulture, "{0}", value)));
            }
            else
            {
                Console.WriteLine(Usage);
                return;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps an exception thrown inside the called method, so the inner message
            // is printed when there is one.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        // This frame also runs after an error, so every command except wait and an unrecognised
        // line advances exactly one frame.
        Host.Frame();
    }

    // A disabled canvas hides what is under it.
    static bool Shown(Transform t)
    {
        // Checks the object itself and then each ancestor up to the root.
        for (; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled)
            {
                return false;
            }
        }
        return true;
    }

    // Walks "Type.member.member" from the scene's object of that type; with a value, sets the last member.
    static object Path(string path, string value)
    {
        string[] names = path.Split('.');
        // The type name is looked up by full name in the assembly that holds Menu.
        // FindObjectOfType returns only an active object, so an unknown type and a type with no
        // live object both give the same error.
        Type type = typeof(Menu).Assembly.GetType(names[0]);
        object owner = type == null ? null : Object.FindObjectOfType(type);
        if (owner == null)
        {
            throw new Exception("no " + names[0] + " in this scene");
        }
        for (int i = 1; i < names.Length; i++)
        {
            // When a field and a property share a name, the field is used.
            FieldInfo field = owner.GetType().GetField(names[i]);
            PropertyInfo property = owner.GetType().GetProperty(names[i]);
            if (field == null && property == null)
            {
                throw new Exception(names[i] + " is not a member of " + names[i - 1]);
            }
            // The value is written to the last member and then read back, so Path returns what was
            // stored.
            if (i == names.Length - 1 && value != null)
            {
                if (field != null)
                {
                    field.SetValue(owner, Value(value, field.FieldType, owner));
                }
                else
                {
                    property.SetValue(owner, Value(value, property.PropertyType, owner));
                }
            }
            // A null partway along the path makes the next GetType call throw, and Run reports
            // that as an error.
            owner = field != null ? field.GetValue(owner) : property.GetValue(owner);
        }
        return owner;
    }

    // A typed word: a number, true or false, text, x,y,z for a vector, or for an object parameter the
    // target's field of that name.
    static object Value(string word, Type type, object target)
    {
        // A Unity object parameter is looked up by field name on the target, so for a call on Menu
        // the word purchaseRimButton passes the Button that Fill made for that field.
        if (typeof(Object).IsAssignableFrom(type))
        {
            return target.GetType().GetField(word).GetValue(target);
        }
        if (type == typeof(Vector3))
        {
            // "1,2.5,0" gives (1, 2.5, 0). Fewer than three parts throws.
            float[] xyz = Array.ConvertAll(word.Split(','), x => float.Parse(x, CultureInfo.InvariantCulture));
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        // Everything else goes through Convert.ChangeType with the invariant culture: "0.5"
        // becomes the float 0.5 and "true" becomes a bool. An enum or other type it cannot convert
        // to throws.
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }
}
