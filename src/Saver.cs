/*
 * Wraps PlayerPrefs reads and writes for saved coins, role ownership, trial, share, sign-in and
 * comment flags and time values, and forwards platform requests to the Android activity. Most
 * flags are stored as int 0 or 1 and turned into bool by the getters, but several getters return
 * true while the key is unset. The Timer_ keys are the same ones Constant writes and reads for its
 * gift check, and GetUpdateTime uses Constant's key and initial time. On other platforms the
 * bridge methods make no native call.
 */
using System;
using UnityEngine;

public static class Saver
{
    //最高进度
    public static int GetProgress()
    {
        return 0;
    }

    //存放最高进度
    public static void SetProgress(int index)
    {
    }

    //获取金币数量
    public static int GetCoin()
    {
        // Uses the GoldenNum key, with 0 when nothing is saved.
        return PlayerPrefs.GetInt("GoldenNum", 0);
    }

    //存放金币数量
    public static void SetCoin(int num)
    {
        PlayerPrefs.SetInt("GoldenNum", num);
    }

    //获取角色是否拥有
    public static bool GetRoleOwn(int id)
    {
        // Role 1 counts as owned without any saved key; other ids are owned only once SetRoleOwn
        // has stored a non-zero value under Role_ plus the id, for example Role_3.
        if (id == 1)
        {
            return true;
        }
        else
        {
            if (PlayerPrefs.GetInt("Role_" + id, 0) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

    }

    //存放角色是否拥有，1为拥有  0 为不拥有
    public static void SetRoleOwn(int id)
    {
        // Writes 1 only; nothing here resets ownership to 0.
        PlayerPrefs.SetInt("Role_" + id, 1);
    }

    //获取角色是否试用过
    public static bool GetHasTyrOutVideo()
    {
        // Any non-zero stored value counts as true; passing 0 to SetHasTyrOutVideo clears it
        // again.
        if (PlayerPrefs.GetInt("HasTyrOutVideo", 0) == 0)
        {
            return false;
        }
        else
        {
            return true;
        }

    }

    //存放角色是否试用，1为试用  0 为未试用
    public static void SetHasTyrOutVideo(int num)
    {
        // Stores num as given; only 0 versus non-zero matters to GetHasTyrOutVideo.
        PlayerPrefs.SetInt("HasTyrOutVideo", num);
    }

    //存放角色是否正在使用试用
    public static bool GetIsTryUseOn(int index)
    {
        // Keyed per index, for example IsTryUseOn2; SetIsTryUseOn can only set it, not clear it.
        if (PlayerPrefs.GetInt("IsTryUseOn" + index, 0) == 0)
        {
            return false;
        }
        return true;
    }

    public static void SetIsTryUseOn(int index)
    {
        PlayerPrefs.SetInt("IsTryUseOn" + index, 1);
    }

    //存放当前时间切换的角色是否是正在使用的试用角色
    public static bool GetIsTryUseing()
    {
        // A single global flag, unlike the per-index IsTryUseOn keys; non-zero reads as true.
        if (PlayerPrefs.GetInt("IsTryUseing", 0) == 0)
        {
            return false;
        }
        return true;
    }

    public static void SetIsTryUseing(int num)
    {
        PlayerPrefs.SetInt("IsTryUseing", num);
    }

    //是否继续原有星球
    public static bool GetIsGameContinue()
    {
        // Inverted: an unset or 0 value returns true, so SetIsGameContinue with any non-zero value
        // makes this false.
        if (PlayerPrefs.GetInt("IsGameContinue", 0) == 0)
        {
            return true;
        }
        return false;
    }

    public static void SetIsGameContinue(int num)
    {
        PlayerPrefs.SetInt("IsGameContinue", num);
    }

    //是否弹出好评弹窗
    public static bool GetIsPopupComment()
    {
        // Returns true until SetIsPopupComment has stored 1, which nothing here undoes.
        if (PlayerPrefs.GetInt("IsPopupComment", 0) == 0)
        {
            return true;
        }
        return false;
    }

    public static void SetIsPopupComment()
    {
        PlayerPrefs.SetInt("IsPopupComment", 1);
    }

    //存储天，小时，分钟，秒
    public static void SetTimer()
    {
        // Same Timer_ keys as Constant.SetTimer, so calling either restarts the gift cooldown that
        // Constant.CheckIsGiftAvailable measures.
        PlayerPrefs.SetInt("Timer_D", DateTime.Now.Day);
        PlayerPrefs.SetInt("Timer_H", DateTime.Now.Hour);
        PlayerPrefs.SetInt("Timer_M", DateTime.Now.Minute);
        PlayerPrefs.SetInt("Timer_S", DateTime.Now.Second);
    }

    //提取时候天，小时，分钟，秒
    public static int GetTimer(string timeType)
    {
        // Accepts only the single letters D, H, M or S; any other string, including null, yields
        // -1, while a known letter with no saved value yields 0.
        switch (timeType)
        {
            case "D":
                return PlayerPrefs.GetInt("Timer_D");
            case "H":
                return PlayerPrefs.GetInt("Timer_H");
            case "M":
                return PlayerPrefs.GetInt("Timer_M");
            case "S":
                return PlayerPrefs.GetInt("Timer_S");
        }
        return -1;
    }

    /**
     * 转换时间为00:00:00
     */
    public static string TimeCycle(long time)
    {
        // Splits seconds into hours, minutes and seconds, then pads each to two digits by picking
        // digits from its string form. Example: 3725 gives hour 1, minutes 125 / 60 = 2 and
        // seconds 5, formatted as 01:02:05.
        String hour = (time / 3600).ToString();
        String min = ((time % 3600) / 60).ToString();
        String sec = (time % 60).ToString();

        return string.Format("{0}{1}:{2}{3}:{4}{5}",
            hour.Length == 2 ? int.Parse(hour.Substring(0, 1)) : 0,
            hour.Length == 2 ? int.Parse(hour.Substring(1, 1)) : int.Parse(hour.Substring(0, 1)),
            min.Length == 2 ? int.Parse(min.Substring(0, 1)) : 0,
            min.Length == 2 ? int.Parse(min.Substring(1, 1)) : int.Parse(min.Substring(0, 1)),
            sec.Length == 2 ? int.Parse(sec.Substring(0, 1)) : 0,
            sec.Length == 2 ? int.Parse(sec.Substring(1, 1)) : int.Parse(sec.Substring(0, 1)));
    }

    //保存时间
    public static string GetUpdateTime()
    {
        // Returns the string under Constant.FixedUndateTime, or Constant.initialTime as text when
        // nothing is saved, so a fresh install still yields a numeric string.
        return PlayerPrefs.GetString(Constant.FixedUndateTime, Constant.initialTime.ToString());
    }

    //设置当前时间
    public static void SetUpdateTime(string time)
    {
        PlayerPrefs.SetString(Constant.FixedUndateTime, time);
    }

    public static int GetNowTime()
    {
        // Converts the Unix-epoch seconds string from GetTimeStamp into an int.
        return Int32.Parse(Saver.GetTimeStamp());
    }

    public static string GetTimeStamp()
    {
        // Subtracts the Unix epoch from UtcNow and rounds the total seconds to the nearest whole
        // number before turning it into text.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
    }

    public static string GetGiftCountDown()
    {
        // The default is Constant.initialTime as text, the same default GetUpdateTime and
        // GetVideoCountDown use.
        return PlayerPrefs.GetString("GiftCountDown", Constant.initialTime.ToString());
    }

    public static void SetGiftCountDown(string str)
    {
        PlayerPrefs.SetString("GiftCountDown", str);
    }

    public static string GetVideoCountDown()
    {
        return PlayerPrefs.GetString("VideoCountDown", Constant.initialTime.ToString());
    }

    public static void SetVideoCountDown(string str)
    {
        PlayerPrefs.SetString("VideoCountDown", str);
    }


    //签到界面
    public static int GetSignIn()
    {
        // Stored as a plain int with default 0; no range is enforced here.
        return PlayerPrefs.GetInt("SignIn", 0);
    }

    public static void SetSignIn(int num)
    {
        PlayerPrefs.SetInt("SignIn", num);
    }

    public static bool GetSignIsTime()
    {
        // Returns true only for a stored non-zero value; unset reads as false.
        if (PlayerPrefs.GetInt("SignIsTime", 0) == 0)
        {
            return false;
        }
        return true;

    }

    public static void SetSignIsTime(int num)
    {
        PlayerPrefs.SetInt("SignIsTime", num);
    }


    //首次分享是否免费
    public static bool GetFirstShare()
    {
        // Inverted like GetIsGameContinue: true while unset or 0, false once any non-zero value is
        // saved.
        if (PlayerPrefs.GetInt("FirstShare", 0) == 0)
        {
            return true;
        }
        return false;

    }

    public static void SetFirstShare(int num)
    {
        PlayerPrefs.SetInt("FirstShare", num);
    }


    //记录是否点击过分享按钮
    public static bool GetIsClickShare()
    {
        if (PlayerPrefs.GetInt("IsClickShare", 0) == 0)
        {
            return false;
        }
        return true;

    }

    public static void SetIsClickShare(int num)
    {
        PlayerPrefs.SetInt("IsClickShare", num);
    }

    //角色是否购买过
    public static bool GetFirstPay(int id)
    {
        // Per-role key such as FirstPay2; true until SetFirstPay stores a non-zero value for that
        // id.
        if (PlayerPrefs.GetInt("FirstPay" + id, 0) == 0)
        {
            return true;
        }
        return false;

    }

    public static void SetFirstPay(int id, int num)
    {
        // Stores num as given; any non-zero value makes GetFirstPay false for that id.
        PlayerPrefs.SetInt("FirstPay" + id, num);
    }


    //限时礼包
    public static int GetGiftTime() // 后续别用这种键值！！
    {
        // The literal key matches Constant.E_OnlineGift, so both names refer to the same saved
        // value.
        return PlayerPrefs.GetInt("E_OnlineGift", 0);
    }

    public static void SetGiftTime(int num)
    {
        PlayerPrefs.SetInt("E_OnlineGift", num);
    }

    //视频免费
    public static int GetVideoTime()
    {
        // Stored and returned unchanged as an int, with default 0.
        return PlayerPrefs.GetInt("VideoTime", 0);
    }

    public static void SetVideoTime(int num)
    {
        PlayerPrefs.SetInt("VideoTime", num);
    }

    //是否收到评价
    public static bool GetIsComment()
    {
        // Unset or 0 reads as false; any non-zero value reads as true.
        if (PlayerPrefs.GetInt("IsComment", 0) == 0)
        {
            return false;
        }
        else
        {
            return true;
        }

    }

    public static void SetIsComment(int num)
    {
        PlayerPrefs.SetInt("IsComment", num);
    }
    

    //设置震动
    public static void SetVibrator()
    {
        // Each bridge method finds the running activity through UnityPlayer.currentActivity and
        // calls the Java method of the given name on it; the call returns nothing here, and other
        // platforms skip it.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("SetVibrator");
        }
    }

    /**
     * 兑换券激活
     */
    public static void DoRedeemCode(string key)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Passes the key string unchanged to the activity's GetRedeemCode method.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("GetRedeemCode", key);
        }
    }

    /**
     * 获取Android应用程序版本信息
     * */
    public static void GetVersionName()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Although named as a getter, this only asks the activity to run GetVersionName; no
            // value comes back to the C# caller.
            jo.Call("GetVersionName");
        }
    }

    /**
     * 获取渠道标识
     * */
    public static void GetChannelName()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Like GetVersionName, this only triggers the activity method; no value comes back
            // through this call.
            jo.Call("GetChannelName");
        }
    }

    public static void IsCanPay()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("IsCanPay");
        }
    }

    /**
     * 具体支付
     * */
    public static void DoPay(int price, string productId, string productName, string productDesc)
    {
        Debug.Log("------------DoPay   :" + productId);
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("------------RuntimePlatform.Android");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Logs the product id on every platform, then passes price and product details in this
            // order to the activity's DoPay.
            jo.Call("DoPay", price, productId, productName, productDesc);
        }
    }

    /**
     * 支付统计信息
     * */
    public static void StatisticsPay(double money, string productId, int number, double coin)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Arguments go to the activity as double, string, int and double, in this parameter
            // order.
            jo.Call("StatisticsPay", money, productId, number, coin);
        }
    }

    /**
     * 是否弹认评价
     * */
    public static void IsShowComment()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("IsShowComment");
        }
    }


    /**
     * 打开应用商城
     * */
    public static void GotoMarket()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("GotoMarket");
        }
    }


    /**
    *所有分享
    */
    public static void Share(string url)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Share", url);
        }
    }

    #region 奥删广告接口

    //Banner展示
    public static void ShowBanner(string sAresAdEventStr)
    {
        Debug.Log("--------------ShowBanner");
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The event string is forwarded unchanged; the log line runs on every platform.
            jo.Call("ShowBanner", sAresAdEventStr);
        }
    }

    //关闭Banner
    public static void CloseBanner()
    {
        Debug.Log("--------------CloseBanner");
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Closing needs no event string, unlike ShowBanner.
            jo.Call("CloseBanner");
        }
    }

    public static void IsShowAdTip()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("IsShowAdTip");
        }
    }

    //检查是否有可用的广告
    public static void CheckHasAwardAds(string sAresAdEventStr)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls the activity method HasAwardAds, whose name differs from this wrapper's; it
            // reports no result to the caller.
            jo.Call("HasAwardAds", sAresAdEventStr);
        }
    }

    //展示广告视频
    public static void ShowVideo(string sAresAdEventStr)
    {
        Debug.Log("------------ShowVideo  " + sAresAdEventStr);
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Logs the event string first, then forwards it to ShowVideo on Android only.
            jo.Call("ShowVideo", sAresAdEventStr);
        }
    }

    //展示插屏广告
    public static void ShowInterstitial(string sAresAdEventStr)
    {
        Debug.Log("------------ShowInterstitial   :" + sAresAdEventStr);
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowInterstitial", sAresAdEventStr);
        }
    }

    #endregion

    #region 跳转游戏介绍与分享
    //跳转游戏介绍界面（google不需要）
    public static void SwitchAboutUs()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("SwitchAboutUs");
        }
    }

    //跳转分享(google不需要)
    public static void SwitchShare()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("SwitchShare");
        }
    }
    #endregion

    #region 游戏内功能

    //网络
    public static void GetTime()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Asks the activity to run GetTime; nothing is returned here.
            jo.Call("GetTime");
        }
    }

    //指定聊天好友
    public static void SkipQQChat()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls the activity method of the same name with no arguments; other platforms do
            // nothing.
            jo.Call("SkipQQChat");
        }
    }
    #endregion


}
