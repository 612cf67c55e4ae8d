/*
 * Waits 1.2 real seconds, unaffected by Time.timeScale, then loads scene build index 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
public class UIStart : MonoBehaviour {
	// Use this for initialization
	void Start () {
       
		StartCoroutine(Logo());
	}
	  
	IEnumerator Logo() {
		yield return new WaitForSecondsRealtime(1.2f);
	
		 SceneManager.LoadScene(1);
	}
}
