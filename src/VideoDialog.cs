/*
 * Dialog that offers a video after a level ends, showing fail or win text according to
 * Level.instance.isFail. The show button asks LoadVideo for video 1 on fail or video 2 on win.
 * Closing reports a failed stage and opens the fail dialog. VideoFinished marks the level as
 * having shown the video, closes this dialog and its parent, and resets the profile's video
 * counter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class VideoDialog : CommonDialog
{
    public SimpleButton exitBtn;
    public SimpleButton showBtn;
    public NotInetDialog notInetDialog;
    public exSprite textImg;
    public Texture2D failText;
    public Texture2D winText;

    public CommonDialog parentDialog;

    public override void Init()
    {
        base.Init();

        buttons.Add(showBtn);
        buttons.Add(exitBtn);

        showBtn.init();
        exitBtn.init();

        showBtn.onMouseClick = showClick;
        exitBtn.onMouseClick = CloseDialog;

        if (Level.instance.isFail)
        {
            textImg.GetComponent<Renderer>().material.mainTexture = failText;
        }
        else
        {
            textImg.GetComponent<Renderer>().material.mainTexture = winText;
        }
    }

    void showClick()
    {
        if (Level.instance.isFail)
        {
            LoadVideo.instance.ShowVideo(1);
        }
        else
        {
            LoadVideo.instance.ShowVideo(2);
        }
    }

    void CloseDialog()
    {
        if (Level.instance.isFail)
        {
            // Stripping lv from the scene name gives the stage, so lv12 yields 12.
            string str = SceneManager.GetActiveScene().name.Replace("lv", string.Empty);

            
            Debug.Log(str);

            LoadVideo.instance.StageFail(str);
            Level.instance.gui.ShowFailDialog();
        }

        Debug.Log("----close===");

        dialogShowed = false;
        Close();
    }

    public void VideoFinished()
    {
        SoundManager.GetInstance().ContinueMusic();

        Debug.Log("----videoFinish===");
        Level.instance.isShowVideo = true;
        Level.instance.tryRestoreTarakan = true;

        // Close runs again inside CloseDialog below; on fail that call also opens the fail dialog.
        Close();

        parentDialog.Close();

        Profile profile = Profile.LoadProfile();
        profile.showVideoCounter = 0;
        Profile.SaveProfile(profile);
        Level.instance.isShowVideo = true;

        CloseDialog();
    }

    void VideoSkip()
    {
        Close();
    }

    public override void CustomUpdate()
    {
        // The base update is skipped while a child dialog is marked as shown.
        if (dialogShowed)
            return;    
        
        base.CustomUpdate();
    }

}
