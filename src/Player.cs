using System.Collections;
using UnityEngine;

/// <summary>
/// The pivot at the rings' centre. Turning it carries the ball (playerTransform) and the hop
/// targets round; a tap hops inward while the ball is over the gap and ends the game otherwise.
/// </summary>
public class Player : MonoBehaviourHelper
{
    public Transform playerTransform;
    public float time; // seconds per turn
    public int isTouchNext;
    public bool firstMove = true;

    private float direction = 1f;

    void Awake()
    {
        player = this;
    }

    void Update()
    {
        if (!gameManager.gameIsStarted || gameManager.isGameOver)
        {
            firstMove = true;
            StopAllCoroutines();
            return;
        }
        if (!Input.GetMouseButtonDown(0) || canvasManager.isAliveCanvas || gameManager.isStop || gameManager.isMoving)
        {
            return;
        }
        if (firstMove)
        {
            firstMove = false;
            StartTheMove(gameManager.RunCircle - gameManager.CircleNum);
        }
        else if (isTouchNext == 1)
        {
            gameManager.MoveIng();
        }
        else
        {
            gameManager.GameOver();
        }
    }

    public void StartTheMove(int ring)
    {
        StopAllCoroutines();
        StartCoroutine(Turn(ring));
    }

    // Counter-clockwise when the ring's gap is left of the top.
    IEnumerator Turn(int ring)
    {
        if (ring >= 0 && ring < gameManager.ClockList.Count)
        {
            DotPosition dot = gameManager.ClockList[ring].transform.Find("Dot").GetComponent<DotPosition>();
            direction = dot.isLeftOfScreen() ? 1f : -1f;
        }
        while (true)
        {
            if (!gameManager.isStop)
            {
                transform.Rotate(new Vector3(0, 0, direction * 360f / time * Time.deltaTime));
            }
            yield return null;
        }
    }
}
