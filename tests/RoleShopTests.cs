/*
 * Checks the role carousel, unlocking a role with coins or by random purchase, the video tryout,
 * the coin shop and RoleData's parsed tables. Tests seed PlayerPrefs before Boot ("Role_<id>" for
 * owned roles, "Role" for the selected one, "GoldenNum" for coins), so the game starts in that
 * state. They then read the same keys back along with the sprite name on the ball. Row reports the
 * carousel in screen order, and Drag moves it and waits for it to settle.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoleShopTests : GameTest
{
    static string Skin()
    {
        // The sprite on the ball's "Circle" child shows the role in use.
        return Ball.playerTransform.Find("Circle").GetComponent<SpriteRenderer>().sprite.name;
    }

    // The carousel's sprites from left to right.
    static string Row()
    {
        // Sorting by anchoredPosition.x gives screen order whatever the child order; owned roles
        // show their sprite and others show "lock", and the centre slot is the fifth of eleven.
        return string.Join(",", Find("Content").transform.Cast<Transform>()
            .OrderBy(t => ((RectTransform)t).anchoredPosition.x)
            .Select(t => t.GetComponent<Image>().sprite.name));
    }

    static void Drag(float dx)
    {
        Program.Drag(dx);
        // One second lets the carousel finish snapping before anything is read.
        Host.Run(1);
    }

    static void Own(params int[] ids)
    {
        foreach (int id in ids)
        {
            // 1 marks a role as owned; tests read back 0 for roles not owned.
            PlayerPrefs.SetInt("Role_" + id, 1);
        }
    }

    [Fact]
    public void Roles()
    {
        Own(2, 3);
        PlayerPrefs.SetInt("Role", 3);
        Boot();
        Assert.Equal("role3", Skin());
        Click("BtnRole");
        Host.Run(0.5f);
        Assert.Equal("lock,lock,lock,role1,role2,role3,lock,lock,lock,lock,lock", Row());
        Assert.NotNull(Find("BtnRolePlay"));
        // Each 200 units of drag moves one slot: -200 from role3 lands on locked role4 and leaves
        // "Role" at 3, then +400 goes back two slots to owned role2, which becomes selected and
        // worn.
        Drag(-200);
        Assert.NotNull(Find("BtnUnlock"));
        Assert.NotNull(Find("BtnTry"));
        Assert.Null(Find("BtnRolePlay"));
        Assert.Equal(3, PlayerPrefs.GetInt("Role"));
        Drag(400);
        Assert.Null(Find("BtnUnlock"));
        Assert.Equal(2, PlayerPrefs.GetInt("Role"));
        Assert.Equal("role2", Skin());
        Assert.True(Ball.playerTransform.Find("role2").gameObject.activeSelf);
    }

    [Fact]
    public void Unlock()
    {
        PlayerPrefs.SetInt("GoldenNum", 250);
        Boot();
        Click("BtnRole");
        Drag(-200);
        Click("BtnUnlock");
        // 250 coins minus the 200 price leaves 50, which is the same 200 listed in RoleData's lock
        // entry.
        Assert.Equal("50", TextOf("GoldenTxt"));
        Assert.Null(Find("Role"));
        Click("GiftBtn");
        Host.Run(3);
        Assert.Null(Find("PlayBtn"));
        // At 3 s the reveal is still running and the role isn't saved yet; it is owned after 3.6
        // s.
        Assert.Equal(0, PlayerPrefs.GetInt("Role_2"));
        Host.Run(0.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("Role_2"));
        Assert.Equal(2, PlayerPrefs.GetInt("Role"));
        Assert.Equal("role2", Find("NewRole").GetComponent<Image>().sprite.name);
        Assert.Equal("role2", Skin());
        Click("PlayBtn");
        Assert.Null(Find("LockPanel"));
        Assert.Null(Find("Start"));
        Host.Run(1);
        Tap();
        TapWhen(true);
        Assert.Equal("1", TextOf("ScoreTxt"));
    }

    [Fact]
    public void UnlockTooFewCoins()
    {
        // One coin short of 200, so nothing is charged and the lock panel doesn't open.
        PlayerPrefs.SetInt("GoldenNum", 199);
        Boot();
        Click("BtnRole");
        Drag(-200);
        Click("BtnUnlock");
        Assert.Equal("音符不足，请前往商店购买！", TextOf("TipInfo"));
        Assert.Equal(199, PlayerPrefs.GetInt("GoldenNum"));
        Assert.Null(Find("LockPanel"));
        Assert.NotNull(Find("BtnUnlock"));
    }

    [Fact]
    public void RandomUnlock()
    {
        // Every role except 4 and 9 is owned, besides role1; 13 - got names the other one (4 gives
        // 9, 9 gives 4), which must stay locked.
        Own(2, 3, 5, 6, 7, 8, 10, 11);
        PlayerPrefs.SetInt("GoldenNum", 200);
        Boot();
        StartPlaying();
        Lose();
        Assert.Equal("200/200", TextOf("ProgressTxt"));
        Click("BtnBuy");
        Assert.Equal("0", TextOf("GoldenTxt"));
        Click("GiftBtn");
        Host.Run(3.6f);
        int got = PlayerPrefs.GetInt("Role_4") == 1 ? 4 : 9;
        Assert.Equal(1, PlayerPrefs.GetInt("Role_" + got));
        Assert.Equal(0, PlayerPrefs.GetInt("Role_" + (13 - got)));
        Assert.Equal(got, PlayerPrefs.GetInt("Role"));
        Assert.Equal("role" + got, Find("NewRole").GetComponent<Image>().sprite.name);
        Assert.Equal("role" + got, Skin());
        Click("PlayBtn");
        Assert.Null(Find("Restart"));
        Assert.NotNull(Find("BtnStop"));
    }

    [Fact]
    public void TryRole()
    {
        Boot();
        Click("BtnRole");
        Drag(-200);
        Click("BtnTry");
        Assert.Contains("ad: video tryout", Out.ToString());
        Host.Run(1);
        Assert.Equal("role2", Skin());
        Assert.Null(Find("Start"));
        Assert.Null(Find("Role"));
        // The tryout wears role2 without saving it as selected or owned; after the game ends the
        // skin goes back to role1.
        Assert.Equal(1, PlayerPrefs.GetInt("Role"));
        Assert.Equal(0, PlayerPrefs.GetInt("Role_2"));
        Tap();
        Lose();
        Assert.NotNull(Find("Restart"));
        Host.Run(1);
        Assert.Equal("role1", Skin());
        Assert.Equal(0, PlayerPrefs.GetInt("IsTryUseing"));
    }

    [Fact]
    public void Shop()
    {
        PlayerPrefs.SetInt("GoldenNum", 30);
        Boot();
        Click("BtnShop");
        Host.Run(1);
        Assert.Equal("30", TextOf("ShopCoinTxt"));
        Assert.Equal("首冲双倍", TextOf("FirstTxt"));
        // NativeActivity.Paid is not set here, so the pay request is logged but fails and the
        // coins stay at 30.
        Assert.Equal("计费暂时不可用", TextOf("AdTip"));
        Click("BtnPack2");
        Host.Frame();
        Assert.Contains("pay: 252音符 (2) 12", Out.ToString());
        Assert.Equal("支付失败：无法支付", TextOf("TipInfo"));
        Assert.Equal(30, PlayerPrefs.GetInt("GoldenNum"));
        Assert.Equal("30", TextOf("ShopCoinTxt"));
    }

    [Fact]
    public void CarouselWraps()
    {
        Own(2, 6, 11);
        Boot();
        Click("BtnRole");
        Drag(-200);
        string atTwo = "lock,lock,lock,role11,role1,role2,lock,lock,lock,role6,lock";
        // role11 sits left of role1, so the list wraps; dragging +600 and then -600 brings back
        // the identical row.
        Assert.Equal(atTwo, Row());
        Drag(600);
        Assert.Equal(11, PlayerPrefs.GetInt("Role"));
        Assert.Equal("role11", Skin());
        Assert.Equal("lock,role6,lock,lock,lock,lock,role11,role1,role2,lock,lock", Row());
        Drag(-600);
        Assert.Equal(2, PlayerPrefs.GetInt("Role"));
        Assert.Equal(atTwo, Row());
    }

    [Fact]
    public void RoleDataParsing()
    {
        var data = new RoleData();
        data.init();
        Assert.Equal(Enumerable.Range(1, 11), data.m_playerInfo.Keys.OrderBy(k => k));
        Assert.Equal(new[] { "7", "role7", "Moon", "1" }, data.m_playerInfo[7]);
        Assert.Equal("0", data.m_playerInfo[10][3]);
        // The lock entry has three fields and its price is 200.
        Assert.Equal(new[] { "-1", "lock", "200" }, data.m_playerLock);
        Assert.Equal("lock", data.m_roles["lock"].name);
        Assert.Equal("role11", data.m_roles["role11"].name);
        Assert.Equal(11, data.game_roles.Count);
        Assert.Equal("role5", data.game_roles["role5"].name);
    }

    [Fact]
    public void FirstPackDoubledOnce()
    {
        NativeActivity.Paid = true;
        Boot();
        Click("BtnShop");
        Click("BtnPack2");
        Host.Frame();
        Assert.Equal(252, PlayerPrefs.GetInt("GoldenNum"));
        Assert.Equal("首冲双倍", TextOf("FirstTxt"));
        Click("BtnPack1");
        Host.Frame();
        // Pack 1 pays 240 the first time (252 → 492) and 120 the second (492 → 612), and FirstTips
        // is gone after the first pack 1.
        Assert.Equal(492, PlayerPrefs.GetInt("GoldenNum"));
        Assert.Null(Find("FirstTips"));
        Click("BtnPack1");
        Host.Frame();
        Assert.Equal(612, PlayerPrefs.GetInt("GoldenNum"));
        Assert.Equal("612", TextOf("ShopCoinTxt"));
        Assert.Contains("stats: pay 1 x1 6", Out.ToString());
    }
}
