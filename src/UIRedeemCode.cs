/*
 * Redeem-code panel: Update copies the input text into redeemCode whenever the field gains or
 * loses focus. OK rejects an empty code or a code equal to the last submitted one, stored under
 * "TempRedeemCode"; otherwise it stores the code and passes it to Saver.DoRedeemCode. Back slides
 * the panel out and reopens settings.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 兑换码界面
/// </summary>
public class UIRedeemCode : MonoBehaviourHelper
{
    public InputField input;

    private bool focus = false;

    public GameObject plane;

    private string redeemCode;

    int[] coinsNum = new int[5] { 120, 252, 792, 1564, 50 };
    public void OnClickBack()
    {
        Hide();
    }
    public void OnClickOk()
    {
        if (redeemCode == null || redeemCode == "")
        {
            GetResAnimArgs gra = new GetResAnimArgs();
            gra.tipsInfo = "输入不能为空";
            SDKInteractive.ShowTipsAnim(gra);
        }
        else
        {
            if(PlayerPrefs.GetString("TempRedeemCode") == redeemCode)
            {
                GetResAnimArgs gra = new GetResAnimArgs();
                gra.tipsInfo = "请不要重复输入";
                SDKInteractive.ShowTipsAnim(gra);
            }
            else{
                Debug.Log("redeemCode  :" + redeemCode);
                // The code is stored before the request, so resubmitting it is blocked even if the
                // redemption fails.
                PlayerPrefs.SetString("TempRedeemCode", redeemCode);
                Saver.DoRedeemCode(redeemCode);
            }
        }
    }

    void Update() {
        // Together with the next check, this captures the text on any focus change; text typed
        // while the field keeps focus is not read.
        if (focus != input.isFocused && !focus) 
        {
            redeemCode = input.text;
        }
		if (focus != input.isFocused && focus)
        {
			redeemCode = input.text;
		}
        focus = input.isFocused;
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
        // Clearing both keeps a code from an earlier visit from being submitted.
        input.text = "";
        redeemCode = "";
        plane.transform.localPosition = new Vector3(-1200, 168, 0);
        plane.transform.DOLocalMove(new Vector3(0, 168, 0), 0.4f);
    }

    void Hide()
    {

        StartCoroutine(HideAnim());
    }
    IEnumerator HideAnim()
    {
        plane.transform.DOLocalMove(new Vector3(1200, 168, 0), 0.2f);
        yield return new WaitForSeconds(0.2f);
        this.gameObject.SetActive(false);
        SDKInteractive.UISetting.Show();
    }
}
