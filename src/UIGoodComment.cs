/*
 * Star-rating panel: Show pre-selects and lights all five stars, star clicks change the selection,
 * and OK with five stars closes the panel and opens the market. Any lower rating shows a thank-you
 * tip, stores the comment flag and closes. Hiding shrinks the plane, then restores its scale and
 * deactivates the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class UIGoodComment : MonoBehaviourHelper
{
    public GameObject[] tog_types;
    public GameObject[] img_light;
    public GameObject plane;
    public GameObject box;

    private int selectNum = 0;


    public void OnClickOk()
    {
        if (selectNum == 5)
        {
            Hide();
            Saver.GotoMarket();
        }
        else
        {
            GetResAnimArgs gra = new GetResAnimArgs();
            gra.tipsInfo = "感谢您的反馈，我们会更加努力做得更好";
            SDKInteractive.ShowTipsAnim(gra);
            Saver.SetIsComment(3);
            Hide();
        }




    }


    public void OnClickClose()
    {
        Hide();

    }

    void Start()
    {
    }


    public void OnClickStar(int num)
    {

        selectNum = num;
        // The loop bound is tog_types.Length but it indexes img_light, so img_light needs at least
        // that many entries; num above img_light.Length throws.
        for (int i = 0; i < tog_types.Length; i++)
        {
            img_light[i].SetActive(false);
        }

        for (int i = 0; i < num; i++)
        {
            img_light[i].SetActive(true);
        }
    }


    public void Show()
    {
        this.gameObject.SetActive(true);
        selectNum = 5;
        plane.transform.DOScale(Vector2.zero, 0.4f).From().SetEase(Ease.OutBack);
        for (int i = 0; i < tog_types.Length; i++)
        {
            img_light[i].SetActive(true);
        }
        for (int i = 0; i < box.transform.childCount; i++)
        {
            // Children pop in staggered by 0.2 seconds each, so the fourth child starts at 0.6
            // seconds.
            box.transform.GetChild(i).DOScale(new Vector2(0, 0), 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f * i);
        }
    }

    public void Hide()
    {

        StartCoroutine(HideAnim(IsGoTo: false, viewType:0));


    }
    IEnumerator HideAnim(bool IsGoTo = false, int viewType = 0)
    {

        plane.transform.DOScale(Vector2.zero, 0.2f);
        yield return new WaitForSeconds(0.2f);
        // Scale is reset after the shrink so the next Show's From() tween grows back to full size,
        // not from zero to zero.
        plane.transform.localScale = Vector3.one;
        this.gameObject.SetActive(false);
    }
}
