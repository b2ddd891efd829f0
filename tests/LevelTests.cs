/*
 * Plays level 1 through the command runner. Each test loads the level with its first frame, drives
 * it with clicks in screen pixels and waits in seconds, then checks several things: the level
 * instance, the insects' bodies and sprites, the objects that Find can see, the printed sounds and
 * Android calls, and the saved profile and achievements. The helpers turn world points into
 * clicks, shoot insects into the bottom border and finish a level with a fixed score, so each test
 * reaches its state in a few lines. Positions, angles and speeds are compared within 1.5 units.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 1 (build index 4) played through the example's scene: insects in slots at screen x 42, 92, 142
/// (y 134), the plain block at (512, 534), the prize at (612, 334), the switch block at (412, 634).
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Read afresh on each use, so after a second Load(4) in one test the helpers reach the new
    /// level's instance.
    /// </summary>
    static Level L => Level.instance;

    static Rigidbody Body(Tarakan t) => t.GetComponent<Rigidbody>();

    /// <summary>
    /// World to screen pixels: world (0, 0) is pixel (512, 384), so world (100, -50) becomes click
    /// 612 334; the casts cut off any fraction.
    /// </summary>
    static void ClickAt(Vector3 world) => Run("click " + (int)(world.x + 512) + " " + (int)(world.y + 384));

    /// <summary>Shoots the selected insect straight down at the bottom border: it ends with no score.</summary>
    static void Drop()
    {
        // Same x as the insect and world y -364, which is screen y 20, so the shot goes straight
        // down; for the insect in the first slot this is click 42 20.
        ClickAt(new Vector3(L.selectedTarakan.transform.position.x, -364));
        Run("wait 0.5");
    }

    /// <summary>Ends level 1 with 100 points: the first insect takes the prize only, the others drop.</summary>
    static void Win()
    {
        // The first shot aims at screen (612, 314), just below the prize at (612, 334); 2.5 s
        // later the prize's 100 points are in, and the two drops add nothing, so the level ends
        // with 100.
        Run("click 612 314", "wait 2.5");
        Drop();
        Drop();
    }

    /// <summary>
    /// Passes when actual is within 1.5 of expected on either side: Near(50, 51.2) holds, Near(50,
    /// 51.6) fails.
    /// </summary>
    static void Near(float expected, float actual) => Assert.InRange(actual, expected - 1.5f, expected + 1.5f);

    /// <summary>
    /// The z angle of the world rotation of the insect's StuntController child; the tests use it to
    /// tell the selected insect (0) from parked ones (not 0).
    /// </summary>
    static float Turn(Tarakan t) => t.GetComponentInChildren<StuntController>().transform.rotation.eulerAngles.z;

    /// <summary>
    /// GameObject.Find skips dead and inactive objects, so a hidden object counts as not shown, and
    /// a path such as WinDialog(Clone)/Place3 names a child under its parent.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path) != null;

    /// <summary>
    /// Achievements are ints under achieve_ plus the name; a key never set reads the default 0, so
    /// it counts as not reached.
    /// </summary>
    static bool Got(string achievement) => PlayerPrefs.GetInt("achieve_" + achievement) == 1;

    [Fact]
    public void BlocksMoveToAndFroSpinSwingAndPauseWhileDisabled()
    {
        // Loaded without Load, so the speeds and the angle are set before the level's first frame,
        // which Host.Frame then runs.
        Host.LoadNow(0);
        Host.LoadNow(4);
        Block block = Get<Block>("Block"), slider = Get<Block>("Slider");
        Transform rotator = GameObject.Find("Rotator").transform;
        block.rotateSpeed = slider.rotateSpeed = 90;
        slider.rotateAngle = 30;
        Host.Frame(Program.FRAME);
        Run("wait 0.5");
        // Readings are taken 0.5 s and then 1.25 s after the first frame: the block moves along x,
        // the slider along y within its 30 degree angle, and the Rotator turns on its own.
        Near(50, block.transform.position.x);
        Near(46.5f, block.transform.rotation.eulerAngles.z);
        Near(100, slider.transform.position.y);
        Near(15, slider.transform.rotation.eulerAngles.z);
        Run("wait 0.75");
        Near(75, block.transform.position.x);
        Near(125, slider.transform.position.y);
        Near(22.5f, slider.transform.rotation.eulerAngles.z);
        Near(114, rotator.rotation.eulerAngles.z);

        // Disabling holds the block's x and z angle where they were at 1.25 s.
        block.SetDisabled(true);
        slider.SetDisabled(true);
        Run("wait 0.5");
        Near(75, block.transform.position.x);
        Near(114, block.transform.rotation.eulerAngles.z);
        Near(22.5f, slider.transform.rotation.eulerAngles.z);
        Near(75, slider.transform.position.y);
        // Re-enabled, the block goes on from 75 and is back at 50 a quarter second later.
        block.SetDisabled(false);
        Run("wait 0.25");
        Near(50, block.transform.position.x);
    }

    [Fact]
    public void BreakingBlockShakesThenHidesInPlaceWithItsEffectAndSound()
    {
        Load(4);
        Transform group = GameObject.Find("BreakGroup").transform;
        // At 1.3 s the group is shaking: off its rest point (250, 0, 0) but within 10 units of it.
        Run("click 612 334", "wait 1.3");
        Assert.NotEqual(new Vector3(250, 0, 0), group.position);
        Assert.InRange(group.position.x, 250, 260);
        Assert.InRange(group.position.y, 0, 10);
        // By 2 s the group is hidden and back exactly at rest, with its effect clone shown and the
        // break sound printed.
        Run("wait 0.7");
        Assert.False(group.gameObject.activeSelf);
        Assert.Equal(new Vector3(250, 0, 0), group.position);
        Assert.True(Shown("BreakFX(Clone)"));
        Assert.Contains("sound: break", printed);

        // Shown again, as a switch block does, it breaks again on the next hit.
        Run("wait 1");
        group.gameObject.SetActive(true);
        // Screen (762, 384) is the group's own world point (250, 0): 250 + 512 and 0 + 384.
        Run("click 762 384", "wait 2");
        Assert.False(group.gameObject.activeSelf);
    }

    [Fact]
    public void SwitchBlockHidesItsPrizeOnAHitAndShowsItAgainOnTheNext()
    {
        Load(4);
        exSprite sprite = Get<exSprite>("BlockTrigger");
        Prize bonus = Get<Prize>("BonusPrize");
        Run("click 432 634", "wait 1.3");
        // The first hit gives the switch its off frame and hides the bonus prize.
        Assert.Equal("switch_off", Frame(sprite));
        Assert.False(bonus.gameObject.activeSelf);
        // After the first flight ends, a second hit restores the block frame, the bonus prize is
        // realized and the stats mark the last prize as taken.
        Run("wait 1.7", "click 392 760", "wait 1.5");
        Assert.Equal("block", Frame(sprite));
        Assert.True(bonus.realize);
        Assert.True(L.stats.getLastPrize);
    }

    [Fact]
    public void FiredInsectFliesStraightScoresAndDiesAtTheBottomThenTheNextIsSelected()
    {
        Load(4);
        Tarakan bob = L.selectedTarakan;
        Assert.Equal("Tarakan1_Bob", bob.name);
        // The aiming arrow starts on the selected insect, and only the selected one is turned to
        // 0.
        Assert.Equal(bob.transform.position, L.arrow.transform.position);
        Assert.Equal(0, Turn(bob));
        Assert.NotEqual(0, Turn(L.tarakans[1]));
        // 0.8 s after the shot the insect flies at 600 with gravity off, turned 17.5 degrees, and
        // stays selected while it flies.
        Run("click 612 314", "wait 0.8");
        Assert.False(Body(bob).useGravity);
        Near(600, Body(bob).velocity.magnitude);
        Near(17.5f, Turn(bob));
        Assert.Same(bob, L.selectedTarakan);
        // At 1.1 s the prize is gone (Find gives null, which converts to false) and scores are
        // 100; gravity is back on after the hit.
        Run("wait 0.3");
        Assert.False(GameObject.Find("Prize"));
        Assert.Equal(100, L.stats.scores);
        Assert.True(Body(bob).useGravity);
        // By 2.3 s the insect has died at the bottom and left the list, and the next slot's insect
        // is selected.
        Run("wait 1.2");
        Assert.Contains("sound: dead", printed);
        Assert.DoesNotContain(bob, L.tarakans);
        Assert.Equal("Tarakan2_Rob", L.selectedTarakan.name);
        // Rob's shot at the plain block at (512, 534) adds 10: 100 + 10 = 110.
        Run("click 512 534", "wait 1");
        Assert.Equal(110, L.stats.scores);
    }

    [Fact]
    public void TouchOnAParkedInsectSelectsItAndHoldsFireAMomentButNotWhileTheSelectedOneFlies()
    {
        Load(4);
        Tarakan bob = L.selectedTarakan;
        // A touch on the third slot (x 142, y 134) selects Zed; the click straight after it does
        // not fire, since Zed's body stays kinematic.
        Run("swipe 142 142 134", "click 900 700");
        Tarakan zed = L.selectedTarakan;
        Assert.Equal("Tarakan3_Zed", zed.name);
        Assert.True(Body(zed).isKinematic);
        Assert.Equal(zed.transform.position, L.arrow.transform.position);
        Assert.Equal(0, Turn(zed));
        Assert.NotEqual(0, Turn(bob));
        // After 0.7 s a click fires Zed, and a touch on Rob's slot at (92, 134) while Zed flies
        // leaves the selection as it was.
        Run("wait 0.7", "click 142 700", "click 92 134");
        Assert.Same(zed, L.selectedTarakan);
        Assert.False(Body(zed).isKinematic);
    }

    [Fact]
    public void GravityStartsAfterTheDistanceWhenNothingIsHit()
    {
        Load(4);
        // Screen x 42 is the first slot's column, so the shot goes straight up with nothing in its
        // way; gravity is still off at 1.5 s, is on by 1.8 s, and has cut the vertical speed below
        // the launch speed of 600.
        Run("click 42 700", "wait 1.5");
        Rigidbody body = Body(L.selectedTarakan);
        Assert.False(body.useGravity);
        Run("wait 0.3");
        Assert.True(body.useGravity);
        Assert.True(body.velocity.y < 600);
    }

    [Fact]
    public void HardHitGivesAPookThatAClickInFlightSpends()
    {
        Load(4);
        // A hit on the plain block gives one pook and shows a hit effect.
        Run("click 512 534", "wait 1.1");
        Assert.Equal(1, L.pooks);
        Assert.True(Shown("HitEffect(Clone)"));
        Rigidbody body = Body(L.selectedTarakan);
        // A click anywhere during the flight spends the pook and spawns its effect.
        Run("click 900 700");
        Assert.Equal(0, L.pooks);
        Assert.True(Shown("PookEffect(Clone)"));
        Near(body.velocity.x, body.velocity.y + 10);
        Vector3 v = body.velocity;
        // With no pook left, a second click leaves the x speed as it was.
        Run("click 900 700");
        Assert.Equal(v.x, body.velocity.x);
        Near(v.y - 20, body.velocity.y);

        // A steeper flight is turned to the largest angle from straight up.
        Load(4);
        // Set on the prefs instance after the reload and before the shot; the redirected flight
        // then reads about 30 degrees from straight up.
        GamePrefs.instance.MAX_ANGLE_TO_DIRECT_FORCE = 30;
        Run("click 512 534", "wait 1.1", "click 900 700");
        Near(30, Tarakan.UpAngle(Body(L.selectedTarakan).velocity));
    }

    [Fact]
    public void RewardInsectTakesTheFreeSlotInOrderAndMakesPooksUnlimited()
    {
        Load(4);
        // Dropping Bob frees slot 1, which the reward insect then takes.
        Drop();
        // The send command runs ShowVideoCallBack on the LoadVideo object, and the reward insect
        // joins at the front of the list.
        Run("send LoadVideo ShowVideoCallBack", "wait 0.2");
        Assert.Equal(new[] { "Tarakan5_Riuccio(Clone)", "Tarakan2_Rob", "Tarakan3_Zed" }, L.tarakans.Select(t => t.name));
        Assert.Equal("Slot1", L.tarakans[0].transform.parent.name);
        Assert.Contains("sound: gotInf", printed);
        // GetPooks gives -1 for unlimited pooks, and the HUD shows the infinity sign.
        Assert.Equal(-1, L.GetPooks());
        Assert.True(L.gui.pookCounter.infinitySign.enabled);
        // Two clicks in flight still leave the counter at 0, so unlimited pooks are not taken from
        // it.
        Run("click 92 700", "wait 0.2", "click 900 700", "click 900 700");
        Assert.Equal(0, L.pooks);
        Near(616, Body(L.selectedTarakan).velocity.y);
    }

    [Fact]
    public void StuckInsectIsFreedByAPookOfItsOwn()
    {
        Load(4);
        // Zeroing the velocity 0.2 s into the flight leaves the insect stuck; 0.3 s later it moves
        // up at about 400 while pooks stay at 0, so the freeing pook is not taken from the
        // counter.
        Run("click 42 700", "wait 0.2");
        Rigidbody body = Body(L.selectedTarakan);
        body.velocity = Vector3.zero;
        Run("wait 0.3");
        Near(400, body.velocity.y);
        Assert.Equal(0, L.pooks);
    }

    [Fact]
    public void ClickOnAFlyingInsectCrushesIt()
    {
        Load(4);
        Tarakan bob = L.selectedTarakan;
        exSprite shadow = Get<exSprite>("Tarakan1_Bob/Shadow");
        Run("click 42 700", "wait 0.5");
        // A click 10 world units above the flying insect's position counts as a hit on it.
        ClickAt(bob.transform.position + Vector3.up * 10);
        Assert.Contains("sound: crush", printed);
        Assert.Equal("bob_smash", Frame(Get<exSprite>("Tarakan1_Bob/Sprite")));
        Assert.Equal("bug_pyatno", Frame(shadow));
        // The crush scores 50, shown as a floating score, and half a second later the insect has
        // left the list and Rob is selected.
        Run("wait 1.1");
        Assert.Equal(50, L.stats.scores);
        Assert.True(Shown("ScoreFont(Clone)"));
        Run("wait 0.5");
        Assert.DoesNotContain(bob, L.tarakans);
        Assert.Equal("Tarakan2_Rob", L.selectedTarakan.name);
    }

    [Fact]
    public void FlightEndsWithTheAchievementsItReached()
    {
        Load(4);
        // The hard hit, its pook and 3 s for the flight to end reach the wooden helm but none of
        // the five others checked.
        Run("click 512 534", "wait 1.1", "click 900 700", "wait 3");
        Assert.True(Got("WOODEN_HELM"));
        Assert.False(Got("STEEL_HELM") || Got("METEORISM") || Got("DELTOPLAN") || Got("PET") || Got("SUED"));
    }

    [Fact]
    public void WinShowsThePodiumSavesThePlaceAndNextLoadsLevel2()
    {
        Load(4);
        Win();
        Assert.Contains("sound: victory", printed);
        Assert.Equal("100", Get<exSpriteFont>("WinDialog(Clone)/Score3").text);
        Assert.True(Shown("WinDialog(Clone)/Place3"));
        Assert.False(Shown("WinDialog(Clone)/Place1") || Shown("WinDialog(Clone)/Place2"));
        // The profile keeps place 3 for level 1 and opens level 2.
        Assert.Equal(3, Profile.LoadProfile().getPlace(1));
        Assert.Equal(2, Profile.LoadProfile().lastOpenLevel);
        // Screen (712, 134) is the dialog's next button: it reports StageWin 1 to the Android
        // activity and loads lv2.
        Run("click 712 134");
        Assert.Contains("android: StageWin 1", printed);
        Assert.Equal("lv2", Scene());
    }

    [Fact]
    public void TieWithPlace2RanksSecondAndALaterWorsePlaceKeepsIt()
    {
        Load(4);
        // Setting place2Score to 100 makes Win's 100 points a tie, which ranks second.
        L.place2Score = 100;
        Win();
        Assert.True(Shown("WinDialog(Clone)/Place2"));
        Assert.Equal("100", Get<exSpriteFont>("WinDialog(Clone)/Score2").text);
        Assert.Equal(2, Profile.LoadProfile().getPlace(1));
        // A second win at place 3 leaves the saved place at 2, so the better place is kept.
        Load(4);
        Win();
        Assert.True(Shown("WinDialog(Clone)/Place3"));
        Assert.Equal(2, Profile.LoadProfile().getPlace(1));
    }

    [Fact]
    public void FailShowsTheFailDialogReplayReloadsAndExitGoesToSelectLevel()
    {
        Load(4);
        // Three drops spend all three insects with no score, which fails the level.
        Drop();
        Drop();
        Drop();
        Assert.True(L.isFail);
        Assert.Contains("sound: fail", printed);
        Assert.Equal("0", Get<exSpriteFont>("FailDialog(Clone)/ScoreGamer").text);
        Assert.Equal(0, Profile.LoadProfile().getPlace(1));
        // The replay button reports StageRefresh 1 and reloads lv1, so lv1's scene line is printed
        // twice, once by Load and once by the reload.
        Run("click 512 134");
        Assert.Contains("android: StageRefresh 1", printed);
        Assert.Equal(2, printed.Count(p => p == "scene: lv1"));
        Run("wait 0.1");
        Drop();
        Drop();
        Drop();
        // (312, 134) is the fail dialog's exit button.
        Run("click 312 134");
        Assert.Equal("SelectLevel", Scene());
    }

    [Fact]
    public void NextAfterTheLastLevelShowsTheFinalComicsAndAClickAfterItsFadeLoadsMainMenu()
    {
        // Build index 35 is lv32: level n sits at index n + 3, as lv1 is at 4.
        Load(35);
        Win();
        // Next on the last level shows the final comics instead of a level, and a click straight
        // away leaves the scene as it was.
        Run("click 712 134", "click 512 384");
        Assert.True(Shown("FinalComics(Clone)"));
        Assert.Equal("lv32", Scene());
        // After 1 s a click loads MainMenu and sets the credits flag.
        Run("wait 1", "click 512 384");
        Assert.Equal("MainMenu", Scene());
        Assert.True(Profile.LoadShowCredits());
    }

    [Fact]
    public void RewardVideoAfterAWinAddsAnInsectAndTheLevelGoesOnWithIt()
    {
        Load(4);
        Win();
        // Screen (512, 234) opens the video dialog, and (412, 284) asks the activity for a video
        // with the argument 2.
        Run("click 512 234");
        Assert.True(Shown("VideoDialog(Clone)"));
        Run("click 412 284");
        Assert.Contains("android: LoadVideo 2", printed);
        // The callback adds one insect, which is then the only one left, in slot 1; VideoFinished
        // closes both dialogs and play goes on with that insect selected.
        Run("send LoadVideo ShowVideoCallBack");
        Tarakan reward = L.tarakans.Single();
        Assert.Equal("Slot1", reward.transform.parent.name);
        Run("send VideoDialog(Clone) VideoFinished", "wait 0.1");
        Assert.False(Shown("VideoDialog(Clone)") || Shown("WinDialog(Clone)"));
        Assert.False(L.disable);
        Assert.Same(reward, L.selectedTarakan);
    }

    [Fact]
    public void HudCountsPooksFloatsTheScoreAndTotalsTheJury()
    {
        Load(4);
        PookCounter counter = L.gui.pookCounter;
        // There are no pooks at the start, so the icon is hidden.
        Assert.False(counter.icon.enabled);
        Run("click 512 534", "wait 1.05");
        Assert.Equal("x1", counter.number.text);
        Assert.True(counter.icon.enabled && counter.number.enabled && !counter.infinitySign.enabled);
        exSpriteFont score = Get<exSpriteFont>("ScoreFont(Clone)/Text");
        // The plain block's 10 points float up from their clone's origin and are gone a second
        // later.
        Assert.Equal("10", score.text);
        Assert.True(score.transform.localPosition.y > 0);
        Run("wait 1");
        Assert.False(Shown("ScoreFont(Clone)"));
        Assert.Equal(27, L.gui.GetJuryScores());
    }
}
