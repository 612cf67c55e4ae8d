/*
 * Xunit tests that drive the game's settings, redeem-code and about panels, native messages sent
 * by name, ad output, the back key, screenshots, scene reload and the flags kept by Saver. They
 * check results through found objects, text fields, printed output and PlayerPrefs. Most tests
 * call Boot and then step the frame loop with Host.Frame or Host.Run before asserting, because
 * panels open, close and fill in only as frames pass.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NativeTests : GameTest
{
    /// <summary>The newest tip's text of that name (TipInfo or TipCount).</summary>
    static string LastTip(string name)
    {
        // Linq's Last throws InvalidOperationException when no active object has the name, so a
        // missing tip fails the test instead of returning null.
        GameObject tip = Host.Active().Last(go => go.name == name);
        return tip.GetComponent<Text>().text;
    }

    static void Open(string button, string panel)
    {
        Click("BtnSetting");
        Click(button);
        // Half a second lets the panel change finish before its presence is checked.
        Host.Run(0.5f);
        Assert.True(Find(panel) != null, panel + " is not shown");
    }

    static void Enter(string code)
    {
        Program.Type("RedeemInput " + code);
        Host.Frame();
        Click("BtnRedeemOk");
    }

    static int Count(string text, string line)
    {
        // Counts exact trimmed line matches, so two "ad: banner main" lines give 2, where a
        // Contains check could not tell one from two.
        return text.Split('\n').Count(l => l.Trim() == line);
    }

    [Fact]
    public void Settings()
    {
        // With Music stored as 1 before boot, the sound button is expected to show the "music_off"
        // sprite.
        PlayerPrefs.SetInt("Music", 1);
        Boot();
        Assert.True(Program.Click("BtnSetting"));
        Assert.True(Find("Setting") != null);
        // BtnAboutUs is absent right after the click and present one frame later.
        Assert.True(Find("BtnAboutUs") == null);
        Host.Frame();
        Assert.True(Find("BtnAboutUs") != null);
        Assert.Equal("music_off", Find("BtnSound").GetComponent<Image>().overrideSprite.name);
        Click("BtnSettingShare");
        Assert.Contains("share: 小动物大逃亡", Out.ToString());
        Click("BtnRedeem");
        Host.Run(0.5f);
        Assert.True(Find("Setting") == null);
        Assert.True(Find("Redeem") != null);
    }

    [Fact]
    public void Redeem()
    {
        Boot();
        Open("BtnRedeem", "Redeem");
        // Redeeming GOLD120 credits 120 gold, both in the saved GoldenNum and in the GoldenTxt
        // field.
        Enter("GOLD120");
        Assert.Equal(120, PlayerPrefs.GetInt("GoldenNum"));
        Assert.Equal("120", TextOf("GoldenTxt"));
        Assert.Equal("兑换成功，获得", LastTip("TipInfo"));
        Assert.Equal("120", LastTip("TipCount"));
    }

    [Fact]
    public void RedeemChecks()
    {
        Boot();
        Open("BtnRedeem", "Redeem");
        // Pressing OK with nothing typed gives the empty-input tip; an invalid code gives the
        // invalid tip, and pressing OK again on the same code gives the repeat tip.
        Click("BtnRedeemOk");
        Assert.Equal("输入不能为空", LastTip("TipInfo"));
        Enter("NOPE");
        Assert.Equal("兑换码无效或已使用", LastTip("TipInfo"));
        Click("BtnRedeemOk");
        Assert.Equal("请不要重复输入", LastTip("TipInfo"));
        // A code typed before leaving the panel is gone after reopening it: OK then reports empty
        // input and no gold is credited.
        Program.Type("RedeemInput GOLD252");
        Host.Frame();
        Click("BtnRedeemBack");
        Host.Run(0.5f);
        Click("BtnRedeem");
        Host.Run(0.5f);
        Click("BtnRedeemOk");
        Assert.Equal("输入不能为空", LastTip("TipInfo"));
        Assert.Equal(0, PlayerPrefs.GetInt("GoldenNum"));
    }

    [Fact]
    public void AboutUs()
    {
        Boot();
        Open("BtnAboutUs", "AboutUs");
        Assert.True(Find("Setting") == null);
        Assert.Equal("版本号：1.0", TextOf("VersionTxt"));
        Click("BtnQQ");
        Assert.Contains("qq: chat", Out.ToString());
        Click("BtnAboutBack");
        Host.Run(0.5f);
        Assert.True(Find("AboutUs") == null);
        Assert.True(Find("Setting") != null);
    }

    [Fact]
    public void GameTimeAndDailyReset()
    {
        // The stored update time is set 6 seconds ahead, so after Host.Run(5) the daily reset has
        // fired: the sign flag is set, FirstShare returns to 0 and the next update time moves one
        // day on, e.g. now+6+86400.
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        PlayerPrefs.SetString(Constant.FixedUndateTime, (now + 6).ToString());
        PlayerPrefs.SetInt("FirstShare", 1);
        Boot();
        Timer timer = UnityEngine.Object.FindObjectOfType<Timer>();
        Assert.InRange(timer.GameTime, now + 1, now + 4);
        Assert.Equal(0, PlayerPrefs.GetInt("SignIsTime"));
        Host.Run(5);
        Assert.True(Saver.GetSignIsTime());
        Assert.Equal(0, PlayerPrefs.GetInt("FirstShare"));
        Assert.Equal((now + 6 + 86400).ToString(), Saver.GetUpdateTime());
        // The TimeBack message sets the game time directly to 1000; a pause and resume then brings
        // it back within 60 seconds of the real clock.
        Send("TimeBack", "1000");
        Assert.Equal(1000, timer.GameTime);
        Host.Pause(true);
        Host.Pause(false);
        Assert.InRange(timer.GameTime, now, now + 60);
    }

    [Fact]
    public void Ads()
    {
        Boot();
        // One banner request at boot and a second after 30 seconds, along with one "noaction"
        // interstitial.
        Assert.Equal(1, Count(Out.ToString(), "ad: banner main"));
        Host.Run(30);
        Assert.Equal(2, Count(Out.ToString(), "ad: banner main"));
        Assert.Equal(1, Count(Out.ToString(), "ad: interstitial noaction"));
        StartPlaying();
        Lose();
        Assert.Equal(1, Count(Out.ToString(), "ad: interstitial end"));
        Click("BtnRestart");
        Host.Run(1);
        Tap();
        // A second loss right after restarting adds no further "end" interstitial, so the count
        // stays at 1.
        Lose();
        Assert.Equal(1, Count(Out.ToString(), "ad: interstitial end"));
        Click("BtnRestart");
        Host.Run(1);
        Click("BtnStop");
        Assert.Contains("ad: interstitial pause", Out.ToString());
    }

    [Fact]
    public void BackKey()
    {
        Boot();
        // The first press, then a 3.2 second wait, then a second press does not quit; the third
        // press, 0.5 seconds after the second, does.
        Host.Key(KeyCode.Escape);
        Host.Run(3.2f);
        Host.Key(KeyCode.Escape);
        Host.Run(0.5f);
        Assert.False(Host.QuitRequested);
        Host.Key(KeyCode.Escape);
        Host.Run(0.5f);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Screenshot()
    {
        Boot();
        try
        {
            // Each A press writes the next numbered file; the finally block deletes both even when
            // an assertion fails.
            Host.Key(KeyCode.A);
            Host.Frame();
            Assert.True(File.Exists("sreen0.png"));
            Assert.False(File.Exists("sreen1.png"));
            Host.Key(KeyCode.A);
            Host.Frame();
            Assert.True(File.Exists("sreen1.png"));
        }
        finally
        {
            File.Delete("sreen0.png");
            File.Delete("sreen1.png");
        }
    }

    [Fact]
    public void Reload()
    {
        Boot();
        GameManager old = Game;
        Click("BtnStart");
        Host.Run(1);
        Assert.True(Find("Start") == null);
        PlayerPrefs.SetInt("IsTryUseing", 1);
        // The OnChangeScene message clears IsTryUseing and reloads the scene: the old GameManager
        // compares equal to null as destroyed, and a new one and the Start panel exist.
        Send("OnChangeScene", null);
        Host.Run(0.5f);
        Assert.Equal(0, PlayerPrefs.GetInt("IsTryUseing"));
        Assert.True(old == null);
        Assert.True(Game != null);
        Assert.True(Find("Start") != null);
    }

    [Fact]
    public void NativeAnswers()
    {
        Boot();
        Open("BtnAboutUs", "AboutUs");
        Send("VersionName", "2.0");
        Send("ChannelName", "huawei");
        // The version and channel messages combine into one label, version first and channel in
        // brackets.
        Assert.Equal("版本号：2.0(huawei)", TextOf("VersionTxt"));
        Send("PayError", "no pay");
        Assert.Equal("no pay", LastTip("TipInfo"));
        Send("GetRedeemCodeErr", "bad code");
        Assert.Equal("bad code", LastTip("TipInfo"));
        PlayerPrefs.SetInt("HasTyrOutVideo", 1);
        // NoAwardAds with "gift" leaves HasTyrOutVideo set, while "tryout" clears it.
        Send("NoAwardAds", "gift");
        Assert.True(Saver.GetHasTyrOutVideo());
        Send("NoAwardAds", "tryout");
        Assert.False(Saver.GetHasTyrOutVideo());
    }

    [Fact]
    public void InvertedFlags()
    {
        // With no stored values these getters read true; storing 1 makes them false and storing 0
        // makes them true again.
        Assert.True(Saver.GetIsGameContinue());
        Assert.True(Saver.GetIsPopupComment());
        Assert.True(Saver.GetFirstShare());
        Assert.True(Saver.GetFirstPay(2));
        Saver.SetIsGameContinue(1);
        Saver.SetIsPopupComment();
        Saver.SetFirstShare(1);
        Saver.SetFirstPay(2, 1);
        Assert.False(Saver.GetIsGameContinue());
        Assert.False(Saver.GetIsPopupComment());
        Assert.False(Saver.GetFirstShare());
        Assert.False(Saver.GetFirstPay(2));
        // FirstPay is kept per index, so setting index 2 leaves index 3 true.
        Assert.True(Saver.GetFirstPay(3));
        Saver.SetIsGameContinue(0);
        // SetIsPopupComment takes no value, so the flag is reset through PlayerPrefs directly.
        PlayerPrefs.SetInt("IsPopupComment", 0);
        Saver.SetFirstShare(0);
        Saver.SetFirstPay(2, 0);
        Assert.True(Saver.GetIsGameContinue());
        Assert.True(Saver.GetIsPopupComment());
        Assert.True(Saver.GetFirstShare());
        Assert.True(Saver.GetFirstPay(2));
    }

    [Fact]
    public void RoleOwn()
    {
        // Role 1 reads as owned even with Role_1 stored as 0; role 2 reads as owned only after
        // SetRoleOwn.
        PlayerPrefs.SetInt("Role_1", 0);
        Assert.True(Saver.GetRoleOwn(1));
        Assert.False(Saver.GetRoleOwn(2));
        Saver.SetRoleOwn(2);
        Assert.True(Saver.GetRoleOwn(2));
        Assert.False(Saver.GetRoleOwn(3));
    }
}
