/*
 * Runs the coin shop panel. Show and Hide play staggered scale tweens on box's children, and Reset
 * rebinds each buy button to OnClickBuy with its 1-based item number. OnClickBuy looks up the
 * amount and price and passes them to Saver.DoPay. BuyCoinsCallback receives the item number as a
 * string and grants the coins, doubling item 1 on its first purchase. PayClose and ShowAdTip show
 * switchPay with a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class shopManager : MonoBehaviourHelper
{
    public Transform box;
    public Image imgBtnBack;
    public Text totalCoin;

    public GameObject switchPay;
    public Text txt_AdTip;

    //钻石数量
    int[] coinsNum = new int[] { 120, 252, 792, 1564 };
    //钻石价格
    int[] coinsPrice = new int[] { 6, 12, 36, 68 };
    //商品ID
    string productId = "";
    //商品名称
    string productName = "";
    //商品描述
    string productDesc = "";
    public Button[] buyItems;
    //是否首冲
    public GameObject firstTips;
    public Text txt_firstTips;

    public Transform[] starPos;
    public Transform[] formPos;

    int buyDiamsNum;
    int buyDiamsPrice;

    public void OnClickBuy(int num)
    {
        // num is 1-based, so 2 selects 252 coins at price 12; any value outside 1 to 4 makes the
        // array index throw.
        buyDiamsNum = coinsNum[num - 1];
        buyDiamsPrice = coinsPrice[num - 1];
        productId = num.ToString();
        productName = buyDiamsNum + "音符";
        productDesc = "购买" + buyDiamsNum + "音符";
        if (num == 1 && Saver.GetFirstPay(num))
        {
            productDesc = "购买" + buyDiamsNum + "音符赠送" + buyDiamsNum + "音符";
        }

        Saver.DoPay(buyDiamsPrice, productId, productName, productDesc);
    }

    public void OnClickHide()
    {
        Hide();
    }

    public void Show()
    {
        // Scales are set back to one before the From tweens, because those tweens use the current
        // scale as their end value.
        for (int i = 0; i < box.childCount; i++)
        {
            box.GetChild(i).localScale = Vector2.one;
        }
        imgBtnBack.transform.localScale = Vector2.one;

        this.gameObject.SetActive(true);

        for (int i = 0; i < box.childCount; i++)
        {
            box.GetChild(i).DOScale(new Vector2(0, 0), 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.1f * i);
        }

        imgBtnBack.rectTransform.DOScale(Vector2.zero, 0.3f).From().SetEase(Ease.OutBack);
        Reset();
    }

    void Reset()
    {
        UpdateCoin();

        //判断是否是内购
        if (Application.platform == RuntimePlatform.Android)
        {
            switchPay.SetActive(false);
            Saver.IsShowAdTip();
            Saver.IsCanPay();
        }

        for (int i = 0; i < buyItems.Length; i++)
        {
            int num = i + 1;
            buyItems[i].onClick.RemoveAllListeners();
            // num is declared inside the loop, so each listener keeps its own item number.
            // RemoveAllListeners stops repeated Show calls from adding duplicate listeners.
            buyItems[i].onClick.AddListener(() => { OnClickBuy(num); });
            if (i == 0)
            {
                if (Saver.GetFirstPay(num))
                {
                    firstTips.SetActive(true);
                    txt_firstTips.text = "首冲双倍";
                }
                else
                {
                    firstTips.SetActive(false);
                    txt_firstTips.text = "";
                }
            }
        }
    }

    void Hide()
    {
        float dur = 0;
        for (int i = 0; i < box.childCount; i++)
        {
            // With four children the delays are 0, 0.04, 0.08 and 0.12, so dur is 0.24 and
            // IEEndHide deactivates the panel after 0.44 s.
            float d = 0.04f * i;
            dur += d;
            box.GetChild(i).DOScale(new Vector2(0, 0), 0.4f).SetEase(Ease.InBack).SetDelay(d);
        }

        imgBtnBack.rectTransform.DOScale(Vector2.zero, 0.3f).SetEase(Ease.OutBack);

        StartCoroutine(IEEndHide(dur));
    }

    IEnumerator IEEndHide(float dur)
    {
        yield return new WaitForSeconds(dur);

        //Hide One More
        yield return new WaitForSeconds(0.2f);
        this.gameObject.SetActive(false);
    }

    public void UpdateCoin()
    {
        totalCoin.text = Saver.GetCoin().ToString();
    }

    public void BuyCoinsCallback(string _payKey)
    {
        // int.Parse throws on a key that is not a number.
        int payItem = int.Parse(_payKey);
        buyDiamsNum = coinsNum[payItem - 1];
        buyDiamsPrice = coinsPrice[payItem - 1];
        // The first purchase of item 1 doubles 120 to 240 and is marked with SetFirstPay(1, 1).
        if (payItem == 1 && Saver.GetFirstPay(payItem))
        {
            buyDiamsNum = buyDiamsNum + buyDiamsNum;
            Saver.SetFirstPay(payItem, 1);
            firstTips.SetActive(false);
            txt_firstTips.text = "";
        }
        Debug.Log("---------------fahuo  :" + buyDiamsNum);
        canvasManager.goldenAdd(buyDiamsNum);
        // The coins fly from the item's starPos entry to its formPos entry.
        canvasManager.goldFly(starPos[payItem - 1], formPos[payItem - 1], buyDiamsNum);
        UpdateCoin();
        Saver.StatisticsPay(buyDiamsPrice,payItem.ToString(), 1, 0);
    }

    public void PayClose()
    {
        this.switchPay.SetActive(true);
        this.txt_AdTip.text = "计费暂时不可用";
    }

    public void ShowAdTip()
    {
        this.switchPay.SetActive(true);
        this.txt_AdTip.text = "累计消费六元永久去除广告";
        Debug.Log("-----------ShowAdTip");
    }

}
