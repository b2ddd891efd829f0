/*
 * Holds three score texts. ClearScrores empties them, and GetAllScores sums their parsed values,
 * returning 0 if any one fails to parse. Parsing uses the current culture's number format.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class JuryGui : MonoBehaviour {

    public exSpriteFont score1;
    public exSpriteFont score2;
    public exSpriteFont score3;

    public EaseType showEase;
    public EaseType hideEase;

    public float showNextScorePause = 1.0f;
    public float showTime = 1.0f;
    public float hideTime = 1.0f;

    public void ClearScrores()
    {
        score1.text = string.Empty;
        score2.text = string.Empty;
        score3.text = string.Empty;
    }

    public float GetAllScores()
    {
        try
        {
            return float.Parse(score1.text) + float.Parse(score2.text) + float.Parse(score3.text);
        }
        catch (Exception)
        {
            return 0;
        }
    }
}
