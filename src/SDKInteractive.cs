/*
 * Handles the results of purchase, redeem-code, ad-video, comment, share, version and time
 * requests, mostly by showing a timed tip popup, adding coins, or forwarding the event to the
 * shop, sign-in, comment, setting and restart panels, and it opens those panels from button
 * clicks. Video events carry an event string: "signin", "gift" or "tryout" picks the panel that
 * reacts. The tryout-video flag is stored through Saver and cached in m_HasTyrOutVideo for the
 * HasTyrOutVideo property. Each frame it counts idle time to show an interstitial after 30 seconds
 * without input, and it re-requests the main banner every 30 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SDKInteractive : MonoBehaviourHelper
{
    /// <summary>
    /// Kept so ChannelName can rebuild the label with the version; if ChannelName runs first, the
    /// null version concatenates as an empty string.
    /// </summary>
    string versionName = null;//版本号
    public shopManager UIShop;
    public UISign UISign;
    public UIGoodComment UIGoodComment;
    public UISetting UISetting;

    public GameObject tipsAnimPre;//弹出框
    public Text txt_versionName;//版本号
    public Transform gird_movingCoinTarget;
    public GameObject ojb_coin;
    public Transform gird_movingCoin;

    /// <summary>
    /// Seconds without any touch, key or mouse button; any input resets it to zero.
    /// </summary>
    float touchTime = 0.0f;

    private int coins = 0;
    /// <summary>
    /// Counts "gift" video-available events in this object's lifetime; only the first one can
    /// auto-open the sign-in panel.
    /// </summary>
    private int playGameNum = 0;

    public bool HasTyrOutVideo
    {
        get
        {
            return m_HasTyrOutVideo;
        }
    }
    /// <summary>
    /// Redeem rewards indexed by resource id minus one, so ids 1 to 5 map to 120, 252, 792, 1564
    /// and 50 coins.
    /// </summary>
    int[] coinsNum = new int[5] { 120, 252, 792, 1564, 50 };

    /// <summary>
    /// 购买金币回调
    /// </summary>
    /// <param name="TempPayKey"></param>
    public void BuyDiams(string TempPayKey) {
        Debug.Log("----------------------------BuyDiams back    :" + TempPayKey);
        UIShop.BuyCoinsCallback(TempPayKey);
    }
    /// <summary>
    /// 购买失败 弹出框
    /// </summary>
    /// <param name="str"></param>
    public void PayError(string str)
    {
        Debug.Log("----------------------------PayError   :" + str);

        GetResAnimArgs gra = new GetResAnimArgs();
        gra.tipsInfo = str;
        this.ShowTipsAnim(gra);
    }

    /// <summary>
    /// 使用兑换码
    /// </summary>
    /// <param name="resId"></param>
    public void GetRedeemCode(string resId)
    {
        Debug.Log("----------------------------GetResId   :" + resId);
        // Example: "3" gives index 3 and coinsNum[2] = 792 coins. A non-numeric id throws
        // FormatException and an id outside 1..5 throws IndexOutOfRangeException, both before any
        // tip or coins.
        int index = int.Parse(resId);
        int num = coinsNum[index - 1];
        GetResAnimArgs gra = new GetResAnimArgs();
        gra.tipsInfo = "兑换成功，获得";
        gra.resCount = num.ToString();
        this.ShowTipsAnim(gra);
        canvasManager.goldenAdd(num);

    }

    /// <summary>
    /// 使用兑换码 失败
    /// </summary>
    /// <param name="str"></param>
    public void GetRedeemCodeErr(string str)
    {
        Debug.Log("----------------------------GetResIdErr  :" + str);

        GetResAnimArgs gra = new GetResAnimArgs();
        gra.tipsInfo = str;
        this.ShowTipsAnim(gra);
    }

    /// <summary>
    /// 退出回调
    /// </summary>
    public void OpenQuit()
    {
        Debug.Log("---------- OpenQuit");
        Application.Quit();
    }

    public void ShowAdTip()
    {
        Debug.Log("-----------ShowAdTip");
        UIShop.ShowAdTip();
    }

    public void ShowComment()
    {
        Debug.Log("-----------Show good Comment");
        restartCanvas.ShowComment();
        // Opens only when EndNum is exactly 3 and Saver's popup check passes; the popup flag is
        // set before the panel is shown.
        if (gameManager.EndNum == 3)
        {
            if (Saver.GetIsPopupComment())
            {
                Saver.SetIsPopupComment();
                UIGoodComment.Show();
            }
               
        }
      
    }

    public void CommentBack()
    {
        Debug.Log("-----------Comment Back ,good Comment Award  :");
        GetResAnimArgs gra = new GetResAnimArgs();
        // The reward is a fixed 50 coins: the same amount is shown in the tip and added to the
        // gold.
        gra.resCount = 50.ToString();
        gra.tipsInfo = "好评成功获得奖励";
        this.ShowTipsAnim(gra);
        canvasManager.goldenAdd(50);
        restartCanvas.CommentBack();
    }

    public void PayClose()
    {
        Debug.Log("-------------Can not Pay");
        UIShop.PayClose();
    }

    public void OpenAboutUs()
    {
        Debug.Log("-------------Open About Us");
        UISetting.OpenAboutUs();
    }

    public void OpenShare()
    {
        Debug.Log("-------------ES_Open  Share");
        restartCanvas.OpenShare();
    }


    public void HasVideo(string sAresAdEventStr)
    {
        // Event strings other than the three cases do nothing except get logged.
        switch (sAresAdEventStr)
        {
            case "signin":
                UISign.HasVideo();
                break;
            case "gift":
                restartCanvas.HasFreeVideo();
                playGameNum++;
                // The sign-in panel opens on the first "gift" event only, and only if Saver
                // reports sign-in time.
                if(playGameNum == 1 && Saver.GetSignIsTime())
                {
                    UISign.Show();
                }
                
                break;
            case "tryout":
                // Stored and cached together; NoAwardAds clears both for "tryout".
                Saver.SetHasTyrOutVideo(1);
                m_HasTyrOutVideo = true;
                break;

        }
        Debug.Log("----------------------------Has Video" + sAresAdEventStr);
    }

    public void NoAwardAds(string sAresAdEventStr)
    {
        Debug.Log("----------------------------No AwardAds" + sAresAdEventStr);
        if (sAresAdEventStr == "tryout")
        {
            Saver.SetHasTyrOutVideo(0);
            m_HasTyrOutVideo = false;
        }
    }

    public void VideoBack(string sAresAdEventStr)
    {
        switch (sAresAdEventStr)
        {
            case "signin":
                UISign.VideoBack();
                break;
            case "gift":
                restartCanvas.FreeVideoBack();
                break;
            case "tryout":
                // Applies the role at UIRole.CurRoleIndex to the player's "Circle" child: its
                // effect, the sprite chosen by m_playerInfo entry 1, and the run value parsed from
                // entry 3. It then records the trial role and sets trial-in-use before
                // startCanvas.onClick starts play.
                player.playerTransform.Find("Circle").gameObject.GetComponent<Circle>().SelectEffect("role" + PlayerPrefs.GetInt("Role", 1), roleData.m_playerInfo[UIRole.CurRoleIndex][1]);
                player.playerTransform.Find("Circle").gameObject.GetComponent<SpriteRenderer>().sprite = roleData.game_roles[roleData.m_playerInfo[UIRole.CurRoleIndex][1]];
                player.playerTransform.Find("Circle").gameObject.GetComponent<Circle>().isRun(int.Parse(roleData.m_playerInfo[UIRole.CurRoleIndex][3]));
                Saver.SetIsTryUseOn(UIRole.CurRoleIndex);
                    
                Saver.SetIsTryUseing(1);
                startCanvas.onClick();
                break;
        }
        Debug.Log("----------------------------Video  Back   :" + sAresAdEventStr);
    }

    public void TimeBack(string time)
    {
        Debug.Log("-----TimeBack  :"+time);
        // The time string must be a whole number, or long.Parse throws and the clock is not set.
        Timer.GameTime = long.Parse(time);
    }

    /// <summary>
    /// 初始化后
    /// </summary>
    /// <param name="version"></param>
    public void VersionName(string version)
    {
        versionName = version;
        Debug.Log("-----VersionName  :"+ version);
        // Shows the version alone; ChannelName later appends the channel in parentheses.
        txt_versionName.text = "版本号：" + versionName;
    }

    public void ChannelName(string channel)
    {
        Debug.Log("-----ChannelName  :" + channel);
        // Built from the stored versionName each time, so repeated calls replace the channel
        // instead of stacking it.
        txt_versionName.text = "版本号：" + versionName + "("+ channel+ ")";
    }

    public void OnClickShare()
    {
        Debug.Log("-----share");
        Saver.SetIsClickShare(3);
        Saver.Share("节奏黑洞挑战");
    }

    public void OnClickVideo()
    {
        Saver.ShowVideo("gift");
    }

    public void OnChangeScene()
    {
        // Clears the trial-in-use flag before loading the scene at build index 1.
        Saver.SetIsTryUseing(0);
        SceneManager.LoadScene(1);
    }

    public void ShowShop()
    {
        UIShop.Show();
    }

    public void OnClickSignIn()
    {
        UISign.Show();
    }

    public void OnClickGoodComment()
    {
        UIGoodComment.Show();
    }

  
    public void OnClickSetting()
    {
        UISetting.Show();
    }

    private void Start()
    {
        coins = Saver.GetCoin();
        Saver.ShowBanner("main");//显示banner

    }

    public void ShowTipsAnim(GetResAnimArgs gra)
    {
        // The tip is parented here, then placed 200 units above this object's origin at unit scale
        // so the parent transform doesn't distort it; it is destroyed after 2 seconds.
        GameObject tempObj = Instantiate(tipsAnimPre);
        tempObj.GetComponent<GetResAnim>().Init(gra);
        tempObj.transform.SetParent(this.transform);
        tempObj.transform.localPosition = new Vector3(0, 200, 0);
        tempObj.transform.localScale = Vector3.one;
        Destroy(tempObj,2f);
    }

    /// <summary>
    /// Seconds since the banner was last requested, counted whether or not there is input.
    /// </summary>
    float updateBanner = 0.0f;
    void Update()
    {
        CheckTouchIntervalTime();
        if (Input.GetKeyDown(KeyCode.A))
        {
            // The A key saves a screenshot at 10 times resolution; the counter starts at 0 each
            // run, so file names repeat across runs.
            UnityEngine.ScreenCapture.CaptureScreenshot("sreen" + screenshotNum + ".png", 10);
            screenshotNum++;
        }
    }

    int screenshotNum = 0;

    void CheckTouchIntervalTime()
    {
        // Idle means no touches and no key or mouse button held in this frame.
        if (Input.touchCount <= 0 && !Input.anyKey)
        {

            touchTime += Time.deltaTime;
            // After 30 idle seconds one interstitial is requested and the count restarts, so the
            // next needs another 30 seconds.
            if (touchTime >= 30f)
            {
                Saver.ShowInterstitial("noaction");
                touchTime = 0f;
            }
        }
        else
        {
            touchTime = 0f;
        }


        updateBanner += Time.deltaTime;
        if (updateBanner >= 30f)
        {
            updateBanner = 0f;
            Saver.ShowBanner("main");
        }
    }

    bool m_HasTyrOutVideo = false;
}
