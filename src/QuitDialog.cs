using UnityEngine;

/// <summary>
/// Asks before leaving the game: yes quits, no closes the dialog.
/// </summary>
public class QuitDialog : CommonDialog
{
    public SimpleButton yesBtn;
    public SimpleButton noBtn;

    public override void Init()
    {
        base.Init();

        buttons.Add(yesBtn);
        buttons.Add(noBtn);

        yesBtn.init();
        noBtn.init();

        yesBtn.onMouseClick = yesClick;
        noBtn.onMouseClick = Close;
    }

    void yesClick()
    {
        Application.Quit();
    }
}
