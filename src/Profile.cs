using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs. lastOpenLevel is the level open next, 1 at first.
/// </summary>
public class Profile
{
    public int startCounter;
    public int lastOpenLevel = 1;
    public int failCounter;
    public int showVideoCounter;

    public int openLevel
    {
        get { return lastOpenLevel; }
    }

    public static Profile LoadProfile()
    {
        Profile p = new Profile();
        p.startCounter = PlayerPrefs.GetInt("startCounter", 0);
        p.lastOpenLevel = PlayerPrefs.GetInt("lastOpenLevel", 1);
        p.failCounter = PlayerPrefs.GetInt("failCounter", 0);
        p.showVideoCounter = PlayerPrefs.GetInt("showVideoCounter", 0);
        return p;
    }

    public static void SaveProfile(Profile p)
    {
        PlayerPrefs.SetInt("startCounter", p.startCounter);
        PlayerPrefs.SetInt("lastOpenLevel", p.lastOpenLevel);
        PlayerPrefs.SetInt("failCounter", p.failCounter);
        PlayerPrefs.SetInt("showVideoCounter", p.showVideoCounter);
    }

    /// <summary>
    /// 0 when the level has no place, else 1..3. Places are stored at once, one key a level.
    /// </summary>
    public int getPlace(int level)
    {
        return PlayerPrefs.GetInt("place" + level, 0);
    }

    public void setPlace(int level, int place)
    {
        PlayerPrefs.SetInt("place" + level, place);
    }

    public static bool LoadSoundMute()
    {
        return PlayerPrefs.GetInt("soundMute", 0) == 1;
    }

    public static void SaveSoundMute(bool mute)
    {
        PlayerPrefs.SetInt("soundMute", mute ? 1 : 0);
    }

    public static bool LoadShowCredits()
    {
        return PlayerPrefs.GetInt("showCredits", 0) == 1;
    }

    public static void SaveShowCredits(bool show)
    {
        PlayerPrefs.SetInt("showCredits", show ? 1 : 0);
    }
}
