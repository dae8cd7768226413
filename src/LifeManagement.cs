/*
 * Keeps a stamina count saved in PlayerPrefs and refills it over time, both while the game runs
 * and for time spent away. LifeDate holds the count within 0 to MaxLife and saves it after every
 * change. LifeManager is a singleton that persists across scenes: it loads the count in Awake,
 * credits offline recovery in Start from the time stamp written on quit, and adds one point per
 * interval in Update. Video ads played through AdvManager events grant stamina, either to refill
 * it or to revive after a failure, and every ad handler unsubscribes both events when it runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 体力日期存储
/// </summary>
public class LifeDate
{
    const string lifeSaveName = "Life";
    public const int MaxLife = 10;
    const int initLife = 5;
    int presentLife;

    public void ResetPresent()
    {
        presentLife = initLife;
        LifeSave();
    }

    public void Init()
    {
        presentLife = LifeRead();
        // LifeRead returns -1 when nothing is saved yet, so a first run starts at initLife (5),
        // which is not written until the next change.
        presentLife = presentLife == -1 ? initLife : presentLife;
    }

    public int GetPresentLife()
    {
        return presentLife;
    }

    /// <summary>
    /// 加体力
    /// </summary>
    /// <param name="Num">数值，负数则减体力</param>
    public void LifeIncrease(int Num)
    {
        // Sums above MaxLife are capped; for example, 8 plus 5 gives 10.
        presentLife = presentLife + Num > MaxLife ? MaxLife : presentLife + Num;
        LifeSave();
    }

    public void LifeReduce(int Num)
    {
        // Results below zero are floored; for example, 1 minus 3 gives 0.
        presentLife = presentLife - Num < 0 ? 0 : presentLife - Num;
        LifeSave();
    }

    public void LifeSave()
    {
        PlayerPrefs.SetInt(lifeSaveName, presentLife);
    }

    public int LifeRead()
    {
        return PlayerPrefs.GetInt(lifeSaveName, -1);
    }

}

public class LifeManager : MonoBehaviour
{
    public static LifeManager script;

    public LifeDate lifedate;

    //关卡选择页的体力UI元素
    public Text lifeText;
    public GameObject AdvImage;//看视频回复体力UI
    public GameObject LifeUI;//体力UI
    public GameObject DiePanel;


    bool isDie;
    //体力回复，时间
    float timer;

    //恢复体力时间间隔
    float timerContrast = 900;

    void Awake()
    {
        // The object survives scene loads, and script points to the latest instance created.
        DontDestroyOnLoad(gameObject);
        script = this;
        lifedate = new LifeDate();
        lifedate.Init();
        // A saved count of zero marks the manager as dead from the start.
        if (lifedate.GetPresentLife() <= 0)
        {
            isDie = true;
        }
    }

    void Start()
    {
        DateTime dtNow = DateTime.Now;
        int year = PlayerPrefs.GetInt("Year");
        int month = PlayerPrefs.GetInt("Month");
        int day = PlayerPrefs.GetInt("Day");
        int hour = PlayerPrefs.GetInt("Hour");
        int minute = PlayerPrefs.GetInt("Minute");
        int second = PlayerPrefs.GetInt("Second");
        // With no saved year, GetInt returns 0, so the stamp equals now and no offline time is
        // counted.
        DateTime dtSave = year > 0 ? new DateTime(year, month, day, hour, minute, second) : dtNow;
        Debug.Log("1234上次时间" + dtSave);
        Debug.Log("1234这次时间" + dtNow);

        // A stamp later than now (the clock set back) counts as no offline time.
        TimeSpan ts = dtNow > dtSave ? dtNow - dtSave : TimeSpan.Zero;
        Debug.Log("时间差" + ts.Days);
        // An absence of a day or more, or of four hours or more, grants 15 points, which the cap
        // turns into a full bar.
        if (ts.Days >= 1 || ts.Hours >= 4)
        {
            lifedate.LifeIncrease(15);
        }
        else
        {
            // Days is 0 on this branch, so this is the full absence in seconds. For example, 2h
            // 10m 30s is 7830 seconds, which gives 8 points with 630 seconds left over.
            int SaveSecond = ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds;

            int LifeNum = (int)(SaveSecond / timerContrast);
            if (LifeNum < 15)
            {
                // The leftover seeds the running timer, so the next point comes 270 seconds later
                // in the example. At 15 points, from 3h45m of absence, the leftover is not kept.
                timer = SaveSecond % (int)timerContrast;
            }
            lifedate.LifeIncrease(LifeNum);
        }
        UpdateLifeUI();
    }

    void Update()
    {
        // Frame time builds up in timer; when it reaches the interval it is reset to zero, any
        // overshoot is dropped, and one point is added.
        timer += Time.deltaTime;
        if (timer >= timerContrast)
        {//恢复体力
            timer = 0;
            lifedate.LifeIncrease(1);
            UpdateLifeUI();
        }
    }

    void OnApplicationQuit()
    {
        // Stores local time as six ints for Start to rebuild; each field reads the clock
        // separately.
        PlayerPrefs.SetInt("Year", System.DateTime.Now.Year);
        PlayerPrefs.SetInt("Month", System.DateTime.Now.Month);
        PlayerPrefs.SetInt("Day", System.DateTime.Now.Day);
        PlayerPrefs.SetInt("Hour", System.DateTime.Now.Hour);
        PlayerPrefs.SetInt("Minute", System.DateTime.Now.Minute);
        PlayerPrefs.SetInt("Second", System.DateTime.Now.Second);
    }

    public void ShowLifeUI()
    {
        if (!LifeUI.activeSelf)
        {
            LifeUI.SetActive(true);
        }
    }

    /// <summary>
    /// 看广告恢复体力点击
    /// </summary>
    public void AdvTipOnClick()
    {
        AdvTipShow(false);
        PlayeRefectionAdv();
    }

    /// <summary>
    /// 广告播放
    /// </summary>
    public void PlayeRefectionAdv()
    {
        print("体力恢复广告进入");
        // Handlers are attached before playback so that the completion or failure event can reach
        // them.
        AdvManager.script.AdvOverEnent += RefectionAdvplayOver;
        AdvManager.script.AdvLoseEnent += RefectionAdvplayLose;
        AdvManager.script.PlayVideoAdv();
    }
    public void RefectionAdvplayOver()
    {
        // Unsubscribes both handlers so one ad rewards only once.
        AdvManager.script.AdvOverEnent -= RefectionAdvplayOver;
        AdvManager.script.AdvLoseEnent -= RefectionAdvplayLose;
        lifedate.LifeIncrease(5);
        UpdateLifeUI();
    }
    public void RefectionAdvplayLose()
    {
        // A failed or skipped ad only detaches the handlers and grants nothing.
        AdvManager.script.AdvOverEnent -= RefectionAdvplayOver;
        AdvManager.script.AdvLoseEnent -= RefectionAdvplayLose;
    }

    public void UpdateLifeUI()
    {
        int lifeNum = lifedate.GetPresentLife();
        lifeText.text = lifeNum.ToString();
        // Below 5 points the ad prompt is shown, and at 5 or more it is hidden.
        if (lifeNum < 5)
        {
            AdvTipShow(true);
        }
        else
        {
            AdvTipShow(false);
        }
    }

    /// <summary>
    /// 看视频来恢复显示
    /// </summary>
    /// <param name="isShow"></param>
    public void AdvTipShow(bool isShow)
    {
        if (isShow)
        {
            AdvImage.SetActive(true);
        }
        else
        {
            AdvImage.SetActive(false);
        }
    }

    /// <summary>
    /// 体力UI显示
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowLifeUI(bool isShow)
    {
        LifeUI.SetActive(isShow);
    }


    public void IfYouFail()
    {
        lifedate.LifeReduce(1);
        UpdateLifeUI();
    }
    
    public void Die()
    {
        isDie = true;
    }

    public bool IsUnderPercent(float percent)
    {
        // For example, percent 0.3 means fewer than 3 of 10 points.
        return lifedate.GetPresentLife() < percent * LifeDate.MaxLife;
    }

    public bool IsDie()
    {
        // Dead here means the current count is exactly zero.
        return lifedate.GetPresentLife() == 0;
    }




    public void ShowResurgenceTipPop(bool isShow)
    {
        DiePanel.SetActive(isShow);
    }

    /// <summary>
    /// 广告播放结束
    /// </summary>
    public void ResurgenceAdvplayOve()
    {
        // A finished revive ad grants 2 points and then restarts the level.
        lifedate.LifeIncrease(2);
        UpdateLifeUI();
        Restart();
        AdvManager.script.AdvOverEnent -= ResurgenceAdvplayOve;
        AdvManager.script.AdvLoseEnent -= Restart;
    }

    /// <summary>
    /// 广告播放
    /// </summary>
    public void PlayeResurgenceAdv()
    {
        print("复活广告进入");
        ShowResurgenceTipPop(false);
        AdvManager.script.AdvOverEnent += ResurgenceAdvplayOve;
        AdvManager.script.AdvLoseEnent += Restart;
        AdvManager.script.PlayVideoAdv();
    }

    /// <summary>
    /// 结算
    /// </summary>
    public void GoOnAccounts()
    {
        print("继续结算");
        ShowResurgenceTipPop(false);
        // The level selector scene has no run to settle, so settlement only happens elsewhere.
        if (Application.loadedLevelName != "levelselector")
        {
            Character.script.GoOnAccounts();
        }
    }

    public void Restart()
    {
        // Also the skipped revive ad's handler: both revive handlers are removed here too.
        AdvManager.script.AdvOverEnent -= ResurgenceAdvplayOve;
        AdvManager.script.AdvLoseEnent -= Restart;
        if (Application.loadedLevelName != "levelselector")
        {
            UIBasicStats.script.onRestartClick();
        }
    }

    public void ResetLife()
    {
        // Sets the count back to 5, saves it, and refreshes the display.
        lifedate.ResetPresent();
        UpdateLifeUI();
    }

}
