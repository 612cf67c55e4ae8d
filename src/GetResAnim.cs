/*
 * Shows a floating reward popup: Init activates it and fills in or hides the amount and tip parts,
 * then Update drifts it upward every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetResAnim : MonoBehaviour
{
    [SerializeField]
    private GameObject resItem;
    [SerializeField]
    private Text txt_renCount;//奖励数量
    [SerializeField]
    private Text txt_tipsInfo;//提示信息

    public void Init(GetResAnimArgs e)
    {
        gameObject.SetActive(true);

        // A null field hides its part; an empty string still shows it.
        if (e.resCount != null)
        {
            resItem.gameObject.SetActive(true);
            txt_renCount.text = e.resCount;
        }
        else
        {
            resItem.gameObject.SetActive(false);
        }

        if (e.tipsInfo != null)
        {
            txt_tipsInfo.gameObject.SetActive(true);
            txt_tipsInfo.text = e.tipsInfo;
        }
        else
        {
            txt_tipsInfo.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Moves 1.6 units per second along the object's local up axis, independent of frame rate.
        transform.Translate(new Vector2(0f, 1f) * Time.deltaTime * 1.6f);

    }
}

public class GetResAnimArgs
{
    public string resCount;
    public string tipsInfo;
}
