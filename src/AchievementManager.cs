using UnityEngine;

/// <summary>
/// Earns an achievement once, when its value reaches the threshold; kept in PlayerPrefs as
/// "achieve_" + event = 1.
/// </summary>
public static class AchievementManager
{
    // Thresholds in Achieve.EVENT order: hard hits, pooks, flight seconds, speed, loops.
    private static readonly int[] thresholds = { 1, 1, 1, 5, 10, 5, 15, 5, 10, 20, 1000, 3000, 1, 2, 3, 4 };

    public static void Send(Achieve.EVENT e)
    {
        Send(e, 1);
    }

    public static void Send(Achieve.EVENT e, int value)
    {
        string key = "achieve_" + e;
        if (value >= thresholds[(int)e] && PlayerPrefs.GetInt(key) != 1)
        {
            PlayerPrefs.SetInt(key, 1);
        }
    }
}
