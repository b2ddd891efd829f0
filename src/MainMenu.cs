/*
 * Drives the main menu. Start checks connectivity and wires the play and mute buttons into a
 * ButtonManager. It also starts the music, applies the saved mute to the button sprite, plays the
 * credits if flagged and counts launches. Update polls the buttons unless the quit dialog is open,
 * opens that dialog on Escape and spins the twister every frame regardless. For the credits,
 * ShowTitles hides the buttons and creates Credits. Credits later calls HideCredits, which shows
 * and fades the buttons in, and HideTitles re-enables them once the fade ends.
 */
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    private ButtonManager buttonManager;

    public AudioClip music;
    public SimpleButton playBtn;
    public SimpleButton muteSoundBtn;
    public SimpleButton heroBtn;
    public SimpleButton moreGamesBtn;
    public SimpleButton achievesBtn;
    public SimpleButton recordsBtn;
    public SimpleButton superBugBtn;
    public SimpleButton fbBtn;

    public QuitDialog quitDialog;
    public exSprite twister;
    public GameObject loaderPrefab;
    public exSprite logo;
    public GameObject logo2;
    public Credits creditsPf;

    /// <summary>
    /// Static fields outlive scene loads within one run, so startCounter grows once per launch, not
    /// once per menu visit.
    /// </summary>
    private static bool firstStart = true;

    private bool dialogShowed = false;

    public float twisterRotateSpeed = .5f;
    float fadeTime = 1f;

    private static bool sdkInit;
    private bool inetExist;

    private static bool showAchievements = false;
    private static bool getScores = false;

    public bool vaitLogin = false;

    private System.Collections.Generic.List<SimpleButton> buttons = new System.Collections.Generic.List<SimpleButton>();

    private void Start ()
    {
	    // Only LAN and carrier reachability count; NotReachable gives false.
	    inetExist = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
	               Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;

        InitBtns();

        SoundManager.GetInstance().PlayMusic(music);

        // Only the sprite reflects the saved value here; SoundManager.mute is not set at this
        // point.
        updateMuteSoundBtn(Profile.LoadSoundMute());
        if (Profile.LoadShowCredits()) ShowTitles();

	    var profile = Profile.LoadProfile();
	    if (firstStart)
	    {
	        profile.startCounter++;
	        Profile.SaveProfile(profile);
	    }

	    firstStart = false;

	    System.GC.Collect();
    }

    void InitBtns()
    {
        buttons.Add(playBtn);
        buttons.Add(muteSoundBtn);
       
        playBtn.onMouseClick = playClick;
        muteSoundBtn.onMouseClick = muteSoundClick;
       
        playBtn.init();
        muteSoundBtn.init();

        buttonManager = new ButtonManager(buttons);
    }

	// Update is called once per frame
	void Update () {
	    // While the quit dialog is open, the buttons and Escape are ignored; CloseDialog, passed
	    // as the close callback, clears the flag.
	    if (!dialogShowed)
	    {
	        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	        buttonManager.buttonsRectProcess(pos);

	        if (Input.GetKeyDown(KeyCode.Escape))
	        {
	            CommonDialog.ShowDialog(quitDialog, CloseDialog);
                dialogShowed = true;
	        }
	    }
        // The speed is in radians per second; 0.5 gives about 28.6 degrees per second, about 0.48
        // degrees per frame at 60 fps.
        float rotation = twisterRotateSpeed * Time.deltaTime * Mathf.Rad2Deg;
		twister.transform.Rotate(Vector3.forward, rotation, Space.Self);
	}
    
    void playClick()
    {
		playBtn.setDisabled(true);
		Profile p = Profile.LoadProfile();
		// A profile whose lastOpenLevel is 1 goes to Comics; any higher value goes to SelectLevel.
		if (p.lastOpenLevel > 1)
		{
		    Loader.LoadScene(loaderPrefab, "SelectLevel");
		}
		else
		{
			Loader.LoadScene(loaderPrefab, "Comics");
		}

	    System.GC.Collect();
    }

    void muteSoundClick()
    {
        // Flips the current SoundManager state, not the saved one, and mirrors it on the button.
        bool mute = !SoundManager.GetInstance().mute;
        SoundManager.GetInstance().mute = mute;
        updateMuteSoundBtn(mute);
    }

    void updateMuteSoundBtn(bool mute)
    {
        int index = muteSoundBtn.sprite.atlas.GetIndexByName(mute ? "Sound_Off" : "Sound");
		muteSoundBtn.sprite.SetSprite(muteSoundBtn.sprite.atlas, index);
        // The normal and current frame indexes are stored along with the sprite, so the button's
        // own frame changes keep the new icon.
        muteSoundBtn.normalFrameIndex = index;
        muteSoundBtn.index = index;
    }

	void updateSuperBugBtn(bool enable)
	{
		int index = muteSoundBtn.sprite.atlas.GetIndexByName(enable?"superBug":"superBug_Off");
		superBugBtn.sprite.SetSprite(superBugBtn.sprite.atlas, index);
		superBugBtn.normalFrameIndex = index;
		superBugBtn.index = index;
	}
   
    void CloseDialog()
    {
        dialogShowed = false;
    }

   

    void ShowTitles()
    {
        ShowBtns(false);
        Credits credits = Instantiate(creditsPf);
        credits.scene = this;
    }

    public void HideCredits()
    {
        ShowBtns(true);
        // All three tweens share fadeTime, and only the play button's tween calls HideTitles, so
        // the buttons are re-enabled when the fade ends.
        HOTween.To(playBtn.sprite, fadeTime, new TweenParms().Prop("color", Color.white).OnComplete(HideTitles));
        HOTween.To(heroBtn.sprite, fadeTime, new TweenParms().Prop("color", Color.white));
        HOTween.To(muteSoundBtn.sprite, fadeTime, new TweenParms().Prop("color", Color.white));

        logo2.SetActive(true);
    }

    void HideTitles()
    {
        heroBtn.setDisabled(false);
        playBtn.setDisabled(false);
        muteSoundBtn.setDisabled(false);
    }

    /// <summary>
    /// ButtonManager skips inactive buttons, so hidden buttons get no input; heroBtn is not in that
    /// list at all.
    /// </summary>
    void ShowBtns(bool show)
    {
        playBtn.gameObject.SetActive(show);
        heroBtn.gameObject.SetActive(show);
        muteSoundBtn.gameObject.SetActive(show);
    }
}
