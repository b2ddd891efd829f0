using UnityEngine;

/// <summary>
/// The level's HUD: pook counter, jury, floating scores and the end dialogs.
/// </summary>
public class LevelGui : MonoBehaviour
{
    public PookCounter pookCounter;
    public JuryGui juryGui;
    public ScoreFont scoreFont;
    public WinDialog winDialog;
    public FailDialog failDialog;

    public void ShowWinDialog()
    {
        WinDialog dialog = CommonDialog.ShowDialog(winDialog, null) as WinDialog;
        dialog.UpdateScores();
    }

    public void ShowFailDialog()
    {
        FailDialog dialog = CommonDialog.ShowDialog(failDialog, null) as FailDialog;
        dialog.UpdateScores();
    }

    /// <summary>
    /// A copy of scoreFont floats the score up from pos; OnEndShowScore removes it.
    /// </summary>
    public void ShowScore(int n, Vector3 pos)
    {
        ScoreFont sf = Instantiate(scoreFont, pos, Quaternion.identity) as ScoreFont;
        sf.font.text = n + string.Empty;
        sf.StartEffect();
    }

    public void OnEndShowScore(ScoreFont sf)
    {
        Destroy(sf.gameObject);
    }

    public float GetJuryScores()
    {
        return juryGui.GetAllScores();
    }
}
