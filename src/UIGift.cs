/*
 * Runs a timed gift button. giftCountDown is the Timer.GameTime at which the gift opens, and Saver
 * keeps it as a string. Reset loads it and starts a once-per-second GiftCountDown that lowers
 * RemainSec; the RemainSec setter refreshes the label and opens the gift at zero or below. GetGfit
 * moves the time GiftNeedMin ahead, stops the repeat and grants coins, and after the reward tweens
 * readyNext2 calls Reset to start again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGift : MonoBehaviourHelper
{
    public Image falseGift;
    public Text texGift;
    public Image imgBtnGift;

    public Text getGolden;
    public Transform giftFly;

    /// <summary>
    /// GetGfit adds this to Timer.GameTime, so it is counted in the same units.
    /// </summary>
    private int m_giftNeedMin = 600;

    bool m_isGiftAvailable = false;

    long m_remainSec;
    long giftCountDown;

    public long RemainSec
    {
        set
        {
            m_remainSec = value;
            texGift.text = Saver.TimeCycle(m_remainSec);
            if (m_remainSec <= 0)
            {
                IsGiftAvailable = true;
            }
        }
        get { return m_remainSec; }
    }

    public int GiftNeedMin
    {
        set { m_giftNeedMin = value; }
        get { return m_giftNeedMin; }
    }

    public bool IsGiftAvailable
    {
        set
        {
            m_isGiftAvailable = value;
            if (m_isGiftAvailable)
            {
                ShowGift();
            }
        }
        // Besides reporting, the getter recomputes RemainSec from the saved time, which also
        // updates the label.
        get
        {
            if (m_isGiftAvailable) return true;

            RemainSec = giftCountDown - Timer.GameTime;
            if (m_remainSec <= 0)
            {
                m_isGiftAvailable = true;
                return true;
            }
            return false;
        }
    }

    public void Reset()
    {

        // long.Parse throws if the saved value is not a number.
        giftCountDown = long.Parse(Saver.GetGiftCountDown());
        if (giftCountDown < Timer.GameTime)
        {
            m_isGiftAvailable = true;
        }

        this.getGolden.gameObject.SetActive(false);

        if (IsGiftAvailable)
        {
            ShowGift();
        }
        else
        {
            imgBtnGift.gameObject.SetActive(false);
            texGift.rectTransform.localScale = Vector2.one;
            texGift.rectTransform.DOScale(Vector2.zero, 0.3f).From();
            falseGift.gameObject.SetActive(true);
        }

        // GetGfit cancels this repeat before readyNext2 calls Reset again, so that path does not
        // stack two repeats.
        InvokeRepeating("GiftCountDown", 0, 1.0f);
    }


    void ShowGift()
    {
        imgBtnGift.gameObject.SetActive(true);
        texGift.rectTransform.DOScale(Vector2.one, 0.3f).From().SetEase(Ease.InBack);
        imgBtnGift.rectTransform.localScale = Vector2.zero;
        imgBtnGift.rectTransform.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.3f);
        falseGift.gameObject.SetActive(false);
    }

    public void GetGfit()
    {
        giftCountDown = Timer.GameTime + GiftNeedMin;
        Saver.SetGiftCountDown(giftCountDown.ToString());
        CancelInvoke("GiftCountDown");
        // Integer Random.Range excludes its upper bound, so the reward is 3 to 7.
        int num = UnityEngine.Random.Range(3, 8);

        IsGiftAvailable = false;

        soundManager.PlayTouch(11);

        ShowReward(num);

    }
    void ShowReward(int amount)
    {
        this.imgBtnGift.gameObject.SetActive(false);
        this.getGolden.gameObject.SetActive(true);
        this.getGolden.rectTransform.localScale = Vector2.zero;
        getGolden.rectTransform.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack).OnComplete(readyNext);
        this.getGolden.gameObject.SetActive(true);

        this.getGolden.text = "+" + amount;

        canvasManager.goldenAdd(amount);
        canvasManager.goldFly(this.transform, this.giftFly, amount);
    }

    void readyNext()
    {
        // The text is already at full scale here, so this tween only delays readyNext2 by about
        // one second.
        getGolden.rectTransform.DOScale(Vector2.one, 1f).SetEase(Ease.OutBack).OnComplete(readyNext2);
    }
    void readyNext2()
    {
        restartCanvas.reset();
        Reset();
    }

    void GiftCountDown()
    {
        if (m_isGiftAvailable) return;

        RemainSec--;
    }

    public void CloseThread()
    {
        CancelInvoke("GiftCountDown");
    }


}
