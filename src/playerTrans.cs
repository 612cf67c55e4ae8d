/*
 * Tracks the player's contact with the next role through 2D triggers. While gameManager is not
 * moving, entering sets player.isTouchNext to 1 and leaving sets it to 0. A leave after the first
 * move, with player.time above 1, lowers time by 0.5 and widens the camera by 0.5 over 1 s. During
 * movement, a leave stops movement once CircleNum exceeds 2.
 */
using DG.Tweening;
using UnityEngine;

public class playerTrans : MonoBehaviourHelper
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    //触发下一个角色时
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (!gameManager.isMoving)
        {
            player.isTouchNext = 1;
        }
    }

    //触发角色离开时
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (!gameManager.isMoving)
        {
            player.isTouchNext = 0;
        }

        if (!gameManager.isMoving && !player.firstMove)
        {
           // With time 1.5 this gives 1.0, and later exits no longer change it, because 1 is not
           // above 1.
           if(player.time > 1)
            {
                player.time -= 0.5f;
                gameManager.thisCamera.DOOrthoSize(gameManager.thisCamera.orthographicSize +0.5f,1);
            }
        }

        if (gameManager.isMoving)
        {
            if (gameManager.CircleNum > 2)
            {
                gameManager.isMoving = false;
            }
        }
    }
}
