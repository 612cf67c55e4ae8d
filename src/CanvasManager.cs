/*
 * Drives the game's UI canvas. It switches the start, restart, pause and in-game score panels by
 * finding children of canvasBG by name, keeps the current score and saves the best one, and
 * animates coins flying to the coin counter. GoldenAdd starts a coin tween, and when that tween
 * completes JumpEnd adds one coin through Saver. goldFly spawns up to ten decorative coins.
 * isAliveCanvas is set in Awake and OpenCanvas, and is cleared only when CloseCanvas hides the
 * menus for a returning player.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CanvasManager:MonoBehaviourHelper {
	public bool  isAliveCanvas;
	public GameObject canvasBG;
	public GameObject FloorBG;
	public GameObject goldenImg;
	public GameObject TuroPanel;
	public GameObject FlyImg;
	public Transform targetTran;
	public Transform goldenFly;
	public Text GoldenTxt;
	public Text ScoreTxt;
	/// <summary>
	/// Score of the current run. ScoreAdd and ScoreClear display it, and EndCanvas copies it into
	/// the restart panel and then zeroes it.
	/// </summary>
	public int NowScore;
	/// <summary>
	/// Counts GoldenAdd pickups in this run; ScoreClear resets it to 0.
	/// </summary>
	public int CircleNum;

	public bool shopBtn=false;
	void Awake () {
		isAliveCanvas = true;
		goldenImg.SetActive (false);
		// Shows the stored coin count from the GoldenNum key, or 0 when the key is unset.
		GoldenTxt.text = "" + PlayerPrefs.GetInt ("GoldenNum", 0);
		soundManager.testSound ();

	}

	//open canvas , 1 reStart , 0 start
	public void OpenCanvas(int i){
		canvasBG.transform.Find ("UIScoreFont").gameObject.SetActive (false);

		// A zero duration makes the overlay take alpha 0.7 without a visible fade.
		canvasBG.transform.Find ("Panel").GetComponent<Image>().DOFade (0.7f, 0.0f);
		isAliveCanvas = true;
		if (i == 0) {
			canvasBG.transform.Find ("BtnStop").gameObject.SetActive (false);
			MenuCanvas ();
		} else {
			canvasBG.transform.Find ("BtnStop").gameObject.SetActive (true);
			// Order matters: the flags are cleared and EndCanvas records and zeroes NowScore
			// before LevelCleared runs.
			gameManager.gameIsStarted = false;
			gameManager.isGameOver = false;
			EndCanvas ();
			gameManager.LevelCleared (true);

		}

	}

	public void CloseCanvas(){
		//it first Into game

		if (PlayerPrefs.GetInt ("JoinFirst", 0) == 0) {
			PlayerPrefs.SetInt ("JoinFirst", 1);
			canvasBG.transform.Find ("Start").gameObject.SetActive (false);
			canvasBG.transform.Find ("Restart").gameObject.SetActive (false);

			canvasBG.transform.Find ("Panel").GetComponent<Image>().DOFade (0.0f, 0.0f);
			canvasBG.transform.Find ("UIScoreFont").gameObject.SetActive (true);
			GameObject tutorial = Instantiate (TuroPanel);
			// SetParent keeps world placement by default, so the offsets are zeroed to put the
			// edges on the anchors and the scale is reset to one.
			tutorial.transform.SetParent (canvasBG.transform);
			tutorial.GetComponent<RectTransform> ().offsetMax = Vector2.zero;
			tutorial.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
			tutorial.transform.localScale = Vector3.one;

		} else {
			canvasBG.transform.Find ("BtnStop").gameObject.SetActive (true);
			canvasBG.transform.Find ("Start").gameObject.SetActive (false);
			canvasBG.transform.Find ("Restart").gameObject.SetActive (false);
			canvasBG.transform.Find ("Panel").GetComponent<Image>().DOFade (0.0f, 0.0f);
			canvasBG.transform.Find ("UIScoreFont").gameObject.SetActive (true);

			isAliveCanvas = false;
		}	

	}

	private void MenuCanvas(){
		canvasBG.transform.Find ("BtnStop").gameObject.SetActive (false);
		canvasBG.transform.Find ("Stop").gameObject.SetActive (false);
		canvasBG.transform.Find ("UIScoreFont").gameObject.SetActive (false);
		canvasBG.transform.Find ("Start").gameObject.SetActive (true);
		canvasBG.transform.Find ("Start").Find ("Image").gameObject.SetActive (false);
		canvasBG.transform.Find ("Start").GetComponent<StartCanvas> ().BoolVisible ();
		canvasBG.transform.Find ("Restart").gameObject.SetActive (false);
		FloorBG.transform.Find ("LockPanel").gameObject.SetActive (false);
	}

	public void StopCanvas(){
		gameManager.isStop = true;//停止遊戲
		Saver.ShowInterstitial ("pause");


		canvasBG.transform.Find ("BtnStop").gameObject.SetActive (false);
		canvasBG.transform.Find ("Stop").gameObject.SetActive (true);


		// A Music value of 0 picks the music_open sprite; any other value picks music_off.
		if (PlayerPrefs.GetInt ("Music", 0) == 0) {
			canvasBG.transform.Find ("Stop").Find ("Music").gameObject.GetComponent<Image>().overrideSprite = Resources.Load("music_open", typeof(Sprite)) as Sprite;
		} else {
			canvasBG.transform.Find ("Stop").Find ("Music").gameObject.GetComponent<Image>().overrideSprite = Resources.Load("music_off", typeof(Sprite)) as Sprite;
		}
	}

	private void EndCanvas(){

		// A missing ScoreNum reads as 0, so any positive score in the first run becomes the best.
		int bestScore = PlayerPrefs.GetInt ("ScoreNum");
		if (bestScore < NowScore) {
			bestScore = NowScore;
			PlayerPrefs.SetInt ("ScoreNum", NowScore);
		}
		canvasBG.transform.Find ("BtnStop").gameObject.SetActive (false);
		canvasBG.transform.Find ("UIScoreFont").gameObject.SetActive (false);

		//set score
		canvasBG.transform.Find ("Restart").Find ("Box").Find ("NowScore").GetComponent<Text> ().text = "" + NowScore;

		// Zeroed only after being shown, so the next run starts from 0; the best score was already
		// saved.
		NowScore = 0;

		canvasBG.transform.Find ("Restart").Find ("Box").Find ("best_score").Find("BestScore").GetComponent<Text> ().text = "" + bestScore;
		canvasBG.transform.Find ("Start").gameObject.SetActive (false);
		canvasBG.transform.Find ("Restart").gameObject.SetActive (true);
		canvasBG.transform.Find ("Restart").GetComponent<RestartCanvas> ().BoolVisible ();
	}

	public void ScoreClear(){
		// Restores difficulty to its initial values. NowScore is only redisplayed here, because
		// EndCanvas already zeroed it.
		gameManager.gapClub = gameManager.gapInitClub;
		gameManager.MaxCircle = gameManager.initCircle;
		CircleNum = 0;
		ScoreTxt.text = "" + NowScore;
	}

	//金幣飛
	public void GoldenAdd(){
		goldenImg.SetActive (true);
		// The coin is credited only when this 1.2 s tween completes, through JumpEnd.
		goldenImg.transform.DOPath (new Vector3[] { goldenFly.position, targetTran.position }, 1.2f, PathType.CatmullRom)
			.OnComplete(JumpEnd);
		CircleNum++;

		//增加圖形  增快一點
		if (gameManager.MaxCircle < 10) {
			// MaxCircle grows by one per pickup until it reaches 10.
			gameManager.MaxCircle++;
		}

		// Rises 0.03 per pickup while below 0.9, so it can end slightly above that: 0.88 becomes
		// 0.91 and then stops.
		if (gameManager.gapClub < 0.9) { //圖形縮小
			gameManager.gapClub += 0.03f;
		}

	}
	private void JumpEnd(){
		soundManager.PlayCollect ();
		goldenImg.SetActive (false);
		// Resets the image so the next GoldenAdd tween starts from the same place.
		goldenImg.transform.localPosition = Vector3.zero;
		//增加金幣
		goldenAdd(1);
	}

	public void ScoreAdd(){
		NowScore++;
		ScoreTxt.text = "" + NowScore;
	}

	public  void goldenAdd(int Num){
		Saver.SetCoin (Saver.GetCoin() + Num);
		GoldenTxt.text = Saver.GetCoin().ToString();
	}

	//end金幣
	//中獎飛飛
	public void goldFly(Transform start, Transform from,int num){
		// No more than ten coins are spawned, whatever num is.
		if (num > 10) {
			num = 10;
		}
		for (int i=0;i<num;i++){
			GameObject coin = Instantiate (FlyImg);
			coin.transform.SetParent (GameObject.FindGameObjectWithTag ("UI2").transform);

			// Random.value lies in 0..1, so each coin starts up to one world unit right of and
			// above start.
			float x = start.position.x + UnityEngine.Random.value;
			float y = start.position.y + UnityEngine.Random.value;
			coin.GetComponent<RectTransform> ().position = new Vector3 (x, y, start.position.z);
			coin.transform.localScale = new Vector3 (1.8f, 1.8f, 1.0f);
			// Durations grow by 0.1 s per coin, so with ten coins the last takes 1.9 s and
			// arrivals and collect sounds are staggered.
			coin.transform.DOScale (1.0f, 1.0f+0.1f*i);
			coin.transform.DOPath (new Vector3[] { from.position, targetTran.position }, 1.0f+0.1f*i, PathType.CatmullRom, PathMode.Full3D).
				OnComplete (()=>KillSelf (coin));
		}
	}

	/// <summary>
	/// Runs once for each arriving coin, playing the collect sound and destroying that coin.
	/// </summary>
	private void KillSelf(GameObject coin){
		soundManager.PlayCollect ();
		Destroy (coin);
	}
}
