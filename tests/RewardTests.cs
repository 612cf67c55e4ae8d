/*
 * Drives the game from boot to the game-over screen and checks each way coins are earned: the
 * timed gift, the rewarded video, sharing, rating, the daily sign-in, and also the Saver.TimeCycle
 * clock format. Coins are read from the saved PlayerPrefs value, and on-screen labels are checked
 * against it separately. Calls to the native side show up as lines written to the console, which
 * GameTest captures in Out and the tests search. GameOver must come first, and Again only works
 * from the game-over screen it leaves.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest
{
    /// <summary>
    /// Reads the saved total, not the label, so a reward counts even when no TipCount is on screen.
    /// </summary>
    static int Coins { get { return PlayerPrefs.GetInt("GoldenNum"); } }

    static void GameOver()
    {
        Boot();
        StartPlaying();
        Lose();
    }

    /// <summary>
    /// Needs BtnRestart on screen; the one-second run lets the play screen settle before the
    /// starting tap, and the loss brings back the game-over screen, so each call adds exactly one
    /// more game over.
    /// </summary>
    static void Again()
    {
        Click("BtnRestart");
        Host.Run(1);
        Tap();
        Lose();
    }

    // The app in the background for ms of the device clock (no frames), then back.
    static void Away(int ms)
    {
        Host.Pause(true);
        Thread.Sleep(ms);
        Host.Pause(false);
        // One frame after unpausing gives the resume handling a chance to run before the caller
        // asserts.
        Host.Frame();
    }

    static bool Enabled(string button)
    {
        // Checks the Button component's enabled flag, so a greyed-out button is still found by
        // Find.
        return Find(button).GetComponent<Button>().enabled;
    }

    [Fact]
    public void Gift()
    {
        GameOver();
        Click("BtnGift");
        int n = Coins;
        Assert.InRange(n, 3, 7);
        Assert.Equal("+" + n, TextOf("GetGolden"));
        // One FlyCoin clone is expected for each coin given, so a gift of 5 leaves five active
        // clones.
        Assert.Equal(n, Host.Active().FindAll(go => go.name == "FlyCoin(Clone)").Count);
        Host.Run(1.5f);
        Assert.Null(Find("BtnGift"));
        string shown = TextOf("GiftTxt");
        // About 1.5 s into a ten-minute wait the label reads 00:09:58; the pattern allows 00:10:00
        // down to 00:09:50.
        Assert.Matches("^00:(10:00|09:5[0-9])$", shown);
        Host.Run(1);
        // Ordinal comparison works only because the label is fixed-width and zero-padded, for
        // example "00:09:57" sorts before "00:09:58".
        Assert.True(string.CompareOrdinal(TextOf("GiftTxt"), shown) < 0);
    }

    [Fact]
    public void Video()
    {
        GameOver();
        Click("BtnVideo");
        Assert.Contains("ad: video gift", Out.ToString());
        Assert.Equal(5, Coins);
        Assert.Equal("5", TextOf("TipCount"));
        // The video cooldown is ten seconds: 04 or 05 after five more seconds, and an empty label
        // with the button enabled again after 10.5 s.
        Assert.Matches("^00:00:(10|09)$", TextOf("VideoTxt"));
        Assert.False(Enabled("BtnVideo"));
        Host.Run(5);
        Assert.Matches("^00:00:0[45]$", TextOf("VideoTxt"));
        Host.Run(5.5f);
        Assert.Equal("", TextOf("VideoTxt"));
        Assert.True(Enabled("BtnVideo"));
    }

    [Fact]
    public void VideoAfterRestart()
    {
        GameOver();
        Click("BtnVideo");
        Again();
        // The hh:mm:ss label parses as a TimeSpan; an exact 3 s drop after restarting shows the
        // cooldown carries on instead of starting over.
        double left = System.TimeSpan.Parse(TextOf("VideoTxt")).TotalSeconds;
        Host.Run(3);
        Assert.Equal(left - 3, System.TimeSpan.Parse(TextOf("VideoTxt")).TotalSeconds);
    }

    [Fact]
    public void Share()
    {
        GameOver();
        Click("BtnShare");
        Assert.Contains("share: ", Out.ToString());
        Away(2100);
        Assert.Equal(20, Coins);
        Assert.Equal("20", TextOf("TipCount"));
        Click("BtnHome");
        Click("BtnSetting");
        Click("BtnSettingShare");
        Assert.Contains("share: 小动物大逃亡", Out.ToString());
    }

    [Fact]
    public void Rating()
    {
        GameOver();
        Assert.NotNull(Find("BtnMarking"));
        Assert.Null(Find("Rate"));
        Again();
        Again();
        Assert.NotNull(Find("Rate"));
        Click("Star3");
        Click("BtnRateOk");
        Host.Run(0.5f);
        Assert.Null(Find("Rate"));
        Assert.Equal("感谢您的反馈，我们会更加努力做得更好", TextOf("TipInfo"));
        Assert.Equal(0, Coins);
        Click("BtnMarking");
        Assert.NotNull(Find("Rate"));
        Click("BtnRateOk");
        Host.Run(0.5f);
        Assert.Contains("store: rating page", Out.ToString());
        Assert.Equal(50, Coins);
        Assert.Equal("50", TextOf("TipCount"));
        Assert.Null(Find("BtnMarking"));
    }

    [Fact]
    public void SignIn()
    {
        GameOver();
        Assert.NotNull(Find("Sign"));
        Click("BtnGet");
        // Claiming opens the video offer; taking the doubled reward gives 40, twice the first
        // day's 20 seen in SignRewards.
        Assert.NotNull(Find("VideoPlane"));
        Click("BtnDouble");
        Assert.Contains("ad: video signin", Out.ToString());
        Assert.Equal(40, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("SignIn"));
        Assert.NotNull(Find("Ok1"));
        string shown = TextOf("SignTxt");
        Assert.Matches("^下一次领取：[0-2][0-9]:[0-5][0-9]:[0-5][0-9]$", shown);
        Host.Run(1.1f);
        Assert.True(string.CompareOrdinal(TextOf("SignTxt"), shown) < 0);
    }

    [Fact]
    public void TimeCycle()
    {
        // Worked case: 3725 s is 1·3600 + 2·60 + 5, so 01:02:05.
        Assert.Equal("00:00:00", Saver.TimeCycle(0));
        Assert.Equal("01:02:05", Saver.TimeCycle(3725));
        Assert.Equal("00:10:00", Saver.TimeCycle(600));
        Assert.Equal("23:59:59", Saver.TimeCycle(86399));
    }

    // Claims the sign-in with signIn days already claimed; without the video the claim comes
    // before the native side says a video is ready. Gives the coins it brought.
    static int Claim(int signIn, bool video)
    {
        PlayerPrefs.SetInt("SignIn", signIn);
        Saver.SetSignIsTime(1);
        int coins = Coins;
        Assert.True(Program.Click("BtnSign"));
        if (!video)
        {
            // Clicked in the same frame the panel opened, before Host.Frame, which is the no-video
            // path.
            Assert.True(Program.Click("BtnGet"));
        }
        Host.Frame();
        if (video)
        {
            Click("BtnGet");
            Click("BtnDouble");
        }
        Assert.Equal(signIn + 1, PlayerPrefs.GetInt("SignIn"));
        Assert.NotNull(Find("Ok" + (signIn + 1)));
        // Returns the difference, so earlier claims in the same test don't count.
        return Coins - coins;
    }

    [Fact]
    public void SignRewards()
    {
        Boot();
        // Per-day rewards: day 1 gives 20, day 3 gives 50 (100 doubled), day 5 gives 30, and day 7
        // doubled gives 200.
        Assert.Equal(20, Claim(0, false));
        Assert.Equal(50, Claim(2, false));
        Assert.Equal(100, Claim(2, true));
        Assert.Equal(30, Claim(4, false));
        Assert.Equal(200, Claim(6, true));
        // The daily reset comes while the panel is still open after the seventh day.
        Send("TimeBack", Saver.GetUpdateTime());
        Host.Run(1.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("SignIn"));
        Assert.Null(Find("Ok2"));
        Click("BtnGet");
        Click("BtnDouble");
        Assert.Equal(1, PlayerPrefs.GetInt("SignIn"));
        Assert.NotNull(Find("Ok1"));
        Host.Frame();
        Assert.StartsWith("下一次领取：", TextOf("SignTxt"));
    }

    [Fact]
    public void ShareRewards()
    {
        GameOver();
        Click("BtnShare");
        Away(2100);
        // The first share pays 20; a second share only shows the thanks tip and pays nothing, and
        // returning after 0 ms shows no tip and clears IsClickShare.
        Assert.Equal(20, Coins);
        Host.Run(2.5f);
        Click("BtnShare");
        Away(2100);
        Assert.Equal(20, Coins);
        Assert.Equal("感谢您的分享", TextOf("TipInfo"));
        Assert.Null(Find("TipCount"));
        Host.Run(2.5f);
        Click("BtnShare");
        Away(0);
        Assert.Equal(20, Coins);
        Assert.Null(Find("TipInfo"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsClickShare"));
    }
}
