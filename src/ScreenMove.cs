/*
 * Animates a list of rings in, then puts the player at the first move position, sets up its role
 * visuals and may start its first move. Move hands off to StartMoving either at once, when
 * startAnim is true, or when ring 0 finishes fading; StartMoving's "Circle" tween then calls
 * goMove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ScreenMove : MonoBehaviourHelper
{
    public bool isMoving = false;
    bool isNewGame;

    public IEnumerator Move(List<GameObject> rings, bool startAnim)
    {
        isMoving = true;
        isNewGame = startAnim;

        //移动小学生
        if (!startAnim)
        {
            // Scale and duration both shrink as the index rises; with 3 rings, index 2 goes to 0.2
            // over 0.4 s and index 0 goes to 0.6 over 0.8 s, so ring 0 finishes last. With no
            // rings and startAnim false, StartMoving is not called here and isMoving stays true.
            for (int i = rings.Count - 1; i >= 0; i--)
            {

                rings[i].transform.DOScale((rings.Count - i) * 0.2f, 0.5f + rings.Count * 0.1f - 0.2f * i).SetEase(Ease.InQuad);
                if (i == 0)
                {
                    rings[i].GetComponent<SpriteRenderer>().DOFade(1, 0.5f + rings.Count * 0.1f - 0.2f * i).OnComplete(

                        delegate ()
                        {
                            StartMoving();
                        }
                    );
                }
                else
                {
                    rings[i].GetComponent<SpriteRenderer>().DOFade(1, 0.5f + rings.Count * 0.1f - 0.2f * i);
                }
            }

        }
        //移动玩家
        else
            StartMoving();


        yield return 0;
    }

    void StartMoving()
    {
        isMoving = false;
        //玩家开始移动
        gameManager.isMoving = false;
        // The player is placed 0.7 units above the first move position.
        player.playerTransform.position = new Vector2(gameManager.MovePosList[0].transform.position.x, gameManager.MovePosList[0].transform.position.y + 0.7f);

        player.playerTransform.Find("Circle").DOScale(1f, 0.5f).OnComplete(goMove);
        // PlayerPrefs "Role" defaults to 1. Column 1 of that role's info names the child to show,
        // and column 3 is parsed as an integer for isRun.
        player.playerTransform.Find(roleData.m_playerInfo[PlayerPrefs.GetInt("Role", 1)][1]).gameObject.SetActive(true);
        player.playerTransform.Find("Circle").gameObject.GetComponent<Circle>().isRun(int.Parse(roleData.m_playerInfo[PlayerPrefs.GetInt("Role", 1)][3]));
        player.playerTransform.Find("final_1").gameObject.SetActive(false);
        player.playerTransform.Find("final_2").gameObject.SetActive(false);
        player.playerTransform.Find("final_3").gameObject.SetActive(false);
        player.playerTransform.gameObject.SetActive(true);
    }

    void goMove()
    {
        // Move 0 starts by itself only in a continuing game with a score above zero.
        if (!isNewGame&&canvasManager.NowScore > 0)
        {
            player.StartTheMove(0);
            player.firstMove = false;
        }

    }
}
