/*
 * Failure dialog built on CommonDialog. Init, run from Awake, wires replay and exit into the
 * shared button list and plays the fail sound. Replay reloads the current level; exit returns to
 * level select. Escape acts as exit rather than a plain Close. UpdateScores copies the three place
 * scores and the player's score from Level.instance.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class FailDialog : CommonDialog {

    const float CHECK_VIDEO_TIME = 1.0f;

    public SimpleButton replayBtn;
    public SimpleButton exitBtn;
    public SimpleButton videoBtn;
    public SimpleButton superBugBtn;
    public VideoDialog videoDialog;

    public exSpriteFont score1;
    public exSpriteFont score2;
    public exSpriteFont score3;
    public exSpriteFont scoreGamer;

    bool autoWindow = false;
    float checkVideoTimer = 0f;

    public override void Init()
    {
        // The base creates the manager over the same list instance, so buttons added below are
        // still seen by it.
        base.Init();

        autoWindow = false;
        buttons.Add(replayBtn);
        buttons.Add(exitBtn);
            
		replayBtn.init();
        exitBtn.init();

		replayBtn.onMouseClick = replayClick;
        exitBtn.onMouseClick = exitClick;

        SoundManager.GetInstance().PlayOneShot(SoundManager.GetInstance().fail);

        CheckToOpenWindows();
    }

    void CheckToOpenWindows()
    {
        Profile p = Profile.LoadProfile();
        int videoCounter = p.showVideoCounter;
        int fails = p.failCounter;
    }

    public override void CustomUpdate()
    {
        // This override also skips all input while dialogShowed is set.
        if (dialogShowed)
            return;

        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        buttonManager.buttonsRectProcess(pos);

        if (Input.GetKeyDown(KeyCode.Escape))
            exitClick();
    }

    void replayClick()
    {
        PlayerPrefs.SetInt("getTarakan", 0);
        // Strips every "lv" from the scene name; e.g. "lv3" becomes "3".
        string lvlName = SceneManager.GetActiveScene().name.Replace("lv", string.Empty);
        Debug.Log(lvlName);
        LoadVideo.instance.StageRefresh(lvlName);
        // Destroy is deferred to the end of the frame, so the Level call after Close still runs.
        Close();
        Level.instance.ReplayLevel();
    }

    void exitClick()
    {
        PlayerPrefs.SetInt("getTarakan", 0);
        Close();
        Level.instance.GoToSelectLevel();
    }
   

    void CloseDialog()
    {
        dialogShowed = false;
    }

    public void UpdateScores()
    {
        // Appending string.Empty converts the number to its text.
        score1.text = Level.instance.place1Score + string.Empty;
        score2.text = Level.instance.place2Score + string.Empty;
        score3.text = Level.instance.place3Score + string.Empty;


        scoreGamer.text = Level.instance.stats.scores + string.Empty;
    }

}
