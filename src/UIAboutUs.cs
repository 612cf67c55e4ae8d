/*
 * Slide-in about panel: Show activates it, asks Saver for the version name and slides the plane
 * from x -1200 to 0 in 0.4 seconds. Back slides it to x 1200, deactivates it after 0.2 seconds and
 * reopens the settings panel. VersionName and ChannelName fill the label, with the channel
 * appended to the stored version.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class UIAboutUs : MonoBehaviourHelper
{
    public GameObject plane;
    public Text txt_versionName;


    string versionName = null;//版本号



    public void OnClickBack()
    {
        Hide();
    }
    public void OnClickQQChat() {
        Saver.SkipQQChat();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        Saver.GetVersionName();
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
        // The settings panel is shown only after this panel is inactive.
        SDKInteractive.UISetting.Show();
    }
    /// <summary>
    /// 初始化后
    /// </summary>
    /// <param name="version"></param>
    public void VersionName(string version)
    {
        versionName = version;
        txt_versionName.text = "版本号：" + versionName;
    }

    public void ChannelName(string channel)
    {
        txt_versionName.text = "版本号：" + versionName + "(" + channel + ")";
    }
}
