/*
 * Registers two scene builders and builds each scene from code. Scene0 makes only the splash and
 * timer objects. Scene1 makes the camera, the player pivot with its ball, the ring and gap
 * prefabs, the game manager with its sound and colour helpers, and two canvases of UI whose
 * buttons call into the scripts. Small helpers create plain or RectTransform objects, prefabs,
 * images, texts and buttons, parent them with worldPositionStays false and attach click handlers
 * in the order given. Fields that the scripts expect to be set are assigned directly, or by
 * reflection for the colour palettes and private fields.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes the scripts expect, built as Unity would load them: 0 the splash, 1 the game.
/// </summary>
public static class Scenes
{
    public static void Install()
    {
        // The position in this array is the scene number given to Host.LoadScene, so Scene0 is
        // scene 0 and Scene1 is scene 1.
        Host.Scenes = new System.Action[] { Scene0, Scene1 };
    }

    public static void Scene0()
    {
        Obj("Splash").AddComponent<UIStart>();
        Obj("Timer").AddComponent<Timer>();
    }

    public static void Scene1()
    {
        // Declared null here and assigned further down. The button lambdas capture the variables,
        // not their values, so by the time any click runs they see the built objects.
        SDKInteractive sdk = null;
        UIPause pause = null;

        var cam = Obj("Main Camera").AddComponent<Camera>();
        // The MainCamera tag is what Camera.main looks for.
        cam.tag = "MainCamera";
        cam.orthographicSize = 8;
        // These four colours are also given to ColorManager. ChangeColor picks among the entries
        // that differ from the current background, so at least two distinct colours must stay in
        // this list.
        Color[] backgrounds = { new Color(0.1f, 0.1f, 0.15f), new Color(0.15f, 0.1f, 0.2f), new Color(0.1f, 0.2f, 0.2f), new Color(0.2f, 0.15f, 0.1f) };
        cam.backgroundColor = backgrounds[0];

        // The pivot at the rings' centre, the ball above the outer ring.
        var player = Obj("Player").AddComponent<Player>();
        // The ball is a child of the pivot, so Player's rotation carries it round, and
        // playerTransform points at it.
        var ball = Obj("Ball", player.transform);
        ball.AddComponent<playerTrans>();
        ball.AddComponent<CircleCollider2D>().radius = 0.5f;
        player.playerTransform = ball.transform;
        var circle = Obj("Circle", ball.transform);
        circle.AddComponent<SpriteRenderer>();
        circle.AddComponent<Circle>().gameObj = circle;
        // role1 to role11, dead_1 to dead_3 and final_1 to final_3 sit under the ball and are all
        // created inactive.
        for (int i = 1; i <= 11; i++)
        {
            Obj("role" + i, ball.transform).SetActive(false);
        }
        for (int i = 1; i <= 3; i++)
        {
            Obj("dead_" + i, ball.transform).SetActive(false);
            Obj("final_" + i, ball.transform).SetActive(false);
        }

        var game = UI("Game", null);

        // Ring prefab: radius 3.5 at scale 1, so ring i (scale i * 0.2) has radius 0.7 * i.
        var clock = Host.Prefab("Clock");
        clock.AddComponent<SpriteRenderer>();
        var dot = Obj("Dot", clock.transform);
        dot.AddComponent<DotPosition>();
        // The Empty sits at y 3.5 in Dot's frame, the prefab's radius at scale 1, so turning Dot
        // sweeps it round the ring; at scale 0.4 it lies 1.4 from the centre.
        Obj("Empty", dot.transform).transform.localPosition = new Vector3(0, 3.5f, 0);
        // Ten gap prefabs "gap 1" to "gap 10" and ten base prefabs "yuan_1" to "yuan_10"; index i
        // carries the name i + 1.
        var gaps = new GameObject[10];
        var bases = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gaps[i] = Host.Prefab("gap " + (i + 1));
            gaps[i].AddComponent<SpriteRenderer>();
            // SetParent keeps the gap's world scale (1 in y), so 0.3 is its world radius in any ring.
            var trigger = gaps[i].AddComponent<CircleCollider2D>();
            trigger.radius = 0.3f;
            // The base prefabs get no components here.
            bases[i] = Host.Prefab("yuan_" + (i + 1));
        }

        var gm = Obj("GameManager");
        var manager = gm.AddComponent<GameManager>();
        manager.initCircle = 6;
        manager.gap = gaps;
        manager.CircleObj = bases;
        // Fills the public fields color1 to color11 with three-colour palettes that shift with k.
        // For k = 1 the first colour is (0.27, 0.6, 0.84), and for k = 11 it is (0.97, 0.6, 0.24);
        // every channel stays within 0 to 1. If a field name is missing, GetField returns null and
        // SetValue throws.
        for (int k = 1; k <= 11; k++)
        {
            Color[] palette = { new Color(0.2f + 0.07f * k, 0.6f, 0.9f - 0.06f * k), new Color(0.9f - 0.06f * k, 0.3f + 0.05f * k, 0.4f), new Color(0.5f, 0.9f - 0.05f * k, 0.3f + 0.06f * k) };
            typeof(GameManager).GetField("color" + k).SetValue(manager, palette);
        }
        manager.thisCamera = cam;
        manager.theGame = game.transform;
        manager.Clock = clock;
        // MonoBehaviourHelper finds these managers with FindObjectOfType, so each type needs one
        // instance in the scene.
        gm.AddComponent<ScreenMove>();
        gm.AddComponent<EffectInterFace>();
        var sound = gm.AddComponent<SoundManager>();
        sound.audioSource = gm.AddComponent<AudioSource>();
        // Twelve clips, touch0 to touch11; PlayTouch indexes this array, so it must be given 0 to
        // 11.
        sound.touch = new AudioClip[12];
        for (int i = 0; i < 12; i++)
        {
            sound.touch[i] = Clip("touch" + i);
        }
        sound.fail = Clip("fail");
        sound.success = Clip("success");
        sound.collect = Clip("collect");
        var colors = gm.AddComponent<ColorManager>();
        colors.colors = backgrounds;
        colors.cam = cam;

        // Canvas "UI": score, coins, pause button, start menu, game-over screen, pause panel.
        var ui = UI("Canvas", null);
        ui.tag = "UI";
        var cm = ui.AddComponent<CanvasManager>();
        // canvasBG is the canvas object itself.
        cm.canvasBG = ui;
        var panel = Img("Panel", ui.transform);
        cm.ScoreTxt = Txt("ScoreTxt", UI("UIScoreFont", ui.transform).transform);
        var coin = Img("Coin", ui.transform);
        // The Coin image is targetTran, and its child holds the gold count text.
        cm.targetTran = coin.transform;
        cm.GoldenTxt = Txt("GoldenTxt", coin.transform);
        cm.goldenFly = UI("GoldFly", ui.transform).transform;
        cm.goldenImg = Img("GoldenImg", cm.goldenFly).gameObject;
        // TuroPanel comes from the local Prefab helper, so it has a RectTransform and gets a text
        // child with the hint.
        var turo = Prefab("TuroPanel");
        turo.AddComponent<TuroPanel>();
        Txt("TuroTxt", turo.transform, "Tap when the ball is over the gap");
        cm.TuroPanel = turo;
        cm.FlyImg = Prefab("FlyCoin");
        cm.FlyImg.AddComponent<Image>();
        // Listeners run in the order added: StopCanvas first, then the pause panel's Show.
        Btn("BtnStop", ui.transform, () => cm.StopCanvas(), () => pause.Show());

        var start = UI("Start", ui.transform);
        var sc = start.AddComponent<StartCanvas>();
        sc.ProjName = Img("Title", start.transform);
        Img("Image", start.transform);
        var btnStart = Btn("BtnStart", start.transform, () => sc.onClick());
        // Rect casts the button's transform; this holds because UI gave the object a
        // RectTransform.
        sc.Button_start = Rect(btnStart);
        sc.Btnstart = btnStart.GetComponent<Image>();
        sc.btnItems = UI("Items", start.transform);
        Btn("BtnRole", sc.btnItems.transform, () => sc.onClickOpenBuy());
        // sdk is still null at this point; each of these lambdas reads it only when clicked.
        Btn("BtnShop", sc.btnItems.transform, () => sdk.ShowShop());
        Btn("BtnSign", sc.btnItems.transform, () => sdk.OnClickSignIn());
        Btn("BtnSetting", sc.btnItems.transform, () => sdk.OnClickSetting());

        var restart = UI("Restart", ui.transform);
        var rc = restart.AddComponent<RestartCanvas>();
        // The Image is added to the Restart object itself, not to a child.
        rc.Restart = restart.AddComponent<Image>();
        rc.panel = panel;
        var box = UI("Box", restart.transform);
        rc.Score = Txt("NowScore", box.transform);
        rc.Best_score = Txt("BestScore", UI("best_score", box.transform).transform);
        var gift = UI("Gift", box.transform).AddComponent<UIGift>();
        gift.falseGift = Img("FalseGift", gift.transform);
        gift.texGift = Txt("GiftTxt", gift.falseGift.transform);
        gift.imgBtnGift = Btn("BtnGift", gift.transform, () => gift.GetGfit()).GetComponent<Image>();
        gift.getGolden = Txt("GetGolden", gift.transform);
        gift.giftFly = UI("GiftFly", gift.transform).transform;
        // Button_restart keeps only the RectTransform, while the click still goes to rc.onclick.
        rc.Button_restart = Rect(Btn("BtnRestart", restart.transform, () => rc.onclick()));
        rc.btnItems = UI("Items", restart.transform);
        var items = rc.btnItems.transform;
        Btn("BtnHome", items, () => rc.onClickBackMenu());
        rc.Button_video = Btn("BtnVideo", items, () => sdk.OnClickVideo());
        rc.Button_video.gameObject.AddComponent<Animator>();
        // Button_shipin is the same RectTransform as Button_video.
        rc.Button_shipin = Rect(rc.Button_video);
        rc.txt_VideoCountdown = Txt("VideoTxt", rc.Button_video.transform);
        rc.Button_Share = Btn("BtnShare", items, () => sdk.OnClickShare());
        rc.Button_marking = Btn("BtnMarking", items, () => sdk.OnClickGoodComment());
        Btn("BtnRank", items, () => rc.onClickRank());
        var buy = Btn("BtnBuy", items, () => rc.onCLickBuy());
        rc.RandBuyBtn = buy.transform;
        // LockAnima is an Animator on the buy button.
        rc.LockAnima = buy.gameObject.AddComponent<Animator>();
        // BuyFalse, with its progress image and text, is assigned to no field.
        var buyFalse = UI("BuyFalse", buy.transform);
        Img("BuyProgress", buyFalse.transform);
        Txt("ProgressTxt", buyFalse.transform);

        var stop = UI("Stop", ui.transform);
        var sp = stop.AddComponent<StopPanel>();
        // pause is assigned here, after the lambda on BtnStop captured the variable.
        pause = stop.AddComponent<UIPause>();
        // ControlSound runs before SwitchSound flips the Music pref and re-mutes the AudioSource.
        var music = Btn("Music", stop.transform, () => pause.ControlSound(), () => sound.SwitchSound());
        pause.but_sound = music.gameObject;
        sp.Button_sound = Rect(music);
        // Resume closes the stop panel first and then hides pause; Replay calls the two in the
        // other order.
        sp.Button_play = Rect(Btn("BtnResume", stop.transform, () => sp.close(), () => pause.Hide()));
        sp.Button_replay = Rect(Btn("BtnReplay", stop.transform, () => pause.Hide(), () => sp.rePlay()));

        // Canvas "UI2": unlock box, panels, and the SDK object the native side answers.
        var ui2 = UI("Canvas2", null);
        ui2.tag = "UI2";
        // The second canvas is given to CanvasManager as FloorBG.
        cm.FloorBG = ui2;

        var lockPanel = UI("LockPanel", ui2.transform);
        var lp = lockPanel.AddComponent<LockPanel>();
        lp.Panel = lockPanel;
        // lp.ball is an Image object, not a sprite renderer.
        lp.ball = Img("NewRole", lockPanel.transform).gameObject;
        lp.GiftBtn = Btn("GiftBtn", lockPanel.transform, () => lp.onClickGetBtn()).gameObject;
        lp.giftBox = lp.GiftBtn.AddComponent<Animator>();
        lp.PlayBtn = Btn("PlayBtn", lockPanel.transform, () => lp.onClickPlay()).gameObject;
        // sys1 to sys3 have only a RectTransform.
        lp.sys1 = Prefab("sys1");
        lp.sys2 = Prefab("sys2");
        lp.sys3 = Prefab("sys3");

        var shopPanel = UI("Shop", ui2.transform);
        var shop = shopPanel.AddComponent<shopManager>();
        shop.totalCoin = Txt("ShopCoinTxt", shopPanel.transform);
        shop.box = UI("Box", shopPanel.transform).transform;
        shop.buyItems = new Button[4];
        shop.starPos = new Transform[4];
        shop.formPos = new Transform[4];
        // A button built with no handlers has an empty onClick, so Click finds it but runs nothing
        // until listeners are added. starPos and formPos both point to each pack's own transform.
        for (int i = 0; i < 4; i++)
        {
            // Reset() wires each pack to OnClickBuy(i + 1) when the shop opens.
            shop.buyItems[i] = Btn("BtnPack" + (i + 1), shop.box);
            shop.starPos[i] = shop.formPos[i] = shop.buyItems[i].transform;
        }
        shop.firstTips = UI("FirstTips", shopPanel.transform);
        shop.txt_firstTips = Txt("FirstTxt", shop.firstTips.transform);
        shop.switchPay = UI("SwitchPay", shopPanel.transform);
        shop.txt_AdTip = Txt("AdTip", shop.switchPay.transform);
        shop.imgBtnBack = Btn("BtnShopBack", shopPanel.transform, () => shop.OnClickHide()).GetComponent<Image>();

        var signPanel = UI("Sign", ui2.transform);
        var sign = signPanel.AddComponent<UISign>();
        sign.box = UI("Days", signPanel.transform);
        sign.img_days = new Image[7];
        sign.img_SignsOk = new GameObject[7];
        sign.flyPos = new Transform[7];
        // For each of the seven days, the day image also serves as the fly position, and an "ok"
        // text sits under it.
        for (int i = 0; i < 7; i++)
        {
            sign.img_days[i] = Img("Day" + (i + 1), sign.box.transform);
            sign.flyPos[i] = sign.img_days[i].transform;
            sign.img_SignsOk[i] = Txt("Ok" + (i + 1), sign.flyPos[i], "ok").gameObject;
        }
        sign.txt_cions = Txt("SignCoinTxt", signPanel.transform);
        sign.txt_timer = Txt("SignTxt", signPanel.transform);
        // LoadingSign() and HasVideo() wire the claim button.
        sign.btn_get = Btn("BtnGet", signPanel.transform);
        sign.showVideoPlaneMask = UI("VideoMask", signPanel.transform);
        sign.img_videoPlane = UI("VideoPlane", sign.showVideoPlaneMask.transform);
        Btn("BtnDouble", sign.img_videoPlane.transform, () => sign.DoubleGetSign());
        // Hidden after its children are built, so VideoPlane and BtnDouble start inactive in the
        // hierarchy.
        sign.showVideoPlaneMask.SetActive(false);
        sign.imgBtnBack = Btn("BtnSignBack", signPanel.transform, () => sign.OnClickHide()).GetComponent<Image>();

        var ratePanel = UI("Rate", ui2.transform);
        var rate = ratePanel.AddComponent<UIGoodComment>();
        rate.plane = UI("Plane", ratePanel.transform);
        rate.box = UI("Stars", rate.plane.transform);
        rate.tog_types = new GameObject[5];
        rate.img_light = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // n is copied on each pass so that each star's lambda keeps 1 to 5. Capturing i
            // instead would make every star use the loop's final value, 5.
            int n = i + 1;
            rate.tog_types[i] = Btn("Star" + n, rate.box.transform, () => rate.OnClickStar(n)).gameObject;
            rate.img_light[i] = Txt("Light" + n, rate.tog_types[i].transform, "*").gameObject;
        }
        Btn("BtnRateOk", rate.plane.transform, () => rate.OnClickOk());
        Btn("BtnRateClose", rate.plane.transform, () => rate.OnClickClose());

        var settingPanel = UI("Setting", ui2.transform);
        var setting = settingPanel.AddComponent<UISetting>();
        setting.plane = UI("Plane", settingPanel.transform);
        var plane = setting.plane.transform;
        // OnClickSound runs first, then SwitchSound toggles the pref.
        setting.but_sound = Btn("BtnSound", plane, () => setting.OnClickSound(), () => sound.SwitchSound()).gameObject;
        setting.but_share = Btn("BtnSettingShare", plane, () => setting.OnClickShare()).gameObject;
        Btn("BtnRedeem", plane, () => setting.OnClickRedeemCode());
        setting.aboutUsBtn = Btn("BtnAboutUs", plane, () => setting.OnClickAboutUs()).gameObject;
        Btn("BtnSettingBack", plane, () => setting.OnClickBack());

        var redeemPanel = UI("Redeem", ui2.transform);
        var redeem = redeemPanel.AddComponent<UIRedeemCode>();
        redeem.plane = UI("Plane", redeemPanel.transform);
        // Named RedeemInput, the name that "type" looks up.
        redeem.input = UI("RedeemInput", redeem.plane.transform).AddComponent<InputField>();
        Btn("BtnRedeemOk", redeem.plane.transform, () => redeem.OnClickOk());
        Btn("BtnRedeemBack", redeem.plane.transform, () => redeem.OnClickBack());
        // Settings holds the redeem panel, and below it the about panel, directly.
        setting.UIRedeemCode = redeem;

        var aboutPanel = UI("AboutUs", ui2.transform);
        var about = aboutPanel.AddComponent<UIAboutUs>();
        about.plane = UI("Plane", aboutPanel.transform);
        about.txt_versionName = Txt("VersionTxt", about.plane.transform);
        Btn("BtnQQ", about.plane.transform, () => about.OnClickQQChat());
        Btn("BtnAboutBack", about.plane.transform, () => about.OnClickBack());
        setting.UIAboutUs = about;

        var rolePanel = UI("Role", ui2.transform);
        var role = rolePanel.AddComponent<UIRole>();
        role.mask = Img("Mask", rolePanel.transform);
        // The cast holds because UI adds a RectTransform; Program.Drag moves this content.
        role.trans_content = (RectTransform)UI("Content", rolePanel.transform).transform;
        role.trans_center = (RectTransform)UI("Center", rolePanel.transform).transform;
        role.m_role = Prefab("RoleItem");
        role.m_role.AddComponent<Image>();
        role.btn_buy = Btn("BtnUnlock", rolePanel.transform, () => role.OnClickUnlock()).gameObject;
        role.btn_try = Btn("BtnTry", rolePanel.transform, () => role.OnClickBtnTry()).gameObject;
        // BtnRolePlay calls the same onClick as BtnStart.
        role.btn_play = Btn("BtnRolePlay", rolePanel.transform, () => sc.onClick()).gameObject;
        // The unlock and try buttons start hidden.
        role.btn_buy.SetActive(false);
        role.btn_try.SetActive(false);
        sc.RoleUI = rolePanel;

        var sdkObj = UI("SDK", ui2.transform);
        sdk = sdkObj.AddComponent<SDKInteractive>();
        sdk.UIShop = shop;
        sdk.UISign = sign;
        sdk.UIGoodComment = rate;
        sdk.UISetting = setting;
        // The version text object is shared with the about panel.
        sdk.txt_versionName = about.txt_versionName;
        var tip = Prefab("Tip");
        var anim = tip.AddComponent<GetResAnim>();
        var res = UI("Res", tip.transform);
        // Private fields set by reflection: GetField with NonPublic | Instance finds only fields
        // declared on the runtime type itself. A wrong name gives null, and SetValue then throws.
        SetPrivate(anim, "resItem", res);
        SetPrivate(anim, "txt_renCount", Txt("TipCount", res.transform));
        SetPrivate(anim, "txt_tipsInfo", Txt("TipInfo", tip.transform));
        sdk.tipsAnimPre = tip;

        // The panels are built active and hidden at the end; the lock panel and the Start,
        // Restart, Stop and SDK objects stay active.
        foreach (GameObject p in new[] { shopPanel, signPanel, ratePanel, settingPanel, redeemPanel, aboutPanel, rolePanel })
        {
            p.SetActive(false);
        }
    }

    /// <summary>
    /// With worldPositionStays false, the local position, rotation and scale are kept, so a child
    /// takes on its parent's scale.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>
    /// The RectTransform is added before parenting. Rect and the carousel casts rely on transform
    /// then being a RectTransform.
    /// </summary>
    static GameObject UI(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>
    /// Host's prefab object, given a RectTransform.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var go = Host.Prefab(name);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Image Img(string name, Transform parent)
    {
        return UI(name, parent).AddComponent<Image>();
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        var t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The Image is added before the Button, so GetComponent&lt;Image&gt; on the result finds it.
    /// Handlers are attached in the order they are passed.
    /// </summary>
    static Button Btn(string name, Transform parent, params System.Action[] handlers)
    {
        var go = UI(name, parent);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        foreach (System.Action h in handlers)
        {
            b.onClick.AddListener(h);
        }
        return b;
    }

    /// <summary>
    /// Throws InvalidCastException for an object that was not built through UI or Prefab.
    /// </summary>
    static RectTransform Rect(Component c)
    {
        return (RectTransform)c.transform;
    }

    /// <summary>
    /// A clip with only a name and no sample data.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static void SetPrivate(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }
}
