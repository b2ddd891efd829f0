/*
 * Drives the splash, the main menu, level select and their buttons through the same command
 * runner. Each test loads a scene, clicks or swipes at screen pixels, and checks the active scene,
 * the objects Find can see, sprite frame names, the saved profile and the calls recorded for the
 * Android activity. Screen pixel (512, 384) is world (0, 0), so a button at world (x, y) is
 * clicked at (x + 512, y + 384). Some tests load a scene without its first frame, so they can
 * change a button, a field or the camera before Start runs.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu side, from the splash: screen points are the objects' places in the example's scenes.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Find skips inactive and destroyed objects, so a hidden button counts as absent.
    /// </summary>
    static bool Exists(string name)
    {
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void SplashLoadsTheNextSceneAfterTwoSeconds()
    {
        Host.LoadNow(0);
        // PermsRequest is already the active scene at 1.9 s, and MainMenu is by 2.1 s.
        Run("wait 1.9");
        Assert.Equal("PermsRequest", Scene());
        Run("wait 0.2");
        Assert.Equal("MainMenu", Scene());
    }

    [Fact]
    public void PlayGoesThroughComicsForANewPlayerAndToLevelSelectOnceALevelIsWon()
    {
        // firstStart is a private static flag, and static fields keep their values from test to
        // test in one process, so reflection sets it to make the menu treat the player as new.
        typeof(MainMenu).GetField("firstStart", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
        Load(1);
        // For a new player, Play at the screen centre leads to the comics, and the comics go on to
        // lv1 after about 2 s.
        Run("click 512 384", "wait 0.1");
        Assert.Equal("Comics", Scene());
        Run("wait 2.1");
        Assert.Equal("lv1", Scene());

        Profile p = Profile.LoadProfile();
        // Once level 2 is open, Play leads to level select instead.
        p.lastOpenLevel = 2;
        Profile.SaveProfile(p);
        Load(1);
        Run("click 512 384", "wait 0.1");
        Assert.Equal("SelectLevel", Scene());
        // One launch, two visits of the menu.
        Assert.Equal(1, Profile.LoadProfile().startCounter);
    }

    [Fact]
    public void MuteTogglesTheSoundSwapsItsFrameAndIsKept()
    {
        Load(1);
        // (112, 84) is the mute button at world (-400, -300).
        Run("click 112 84");
        Assert.True(SoundManager.GetInstance().mute);
        Assert.Equal("Sound_Off", Frame(Get<exSprite>("MuteBtn")));

        // Cleared so that the check below sees only what the second load printed: a kept mute must
        // stop the menu music.
        printed.Clear();
        Load(1);
        Assert.Equal("Sound_Off", Frame(Get<exSprite>("MuteBtn")));
        Assert.DoesNotContain("sound: menuMusic", printed);

        // The second click unmutes, and that is saved too.
        Run("click 112 84");
        Assert.False(Profile.LoadSoundMute());
        Assert.Equal("Sound", Frame(Get<exSprite>("MuteBtn")));
    }

    [Fact]
    public void EscapeOpensTheQuitDialogThatNoOrEscapeClosesAndYesQuits()
    {
        Load(1);
        Run("key Escape");
        Assert.True(Exists("QuitDialog(Clone)"));
        Run("key Escape");
        Assert.False(Exists("QuitDialog(Clone)"));

        // (612, 284) is No, at world (100, -100): the dialog closes and Application.Quit is not
        // called.
        Run("key Escape", "click 612 284");
        Assert.False(Exists("QuitDialog(Clone)"));
        Assert.False(Host.quit);

        // (412, 284) is Yes: Application.Quit in this host sets Host.quit and prints quit.
        Run("key Escape", "click 412 284");
        Assert.True(Host.quit);
        Assert.Contains("quit", printed);
    }

    [Fact]
    public void CreditsRollWhileFlaggedAndCloseOnAClickOrAtTheirEnd()
    {
        // With the credits flag saved, the menu shows the credits after its first frame and hides
        // the Play button, which Find then misses.
        Profile.SaveShowCredits(true);
        Load(1);
        Run("wait 0.1");
        Assert.True(Exists("Credits(Clone)"));
        Assert.False(Exists("PlayBtn"));
        // A click closes the credits within 1.1 s and clears the flag.
        Run("click 512 700", "wait 1.1");
        Assert.False(Exists("Credits(Clone)"));
        Assert.False(Profile.LoadShowCredits());
        Assert.True(Exists("PlayBtn"));

        Profile.SaveShowCredits(true);
        Load(1);
        // Left alone, the credits are still there at 7.5 s and gone by 8.1 s.
        Run("wait 7.5");
        Assert.True(Exists("Credits(Clone)"));
        Run("wait 0.6");
        Assert.False(Exists("Credits(Clone)"));

        // The text starts startY below the camera, wherever the camera stands, and rises from there.
        Profile.SaveShowCredits(true);
        // LoadNow runs no frame, so the camera is moved before the credits place their text.
        Host.LoadNow(1);
        Camera.main.transform.position = new Vector3(0, 100, 0);
        Run("wait 0.1");
        // The camera at y 100 and the text near -200 put the start about 300 below the camera; the
        // range allows 10 either way.
        Assert.InRange(GameObject.Find("Credits(Clone)/Titres").transform.position.y, -210, -190);
    }

    [Fact]
    public void LevelSelectShowsPagesWithWonOpenAndLockedLevels()
    {
        // Level 1 won in first place, level 2 in third, and level 3 the newest open level, so
        // level 4 is locked.
        Profile p = Profile.LoadProfile();
        p.lastOpenLevel = 3;
        p.setPlace(1, 1);
        p.setPlace(2, 3);
        Profile.SaveProfile(p);
        Load(2);
        LevelButton won = Get<LevelButton>("lvl1"), open = Get<LevelButton>("lvl3"), locked = Get<LevelButton>("lvl4");
        Assert.Equal("levelWon", Frame(won.sprite));
        Assert.True(won.postament.gameObject.activeSelf && won.place1.gameObject.activeSelf);
        Assert.True(Get<LevelButton>("lvl2").place3.gameObject.activeSelf);
        // An open level not yet won uses the levelWon frame, with neither podium nor lock.
        Assert.Equal("levelWon", Frame(open.sprite));
        Assert.False(open.postament.gameObject.activeSelf || open.lockSprite.gameObject.activeSelf);
        Assert.Equal("level", Frame(locked.sprite));
        Assert.True(locked.lockSprite.gameObject.activeSelf);

        // (62, 384) is previous and (962, 384) is next; the second page starts at level 17, so a
        // page holds 16 levels, and next on the last page leaves it as it is.
        Run("click 62 384");
        Assert.Equal("1", won.numTxt.text);
        Run("click 962 384");
        Assert.Equal("17", won.numTxt.text);
        Run("click 962 384", "click 62 384");
        Assert.Equal("1", won.numTxt.text);
        // A swipe one way turns to the next page and the other way turns back.
        Run("swipe 100 400 50");
        Assert.Equal("17", won.numTxt.text);
        Run("swipe 400 100 50");
        Assert.Equal("1", won.numTxt.text);

        // (812, 634) is the locked level 4, which stays on level select; (612, 634) is level 3,
        // which loads lv3.
        Run("click 812 634", "wait 0.1");
        Assert.Equal("SelectLevel", Scene());
        Run("click 612 634", "wait 0.1");
        Assert.Equal("lv3", Scene());

        Load(2);
        // (62, 684) is the back button to the main menu.
        Run("click 62 684", "wait 0.1");
        Assert.Equal("MainMenu", Scene());
    }

    [Fact]
    public void AllLevelsOpenShowsTheLastPage()
    {
        Profile p = Profile.LoadProfile();
        // LEVELS + 1 opens every level, so the select opens on the last page: lvl1 shows 17, and
        // its 16th button, level 32, is won.
        p.lastOpenLevel = Scenes.LEVELS + 1;
        Profile.SaveProfile(p);
        Load(2);
        Assert.Equal("17", Get<LevelButton>("lvl1").numTxt.text);
        Assert.Equal("levelWon", Frame(Get<LevelButton>("lvl16").sprite));

        // With 33 levels a third page holds the last one, and next shows its disabled frame there.
        Host.LoadNow(2);
        // Set after a LoadNow with no frame, so the disabled texture and the 33 levels are in
        // place before the scene's first frame.
        SimpleButton next = Get<SimpleButton>("NextBtn");
        next.disable = new Texture2D { name = "lock" };
        GamePrefs.instance.countLevels = 33;
        // The third page holds level 33 alone, as 33 = 2 × 16 + 1, and there next shows the frame
        // named like its disable texture.
        Run("click 62 384", "click 962 384");
        Assert.Equal("33", Get<LevelButton>("lvl1").numTxt.text);
        Assert.Equal("lock", Frame(next.sprite));
    }

    [Fact]
    public void LevelSelectRewardVideoGivesTheNextLevelAnExtraInsect()
    {
        Load(2);
        // (962, 684) asks the activity for a reward video with the argument 3.
        Run("click 962 684");
        Assert.Contains("LoadVideo 3", Host.AndroidCalls);
        // The send command runs RewardVideoCallBack on the SelectLevel object: the video button
        // hides and the success mark shows.
        Run("send SelectLevel RewardVideoCallBack");
        SelectLevel select = Get<SelectLevel>("SelectLevel");
        Assert.False(select.videoBtn.gameObject.activeSelf);
        Assert.True(select.videoSuc.activeSelf);

        // Kept through the main menu until a level uses it, then cleared on leaving that level.
        Load(2);
        Assert.True(Get<SelectLevel>("SelectLevel").videoSuc.activeSelf);
        // (212, 634) is level 1, which now starts with 4 insects, one more than the three slots
        // used without a reward.
        Run("click 212 634", "wait 0.1");
        Assert.Equal("lv1", Scene());
        Assert.Equal(4, Level.instance.tarakans.Count);
        // Four shots into the bottom border, one per slot column at x 42, 92, 142 and 192, fail
        // the level; (312, 134) then exits to level select, where the video button is back.
        Run("click 42 20", "wait 1", "click 92 20", "wait 1", "click 142 20", "wait 1", "click 192 20", "wait 1", "click 312 134", "wait 0.1");
        Assert.True(Get<SelectLevel>("SelectLevel").videoBtn.gameObject.activeSelf);
    }

    [Fact]
    public void SimpleButtonGetsEnterPressClickAndExitUnlessDisabled()
    {
        // LoadNow runs no frame, so the over texture is set before the button's first frame.
        Host.LoadNow(0);
        Host.LoadNow(1);
        SimpleButton play = Get<SimpleButton>("PlayBtn");
        play.over = new Texture2D { name = "hero" };
        Host.Frame(Program.FRAME);
        int clicks = 0;
        play.onMouseClick = () => clicks++;

        // Hovering at the button's centre shows the frame named like the over texture, and moving
        // away restores play.
        Host.Mouse(512, 384);
        Host.Frame(Program.FRAME);
        Assert.Equal("hero", Frame(play.sprite));
        Host.Mouse(900, 700);
        Host.Frame(Program.FRAME);
        Assert.Equal("play", Frame(play.sprite));

        Host.Mouse(512, 384);
        // Held down, the button moves by (1, -1); the release counts one click and puts the button
        // back.
        Host.Button(true);
        Host.Frame(Program.FRAME);
        Assert.Equal(new Vector3(1, -1, 0), play.transform.position);
        Host.Button(false);
        Host.Frame(Program.FRAME);
        Assert.Equal(1, clicks);
        Assert.Equal(Vector3.zero, play.transform.position);

        // While disabled, a full click calls nothing.
        play.setDisabled(true);
        Run("click 512 384");
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void ButtonRaisesItsEventsAndShowsTheSpriteOfItsState()
    {
        Load(1);
        exAtlas atlas = Get<exSprite>("PlayBtn").atlas;
        GameObject go = new GameObject("Btn");
        // World (0, -200) is screen (512, 184), where the mouse goes next.
        go.transform.position = new Vector3(0, -200, 0);
        go.AddComponent<exSprite>().SetSprite(atlas, atlas.GetIndexByName("play"));
        Button b = go.AddComponent<Button>();
        b.overSprite = new GameObject("Over").AddComponent<exSprite>();
        b.pressedSprite = new GameObject("Pressed").AddComponent<exSprite>();
        b.disabledSprite = new GameObject("Disabled").AddComponent<exSprite>();
        List<string> events = new List<string>();
        b.OnMouseEnter += x => events.Add("enter");
        b.OnPress += x => events.Add("press");
        b.OnRelease += x => events.Add("release");
        b.OnMouseExit += x => events.Add("exit");

        Host.Mouse(512, 184);
        Host.Frame(Program.FRAME);
        // Hovering turns the button's own sprite off and shows the over sprite; pressing swaps to
        // the pressed sprite.
        Assert.True(b.overSprite.enabled && !go.GetComponent<exSprite>().enabled);
        Host.Button(true);
        Host.Frame(Program.FRAME);
        Assert.True(b.pressedSprite.enabled && !b.overSprite.enabled);
        Host.Button(false);
        Host.Frame(Program.FRAME);
        Host.Mouse(900, 700);
        Host.Frame(Program.FRAME);
        // Enter, press, release and exit each fire once, in that order, and leaving shows the
        // button's own sprite again.
        Assert.Equal(new[] { "enter", "press", "release", "exit" }, events);
        Assert.True(go.GetComponent<exSprite>().enabled);

        // Disabled, the button shows its disabled sprite and raises no events on a click.
        b.disabled = true;
        Run("click 512 184");
        Assert.True(b.disabledSprite.enabled);
        Assert.Equal(4, events.Count);
    }

    [Fact]
    public void BannersAndStageReportsReachTheAndroidActivity()
    {
        Load(2);
        // Level select loads a banner with the argument 1; entering level 1 reports PlayerLevel
        // and hides the banner.
        Assert.Contains("LoadBanner 1", Host.AndroidCalls);
        Run("click 212 634", "wait 0.1");
        Assert.Contains("PlayerLevel", Host.AndroidCalls);
        Assert.Contains("HideBanner 1", Host.AndroidCalls);

        // Three insects shot into the bottom border score nothing: the fail dialog, then replay.
        Run("click 42 20", "wait 1", "click 92 20", "wait 1", "click 142 20", "wait 1");
        Assert.True(Exists("FailDialog(Clone)"));
        // (512, 134) is replay: it reports StageRefresh 1 and hides the banner with the argument
        // 0.
        Run("click 512 134");
        Assert.Contains("StageRefresh 1", Host.AndroidCalls);
        Assert.Contains("HideBanner 0", Host.AndroidCalls);
    }
}
