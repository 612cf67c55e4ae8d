/*
 * Pause panel actions. close resumes the game by clearing gameManager.isStop. rePlay keeps the
 * game stopped, stops the player's coroutines and calls LevelCleared(false). Both hide this panel
 * and show BtnStop again under the object tagged "UI".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class StopPanel : MonoBehaviourHelper
{
    public RectTransform  Button_play;
    public RectTransform  Button_sound;
    public RectTransform  Button_replay;


    public void show()
    {
    }

    public void close()
    {
        gameManager.isStop = false;
        this.gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("UI").transform.Find("BtnStop").gameObject.SetActive(true);
    }

    public void rePlay()
    {
        gameManager.isStop = true;
        this.gameObject.SetActive(false);
        player.StopAllCoroutines();
        gameManager.LevelCleared(false);
        GameObject.FindGameObjectWithTag("UI").transform.Find("BtnStop").gameObject.SetActive(true);
    }


}
