/*
 * Holds the game's global static state (score, coins, selected role, pause and gift flags) along
 * with page-name strings, and saves parts of it in PlayerPrefs. Init loads the saved coin count
 * and role and runs the gift check at startup. The timed gift works as a pair:
 * CheckIsGiftAvailable compares the stored Timer_D/H/M/S keys with the clock and sets
 * IS_GIFT_AVAILABLE, and GetGift pays out, clears the flag and records a new start time.
 */
using System;
using UnityEngine;

public class Constant
{
    public static int SCORE = 0;
    public static int HISCORE = 0;
    public static int COIN = 0;
    public static int BONUS_COUNT = 1;
    public static int LEVEL = 1;
    public static int ROLE_INDEX = 0;
    public static bool IS_PAUSE = false;
    public static bool IS_First = true;

    /// <summary>
    /// Once set true it stays true, and CheckIsGiftAvailable returns early, until GetGift clears
    /// it.
    /// </summary>
    public static bool IS_GIFT_AVAILABLE = false; // 礼包是否可用
    /// <summary>
    /// Seconds still to wait, written by CheckIsGiftAvailable; it is left at MinNeed * 60 when the
    /// check passes on a day or hour change.
    /// </summary>
    public static int GIFT_TIME_SEC_REMAIN = 0; // 礼包获取冷却时间
    public static int MinNeed = 1; // 礼包需要的冷却时间（分钟）
    public static int MaxGift = 500; //最多能获得的金币数
    public static int MinGift = 300; //最少能获得的金币数

    //初始时间
    public const long initialTime = 1514736000;
    // 现在时间
    public const string FixedUndateTime = "FixedUndateTime";
    public const string E_OnlineGift = "E_OnlineGift";

    private static DateTime time;
    #region function

    public const string PAGE_HOME = "home"; // 首页
    public const string PAGE_MAIN = "main"; // 游戏页面
    public const string PAGE_PAUSE = "pause"; // 暂停游戏界面
    public const string PAGE_EXIT = "exit"; // 退出游戏界面
    public const string PAGE_SUCCESS = "success"; // 过关
    public const string PAGE_FAIL = "failed"; // 想重新开始界面
    public const string PAGE_GIFT = "gift"; // 领取礼包
    public const string PAGE_SIGNIN = "signin"; //签到界面
    public const string PAGE_RESTART = "restart";//重新开始界面
    public const string PAGE_FREE = "free";//金币不足时的操作
    public const string PAGE_NOACTION = "noaction";//结束前的操作
    public const string PAGE_END = "end";  //结束界面
    public const string PAGE_TRYOUT = "tryout";//试用
    public const string PAGE_RELIVE = "relive";//复活界面


    #endregion

    /// <summary>
    /// Loads COIN from storage first, so a later GetGift adds to the saved total rather than to
    /// zero.
    /// </summary>
    public static void Init()
    {

        COIN = GetCoin();
        CheckIsGiftAvailable();
        GetRole();
    }

    public static int GetHiScore()
    {
        HISCORE = PlayerPrefs.GetInt("HISCORE");
        return HISCORE;
    }

    public static void CheckHiScore()
    {
    }

    public static void SetHiScore()
    {
        PlayerPrefs.SetInt("HISCORE", SCORE);
    }

    public static void SetCoin()
    {
        PlayerPrefs.SetInt("COIN", COIN);
    }

    public static int GetCoin()
    {
        return PlayerPrefs.GetInt("COIN");
    }

    public static void GetRole() // 获取所选的人物
    {
        ROLE_INDEX = PlayerPrefs.GetInt("ROLE_INDEX");
    }

    public static void SaveRole() // 设置所选的人物
    {
        PlayerPrefs.SetInt("ROLE_INDEX", ROLE_INDEX);
    }

    public static void GetTime()
    { }

    public static void SetTimer()
    {
        // Only day of month, hour, minute and second are kept, so the gift check compares clock
        // fields rather than a full timestamp.
        PlayerPrefs.SetInt("Timer_D", DateTime.Now.Day);
        PlayerPrefs.SetInt("Timer_H", DateTime.Now.Hour);
        PlayerPrefs.SetInt("Timer_M", DateTime.Now.Minute);
        PlayerPrefs.SetInt("Timer_S", DateTime.Now.Second);
    }

    public static bool CheckIsGiftAvailable()
    {
        if (IS_GIFT_AVAILABLE)
            return true;

        int lastdayTime = PlayerPrefs.GetInt("Timer_D"); // 	最后一次记录时间（天）
        int lastHourTime = PlayerPrefs.GetInt("Timer_H");// 	最后一次记录时间（小时）
        int lastminTime = PlayerPrefs.GetInt("Timer_M"); //		最后一次记录时间（分）
        int lastsecTime = PlayerPrefs.GetInt("Timer_S");//		最后一次记录时间（秒）

        DateTime dt = DateTime.Now;
        int hour = dt.Hour;
        int min = dt.Minute;
        int sec = dt.Second;
        int day = dt.Day;

        GIFT_TIME_SEC_REMAIN = MinNeed * 60; // 冷却时间（秒）

        // Missing keys read as 0 and day of month is never 0, so the first run makes the gift
        // available; any change of day or hour also passes regardless of minutes.
        if (day != lastdayTime) // 第二天
        {
            IS_GIFT_AVAILABLE = true;
            SetTimer(); //领取完一次后重新记录冷却时间
            return true;
        }

        if (hour != lastHourTime) // 超过1个小时
        {
            IS_GIFT_AVAILABLE = true;
            SetTimer(); //领取完一次后重新记录冷却时间
            return true;
        }


        // Example with MinNeed 1: stored 10:20:50, now 10:21:30 gives sectime 30 - 50 + 60 = 40
        // and remainedSec 20, so false; at 10:21:55 remainedSec is -5 and the gift opens.
        int addmin = min - lastminTime;
        int sectime = sec - lastsecTime + addmin * 60;

        Debug.Log("CurSec:" + sec + "    LastSec:" + lastsecTime);

        int remainedSec = MinNeed * 60 - sectime; // 距真正获取礼包的剩余秒数
        Debug.Log("Gift Remained Sec:" + remainedSec);


        GIFT_TIME_SEC_REMAIN = remainedSec; // 冷却时间（秒）

        if (remainedSec <= 0)
        {
            IS_GIFT_AVAILABLE = true;
            SetTimer(); //领取完一次后重新记录冷却时间
            return true;
        }

        return false;
    }

    public static void GetCurrentTime()
    { }

    /**
     *  获得礼包金币数
     */
    public static int GetGift()
    {
        // Random.Range with int arguments excludes the upper bound, so with the default limits the
        // award is 300 to 499.
        int coinNum = UnityEngine.Random.Range(MinGift, MaxGift);
        COIN += coinNum;
        SetCoin();

        Debug.Log("Gift is now Unavailable");
        IS_GIFT_AVAILABLE = false;

        // Restarting the timer here makes the next cooldown count from the moment of claiming.
        SetTimer(); //领取完一次后重新记录冷却时间

        return coinNum;
    }
}
