/*
 * Drives the start screen. BoolVisible tweens the start button, button group and title in. onClick
 * tweens them out and calls startGame, which closes the canvas and puts the group back at its
 * resting place. onClickOpenBuy toggles the role panel, and isPress records whether that panel is
 * open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class StartCanvas : MonoBehaviourHelper
{
    public RectTransform  Button_start;
    /// <summary>
    /// 游戏开始界面对象合集
    /// </summary>
    public GameObject btnItems;
    public Image Btnstart;//开始按钮
    public Image panel;//背景图片
    public GameObject RoleUI;
    public Image ProjName;
    public bool isPress = false;
    public bool isJoinBuy = false;

    public void onClick()
    {
        // The start is ignored while the role panel shows its buy button, unless Saver reports a
        // trial in use.
        if (RoleUI.activeSelf && this.UIRole.btn_buy.activeSelf && !Saver.GetIsTryUseing())
        {
            return;
        }
        Btnstart.DOFade(0, 0.35f);
        btnItems.transform.DOLocalMoveY(-1100, 0.35f).SetEase(Ease.InBack).OnComplete(startGame);
        ProjName.DOFade(0, 0.4f).From().SetDelay(0.5f);
        if (isPress)
        {
            this.UIRole.ClearThis();
            isPress = false;
        }
    }

    /// <summary>
    /// 显示图标
    /// </summary>
    public void BoolVisible()
    {

        Button_start.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetDelay(0.3f);
        // The group is placed at -650 first, so the From tween runs from -1100 up to -650.
        btnItems.transform.localPosition = new Vector3(btnItems.transform.localPosition.x, -650f, btnItems.transform.localPosition.z);
        btnItems.transform.DOLocalMoveY(-1100, 0.5f).From().SetEase(Ease.OutBack).SetDelay(0.5f);
        ProjName.DOFade(0, 1f).From().SetDelay(0.5f);
    }

    public void onClickOpenBuy()
    {
        if (isPress == false)
        {
            isPress = true;
            isJoinBuy = true;
            RoleUI.SetActive(true);
            this.UIRole.Reset();
        }
        else
        {
            isPress = false;
            isJoinBuy = false;
            RoleUI.SetActive(false);
            this.UIRole.ClearThis();
        }
    }

    void startGame()
    {
        canvasManager.CloseCanvas();
        // Zero-length tweens snap the button to 0.8 scale and the group to -650 right away, ready
        // for the next BoolVisible.
        Button_start.DOScale(0.8f, 0);
        btnItems.transform.DOLocalMoveY(-650, 0);
    }


}
