/*
 * Win screen for a level. Init wires the play, replay, exit and video buttons, hides the video
 * button once a video was shown or the last prize was taken, and plays the victory sound.
 * UpdateScores ranks the player's score against the three place scores, highlights that row and
 * moves the player's sprite into that place. It also starts a pulsing fade on the place marker,
 * which CustomUpdate drives each frame along with button hover and Escape. Opening the video
 * dialog pauses this dialog's updates until its close callback clears dialogShowed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinDialog : CommonDialog
{
    public SimpleButton playBtn;
    public SimpleButton replayBtn;
    public SimpleButton exitBtn;
    public SimpleButton videoBtn;
    public SimpleButton superBugBtn;

    public VideoDialog videoDialog;

    public exSpriteFont score1;
    public exSpriteFont score2;
    public exSpriteFont score3;

    public exSprite tarakan1;
    public exSprite tarakan2;
    public exSprite tarakan3;
    public exSprite tarakanGamer;
    public exSprite place1;
    public exSprite place2;
    public exSprite place3;

    public Color gamerTopColor;
    public Color gamerBotColor;
    public Color topColor;
    public Color botColor;
    public float animatedSpeed = 1.0f;

    exSprite placeMarker;
    bool startPlaceAnimation = false;
    /// <summary>
    /// alpha starts at 0, so the first pulse rises from fully transparent.
    /// </summary>
    private float alpha;

    //1 - up, -1 - down
    private int direct = 2;
    int placeVal;

    private const float CHECK_VIDEO_TIME = 1.0f;
    float checkVideoTimer = 0f;

    public override void Init()
    {
        base.Init();

        buttons.Add(playBtn);
        buttons.Add(replayBtn);
        buttons.Add(exitBtn);
        buttons.Add(videoBtn);

        playBtn.init();
        replayBtn.init();
        exitBtn.init();
        videoBtn.init();

        playBtn.onMouseClick = playClick;
        replayBtn.onMouseClick = replayClick;
        exitBtn.onMouseClick = exitClick;
        videoBtn.onMouseClick = videoClick;

        if (Level.instance.isShowVideo || Level.instance.stats.getLastPrize)
        {
            videoBtn.gameObject.SetActive(false);
        }

        SoundManager.GetInstance().PlayOneShot(SoundManager.GetInstance().victory);
        
    }

    public override void CustomUpdate()
    {
        if(dialogShowed)
            return;

        // The Vector3 world point converts to Vector2 by dropping z for the button rectangles.
        Vector2 mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        buttonManager.buttonsRectProcess(mousePoint);
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitClick();
            return;
        }

        if (startPlaceAnimation)
        {
            // direct starts at 2, so the first rise runs twice as fast; after that, with
            // animatedSpeed 1, each fade takes about a second. alpha can pass 1 or 0 by one
            // frame's step before the direction flips.
            alpha = alpha + animatedSpeed * Time.deltaTime * direct;
            if (alpha > 1.0f)
            {
                direct = -1;
            }
            if (alpha < 0f)
            {
                direct = 1;
            }
            placeMarker.setAlpha(alpha);
        }
        
    }


    void playClick()
    {
        
        // getTarakan in PlayerPrefs is cleared on every way out of this dialog.
        PlayerPrefs.SetInt("getTarakan", 0);

        string str = SceneManager.GetActiveScene().name.Replace("lv", string.Empty);
        Debug.Log(str);

        LoadVideo.instance.StageWin(str);

        Close();
        Level.instance.PlayNextLevel();
    }

    void replayClick()
    {
        PlayerPrefs.SetInt("getTarakan", 0);
        string str = SceneManager.GetActiveScene().name.Replace("lv", string.Empty);

        Debug.Log(str);

        LoadVideo.instance.StageRefresh(str);

        Close();
        Level.instance.ReplayLevel();
    }

    void exitClick()
    {
        PlayerPrefs.SetInt("getTarakan", 0);
        Close();
        Level.instance.GoToSelectLevel();
    }

    void videoClick()
    {
        dialogShowed = true;
        // CloseDialog clears dialogShowed when the video dialog closes, and parentDialog lets that
        // dialog close this one after a finished video.
        VideoDialog vd = CommonDialog.ShowDialog(videoDialog, CloseDialog) as VideoDialog;
        vd.parentDialog = this;
    }

    void CloseDialog()
    {
        dialogShowed = false;
    }

    public void UpdateScores()
    {
        score1.text = Level.instance.place1Score + string.Empty;
        score2.text = Level.instance.place2Score + string.Empty;
        score3.text = Level.instance.place3Score + string.Empty;

        int gamerScore = Level.instance.stats.scores;

        placeVal = 1;
        placeMarker = place1;

        // All three rows get the normal colors first, so only the player's row keeps the
        // highlight.
        fillScore(score1);
        fillScore(score2);
        fillScore(score3);

        // Ties go to the higher place: for place scores of 500 and 300, a score of 300 takes
        // second and anything below 300 takes third.
        if (gamerScore >= Level.instance.place1Score)
        {
            fillScore(score1, gamerScore);
            place2.gameObject.SetActive(false);
            place3.gameObject.SetActive(false);
        }
        else if (gamerScore >= Level.instance.place2Score)
        {
            fillScore(score2, gamerScore);
            placeVal = 2;
            placeMarker = place2;

            place1.gameObject.SetActive(false);
            place3.gameObject.SetActive(false);
        }
        else
        {
            fillScore(score3, gamerScore);
            placeVal = 3;
            placeMarker = place3;

            place1.gameObject.SetActive(false);
            place2.gameObject.SetActive(false);
        }

        placeMarker.gameObject.SetActive(true);

        exSprite gamerPlace = tarakan1;
        if (placeVal == 2)
        {
            gamerPlace = tarakan2;
        }
        else if (placeVal == 3)
        {
            gamerPlace = tarakan3;
        }

        // The positions are swapped so the player's sprite stands in the earned place and that
        // place's sprite takes the player's old spot.
        if(tarakanGamer != gamerPlace)
        {
            Vector3 pos = tarakanGamer.transform.position;
            tarakanGamer.transform.position = gamerPlace.transform.position;
            gamerPlace.transform.position = pos;
        }

        startPlaceAnimation = true;
    }

    void fillScore(exSpriteFont score)
    {
        score.topColor = topColor;
        score.botColor = botColor;
    }

    void fillScore(exSpriteFont score, int scoreVal)
    {
        // This overwrites the place score text with the player's score.
        score.text = scoreVal + string.Empty;
        score.topColor = gamerTopColor;
        score.botColor = gamerBotColor;
    }
}
