/*
 * Settings panel: Show pops the plane in after 0.1 seconds and refreshes the buttons. The
 * redeem-code and about buttons shrink and deactivate this panel first, then open the chosen
 * sub-panel, whose own back action shows this panel again. On Android the about button stays
 * hidden until OpenAboutUs turns it on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class UISetting : MonoBehaviour
{


    public GameObject aboutUsBtn;//关于我们



	public GameObject plane;

	public GameObject but_sound;//音效按钮	
	public GameObject but_share;//share
    public UIRedeemCode UIRedeemCode;
    public UIAboutUs UIAboutUs;
   

    public void OnClickBack()
    {
        Hide();
    }


    public void OnClickSound()
    {
        // Same mapping as UIPause.ControlSound: the icon for the opposite of the stored
        // EFFECT_ISOPEN value.
        if (PlayerPrefs.GetInt("EFFECT_ISOPEN", 1) == 1)
        {
            but_sound.GetComponent<Image>().overrideSprite = Resources.Load("tex/closeSound1", typeof(Sprite)) as Sprite;
        }
        else
        {
            but_sound.GetComponent<Image>().overrideSprite = Resources.Load("tex/sound1", typeof(Sprite)) as Sprite;
        }
    }

    public void OnClickShare()
    {
        Debug.Log("-----share");
        Saver.Share("小动物大逃亡");
      
        // From() tweens back to the current scale, so a tap mid-tween must not leave it there.
        but_share.transform.localScale = Vector3.one;
        but_share.transform.DOScale(new Vector3(1.2f, 1.2f, 0), 0.3f).From().SetEase(Ease.OutBack).SetDelay(0.1f);

    }




    public void OnClickRedeemCode()
    {

        // viewType 1 opens the redeem-code panel and 2 opens the about panel, each after this
        // panel has closed.
        StartCoroutine(HideAnim(IsGoTo: true, viewType: 1));


    }

    public void OnClickAboutUs()
    {
        StartCoroutine(HideAnim(IsGoTo: true, viewType: 2));
    }

    void Loading()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            aboutUsBtn.SetActive(false);
            // The button is hidden on every Show on Android, even after OpenAboutUs has turned it
            // on.
            Saver.SwitchAboutUs();
        }
        // A "Music" value of 0, the default, gives the open icon; the zero-duration DOScale sets
        // scale 1 at once.
        if (PlayerPrefs.GetInt("Music", 0) == 0)
        {
            but_sound.GetComponent<Image>().overrideSprite = Resources.Load("music_open", typeof(Sprite)) as Sprite;
            but_sound.transform.DOScale(1, 0);
        }
        else
        {
            but_sound.GetComponent<Image>().overrideSprite = Resources.Load("music_off", typeof(Sprite)) as Sprite;
            but_sound.transform.DOScale(1, 0);
        }
    }

    public void Show()
    {
        this.gameObject.SetActive(true);

        plane.transform.DOScale(Vector2.zero, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.1f);
        Loading();
    }



    void Hide()
    {

        StartCoroutine(HideAnim());


    }
    IEnumerator HideAnim(bool IsGoTo = false, int viewType = 0)
    {
        plane.transform.DOScale(Vector2.zero, 0.2f);
        yield return new WaitForSeconds(0.2f);
        // Scale is restored so the next Show's From() tween grows to full size; the sub-panel
        // opens only after this one is inactive.
        plane.transform.localScale = Vector3.one;
        this.gameObject.SetActive(false);

        if (IsGoTo)
        {
            switch (viewType)
            {
                case 1:
                    UIRedeemCode.Show();

                    break;
                case 2:
                    UIAboutUs.Show();
                    break;
            }
        }

    }

    /// <summary>
    /// 点击开关
    /// </summary>
    public void OpenAboutUs()
    {
        Debug.Log("------------ES_OpenAboutUs  :");
        aboutUsBtn.SetActive(true);//打开关于我们接口
    }
}
