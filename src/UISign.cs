/*
 * Runs the daily sign-in panel. Show animates the children in and calls LoadingSign, which marks
 * the claimed days and enables the claim button only for the current day, once Saver reports the
 * claim time. GetSignOk pays coins by day, advances the day and closes the claim. Update polls
 * Saver each frame to refresh the countdown or reopen the button. When an ad is available,
 * HasVideo routes the button to an intro plane; DoubleGetSign starts the video and VideoBack pays
 * double.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UISign : MonoBehaviourHelper
{

    public GameObject box;
    public GameObject[] img_SignsOk;
    public Image[] img_days;
    public Button btn_get;
    public GameObject showVideoPlaneMask;
    public GameObject img_videoPlane;
    public Transform[] flyPos;
    public Image imgBtnBack;
    public Text txt_timer;
    public Text txt_cions;
    /// <summary>
    /// Compared with Timer.GameTime for the countdown text.
    /// </summary>
    long nextUpdateTime;
    /// <summary>
    /// Number of days already claimed, which is also the index of the next day to claim.
    /// </summary>
    int m_day;

    public void DoubleGetSign()
    {
        showVideoPlaneMask.SetActive(false);
        Saver.ShowVideo("signin");
    }


    public void OnClickHide()
    {
        Hide();
    }

    //打开视频广告的介绍平台
    void ShowVideoPlane()
    {
        showVideoPlaneMask.SetActive(true);
        img_videoPlane.transform.localScale = Vector3.one;
        img_videoPlane.transform.DOScale(Vector2.zero, 0.4f).From().SetEase(Ease.OutBack);
        
    }
    //关闭视频广告的介绍平台 在视频回调中
    public void CloseVideoPlane()
    {
        showVideoPlaneMask.SetActive(false);
        img_videoPlane.transform.DOScale(Vector2.zero, 0.2f);
    }

    
    

    void LoadingSign()
    {
        txt_cions.text = Saver.GetCoin().ToString();
        nextUpdateTime = long.Parse(Saver.GetUpdateTime());
        btn_get.GetComponent<Image>().color = Color.gray;
        btn_get.onClick.RemoveAllListeners();
        // The default listener claims a single reward; HasVideo can replace it.
        btn_get.onClick.AddListener(() => { GetSignOk(1); });
        btn_get.enabled = false;
        //找到 签到的天数
        m_day = Saver.GetSignIn();
        for (int i = 0; i < img_SignsOk.Length; i++)
        {
            // With m_day 3, indices 0–2 show as claimed, 3 is unmarked and claimable if the time
            // has come, and the rest stay unmarked.
            if (m_day <= i)
            {
                img_SignsOk[i].SetActive(false);
                if (m_day == i)
                {
                    if (Saver.GetSignIsTime())
                    {
                        btn_get.GetComponent<Image>().color = Color.white;
                        btn_get.enabled = true;
                        Saver.CheckHasAwardAds("signin");
                    }
                }
            }
            else
            {
                img_SignsOk[i].SetActive(true);
            }
        }
    }

    public void GetSignOk(int count)
    {

        // The day number is m_day + 1. Days 1–2 pay 20, day 3 pays 50, days 4–6 pay 30 and day 7
        // pays 100, times count (1 normal, 2 after a video), so day 3 with a video pays 100. Any
        // other day pays 0.
        int day = m_day + 1;
        int num = 0;
        switch (day)
        {
            case 1:
            case 2:
                num = 20 * count;
                break;
            case 3:
                num = 50 * count;
                break;
            case 4:
            case 5:
            case 6:
                num=30 * count;
                break;
            case 7:
                num = 100 * count;
                break;
        }
        canvasManager.goldenAdd(num);
        // m_day indexes img_days, flyPos and img_SignsOk, so it must stay below their lengths.
        canvasManager.goldFly(img_days[m_day].transform, flyPos[m_day], num);
        txt_cions.text = Saver.GetCoin().ToString();
        img_SignsOk[m_day].SetActive(true);

        btn_get.GetComponent<Image>().color = Color.gray;
        btn_get.enabled = false;

        // The index is used before it is incremented; SetSignIsTime(0) keeps the claim closed
        // until Saver reports the time again.
        m_day++;
        Saver.SetSignIn(m_day);
        Saver.SetSignIsTime(0);
        
    }


	public void Show()
	{

		// Scales are reset to one first because From() animates from 0 to the current scale, which
		// Hide leaves at 0.
		for (int i = 0; i < (box.transform.childCount); i++)
		{
			box.transform.GetChild(i).localScale = Vector2.one;
		}
		btn_get.transform.localScale = Vector2.one;
        imgBtnBack.transform.localScale = Vector2.one;
        gameObject.SetActive(true);
		for (int i = 0; i < (box.transform.childCount); i++)
		{
			// Children pop in 0.05 s apart.
			box.transform.GetChild(i).DOScale(new Vector2(0, 0), 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.05f * i);
		}
		btn_get.transform.DOScale(new Vector2(0, 0), 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.5f);
        imgBtnBack.rectTransform.DOScale(Vector2.zero, 0.3f).From().SetEase(Ease.OutBack);
        LoadingSign();
        
	}

	void Hide()
	{

		float dur = 0;

		for (int i = 0; i < (box.transform.childCount); i++)
		{
			// Each child's delay grows by 0.02 s and dur sums them: with seven children 0.42 s, when
			// the last child's tween ends. The button's tween ends later, at 0.6 s.
			float delay = 0.02f * i;
			dur = dur + delay;
			box.transform.GetChild(i).DOScale(new Vector2(0, 0), 0.3f).SetEase(Ease.InBack).SetDelay(delay);
		}
		btn_get.transform.DOScale(new Vector2(0, 0), 0.3f).SetEase(Ease.InBack).SetDelay(0.3f);
       imgBtnBack.rectTransform.DOScale(Vector2.zero, 0.3f).SetEase(Ease.OutBack);

        // Deactivation waits for the longer of the two spans, so no tween is cut off.
        StartCoroutine(IEEndHide(Mathf.Max(dur, 0.6f)));
	}
	IEnumerator IEEndHide(float dur)
	{
		yield return new WaitForSeconds(dur);
		gameObject.SetActive(false);
	}

    private void Update()
    {
        // Polled every frame.
        if (Saver.GetSignIsTime())
        {
            txt_timer.text = "当前可以领取";
            if (!btn_get.enabled)
            {
                // The daily reset came while the panel is open: reload the day, marks and reset time.
                LoadingSign();
            }
            btn_get.GetComponent<Image>().color = Color.white;
            btn_get.enabled = true;
        }
        else
        {
            // Time left until nextUpdateTime, formatted by Saver.TimeCycle.
            txt_timer.text = "下一次领取：" + Saver.TimeCycle(nextUpdateTime - Timer.GameTime);
        }
    }

    public void HasVideo()
    {
        btn_get.onClick.RemoveAllListeners();
        btn_get.onClick.AddListener(() => { ShowVideoPlane(); });
    }
    public void VideoBack()
    {
        GetSignOk(2);
    }
}
