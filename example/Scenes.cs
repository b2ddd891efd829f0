/*
 * Builds every scene in code for the example. Setup resets Host, sets a 1024 x 768 screen and
 * gravity, and fills one shared atlas of frame names. It then registers the scenes in this order:
 * PermsRequest, MainMenu, SelectLevel, Comics, then lv1 to lv32, all made by LevelScene. Each
 * scene builder calls Common first and then wires its components' fields to objects made through
 * the Obj, Sprite, Font, Btn and Box helpers. Dialogs and effects are built as ordinary objects,
 * handed to Host.Prefab, and the returned object is what the fields hold.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's part of the game: the build list and the objects of each scene, made in code (the
/// scene files are not part of the scripts). Art is blank: the atlas holds only frame names and sizes.
/// World units are screen pixels, the camera at the origin sees the middle of a 1024 x 768 screen.
/// </summary>
public static class Scenes
{
    public const int LEVELS = 32;

    /// <summary>
    /// Created in Setup and used by every Sprite call, so no scene can be built before Setup.
    /// </summary>
    static exAtlas atlas;
    /// <summary>
    /// Reassigned by Common on each scene build, so builders read it only after calling Common.
    /// </summary>
    static GameObject loader;

    /// <summary>
    /// Resets the engine and registers the build list; Host.LoadNow(0) then starts at the splash.
    /// </summary>
    public static void Setup()
    {
        Host.Reset();
        Screen.width = 1024;
        Screen.height = 768;
        // World units are pixels here, so this pulls 600 pixels per second squared downward.
        Physics.gravity = new Vector3(0, -600, 0);
        atlas = new exAtlas();
        foreach (string f in new[] { "play", "Sound", "Sound_Off", "hero", "twister", "logo", "loading",
            "yes", "no", "next", "back", "menu", "video", "videoSuc", "level", "levelWon", "postament",
            "place1", "place2", "place3", "lock", "comics", "final", "arrow", "block", "switch_off",
            "prize", "pook", "infinity", "replay", "exit", "show", "text", "effect", "bug",
            "bob", "rob", "zed", "riuccio", "bob_smash", "rob_smash", "zed_smash", "riuccio_smash", "bug_pyatno" })
        {
            // Each frame gets the same 100 x 60 size; only the names tell frames apart.
            atlas.elements.Add(new exAtlas.Element { name = f, width = 100, height = 60 });
        }

        Host.AddScene("PermsRequest", PermsRequestScene);
        Host.AddScene("MainMenu", MainMenuScene);
        Host.AddScene("SelectLevel", SelectLevelScene);
        Host.AddScene("Comics", ComicsScene);
        // All 32 levels share one layout. The count matches GamePrefs.countLevels, which
        // Level.PlayNextLevel compares against.
        for (int i = 1; i <= LEVELS; i++)
        {
            Host.AddScene("lv" + i, LevelScene);
        }
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are offsets from the parent. With no
    /// parent they are world pixels.
    /// </summary>
    static GameObject Obj(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static exSprite Sprite(string name, float x, float y, string frame, GameObject parent = null)
    {
        exSprite s = Obj(name, x, y, parent).AddComponent<exSprite>();
        s.SetSprite(atlas, atlas.GetIndexByName(frame));
        return s;
    }

    static exSpriteFont Font(string name, float x, float y, string text, GameObject parent = null)
    {
        exSpriteFont f = Obj(name, x, y, parent).AddComponent<exSpriteFont>();
        f.text = text;
        return f;
    }

    /// <summary>
    /// The button component goes on the same object as its sprite, so the button and its frame
    /// share one transform.
    /// </summary>
    static T Btn<T>(string name, float x, float y, string frame, GameObject parent = null) where T : SimpleButton
    {
        return Sprite(name, x, y, frame, parent).gameObject.AddComponent<T>();
    }

    static AudioClip Clip(string name)
    {
        AudioClip c = new AudioClip();
        c.name = name;
        return c;
    }

    static Texture2D Tex(string name)
    {
        Texture2D t = new Texture2D();
        t.name = name;
        return t;
    }

    /// <summary>
    /// Adds a w x h collider, 10 deep, to the component's object and returns the same component so
    /// calls can be chained.
    /// </summary>
    static T Box<T>(T c, float w, float h) where T : Component
    {
        c.gameObject.AddComponent<Collider>().size = new Vector3(w, h, 10);
        return c;
    }

    /// <summary>
    /// What every scene has: the main camera, the game's settings and the video/ads bridge.
    /// </summary>
    static void Common()
    {
        // The MainCamera tag is what Camera.main looks up, and Program.Show relies on it to
        // convert positions.
        Obj("Main Camera", 0, 0, null, "MainCamera").AddComponent<Camera>();
        GamePrefs prefs = Obj("GamePrefs", 0, 0).AddComponent<GamePrefs>();
        prefs.gotInfSound = Clip("gotInf");
        prefs.crushSound = Clip("crush");
        Obj("LoadVideo", 0, 0).AddComponent<LoadVideo>();
        loader = Host.Prefab(Sprite("Loader", 0, 0, "loading").gameObject);
    }

    static void PermsRequestScene()
    {
        Common();
        // Of the scenes built here, only this one creates a SoundManager.
        Obj("PermsRequest", 0, 0).AddComponent<PermsRequest>();
        SoundManager sm = Obj("SoundManager", 0, 0).AddComponent<SoundManager>();
        sm.fail = Clip("fail");
        sm.victory = Clip("victory");
    }

    static void MainMenuScene()
    {
        Common();
        MainMenu menu = Obj("MainMenu", 0, 0).AddComponent<MainMenu>();
        menu.music = Clip("menuMusic");
        menu.loaderPrefab = loader;
        menu.playBtn = Btn<SimpleButton>("PlayBtn", 0, 0, "play");
        menu.playBtn.sound = Clip("click");
        menu.muteSoundBtn = Btn<SimpleButton>("MuteBtn", -400, -300, "Sound");
        menu.heroBtn = Btn<SimpleButton>("HeroBtn", 400, -300, "hero");
        // The hero button's sprite field points at its own exSprite component.
        menu.heroBtn.sprite = menu.heroBtn.GetComponent<exSprite>();
        menu.twister = Sprite("Twister", 0, 200, "twister");
        menu.logo2 = Sprite("Logo2", 0, 300, "logo").gameObject;

        QuitDialog quit = Sprite("QuitDialog", 0, 0, "text").gameObject.AddComponent<QuitDialog>();
        quit.yesBtn = Btn<SimpleButton>("YesBtn", -100, -100, "yes", quit.gameObject);
        quit.noBtn = Btn<SimpleButton>("NoBtn", 100, -100, "no", quit.gameObject);
        // The yes and no buttons are children of the dialog, so they are part of the prefab. The
        // menu keeps the prefab's QuitDialog, not the template.
        menu.quitDialog = Host.Prefab(quit.gameObject).GetComponent<QuitDialog>();

        Credits credits = Obj("Credits", 0, 0).AddComponent<Credits>();
        Font("Titres", 0, 0, "Credits", credits.gameObject);
        menu.creditsPf = Host.Prefab(credits.gameObject).GetComponent<Credits>();
    }

    static void SelectLevelScene()
    {
        Common();
        SelectLevel sl = Obj("SelectLevel", 0, 0).AddComponent<SelectLevel>();
        sl.music = Clip("selectMusic");
        sl.loaderPrefab = loader;
        sl.isBanner = true;
        sl.nextBtn = Btn<SimpleButton>("NextBtn", 450, 0, "next");
        sl.backBtn = Btn<SimpleButton>("BackBtn", -450, 0, "back");
        sl.mainMenuBtn = Btn<SimpleButton>("MainMenuBtn", -450, 300, "menu");
        sl.videoBtn = Btn<SimpleButton>("VideoBtn", 450, 300, "video");
        sl.videoSuc = Sprite("VideoSuc", 450, 300, "videoSuc").gameObject;
        sl.twister = Sprite("Twister", 0, 0, "twister");
        for (int i = 0; i < 16; i++)
        {
            // Lays out 16 buttons in 4 columns and 4 rows: x = -300, -100, 100, 300 and y = 250,
            // 120, -10, -140. For example, i = 5 gives "lvl6" at (-100, 120).
            LevelButton lb = Btn<LevelButton>("lvl" + (i + 1), -300 + i % 4 * 200, 250 - i / 4 * 130, "level");
            lb.postament = Sprite("Postament", 0, -40, "postament", lb.gameObject);
            lb.numTxt = Font("Num", 0, 0, string.Empty, lb.gameObject);
            lb.place1 = Sprite("Place1", 30, 30, "place1", lb.gameObject);
            lb.place2 = Sprite("Place2", 30, 30, "place2", lb.gameObject);
            lb.place3 = Sprite("Place3", 30, 30, "place3", lb.gameObject);
            lb.lockSprite = Sprite("Lock", 0, 0, "lock", lb.gameObject);
        }
    }

    static void ComicsScene()
    {
        Common();
        // The comics sprite carries a PermsRequest component, not a comics-specific one.
        Sprite("Comics", 0, 0, "comics").gameObject.AddComponent<PermsRequest>();
    }

    static void LevelScene()
    {
        Common();
        Level level = Obj("Level", 0, 0).AddComponent<Level>();
        level.loaderPrefab = loader;
        // Level.EndLevel ranks against these: 400 or more is place 1, 200 or more is place 2, 100
        // or more is place 3, and anything lower fails. A score of 250 gives place 2.
        level.place1Score = 400;
        level.place2Score = 200;
        level.place3Score = 100;
        level.hitEffect = Host.Prefab(Sprite("HitEffect", 0, 0, "effect").gameObject);
        level.pookEffect = Host.Prefab(Sprite("PookEffect", 0, 0, "effect").gameObject);
        FinalComics final = Obj("FinalComics", 0, 0).AddComponent<FinalComics>();
        Sprite("Picture", 0, 0, "final", final.gameObject);
        level.finalComicsPf = Host.Prefab(final.gameObject).GetComponent<FinalComics>();

        level.arrow = Sprite("Arrow", 0, 0, "arrow").gameObject.AddComponent<Arrow>();
        level.arrow.fireSpeed = 600;
        level.arrow.distanceToGravity = 1000;
        level.gui = LevelGuiObjects();

        // Five launch slots on the left; the first three hold the level's insects.
        LoadVideo video = Object.FindObjectsOfType<LoadVideo>()[0];
        // The group sits at y = -250, and each slot adds x = -470 + 50i, giving slot world x of
        // -470, -420, -370, -320 and -270.
        video.positionGroup = Obj("Positions", 0, -250);
        for (int i = 0; i < 5; i++)
        {
            GameObject slot = Obj("Slot" + (i + 1), -470 + i * 50, 0, video.positionGroup);
            if (i < 3)
            {
                // Insect derives each frame from the text after the underscore, so these use
                // "bob", "rob" and "zed".
                Insect(new[] { "Tarakan1_Bob", "Tarakan2_Rob", "Tarakan3_Zed" }[i], slot);
            }
        }
        // Built with no slot and turned into a prefab. Its isInfinityPook flag makes
        // Level.GetPooks return -1 while such an insect is in the level.
        video.ldeo_tarakans = new List<GameObject> { Host.Prefab(Insect("Tarakan5_Riuccio", null).gameObject) };
        video.ldeo_tarakans[0].GetComponent<Tarakan>().isInfinityPook = true;

        Block block = Box(Sprite("Block", 0, 150, "block").gameObject.AddComponent<Block>(), 160, 30);
        block.tag = "Block";
        block.sound = Clip("blockHit");
        block.moveOffset = new Vector2(100, 0);
        block.rotateSpeed = 90;

        // BlockBreak is placed at offset (0, 0) inside a group at x = 250, so it sits at world
        // (250, 0).
        GameObject breakGroup = Obj("BreakGroup", 250, 0);
        BlockBreak bb = Box(Sprite("BlockBreak", 0, 0, "block", breakGroup).gameObject.AddComponent<BlockBreak>(), 120, 30);
        bb.tag = "Block";
        bb.destroyPS = Host.Prefab(Sprite("BreakFX", 0, 0, "effect").gameObject);
        bb.soundBreak = Clip("break");

        BlockTrigger trigger = Box(Sprite("BlockTrigger", -100, 250, "block").gameObject.AddComponent<BlockTrigger>(), 100, 30);
        trigger.tag = "Block";
        trigger.sprite = trigger.GetComponent<exSprite>();
        trigger.switchImg = Tex("switch_off");
        // A 50-point prize with isLast set, so taking it also sets stats.getLastPrize.
        trigger.switchOnPrizes = new[] { Prize("BonusPrize", -100, 320, 50, true).gameObject };
        trigger.timeSwitchDisable = 0.5f;

        Sprite("Rotator", 350, 250, "block").gameObject.AddComponent<BlockRotator>().rotateSpeed = 90;

        // This object carries both a Block, with a 30 degree rotateAngle, and a BlockSlider.
        Block sliderBlock = Box(Sprite("Slider", -250, 50, "block").gameObject.AddComponent<Block>(), 100, 30);
        sliderBlock.tag = "Block";
        sliderBlock.rotateAngle = 30;
        BlockSlider slider = sliderBlock.gameObject.AddComponent<BlockSlider>();
        slider.slideOffset = new Vector2(0, 100);
        slider.speed = 100;

        Prize("Prize", 100, -50, 100, false);
        // y = -384 is half the 768-pixel height below the camera, the bottom edge of the screen.
        // It is 4000 wide.
        Box(Obj("BottomBorder", 0, -384, null, "BottomBorder").transform, 4000, 20);
    }

    static Prize Prize(string name, float x, float y, int score, bool isLast)
    {
        // Prize.OnCollisionEnter reacts only to objects tagged "Tarakan", the tag Insect gives its
        // root object.
        Prize p = Box(Sprite(name, x, y, "prize").gameObject.AddComponent<Prize>(), 40, 40);
        p.tag = "Prize";
        p.score = score;
        p.isLast = isLast;
        p.sound = Clip("prize");
        return p;
    }

    static Tarakan Insect(string name, GameObject slot)
    {
        // slot may be null, as for the prefab template, in which case the insect is a root object
        // at the origin.
        GameObject go = Obj(name, 0, 0, slot, "Tarakan");
        go.AddComponent<Rigidbody>();
        Tarakan t = Box(go.AddComponent<Tarakan>(), 40, 40);
        t.hitSound = Clip("hit");
        t.prizeSound = Clip("prizeHit");
        t.deadSound = Clip("dead");
        t.gladSound = Clip("glad");
        t.deadPS = Host.Prefab(Sprite("DeadFX", 0, 0, "effect").gameObject);
        // Takes the part after the first underscore, lowercased. "Tarakan5_Riuccio" gives
        // "riuccio"; a name without an underscore makes IndexOf return -1, so the whole name is
        // used.
        string frame = name.Substring(name.IndexOf("_") + 1).ToLower();
        // Each insect gets a child sprite with a StuntController and a child "Shadow" sprite; its
        // Rigidbody and collider sit on the root.
        Sprite("Sprite", 0, 0, frame, go).gameObject.AddComponent<StuntController>();
        Sprite("Shadow", 0, 0, "bug", go);
        t.tracePS = Obj("Trace", 0, 0, go).AddComponent<ParticleEmitter>();
        t.tracePookPS = Obj("TracePook", 0, 0, go).AddComponent<ParticleEmitter>();
        return t;
    }

    static LevelGui LevelGuiObjects()
    {
        LevelGui gui = Obj("LevelGui", 0, 0).AddComponent<LevelGui>();
        // The pook counter holds an icon, a number font and an infinity sprite at the same offset
        // as the number.
        gui.pookCounter = Obj("PookCounter", 400, 330, gui.gameObject).AddComponent<PookCounter>();
        gui.pookCounter.icon = Sprite("Icon", 0, 0, "pook", gui.pookCounter.gameObject);
        gui.pookCounter.number = Font("Number", 50, 0, string.Empty, gui.pookCounter.gameObject);
        gui.pookCounter.infinitySign = Sprite("Infinity", 50, 0, "infinity", gui.pookCounter.gameObject);

        gui.juryGui = Obj("JuryGui", -300, 330, gui.gameObject).AddComponent<JuryGui>();
        // The jury fonts start as "10", "9" and "8", 50 pixels apart.
        gui.juryGui.score1 = Font("Jury1", 0, 0, "10", gui.juryGui.gameObject);
        gui.juryGui.score2 = Font("Jury2", 50, 0, "9", gui.juryGui.gameObject);
        gui.juryGui.score3 = Font("Jury3", 100, 0, "8", gui.juryGui.gameObject);

        ScoreFont sf = Obj("ScoreFont", 0, 0).AddComponent<ScoreFont>();
        sf.showScoreOffset = 50;
        sf.font = Font("Text", 0, 0, string.Empty, sf.gameObject);
        // Only the prefab is kept; LevelGui.ShowScore instantiates a copy per score and
        // OnEndShowScore destroys it.
        gui.scoreFont = Host.Prefab(sf.gameObject).GetComponent<ScoreFont>();

        VideoDialog vd = Sprite("VideoDialog", 0, 0, "text").gameObject.AddComponent<VideoDialog>();
        vd.showBtn = Btn<SimpleButton>("ShowBtn", -100, -100, "show", vd.gameObject);
        vd.exitBtn = Btn<SimpleButton>("ExitBtn", 100, -100, "exit", vd.gameObject);
        vd.textImg = Sprite("TextImg", 0, 100, "text", vd.gameObject);
        vd.textImg.gameObject.AddComponent<Renderer>();
        vd.failText = Tex("failText");
        vd.winText = Tex("winText");
        Host.Prefab(vd.gameObject);

        WinDialog win = Sprite("WinDialog", 0, 0, "text").gameObject.AddComponent<WinDialog>();
        win.playBtn = Btn<SimpleButton>("PlayBtn", 200, -250, "next", win.gameObject);
        win.replayBtn = Btn<SimpleButton>("ReplayBtn", 0, -250, "replay", win.gameObject);
        win.exitBtn = Btn<SimpleButton>("ExitBtn", -200, -250, "exit", win.gameObject);
        win.videoBtn = Btn<SimpleButton>("VideoBtn", 0, -150, "video", win.gameObject);
        win.videoDialog = vd;
        win.score1 = Font("Score1", 0, 150, string.Empty, win.gameObject);
        win.score2 = Font("Score2", -200, 100, string.Empty, win.gameObject);
        win.score3 = Font("Score3", 200, 50, string.Empty, win.gameObject);
        win.tarakan1 = Sprite("Tarakan1", 0, 50, "bug", win.gameObject);
        win.tarakan2 = Sprite("Tarakan2", -200, 0, "bug", win.gameObject);
        win.tarakan3 = Sprite("Tarakan3", 200, -50, "bug", win.gameObject);
        // The player's insect on the podium is the same sprite as tarakan3, the third-place one.
        win.tarakanGamer = win.tarakan3;
        // The podium places rank 1 in the middle, 2 on the left and 3 on the right, each lower
        // than the last.
        win.place1 = Sprite("Place1", 0, 0, "place1", win.gameObject);
        win.place2 = Sprite("Place2", -200, -50, "place2", win.gameObject);
        win.place3 = Sprite("Place3", 200, -100, "place3", win.gameObject);
        gui.winDialog = Host.Prefab(win.gameObject).GetComponent<WinDialog>();

        FailDialog fail = Sprite("FailDialog", 0, 0, "text").gameObject.AddComponent<FailDialog>();
        fail.replayBtn = Btn<SimpleButton>("ReplayBtn", 0, -250, "replay", fail.gameObject);
        fail.exitBtn = Btn<SimpleButton>("ExitBtn", -200, -250, "exit", fail.gameObject);
        fail.score1 = Font("Score1", 0, 150, string.Empty, fail.gameObject);
        fail.score2 = Font("Score2", -200, 100, string.Empty, fail.gameObject);
        fail.score3 = Font("Score3", 200, 50, string.Empty, fail.gameObject);
        fail.scoreGamer = Font("ScoreGamer", 0, -100, string.Empty, fail.gameObject);
        gui.failDialog = Host.Prefab(fail.gameObject).GetComponent<FailDialog>();
        return gui;
    }
}
