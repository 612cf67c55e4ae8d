/*
 * Spins a sprite while its run value is 0, turning toward the screen side of the current clock's
 * dot. It also flips the sprite and swaps player effects on request.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class Circle : MonoBehaviourHelper {
	private int NowRun; //run speed
	public GameObject gameObj;

	public void isRun(int run){
		// Any nonzero value stops the spin in Update; the rotation is reset either way.
		NowRun = run;
		gameObj.transform.rotation=Quaternion.Euler(Vector3.zero);
	}

	public void isTowards(bool flip){
		if (flip == false) {
			gameObj.GetComponent<SpriteRenderer> ().flipX = false;
		} else {
			gameObj.GetComponent<SpriteRenderer> ().flipX = true;
		}
	}

	//效果
	public void SelectEffect(string oldEffect, string newEffect){
		player.playerTransform.Find(oldEffect).gameObject.SetActive(false);
		player.playerTransform.Find(newEffect).gameObject.SetActive(true);

	}
			
	// Update is called once per frame
	void Update () {
		if (NowRun == 0) {
			// The current clock is ClockList[RunCircle - CircleNum]. The sprite turns 400 degrees
			// per second, clockwise when that clock's dot is left of the screen.
			if (gameManager.ClockList [gameManager.RunCircle-gameManager.CircleNum].transform.Find ("Dot").GetComponent<DotPosition> ().isLeftOfScreen ()) {
				
				gameObj.transform.Rotate(Vector3.forward * Time.deltaTime*(-400));
			} else {

				gameObj.transform.Rotate(Vector3.forward * Time.deltaTime*400);
			}
				

		} 
	
	}
}
