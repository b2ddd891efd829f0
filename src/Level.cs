using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One level: its insects left to right, the pook stock, the score, and the podium or fail at the
/// end, once no insect is left.
/// </summary>
public class Level : MonoBehaviour
{
    public static Level instance;

    public GameObject loaderPrefab;
    public LevelGui gui;
    public Arrow arrow;
    public List<Tarakan> tarakans = new List<Tarakan>();
    public Tarakan selectedTarakan;
    public bool disable;
    public bool isFail;
    public bool isShowVideo;
    public bool tryRestoreTarakan;
    public LevelStats stats = new LevelStats();
    public int place1Score;
    public int place2Score;
    public int place3Score;
    public int pooks;
    public GameObject hitEffect;
    public GameObject pookEffect;
    public FinalComics finalComicsPf;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        tarakans = new List<Tarakan>(FindObjectsOfType<Tarakan>());
        foreach (Tarakan t in tarakans)
        {
            t.Init();
        }
        tarakans.Sort(new ComparePersonByAge());

        // The level select's reward video: one extra insect, as after a watched video.
        if (PlayerPrefs.GetInt("getTarakan") == 1)
        {
            LoadVideo.instance.ShowVideoCallBack();
        }
        UpdatePookCounter();
    }

    void Update()
    {
        // Set after a watched video: the level goes on once the reward insect is there.
        if (tryRestoreTarakan && tarakans.Count > 0)
        {
            tryRestoreTarakan = false;
            disable = false;
        }

        if (disable || selectedTarakan != null)
        {
            return;
        }

        if (tarakans.Count > 0)
        {
            TrySelectTarakan(tarakans[0]);
        }
        else
        {
            EndLevel();
        }
    }

    public bool IsAllowSelect()
    {
        return !disable && (selectedTarakan == null || selectedTarakan.CanSelected());
    }

    public void TrySelectTarakan(Tarakan t)
    {
        if (!IsAllowSelect() || !t.CanSelected())
        {
            return;
        }

        if (selectedTarakan != null)
        {
            selectedTarakan.OnSelectChange(false);
        }
        t.OnSelectChange(true);
        selectedTarakan = t;
    }

    /// <summary>
    /// -1 (unlimited) while an insect with isInfinityPook is in the level, else the stock.
    /// </summary>
    public int GetPooks()
    {
        foreach (Tarakan t in tarakans)
        {
            if (t != null && t.isInfinityPook)
            {
                return -1;
            }
        }
        return pooks;
    }

    public void UpdatePookCounter()
    {
        gui.pookCounter.Set(GetPooks());
    }

    public void OnTakePooks(Vector3 pos, int n)
    {
        pooks += n;
        UpdatePookCounter();
        if (selectedTarakan != null && !selectedTarakan.CanSelected())
        {
            selectedTarakan.OnChangePook();
        }
    }

    public void OnCollideBlock(Tarakan t)
    {
        AddScore(GamePrefs.instance.blockScore, t.transform.position);
    }

    public void AddScore(int n, Vector3 pos)
    {
        stats.scores += n;
        gui.ShowScore(n, pos);
    }

    public void ShowHitEffect(Vector3 pos)
    {
        if (hitEffect != null)
        {
            Instantiate(hitEffect, pos, Quaternion.identity);
        }
    }

    public void ShowTarakanPook(Vector3 pos, Vector3 dir)
    {
        if (pookEffect != null)
        {
            Instantiate(pookEffect, pos, Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg));
        }
    }

    public void OnDieTarakan(Tarakan t)
    {
        tarakans.Remove(t);
        t.ProcessAchievements();
        selectedTarakan = null;
        UpdatePookCounter();
    }

    /// <summary>
    /// Under place3Score the level fails; else the place, ranked as WinDialog does, is saved if
    /// better and the next level opens.
    /// </summary>
    void EndLevel()
    {
        disable = true;
        int scores = stats.scores;
        isFail = scores < place3Score;
        if (isFail)
        {
            gui.ShowFailDialog();
            return;
        }

        int place = scores >= place1Score ? 1 : (scores >= place2Score ? 2 : 3);
        int level = GetLevelNumFromLoadedLevelIndex();
        Profile profile = Profile.LoadProfile();
        int oldPlace = profile.getPlace(level);
        if (oldPlace == 0 || place < oldPlace)
        {
            profile.setPlace(level, place);
        }
        if (profile.lastOpenLevel <= level)
        {
            profile.lastOpenLevel = level + 1;
        }
        Profile.SaveProfile(profile);
        gui.ShowWinDialog();
    }

    public void ReplayLevel()
    {
        Loader.LoadScene(loaderPrefab, SceneManager.GetActiveScene().buildIndex);
    }

    public void GoToSelectLevel()
    {
        Loader.LoadScene(loaderPrefab, "SelectLevel");
    }

    public void PlayNextLevel()
    {
        if (GetLevelNumFromLoadedLevelIndex() >= GamePrefs.instance.countLevels)
        {
            Instantiate(finalComicsPf);
        }
        else
        {
            Loader.LoadScene(loaderPrefab, SceneManager.GetActiveScene().buildIndex + 1);
        }
    }

    /// <summary>
    /// Level n is build scene n + 3.
    /// </summary>
    public static int GetLevelNumFromLoadedLevelIndex()
    {
        return SceneManager.GetActiveScene().buildIndex - 3;
    }
}
