/*
 * Drives the game-over panel. BoolVisible animates the panel in, counts locked roles from
 * PlayerPrefs and sets up the random-buy button's progress bar, and on Android asks Saver for ad,
 * share and comment state. The public ShowComment, OpenShare and HasFreeVideo turn those buttons
 * back on. The free-video button waits on a countdown stored through Saver and ticked once a
 * second by InvokeRepeating, and RemainSec and IsVideoAvailable update each other. Both ways out
 * (back to menu or restart) clear isJoin and stop the gift's thread before the canvas manager
 * switches, and returning from the background after a share click pays the share reward.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RestartCanvas : MonoBehaviourHelper
{

	public RectTransform Button_restart;
	public GameObject btnItems;
	public Button Button_video;
	public Button Button_Share;
	public Button Button_marking;
	public Image Restart;
	public RectTransform Button_shipin;
	public Text Score;
	public Text Best_score;
	public Image panel;
	public Transform RandBuyBtn;
	public RectTransform IconPos;
	public Animator LockAnima;
	/// <summary>
	/// True only between BoolVisible and a leave through onClickBackMenu or startGame.
	/// </summary>
	public bool isJoin = false;
	public Text txt_VideoCountdown;
	/// <summary>
	/// Set by BoolVisible and reset, read by onCLickBuy.
	/// </summary>
	int lockedRoles;
	/// <summary>
	/// Game time at which the free video can be watched again, persisted as a string through Saver.
	/// </summary>
	long videoCountDown;
    bool m_isVideoAvailable;
	long m_remainSec;
	bool m_IsBackstage;

	public void BoolVisible()
	{
		LoadingSDKInfo();
		isJoin = true;
		// From() tweens run from the given value to the current one, so the backdrop fades in from
		// 0. The delays (0.3, 0.5, 0.1) make the restart button, item row and best score arrive
		// after it.
		Restart.DOFade(0, 0.5f).From();
		Button_restart.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetDelay(0.3f);
		btnItems.transform.DOLocalMoveY(-1100, 0.5f).From().SetEase(Ease.OutBack).SetDelay(0.5f);

		Score.transform.DOLocalMoveX(-600, 0.3f).From();
		Best_score.transform.DOLocalMoveX(-600, 0.3f).From().SetDelay(0.1f);
		lockedRoles = 0;
		// This reads keys 1..Count, so role ids in roleData must run from 1 to N without gaps.
		// lockedRoles counts the roles whose Role_<id> pref is still 0, meaning locked.
		for (int i = 1; i <= roleData.m_playerInfo.Count; i++)
		{
			int isUnlock = PlayerPrefs.GetInt("Role_" + roleData.m_playerInfo[i][0], 0);
			if (isUnlock == 0)
			{
				lockedRoles = lockedRoles + 1;
			}
		}
		// BuyFalse is hidden only when coins cover the price and no role is locked. Otherwise it
		// shows coins/price, for example 150 coins at price 200 gives fillAmount 0.75 and text
		// "150/200". The animator's "active" is 0.4 when affordable with roles locked, and 0.6 in
		// the last branch, which covers every case where coins fall short.
		if (PlayerPrefs.GetInt("GoldenNum") - int.Parse(roleData.m_playerLock[2]) >= 0 && lockedRoles <= 0)
		{
			RandBuyBtn.Find("BuyFalse").gameObject.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("GoldenNum") - int.Parse(roleData.m_playerLock[2]) >= 0 && lockedRoles > 0)
		{
			LockAnima.SetFloat("active", 0.4f);
			RandBuyBtn.Find("BuyFalse").gameObject.SetActive(true);
			// Dividing by a float gives a fraction; integer division would give 0 for any count
			// below the price.
			RandBuyBtn.Find("BuyFalse").Find("BuyProgress").gameObject.GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("GoldenNum") / float.Parse(roleData.m_playerLock[2]));
			RandBuyBtn.Find("BuyFalse").Find("ProgressTxt").gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("GoldenNum") + "/" + roleData.m_playerLock[2];
		}
		else
		{
			LockAnima.SetFloat("active", 0.6f);
			RandBuyBtn.Find("BuyFalse").gameObject.SetActive(true);
			RandBuyBtn.Find("BuyFalse").Find("BuyProgress").gameObject.GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("GoldenNum") / float.Parse(roleData.m_playerLock[2]));
			RandBuyBtn.Find("BuyFalse").Find("ProgressTxt").gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("GoldenNum") + "/" + roleData.m_playerLock[2];
		}

		// The gift widget is reset on each showing, and each leave path calls its CloseThread.
		transform.Find("Box").Find("Gift").GetComponent<UIGift>().Reset();
		if (Saver.GetIsTryUseing())
		{
			Saver.SetIsTryUseing(0);
		}
	}

	//显示或隐藏广告按钮
	public void setVideoImg(bool isBool)
	{
		if (isBool)
		{
			Button_shipin.gameObject.SetActive(true);
		}
		else
		{
			Button_shipin.gameObject.SetActive(false);
		}
	}


	
	
	
	/// <summary>
	/// Same locked-role count and buy-button setup as BoolVisible, without animations, SDK calls or
	/// gift reset, and with the price fixed at 200 rather than read from m_playerLock[2].
	/// </summary>
	public void reset()
	{
		
		lockedRoles = 0;
		for (int i = 1; i <= roleData.m_playerInfo.Count; i++)
		{
			int isUnlock = PlayerPrefs.GetInt("Role_" + roleData.m_playerInfo[i][0], 0);
			if (isUnlock == 0)
			{
				lockedRoles = lockedRoles + 1;
			}
		}
		if (PlayerPrefs.GetInt("GoldenNum") - 200 >= 0 && lockedRoles <= 0)
		{
			RandBuyBtn.Find("BuyFalse").gameObject.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("GoldenNum") - 200 >= 0 && lockedRoles > 0)
		{
			LockAnima.SetFloat("active", 0.4f);
			RandBuyBtn.Find("BuyFalse").gameObject.SetActive(true);
			RandBuyBtn.Find("BuyFalse").Find("BuyProgress").gameObject.GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("GoldenNum") / 200f);
			RandBuyBtn.Find("BuyFalse").Find("ProgressTxt").gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("GoldenNum") + "/" + 200;
		}
		else
		{
			LockAnima.SetFloat("active", 0.6f);
			RandBuyBtn.Find("BuyFalse").gameObject.SetActive(true);
			RandBuyBtn.Find("BuyFalse").Find("BuyProgress").gameObject.GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("GoldenNum") / 200f);
			RandBuyBtn.Find("BuyFalse").Find("ProgressTxt").gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("GoldenNum") + "/" + 200;
		}
	}
	public void onClickBackMenu()
	{
		isJoin = false;
		transform.Find("Box").Find("Gift").GetComponent<UIGift>().CloseThread();
		canvasManager.OpenCanvas(0);
	}

	public void onclick()
	{
		// The fade runs while startGame closes the canvas at once, without waiting for the tween.
		panel.DOFade(0, 0.4f);
		startGame();
	}
	private void startGame()
	{
		isJoin = false;
		transform.Find("Box").Find("Gift").GetComponent<UIGift>().CloseThread();
		canvasManager.CloseCanvas();
	}

	public void onCLickBuy()
	{
		// lockedRoles comes from the last BoolVisible or reset. Buying needs 200 coins and at least
		// one locked role.
		if (PlayerPrefs.GetInt("GoldenNum") - 200 >= 0 && lockedRoles > 0)
		{
			// The gift thread is stopped first, goldenAdd(-200) takes the price, then control
			// passes to the LockPanel under the object tagged UI2.
			transform.Find("Box").Find("Gift").GetComponent<UIGift>().CloseThread();
			canvasManager.goldenAdd(-200);
			GameObject.FindGameObjectWithTag("UI2").transform.Find("LockPanel").GetComponent<LockPanel>().Reset(true);
		}
	}

	public void onClickRank()
	{
		
	}

	//进入游戏后请求SDK数据
	void LoadingSDKInfo()
	{
		// Only Android touches these buttons; on other platforms share, video and comment keep
		// their current active state.
		if (Application.platform == RuntimePlatform.Android)
		{
			// The interstitial shows when EndNum is even: 0, 2, 4, and so on.
			if (gameManager.EndNum % 2 == 0)
			{
				Saver.ShowInterstitial("end");
			}
			Button_Share.gameObject.SetActive(false);
			Button_video.gameObject.SetActive(false);
			Button_marking.gameObject.SetActive(false);
			Saver.CheckHasAwardAds("gift");
			Saver.SwitchShare();
			
				if (!Saver.GetIsComment())
				{
					Saver.IsShowComment();
				}
			
		}
	}
	public void ShowComment()
	{
		Button_marking.gameObject.SetActive(true);
	}
	public void CommentBack()
	{
		Button_marking.gameObject.SetActive(false);
		Saver.SetIsComment(1);
	}
	public void OpenShare()
	{
		Button_Share.gameObject.SetActive(true);
	}

	public void HasFreeVideo()
	{
		Button_video.gameObject.SetActive(true);
		// If the stored time has passed, the button is enabled at once. Otherwise it is disabled,
		// its animator frozen, and a one-second tick is started; CancelInvoke first keeps repeated
		// calls from stacking tickers.
		videoCountDown = long.Parse(Saver.GetVideoCountDown());
		if (videoCountDown < Timer.GameTime)
		{
			m_isVideoAvailable = true;
			CanClickVideo();
		}
		else
		{
			Button_video.enabled = false;
			Button_video.GetComponent<Animator>().speed = 0;
			RemainSec = videoCountDown - Timer.GameTime;
			CancelInvoke("VideoCountDown");
			InvokeRepeating("VideoCountDown", 0, 1);
		}
	}
	/// <summary>
	/// Coins granted per watched video.
	/// </summary>
	int videoAward = 5;
	public void FreeVideoBack()
	{
		GetResAnimArgs args = new GetResAnimArgs();
		args.resCount = videoAward.ToString();
		SDKInteractive.ShowTipsAnim(args); 
		canvasManager.goldenAdd(videoAward);
		// The next video comes 10 game-time units later: with GameTime 1000, videoCountDown is
		// 1010 and RemainSec starts at 10.
		videoCountDown = Timer.GameTime + 10;
		Saver.SetVideoCountDown(videoCountDown.ToString());
		RemainSec = videoCountDown - Timer.GameTime;
		Button_video.enabled = false;
		Button_video.GetComponent<Animator>().speed = 0;
		m_isVideoAvailable = false;
		CancelInvoke("VideoCountDown");
		InvokeRepeating("VideoCountDown", 0, 1);
	}

	void VideoCountDown()
	{
		// Once the video is available, ticks do nothing.
		if (m_isVideoAvailable)
		{
			return;
		}
		// Going through the property updates the label and unlocks the button when it reaches 0.
		RemainSec = RemainSec - 1;
	}
	public long RemainSec
	{
		get { return m_remainSec;}
		// Each set refreshes the label through Saver.TimeCycle. At 0 or below it sets
		// IsVideoAvailable, whose setter calls CanClickVideo and cancels the ticker; a tick from 1
		// to 0 unlocks the button.
		set {
			m_remainSec = value;
			txt_VideoCountdown.text = Saver.TimeCycle(m_remainSec);
			if (m_remainSec <= 0)
			{
				IsVideoAvailable = true;
			} 
		}
	}
	public bool IsVideoAvailable
	{
		// Reading recomputes RemainSec from game time, which also rewrites the label and can
		// enable the button through the RemainSec setter.
		get {
		if (m_isVideoAvailable)
		{
			return true;
		}
		RemainSec = videoCountDown - Timer.GameTime;
		if (m_remainSec <= 0)
		{
			m_isVideoAvailable = true;
			return true;
		}
		return false;
		}
		set
		{
			m_isVideoAvailable = value;
			if (m_isVideoAvailable)
			{
				CanClickVideo();
			}
		}

	}
	/// <summary>
	/// Re-enables the button, resumes its animator, clears the countdown text and stops the ticker.
	/// </summary>
	void CanClickVideo()
	{
		Button_video.enabled = true;
		Button_video.GetComponent<Animator>().speed = 1;
		txt_VideoCountdown.text ="";
		CancelInvoke("VideoCountDown");
	}

	/// <summary>
	/// Filled from Saver.GetNowTime on resume (enter) and pause (exit).
	/// </summary>
	[HideInInspector]long enterAppTime;
	[HideInInspector]long exitAppTime;
	public bool IsBackstage
	{
		get
		{
			// True when the gap between pause and resume is at least 2 in Saver.GetNowTime's
			// units: exit 100 and enter 103 gives true.
			if ((enterAppTime - exitAppTime) >= 2)
			{
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// Unity passes true when the app is paused, so "paused" true records leaving and false records
	/// returning.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			exitAppTime = Saver.GetNowTime();
		}
		else
		{
			enterAppTime = Saver.GetNowTime();
			//分享回调
			if (Saver.GetIsClickShare())
			{
				
				// A reward or thank-you tip shows only if the app was away long enough; the click
				// flag is cleared either way below.
				if (IsBackstage)
				{
					// When GetFirstShare is true, shareAward coins are paid and SetFirstShare(1)
					// is called. Otherwise only the thank-you tip shows.
					if (Saver.GetFirstShare())
					{
						Saver.SetFirstShare(1);
						GetResAnimArgs args = new GetResAnimArgs();
						args.resCount = shareAward.ToString();
						args.tipsInfo = "每日首次分享获得奖励";
						SDKInteractive.ShowTipsAnim(args);
						canvasManager.goldenAdd(shareAward);
					}
					else
					{
						GetResAnimArgs args = new GetResAnimArgs();
						args.tipsInfo = "感谢您的分享";
						SDKInteractive.ShowTipsAnim(args); 
					}

				}
				Saver.SetIsClickShare(0);
			}

			if (Application.platform == RuntimePlatform.Android)
			{
				Saver.GetTime();
			}
		}
	}
	
	/// <summary>
	/// Coins paid for the first share.
	/// </summary>
	int shareAward = 20;
}
