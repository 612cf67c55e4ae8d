/*
 * Keeps a game clock in seconds that a coroutine advances once per second, and runs a daily reset
 * each time the clock passes a saved boundary timestamp. The reset clears the gift and video
 * counts and the first-share flag, sets the sign-in time and next gift time, and moves the
 * boundary past the clock. Other code replaces the clock through GameTime or TimeBack; on resume
 * it comes from Saver.GetNowTime, except on Android with network, where Saver.GetTime is called
 * instead. The object survives scene loads, and on Android two Escape presses within 3 seconds
 * call ExitSDK on the current activity.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviourHelper
{
    private const long daySeconds = 86400L;

    private long m_GameTime;
    public long GameTime
    {
        get
        {
            return m_GameTime;
        }
        set
        {
            m_GameTime = value ;
        }
    }
    private long nextUpdateTime;
    protected void Awake()
    {
        // Read in Awake before the coroutine starts, so the first tick already compares against
        // it; a saved value that isn't a whole number makes long.Parse throw.
        nextUpdateTime = long.Parse(Saver.GetUpdateTime());
        StartCoroutine(RegisterTime());
    }

    private void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The first press only arms the exit; a second press while armed calls ExitSDK.
                if (escapeCount == 0)
                {
                    escapeCount++;
                    escapeArmed = true;
                }
                else
                {
                    escapeCount = 0;
                    escapeTime = 0.0f;
                    escapeArmed = false;
                   
                    AndroidJavaObject jo = new
                         AndroidJavaClass("com.unity3d.player.UnityPlayer")
                              .GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("ExitSDK");

                  
                }
            }
        }
        // An armed exit expires after 3 seconds, so the next press counts as a first press again.
        if (escapeArmed)
        {
            escapeTime += Time.deltaTime;
            if (escapeTime >= 3f)
            {
                escapeCount = 0;
                escapeTime = 0.0f;
                escapeArmed = false;
            }
        }
    }
    IEnumerator RegisterTime()
    {
        while (true)
        {
            // One tick per loop, paired with a one-second WaitForSeconds; that wait uses scaled
            // time, so the clock stops while Time.timeScale is 0.
            m_GameTime += 1;
            if (m_GameTime >= nextUpdateTime)
            {
                //时间戳变化天数
                long diffDay = (m_GameTime - nextUpdateTime) / daySeconds;
                //重置是否签到
                if (Saver.GetSignIn() >= 7)
                {
                    Saver.SetSignIn(0);
                }
                    Saver.SetSignIsTime(3);
                //重置观看视频个数
                PlayerPrefs.SetInt("GetGiftNum", 0);
                PlayerPrefs.SetInt("GetVideoNum", 0);
                Saver.SetFirstShare(0);
                //下次领取礼物时间
                Saver.SetGiftTime((int)m_GameTime + 60);
                //下次跳转时间戳
                nextUpdateTime +=(daySeconds * (diffDay+1));
                //保存下次跳转时间戳
                Saver.SetUpdateTime(nextUpdateTime+"");
            }
            yield return new WaitForSeconds(1f);
        }

    }

    

    public void TimeBack(string time)
    {
        Debug.Log("-----TimeBack  :" + time);
        GameTime = long.Parse(time);
    }

    bool escapeArmed = false;
    float escapeTime = 0.0f;

    float escapeCount = 0;

    void OnApplicationPause(bool paused)
    {
       
        if (paused)
        {

            Debug.Log("离开游戏   :" + m_GameTime);
        }
        else
        {
            Debug.Log("进入游戏   :" + m_GameTime);
         

          
            if (Application.internetReachability == NetworkReachability.NotReachable)//没有网络
            {
                Debug.Log("没有网络  :");
                m_GameTime = Saver.GetNowTime();
            }
            else//有网络
            {
                Debug.Log("有网络  :");
                if (Application.platform == RuntimePlatform.Android)
                {
                    // The clock is not set here; it changes only when GameTime or TimeBack is
                    // given a new value.
                    Saver.GetTime();
                }
                else
                {
                    m_GameTime = Saver.GetNowTime();
                }
            }
        }
    }
}
