/*
 * Xunit tests of play: splash to menu, starting with and without the tutorial panel, tapping to
 * turn the ball, scoring, clearing a level, game over, pause, the sound toggle, and the static
 * Constant helpers for coins, roles, high score and gift cooldown. PassGap steps frames until
 * Ball.isTouchNext goes through its two phases, and GiftTimer rewrites the Timer_* prefs relative
 * to the device clock. Tests mostly Boot, act through GameTest helpers and check objects, text and
 * PlayerPrefs.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// An empty Singleton subclass, used to check that Instance is null before any object exists
    /// and that it then returns the added component.
    /// </summary>
    public class Probe : Singleton<Probe>
    {
    }

    /// <summary>
    /// The ball's z Euler angle; 0 means it has not turned yet, and any other value means it has.
    /// </summary>
    static float Turn { get { return Ball.transform.eulerAngles.z; } }

    static string Icon(string name)
    {
        return Find(name).GetComponent<Image>().overrideSprite.name;
    }

    static void PassGap()
    {
        // Each loop is capped at 1200 frames so the test cannot hang: first it waits for
        // isTouchNext to become nonzero, then for it to stop being 1.
        for (int i = 0; i < 1200 && Ball.isTouchNext == 0; i++)
        {
            Host.Frame();
        }
        for (int i = 0; i < 1200 && Ball.isTouchNext == 1; i++)
        {
            Host.Frame();
        }
    }

    // Timer_* as the device clock now, moved by the given days, hours, minutes and seconds.
    static void GiftTimer(int days, int hours, int minutes, int seconds)
    {
        DateTime now = DateTime.Now;
        // Values are not normalized, so on day 31 a shift of one day stores 32, and at second 5 a
        // shift of -20 seconds stores -15.
        PlayerPrefs.SetInt("Timer_D", now.Day + days);
        PlayerPrefs.SetInt("Timer_H", now.Hour + hours);
        PlayerPrefs.SetInt("Timer_M", now.Minute + minutes);
        PlayerPrefs.SetInt("Timer_S", now.Second + seconds);
    }

    [Fact]
    public void Splash()
    {
        Host.LoadScene(0);
        Host.Pause(false);
        // The splash is still up at 1.1 seconds and has given way to the Start panel by 1.3
        // seconds.
        Host.Run(1.1f);
        Assert.True(Find("Splash") != null);
        Assert.True(Find("Start") == null);
        Host.Run(0.2f);
        Assert.True(Find("Splash") == null);
        Assert.True(Find("Start") != null);
    }

    [Fact]
    public void Menu()
    {
        PlayerPrefs.SetInt("GoldenNum", 37);
        Boot();
        Assert.True(Find("Start") != null);
        Assert.True(Find("UIScoreFont") == null);
        Assert.Equal("37", TextOf("GoldenTxt"));
        Assert.Equal(4, Game.ClockList.Count);
        Assert.True(Find("Ball") != null);
        Assert.Equal(0f, Ball.playerTransform.position.x, 2);
        // Expected height is 0.7*4+0.7 = 3.5, with ClockList holding 4 entries.
        Assert.Equal(0.7f * 4 + 0.7f, Ball.playerTransform.position.y, 2);
    }

    [Fact]
    public void Start()
    {
        Boot(false);
        Click("BtnStart");
        Host.Run(1);
        Assert.True(Find("Start") == null);
        // On the first start the tutorial panel shows and BtnStop is hidden; a tap swaps them and
        // sets JoinFirst to 1, so the start after the reload skips the panel.
        Assert.True(Find("TuroPanel(Clone)") != null);
        Assert.True(Find("BtnStop") == null);
        Tap();
        Assert.True(Find("TuroPanel(Clone)") == null);
        Assert.True(Find("BtnStop") != null);
        Assert.Equal(1, PlayerPrefs.GetInt("JoinFirst"));

        Host.LoadScene(1);
        Host.Run(1);
        Click("BtnStart");
        Host.Run(1);
        Assert.True(Find("TuroPanel(Clone)") == null);
        Assert.True(Find("BtnStop") != null);
        Tap();
        Host.Run(0.2f);
        Assert.NotEqual(0f, Turn);
    }

    [Fact]
    public void Play()
    {
        Boot();
        Click("BtnStart");
        Host.Run(1.5f);
        Assert.Equal(0f, Turn);
        Tap();
        Host.Run(0.2f);
        Assert.NotEqual(0f, Turn);
        // A tap in the right moment scores 1; passing the gap then lowers Ball.time and raises the
        // camera's orthographicSize.
        TapWhen(true);
        Assert.Equal("1", TextOf("ScoreTxt"));
        Host.Run(0.3f);
        float time = Ball.time;
        float size = Camera.main.orthographicSize;
        PassGap();
        Host.Run(1.1f);
        Assert.True(Ball.time < time);
        Assert.True(Camera.main.orthographicSize > size);
        // A badly timed tap kills the ball: dead_1 appears, the fail sound prints, and 2 seconds
        // later the Restart panel shows the score of 1.
        TapWhen(false);
        Host.Run(0.2f);
        Assert.True(Find("dead_1") != null);
        Assert.Contains("sound: fail", Out.ToString());
        Host.Run(2);
        Assert.True(Find("Restart") != null);
        Assert.Equal("1", TextOf("NowScore"));
    }

    [Fact]
    public void LevelCleared()
    {
        Boot();
        StartPlaying();
        Color background = Camera.main.backgroundColor;
        // Three good taps clear the level and play the success sound, but the gold piece is
        // credited only 1.5 seconds later, together with a fifth ClockList entry and a new
        // background color.
        for (int i = 0; i < 3; i++)
        {
            TapWhen(true);
            Host.Run(0.6f);
        }
        Assert.Contains("sound: success", Out.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("GoldenNum"));
        Host.Run(1.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("GoldenNum"));
        Assert.Equal("1", TextOf("GoldenTxt"));
        Assert.Equal(5, Game.ClockList.Count);
        Assert.NotEqual(background, Camera.main.backgroundColor);
        float turn = Turn;
        Host.Run(0.2f);
        Assert.NotEqual(turn, Turn);
    }

    [Fact]
    public void GameOver()
    {
        Boot();
        StartPlaying();
        TapWhen(true);
        Host.Run(0.5f);
        Lose();
        Assert.True(Find("Restart") != null);
        Assert.Equal("1", TextOf("NowScore"));
        Assert.Equal("1", TextOf("BestScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("ScoreNum"));

        Click("BtnRestart");
        Host.Run(1);
        Assert.True(Find("Restart") == null);
        Assert.Equal("0", TextOf("ScoreTxt"));
        Tap();
        Lose();
        // The second game scores 0 while the best score and the saved ScoreNum stay at 1.
        Assert.Equal("0", TextOf("NowScore"));
        Assert.Equal("1", TextOf("BestScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("ScoreNum"));

        Click("BtnHome");
        Host.Run(1);
        Assert.True(Find("Restart") == null);
        Assert.True(Find("Start") != null);
    }

    [Fact]
    public void Pause()
    {
        Boot();
        StartPlaying();
        Host.Run(0.3f);
        Click("BtnStop");
        float turn = Turn;
        // During pause neither the ball's angle nor Time.time move over one second of host time.
        float time = Time.time;
        Host.Run(1);
        Assert.True(Find("Stop") != null);
        Assert.True(Find("Music") != null);
        Assert.Equal(turn, Turn);
        Assert.Equal(time, Time.time);

        Click("BtnResume");
        Assert.True(Find("Stop") == null);
        Assert.True(Find("BtnStop") != null);
        Host.Run(0.2f);
        Assert.NotEqual(turn, Turn);

        Click("BtnStop");
        GameObject ring = Game.ClockList[0];
        Click("BtnReplay");
        Host.Run(2);
        // After replay the old ClockList entry compares equal to null, as destroyed objects do
        // under the stub's operator ==, and a fresh list of 4 is built.
        Assert.True(ring == null);
        Assert.Equal(4, Game.ClockList.Count);
        Assert.True(Find("BtnStop") != null);
        Assert.Equal(0.7f * 4 + 0.7f, Ball.playerTransform.position.y, 2);
        Tap();
        Host.Run(0.2f);
        Assert.NotEqual(0f, Turn);
    }

    [Fact]
    public void Sound()
    {
        Boot();
        Click("BtnSetting");
        Host.Run(0.5f);
        Click("BtnSound");
        // Music set to 1 means sound is off: the icon shows closeSound1 and a tap prints no touch
        // sound until the pause menu's Music button sets it back to 0.
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal("closeSound1", Icon("BtnSound"));
        Click("BtnSettingBack");
        Host.Run(0.5f);
        StartPlaying();
        TapWhen(true);
        Assert.DoesNotContain("sound: touch", Out.ToString());

        Click("BtnStop");
        Assert.Equal("closeSound1", Icon("Music"));
        Click("Music");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal("sound1", Icon("Music"));
        Click("BtnResume");
        Host.Run(0.3f);
        TapWhen(true);
        Assert.Contains("sound: touch", Out.ToString());
    }

    [Fact]
    public void ConstantCalls()
    {
        Constant.IS_GIFT_AVAILABLE = false;
        PlayerPrefs.SetInt("COIN", 10);
        PlayerPrefs.SetInt("ROLE_INDEX", 3);
        // Init reads COIN and ROLE_INDEX from prefs, marks the gift available and stores the
        // current hour in Timer_H.
        Constant.Init();
        Assert.Equal(10, Constant.COIN);
        Assert.Equal(3, Constant.ROLE_INDEX);
        Assert.True(Constant.IS_GIFT_AVAILABLE);
        Assert.Equal(DateTime.Now.Hour, PlayerPrefs.GetInt("Timer_H"));

        Constant.COIN = 25;
        Constant.SetCoin();
        Assert.Equal(25, Constant.GetCoin());
        Constant.ROLE_INDEX = 7;
        Constant.SaveRole();
        Constant.ROLE_INDEX = 0;
        Constant.GetRole();
        Assert.Equal(7, Constant.ROLE_INDEX);
        Constant.SCORE = 12;
        Constant.SetHiScore();
        Assert.Equal(12, Constant.GetHiScore());

        Assert.True(Probe.Instance == null);
        Probe probe = new GameObject("Probe").AddComponent<Probe>();
        Assert.Same(probe, Probe.Instance);
    }

    [Fact]
    public void GiftCooldown()
    {
        Constant.IS_GIFT_AVAILABLE = false;
        GiftTimer(1, 0, 0, 0);
        // A stored day that differs from today makes the gift available, sets 60 seconds remaining
        // and restarts Timer_D at today; an hour difference works the same way.
        Assert.True(Constant.CheckIsGiftAvailable());
        Assert.Equal(60, Constant.GIFT_TIME_SEC_REMAIN);
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("Timer_D"));

        Constant.IS_GIFT_AVAILABLE = false;
        GiftTimer(0, 1, 0, 0);
        Assert.True(Constant.CheckIsGiftAvailable());
        Assert.Equal(DateTime.Now.Hour, PlayerPrefs.GetInt("Timer_H"));
        // The timer now restarted, the flag still holds until the gift is taken.
        Assert.True(Constant.CheckIsGiftAvailable());
        Constant.GetGift();
        Assert.False(Constant.CheckIsGiftAvailable());

        // Twenty seconds elapsed leave the gift unavailable with 60-20 = 40 seconds left, or 39 if
        // a clock second ticks meanwhile; 61 seconds elapsed make it available and restart
        // Timer_M.
        GiftTimer(0, 0, 0, -20);
        Assert.False(Constant.CheckIsGiftAvailable());
        Assert.InRange(Constant.GIFT_TIME_SEC_REMAIN, 39, 40);
        GiftTimer(0, 0, -1, -1);
        Assert.True(Constant.CheckIsGiftAvailable());
        Assert.Equal(DateTime.Now.Minute, PlayerPrefs.GetInt("Timer_M"));
    }

    [Fact]
    public void GiftCoins()
    {
        TextWriter log = Console.Error;
        Console.SetError(TextWriter.Null);
        // Seeding Random with 1 and muting the error stream make 4000 draws repeatable and quiet;
        // every gift lies in 300..499 and each is added to COIN and saved.
        UnityEngine.Random.InitState(1);
        Constant.COIN = 40;
        int total = 40, least = int.MaxValue, most = 0;
        try
        {
            for (int i = 0; i < 4000; i++)
            {
                int gift = Constant.GetGift();
                least = Math.Min(least, gift);
                most = Math.Max(most, gift);
                total += gift;
            }
        }
        finally
        {
            Console.SetError(log);
        }
        Assert.Equal(300, least);
        Assert.Equal(499, most);
        Assert.Equal(total, Constant.COIN);
        Assert.Equal(total, PlayerPrefs.GetInt("COIN"));
    }
}
