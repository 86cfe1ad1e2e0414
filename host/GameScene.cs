/*
 * Builds the whole playable scene in code under one "Scene" root. Each script's public fields are
 * filled with new objects, named placeholder sprites, fonts, textures and silent audio clips, then
 * the root is activated and one frame runs so the scripts are started before any command.
 * Templates hang under an inactive "Prefabs" object, and EngineLoop's Find and FindAll skip
 * anything not active in the hierarchy, so the templates stay out of frames and out of the screen
 * text. Execute splits a typed line and hands it to EngineLoop (time, taps, focus), to Click or to
 * Describe. Click and Describe both treat a panel as shown only while its Animator's "show" bool
 * is true, and Describe reads the statics GameManager.manager and Scene.m_inst, so Build must run
 * first.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that the scripts' fields describe, built under one root and then activated, and the
/// typed commands that play it: wait S, tap, click Object.Method, focus off|on, screen. The host
/// and the tests both go through here.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The z depth of each show is used by the show colliders, the wheel shadows, the reference
    /// points, the stick's m_corectPositionzs and DescribeShow's 0.5 filter, so a change here must
    /// stay in step across all of them.
    /// </summary>
    public const float SHOW1_Z = 5;
    public const float SHOW2_Z = 10;

    /// <summary>
    /// MakeWheel hands this one array instance to all four wheel templates, so changing an element
    /// changes it for every wheel; it holds six times.
    /// </summary>
    private static readonly float[] ROTATE_TIMES = { 0.6f, 0.5f, 0.45f, 0.4f, 0.35f, 0.3f };

    /// <summary>
    /// Builds the scene, activates it and runs its first frame (every script's Start).
    /// </summary>
    public static void Build()
    {
        // The root stays inactive while fields are filled: EngineLoop.AwakeHierarchy returns early
        // for an object not active in the hierarchy, so no script is awoken with an unset field
        // before the activation below.
        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        Transform parent = root.transform;

        // This camera's Animator is later handed to GameManager as m_cameraAnimator.
        Animator cameraAnimator = Make("Main Camera", parent, 0, 4, -12).AddComponent<Animator>();
        BoxCollider show1 = MakeShow("Show1", parent, SHOW1_Z);
        BoxCollider show2 = MakeShow("Show2", parent, SHOW2_Z);
        // The conveyor has a trigger box but no Rigidbody, so StepPhysics only pairs it with
        // objects that have one, such as the wheels and the stick, and sends them OnTriggerEnter
        // rather than OnCollisionEnter.
        GameObject conveyor = Make("Conveyor", parent, 0, -3, 15);
        conveyor.tag = "conveyor";
        BoxCollider belt = conveyor.AddComponent<BoxCollider>();
        belt.size = new Vector3(60, 1, 40);
        belt.isTrigger = true;

        GameObject audio = Make("AudioMgr", parent);
        // Two AudioSources sit on this object; only the one added two lines below is wired as the
        // background source, and this first one is reachable only by component lookup.
        audio.AddComponent<AudioSource>();
        AudioMgr audioMgr = audio.AddComponent<AudioMgr>();
        audioMgr.m_backgroundAudioSource = audio.AddComponent<AudioSource>();
        // Clip lengths are given in seconds; Clip turns them into a sample count at 44100 Hz.
        audioMgr.m_BackgroundAudios = new[] { Clip("background1", 90), Clip("background2", 90) };
        audioMgr.m_clickAudio = Clip("click", 0.2f);
        audioMgr.m_correctAudio = new[] { Clip("correct1", 0.5f), Clip("correct2", 0.5f) };
        audioMgr.m_errorAudio = Clip("error", 0.5f);
        audioMgr.m_passAudio = Clip("pass", 1);

        Scene scene = Make("SceneStyle", parent).AddComponent<Scene>();
        MeshRenderer floor = Make("Floor", parent, 0, -1, 7.5f).AddComponent<MeshRenderer>();
        floor.sharedMaterials = new[] { new Material { name = "floor" } };
        scene.m_sceneMeshs = new[] { floor };
        // The ten textures and ten lights pair by index: only Light0 is left active and the floor
        // starts on texture0, so the scene begins on style 0. The "scene:" line in Describe prints
        // the texture's name, texture0 to texture9.
        scene.m_textures = new Texture[10];
        scene.m_lights = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            scene.m_textures[i] = new Texture2D(2, 2, TextureFormat.RGB24, false) { name = "texture" + i };
            scene.m_lights[i] = Make("Light" + i, parent);
            scene.m_lights[i].SetActive(i == 0);
        }
        floor.sharedMaterials[0].mainTexture = scene.m_textures[0];

        CreatGameObject creator = Make("CreatGameObject", parent).AddComponent<CreatGameObject>();
        Transform prefabs = Make("Prefabs", parent).transform;
        // Prefabs is inactive, so the wheel, shadow and stick templates under it get no Awake,
        // Start or Update and are not counted by Describe.
        prefabs.gameObject.SetActive(false);
        creator.leftWheel = MakeWheel<LeftWheel>("LeftWheel", prefabs, "leftwheel", -1);
        creator.rightWheel = MakeWheel<RightWheel>("RightWheel", prefabs, "rightwheel", 1);
        // The help wheels reuse the plain wheels' tags and correct x, differing only in their
        // script class.
        creator.lefthelpWheel = MakeWheel<LeftHelpWheel>("LeftHelpWheel", prefabs, "leftwheel", -1);
        creator.righthelpWheel = MakeWheel<RightHelpWheel>("RightHelpWheel", prefabs, "rightwheel", 1);
        creator.m_show1LeftWheelShadow = Make("Show1LeftShadow", prefabs, -10, 0, SHOW1_Z);
        creator.m_show1RightWheelShadow = Make("Show1RightShadow", prefabs, 10, 0, SHOW1_Z);
        creator.m_show2LeftWheelShadow = Make("Show2LeftShadow", prefabs, -10, 0, SHOW2_Z);
        creator.m_show2RightWheelShadow = Make("Show2RightShadow", prefabs, 10, 0, SHOW2_Z);
        // MakeStick takes both parents: the stick template goes under prefabs, its particles under
        // the active root.
        creator.stick = MakeStick(prefabs, parent);
        // The reference points sit at x = -10 and 10 on each show's z, the same spots as the
        // inactive shadow templates above, but these stay active.
        creator.m_References1 = new[] { Make("Show1Left", parent, -10, 0, SHOW1_Z).transform, Make("Show1Right", parent, 10, 0, SHOW1_Z).transform };
        creator.m_References2 = new[] { Make("Show2Left", parent, -10, 0, SHOW2_Z).transform, Make("Show2Right", parent, 10, 0, SHOW2_Z).transform };
        // The stick starts at y = 1, the same height as each wheel's m_corectPositiony.
        creator.stickReference = Make("StickStart", parent, 0, 1, 0).transform;
        creator.m_DecorateStick = Make("DecorateStick", parent, 0, 1, 0);
        creator.m_StickShadow = Make("StickShadow", parent, 0, 0, 0);

        Transform canvas = Make("Canvas", parent).transform;
        canvas.gameObject.AddComponent<Canvas>();
        // These fonts hold only a name, which DescribeContent prints after a text's size.
        Font enFont = new Font { name = "EN font" };
        Font cnFont = new Font { name = "CN font" };

        // Each panel object is named after its script class, so Click targets take the form
        // StartUI.Method; the two strings are the English and Chinese title, and the last word
        // names the banner sprites.
        StartUI startUI = MakePanel<StartUI>(canvas, "TAP WHEN THE WHEELS MEET", "双轮相遇时点击", "logo");
        RoundUI roundUI = MakePanel<RoundUI>(canvas, "LEFT", "剩余", "hud");
        EndUI endUI = MakePanel<EndUI>(canvas, "CONTINUE", "继续", "share");
        SettingsUI settingsUI = MakePanel<SettingsUI>(canvas, "SETTINGS", "设置", "settings");
        HelpUI helpUI = MakePanel<HelpUI>(canvas, "HOW TO PLAY", "玩法", "help");
        // The pause panel is not made by MakePanel: it has no title or banner and starts inactive,
        // so Find misses it and Describe reports it off until something activates it.
        GameObject pausePanel = Make("PuseUI", canvas);
        pausePanel.AddComponent<Animator>();
        pausePanel.AddComponent<PuseUI>();
        pausePanel.SetActive(false);

        startUI.m_SettingsUI = settingsUI;
        startUI.m_RoundUI = roundUI;
        startUI.m_HelpUI = helpUI;
        // Texts made directly under a panel's object are listed by DescribeContent while that
        // panel is shown; deeper ones are not.
        startUI.m_Level = MakeText("Level", startUI.transform);
        startUI.m_Round = MakeText("Round", startUI.transform);
        startUI.m_NoAdsButton = Make("NoAdsButton", startUI.transform).AddComponent<Image>();
        startUI.m_NoAdsButton.sprite = new Sprite { name = "noads" };
        startUI.m_RateImage = new Sprite { name = "rate" };
        startUI.m_ENFont = enFont;
        startUI.m_CNFont = cnFont;

        // The score's Text is a direct child of RoundUI's object, so it appears in that panel's
        // listing as well as in the "score:" line.
        GameObject scoreObject = Make("Score", roundUI.transform);
        roundUI.m_ScoreUI = scoreObject.AddComponent<Text>();
        scoreObject.AddComponent<Animator>();
        Score score = scoreObject.AddComponent<Score>();
        roundUI.m_PauseBT = Make("PauseButton", roundUI.transform).AddComponent<Button>();

        endUI.m_level = MakeText("Level", endUI.transform);
        endUI.m_pass = MakeText("Pass", endUI.transform);
        endUI.m_startPanel = startUI;
        endUI.m_ENFont = enFont;
        endUI.m_CNFont = cnFont;

        settingsUI.m_startPanel = startUI;
        settingsUI.m_SoundButtonImage = Make("SoundButton", settingsUI.transform).AddComponent<Image>();
        // RestoreButton starts active, so Describe reports it on until something deactivates or
        // destroys it.
        settingsUI.m_RestoreBt = Make("RestoreButton", settingsUI.transform).AddComponent<Button>();
        settingsUI.m_SoundOnSprite = new Sprite { name = "sound_on" };
        settingsUI.m_SoundOffSprite = new Sprite { name = "sound_off" };
        settingsUI.m_SoundOnSpriteCn = new Sprite { name = "sound_on_cn" };
        settingsUI.m_SoundOffSpriteCn = new Sprite { name = "sound_off_cn" };

        helpUI.m_clickHint = Make("ClickHint", helpUI.transform);
        // The click hint starts inactive, so Describe reports it off until it is switched on.
        helpUI.m_clickHint.SetActive(false);

        GameManager manager = Make("GameManager", parent).AddComponent<GameManager>();
        manager.m_overView = endUI;
        manager.m_roundPanel = roundUI;
        manager.m_startPanel = startUI;
        manager.m_settingPanel = settingsUI;
        manager.m_pausePanel = pausePanel;
        manager.m_helpPanel = helpUI;
        manager.m_shows = new[] { show1, show2 };
        manager.m_RoudScore = score;
        manager.m_cameraAnimator = cameraAnimator;
        // These Animators were added by MakeShow, which returns only the collider.
        manager.m_show1Animator = show1.GetComponent<Animator>();
        manager.m_show2Animator = show2.GetComponent<Animator>();

        // FPSTest hangs under the canvas but has no GameUIPanel, so Describe lists its direct
        // texts as an overlay whichever panels are shown.
        FPSTest fpsTest = Make("FPSTest", canvas).AddComponent<FPSTest>();
        fpsTest.updateFPS = MakeText("UpdateFPS", fpsTest.transform);
        fpsTest.renderFPS = MakeText("RenderFPS", fpsTest.transform);
        fpsTest.curTime = MakeText("CurTime", fpsTest.transform);
        Make("FPSMgr", parent).AddComponent<FPSMgr>().m_fpsTest = fpsTest;

        GameObject pusher = Make("Pusher", parent);
        pusher.AddComponent<Animator>();
        pusher.AddComponent<Pusher>();
        GameObject shot = Make("ShopScreenShotUtil", parent);
        // The screenshot util renders through its own Camera added to the same object.
        shot.AddComponent<ShopScreenShotUtil>().captureCamera = shot.AddComponent<Camera>();

        root.SetActive(true);
        // This one frame sends Start to each enabled script that is already awoken, so the first
        // Describe sees the started scene.
        EngineLoop.RunFrames(1);
    }

    /// <summary>
    /// Runs one typed command.
    /// </summary>
    public static void Execute(string line)
    {
        // Runs of spaces are dropped and words past the second are ignored, so "  wait   2  x"
        // gives the command wait with the argument "2".
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : string.Empty;
        float seconds;
        switch (words.Length > 0 ? words[0] : string.Empty)
        {
            // Seconds parse with the invariant culture, so "wait 0.5" runs Math.Round(0.5 /
            // Time.FRAME) frames, 30 at 1/60 s. A missing or unparsable number matches no case and
            // falls to default, which prints the usage.
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                EngineLoop.RunSeconds(seconds);
                break;
            case "tap":
                EngineLoop.Tap();
                break;
            case "click":
                Click(argument);
                break;
            case "focus":
                // Only the exact word "on" brings the app back; "focus", "focus off" or any other
                // word sends it to the background.
                EngineLoop.SetFocus(argument == "on");
                break;
            case "screen":
                Console.Write(Describe());
                break;
            // A blank line does nothing rather than print the usage.
            case "":
                break;
            default:
                Console.WriteLine("commands: wait S | tap | click Object.Method | focus off|on | screen");
                break;
        }
    }

    /// <summary>
    /// Presses the button wired to that public method of a script on the object of that name;
    /// a button on a panel that is not shown can't be pressed.
    /// </summary>
    public static void Click(string target)
    {
        // The target needs exactly one dot, as in StartUI.Method; "a.b.c" or a bare name finds
        // nothing. Find gives the first active object of that name, so an inactive object of the
        // same name is never chosen.
        string[] parts = target.Split('.');
        GameObject gameObject = parts.Length == 2 ? EngineLoop.Find(parts[0]) : null;
        if (gameObject == null)
        {
            Console.WriteLine("no such button: " + target);
            return;
        }
        // The walk starts at the object itself and climbs to the root, so a hidden panel anywhere
        // above blocks the click. Each panel met must carry an Animator, which MakePanel adds.
        for (Transform t = gameObject.transform; t != null; t = t.parent)
        {
            GameUIPanel panel = t.GetComponent<GameUIPanel>();
            if (panel != null && !panel.GetComponent<Animator>().GetBool("show"))
            {
                Console.WriteLine(parts[0] + " is not shown");
                return;
            }
        }
        // Components are tried in order, and the first MonoBehaviour with a public parameterless
        // method of that name wins, static or instance. Its return value is dropped, and an
        // exception it throws leaves Invoke wrapped in TargetInvocationException; it is not caught
        // here the way EngineLoop.Call catches it.
        foreach (Component script in gameObject.mComponents)
        {
            MethodInfo method = script.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static, null, Type.EmptyTypes, null);
            if (script is MonoBehaviour && method != null)
            {
                method.Invoke(method.IsStatic ? null : script, null);
                return;
            }
        }
        // Reached when no script on the object has a matching method.
        Console.WriteLine("no such button: " + target);
    }

    /// <summary>
    /// What a player would see: the shown panels with their texts and images, the animations
    /// playing, the overlays, time, the wheels on each show and the score.
    /// </summary>
    public static string Describe()
    {
        StringBuilder screen = new StringBuilder("---- screen ----\n");
        // Panels come in EngineLoop's object order, each followed by its own direct texts and
        // images.
        foreach (GameUIPanel panel in EngineLoop.FindAll<GameUIPanel>())
        {
            if (panel.GetComponent<Animator>().GetBool("show"))
            {
                screen.Append("panel ").Append(panel.name).Append('\n');
                DescribeContent(panel.transform, screen);
            }
        }
        foreach (Animator animator in EngineLoop.FindAll<Animator>())
        {
            // Every active Animator with at least one true bool gets a line, panels included, so a
            // shown panel appears both as a panel and as an animator.
            string bools = string.Join(", ", animator.TrueBools);
            if (bools.Length > 0)
            {
                screen.Append("animator ").Append(animator.name).Append(": ").Append(bools).Append('\n');
            }
        }
        screen.Append("overlay FPSTest\n");
        // Find gives null for an inactive object, so this line relies on FPSTest staying active.
        DescribeContent(EngineLoop.Find("FPSTest").transform, screen);
        screen.Append("pause panel: ").Append(OnOff("PuseUI")).Append(", click hint: ").Append(OnOff("ClickHint"));
        screen.Append(", restore button: ").Append(OnOff("RestoreButton")).Append('\n');
        screen.AppendFormat(CultureInfo.InvariantCulture, "timeScale: {0}\n", Time.timeScale);
        screen.Append("show1: ").Append(DescribeShow(SHOW1_Z, GameManager.manager.m_position1IsCorrect)).Append('\n');
        screen.Append("show2: ").Append(DescribeShow(SHOW2_Z, GameManager.manager.m_position2IsCorrect)).Append('\n');
        // Only active Stick scripts count, so the template under Prefabs is never included.
        screen.Append("sticks: ").Append(EngineLoop.FindAll<Stick>().Count).Append('\n');
        screen.Append("scene: ").Append(Scene.m_inst.GetMaterialTexture().name).Append('\n');
        // Score and level are read straight from the GameManager.manager static.
        screen.Append("score: ").Append(GameManager.manager.Score).Append(", level: ").Append(GameManager.manager.m_currentLevel).Append('\n');
        return screen.ToString();
    }

    /// <summary>
    /// Lists only the Text and Image components whose parent is exactly the given transform, texts
    /// before images. A text prints as its name, quoted text, size and, when a font is set, the
    /// font's name, such as Title: "LEFT" (size, EN font).
    /// </summary>
    private static void DescribeContent(Transform parent, StringBuilder screen)
    {
        foreach (Text text in EngineLoop.FindAll<Text>())
        {
            if (text.transform.parent == parent)
            {
                string font = text.font == null ? string.Empty : ", " + text.font.name;
                screen.AppendFormat("  {0}: \"{1}\" ({2}{3})\n", text.name, text.text, text.fontSize, font);
            }
        }
        foreach (Image image in EngineLoop.FindAll<Image>())
        {
            if (image.transform.parent == parent)
            {
                screen.AppendFormat("  {0}: sprite {1}\n", image.name, image.sprite == null ? "none" : image.sprite.name);
            }
        }
    }

    /// <summary>
    /// A wheel counts for a show when its MPositionIsOnShows is true, its z lies within 0.5 of the
    /// show's and it is above y = 0; each x prints with one decimal. For show1 at z 5, wheels at
    /// (-4, 1, 5.2) and (4, 1, 4.9) give "wheels -4.0 4.0, window open" when m_position1IsCorrect
    /// is true.
    /// </summary>
    private static string DescribeShow(float z, bool windowOpen)
    {
        StringBuilder show = new StringBuilder("wheels");
        foreach (Wheel wheel in EngineLoop.FindAll<Wheel>())
        {
            Vector3 position = wheel.transform.position;
            if (wheel.MPositionIsOnShows && Math.Abs(position.z - z) < 0.5f && position.y > 0)
            {
                show.AppendFormat(CultureInfo.InvariantCulture, " {0:F1}", position.x);
            }
        }
        return show.Append(windowOpen ? ", window open" : ", window closed").ToString();
    }

    /// <summary>
    /// Find returns only active objects, so an inactive or destroyed object reads off.
    /// </summary>
    private static string OnOff(string name)
    {
        return EngineLoop.Find(name) != null ? "on" : "off";
    }

    private static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    private static Text MakeText(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// The clip is mono at 44100 Hz and not streamed; its sample count is seconds times 44100 cut
    /// to an int, so Clip("click", 0.2f) holds 8820 samples.
    /// </summary>
    private static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    /// <summary>
    /// Each show is a 24 by 1 by 2 trigger at y = -0.5 and the given z, carrying the Animator that
    /// GameManager later takes through GetComponent.
    /// </summary>
    private static BoxCollider MakeShow(string name, Transform parent, float z)
    {
        GameObject show = Make(name, parent, 0, -0.5f, z);
        show.AddComponent<Animator>();
        BoxCollider collider = show.AddComponent<BoxCollider>();
        collider.size = new Vector3(24, 1, 2);
        collider.isTrigger = true;
        return collider;
    }

    /// <summary>
    /// The panel object takes the script's class name. Each array gets a single entry, so index 0
    /// pairs the Title text with its English and Chinese strings and pairs the Banner image with
    /// sprites such as "logo_en" and "logo_cn".
    /// </summary>
    private static T MakePanel<T>(Transform canvas, string enTitle, string cnTitle, string sprite) where T : GameUIPanel, new()
    {
        GameObject panelObject = Make(typeof(T).Name, canvas);
        panelObject.AddComponent<Animator>();
        T panel = panelObject.AddComponent<T>();
        panel.m_texts = new[] { MakeText("Title", panelObject.transform) };
        panel.m_ENtexts = new[] { enTitle };
        panel.m_CNtexts = new[] { cnTitle };
        panel.m_images = new[] { Make("Banner", panelObject.transform).AddComponent<Image>() };
        panel.m_ENsprites = new[] { new Sprite { name = sprite + "_en" } };
        panel.m_CNsprites = new[] { new Sprite { name = sprite + "_cn" } };
        return panel;
    }

    /// <summary>
    /// Each wheel template moves without gravity and has a 2 by 2 by 1 box; its correct spot is x =
    /// correctX, -1 for left and 1 for right, at y = 1.
    /// </summary>
    private static GameObject MakeWheel<T>(string name, Transform prefabs, string tag, float correctX) where T : Wheel, new()
    {
        GameObject wheelObject = Make(name, prefabs);
        wheelObject.tag = tag;
        wheelObject.AddComponent<Rigidbody>().useGravity = false;
        wheelObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        wheelObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "nut" } };
        T wheel = wheelObject.AddComponent<T>();
        wheel.m_rotateTimes = ROTATE_TIMES;
        wheel.m_sideLength = 2;
        wheel.m_rotateAngle = 90;
        wheel.m_corectPositionx = correctX;
        wheel.m_corectPositiony = 1;
        return wheelObject;
    }

    /// <summary>
    /// The stick flies along +z; carried pairs ride with it to the back and drop on the conveyor.
    /// </summary>
    private static GameObject MakeStick(Transform prefabs, Transform parent)
    {
        GameObject stickObject = Make("Stick", prefabs, 0, 1, 0);
        stickObject.tag = "stick";
        stickObject.AddComponent<Rigidbody>().useGravity = false;
        stickObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 2);
        stickObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "stick" } };
        Stick stick = stickObject.AddComponent<Stick>();
        stick.m_velocity = new Vector3(0, 0, 8);
        stick.m_flyVelocity = new Vector3(0, 0, 60);
        stick.m_force = 20;
        stick.m_moveTime = 1.5f;
        // The stick's target depths are the two show depths, in show order.
        stick.m_corectPositionzs = new[] { SHOW1_Z, SHOW2_Z };
        stick.m_particles = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // The particles go under the active parent, not under prefabs, so each one is switched
            // off by itself.
            stick.m_particles[i] = Make("Particle" + i, parent);
            stick.m_particles[i].SetActive(false);
        }
        return stickObject;
    }
}
