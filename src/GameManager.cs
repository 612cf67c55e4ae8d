/*
 * Builds and runs each level of nested rings. SetNewGame creates the rings outermost first into
 * ClockList, with one move target per ring in MovePosList, and sets up the player and its role
 * art. Each touch calls MoveIng, which tweens the player to the next target. MoveEnd, or the
 * ChangeEnd and MoveNewLevel pair on the last two rings, then removes the crossed ring and arms
 * the next one. When CircleNum reaches zero, MoveDone calls LevelCleared, which empties both lists
 * and starts StartNewLevel. GameOver cancels this manager's coroutines, saves the best score and
 * plays the death sequence.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviourHelper
{
    public bool isStop;

    /// <summary>
    /// When ticked, Awake wipes all saved PlayerPrefs and then turns the flag off.
    /// </summary>
    public bool RESET_PLAYER_PREF;
    public bool isGameOver;
    public bool isMoving;
    public bool gameIsStarted;

    /// <summary>
    /// Counts finished games; _GameOver increments it after the death animation.
    /// </summary>
    public int EndNum { get { return m_endNum; } }
    private int m_endNum;

    private int numTotalOfMove = 1;//totally 1 
	/// <summary>
	/// True once the count drops to zero or below; MoveEnd and MoveNewLevel skip
	/// player.StartTheMove while it holds.
	/// </summary>
	public bool isSuccess { get { return numTotalOfMove <= 0; } }

    //控制数值
    public int initCircle = 6; //initialized circles 
    /// <summary>
    /// Exclusive upper bound for the random ring count in SetNewGame; Awake copies it from
    /// initCircle.
    /// </summary>
    public int MaxCircle;
    public int CircleNum;
    public int RunCircle;
    /// <summary>
    /// Subtracted from each gap's x scale, so the hole in a ring is narrower than the gap prefab.
    /// </summary>
    public float gapClub;
    public float gapInitClub;
    public GameObject[] gap;
    public GameObject[] CircleObj;
    /// <summary>
    /// Palettes by ring depth: ring i takes colorList[i - 1][NowColorNum] and its gap takes
    /// colorList[i][NowColorNum], so each array needs at least color1.Length entries.
    /// </summary>
    public List<Color[]> colorList;
    public Color[] color1;
    public Color[] color2;
    public Color[] color3;
    public Color[] color4;
    public Color[] color5;
    public Color[] color6;
    public Color[] color7;
    public Color[] color8;
    public Color[] color9;
    public Color[] color10;
    public Color[] color11;
    /// <summary>
    /// One column index shared by all palettes for the current level, picked at random below
    /// color1.Length.
    /// </summary>
    public int NowColorNum;
    public Camera thisCamera;
    public Transform theGame;
    public GameObject Clock;
    /// <summary>
    /// Rings of the current level, outermost first; index k holds ring number RunCircle - k.
    /// </summary>
    public List<GameObject> ClockList;
    /// <summary>
    /// Move targets parallel to ClockList, one per ring; both lists are filled and emptied in step.
    /// </summary>
    public List<GameObject> MovePosList;

    private void Awake()
    {
        if (RESET_PLAYER_PREF)
        {
            PlayerPrefs.DeleteAll();
        }
        RESET_PLAYER_PREF = false;
        canvasManager.OpenCanvas(0); //start

        ClockList = new List<GameObject>();
        MovePosList = new List<GameObject>();
        colorList = new List<Color[]>();
        // Order matters: colorList[0] is the innermost ring's palette, since ring i reads
        // colorList[i - 1].
        colorList.Add(color1);
        colorList.Add(color2);
        colorList.Add(color3);
        colorList.Add(color4);
        colorList.Add(color5);
        colorList.Add(color6);
        colorList.Add(color7);
        colorList.Add(color8);
        colorList.Add(color9);
        colorList.Add(color10);
        colorList.Add(color11);
        //调整难度        
        MaxCircle = initCircle;//This is the number of rings to start with
        // go
        SetNewGame(true);
        //过场动画
        StartCoroutine(screenMove.Move(ClockList, false));
        // The first level skips StartNewLevel, which would otherwise set this flag once screenMove
        // finishes.
        gameManager.gameIsStarted = true;
        Application.targetFrameRate = 60;
    }

    //新生成一波圆环
    void SetNewGame(bool isNewGame)//Generate new game
    {
        isStop = false;

        // A new game resets the score; a level that follows a cleared one keeps it.
        if (isNewGame)
        {
            canvasManager.ScoreClear();
        }
        isGameOver = false;
        gameIsStarted = false;
        MonoBehaviourHelper.player.transform.eulerAngles = Vector3.zero;
        //circles number
        CircleNum = Random.Range(4, MaxCircle);
        // A canvasManager.CircleNum of 0 to 5 overrides the random count with 4 to 9 rings. Any
        // other value keeps the random pick, which runs from 4 to MaxCircle - 1.
        switch (canvasManager.CircleNum)
        {
            case 0:
                CircleNum = 4;
                break;
            case 1:
                CircleNum = 5;
                break;
            case 2:
                CircleNum = 6;
                break;
            case 3:
                CircleNum = 7;
                break;
            case 4:
                CircleNum = 8;
                break;
            case 5:
                CircleNum = 9;
                break;
        }
        //镜头高度调整
        switch (CircleNum)
        {
            // More rings get a wider view, tweened over one second: 10 rings give size 15, 6 give
            // 9, and any count below 6 or above 10 gets size 8.
            case 10:
                thisCamera.DOOrthoSize(15, 1f);
                break;
            case 9:
                thisCamera.DOOrthoSize(14, 1f);
                break;
            case 8:
                thisCamera.DOOrthoSize(12f, 1f);
                break;
            case 7:
                thisCamera.DOOrthoSize(11f, 1f);
                break;
            case 6:
                thisCamera.DOOrthoSize(9f, 1f);
                break;
            default:
                thisCamera.DOOrthoSize(8f, 1f);
                break;
        }
        // RunCircle keeps the level's total while CircleNum counts down per move, so RunCircle -
        // CircleNum is the index of the next ring to cross.
        RunCircle = CircleNum;

        int colorMax = color1.Length;
        NowColorNum = Random.Range(0, colorMax);
        // Player time grows by half a second per ring: 6 rings give 1 + 3 = 4.
        MonoBehaviourHelper.player.time = 1 + (RunCircle * 0.5f);
        // Created circle's base
        for (int i = CircleNum; i > 0; i--)
        {
            // Runs from the outermost ring (i = CircleNum) inwards, so ClockList[0] is the
            // largest.
            var tempObjCycle = Instantiate(Clock);
            // Scale is i * 0.2 of the prefab: ring 5 is full size and ring 1 is a fifth of it.
            tempObjCycle.transform.localScale = tempObjCycle.transform.localScale * (i * 0.2f);
            tempObjCycle.GetComponent<SpriteRenderer>().color = colorList[i - 1][NowColorNum];
            // Inner rings draw above outer ones. With 6 rings, ring 6 gets order 0 and ring 1 gets
            // 10, which leaves the order one above each ring free for its gap.
            tempObjCycle.GetComponent<SpriteRenderer>().sortingOrder = (CircleNum * 2) - i * 2;
            tempObjCycle.transform.SetParent(theGame);
            tempObjCycle.transform.position = theGame.GetComponent<RectTransform>().position;

            // Start point
            var tempGAPCircle = new GameObject();
            tempGAPCircle.transform.SetParent(MonoBehaviourHelper.player.transform);
            // The move target sits on this ring's Dot/Empty marker and is parented to the player's
            // transform.
            tempGAPCircle.transform.position = tempObjCycle.transform.Find("Dot").Find("Empty").position;
            ClockList.Add(tempObjCycle);


            // Every ring except the innermost gets a gap; the innermost gets only a base and the
            // final target.
            if (i != 1)
            {
                // Inside hole
                Transform tempCircle = Instantiate(gap[i - 1].transform);
                // The gap takes the color of ring i + 1, the next ring out.
                tempCircle.GetComponent<SpriteRenderer>().color = colorList[i][NowColorNum];
                tempCircle.localScale = new Vector3(tempCircle.localScale.x - gapClub, tempCircle.localScale.y, tempCircle.localScale.z);
                tempCircle.SetParent(tempObjCycle.transform.Find("Dot"));
                tempCircle.localPosition = tempObjCycle.transform.Find("Dot").Find("Empty").localPosition;
                // The gap becomes the Dot's tracked transform unless a base replaces it below.
                tempObjCycle.transform.Find("Dot").GetComponent<DotPosition>().dotTransform = tempCircle;
                tempCircle.GetComponent<SpriteRenderer>().sortingOrder = tempObjCycle.GetComponent<SpriteRenderer>().sortingOrder + 1;
                // Star
                if (i == CircleNum)
                {
                    // Only a new game moves the player, to 0.7 above the outermost gap, and hides
                    // it; later levels leave the position unchanged here.
                    if (isNewGame)
                    {
                        MonoBehaviourHelper.player.playerTransform.position = new Vector2(tempCircle.position.x, tempCircle.position.y + 0.7f);
                        MonoBehaviourHelper.player.playerTransform.gameObject.SetActive(false);
                    }
                    // The saved Role key, default 1, selects the player's m_playerInfo entry.
                    // Field 1 names the sprite and effect, and field 3 is parsed into the integer
                    // passed to isRun.
                    MonoBehaviourHelper.player.playerTransform.Find("Circle").gameObject.GetComponent<SpriteRenderer>().sprite =
                        roleData.game_roles[roleData.m_playerInfo[PlayerPrefs.GetInt("Role", 1)][1]];
                    MonoBehaviourHelper.player.playerTransform.Find("Circle").gameObject.GetComponent<Circle>().isRun(int.Parse(roleData.m_playerInfo[PlayerPrefs.GetInt("Role", 1)][3]));
                    MonoBehaviourHelper.player.playerTransform.Find("Circle").gameObject.GetComponent<Circle>().SelectEffect(roleData.m_playerInfo[PlayerPrefs.GetInt("Role", 1)][1], roleData.m_playerInfo[PlayerPrefs.GetInt("Role", 1)][1]);
                    // The outermost ring also gets a base from CircleObj, which replaces the gap
                    // as the Dot's tracked transform; MoveEnd later moves the base inward one ring
                    // at a time.
                    Transform tempCircleBase = Instantiate(CircleObj[i - 1].transform);
                    tempCircleBase.SetParent(tempObjCycle.transform);
                    tempCircleBase.localScale = Vector3.one;
                    tempCircleBase.localPosition = tempObjCycle.transform.Find("Dot").localPosition;
                    tempObjCycle.transform.Find("Dot").GetComponent<DotPosition>().dotTransform = tempCircleBase;
                }
                tempObjCycle.transform.Find("Dot").GetComponent<DotPosition>().DoPosition();

            }
            else
            {
                // Final stop
                Transform tempCircleBase = Instantiate(CircleObj[i - 1].transform);
                tempCircleBase.SetParent(tempObjCycle.transform);
                tempCircleBase.localPosition = tempObjCycle.transform.Find("Dot").localPosition;
                // Lowers the innermost Empty marker to half the player circle's local y scale. The
                // last move target is then placed one ring-scale below that marker.
                tempObjCycle.transform.Find("Dot").Find("Empty").position = new Vector3(tempObjCycle.transform.Find("Dot").Find("Empty").position.x,
                    player.playerTransform.Find("Circle").localScale.y / 2,
                    tempObjCycle.transform.Find("Dot").Find("Empty").position.z);
                tempObjCycle.transform.Find("Dot").GetComponent<DotPosition>().dotTransform = tempCircleBase;
                tempGAPCircle.transform.position = new Vector3(tempObjCycle.transform.Find("Dot").Find("Empty").position.x, tempObjCycle.transform.Find("Dot").Find("Empty").position.y - tempObjCycle.transform.localScale.y, tempObjCycle.transform.Find("Dot").Find("Empty").position.z);
            }

            MovePosList.Add(tempGAPCircle);

            if (!isNewGame)
            {
                // Rings of a follow-up level start at zero scale and fully transparent.
                tempObjCycle.transform.localScale = tempObjCycle.transform.localScale * 0;
                tempObjCycle.transform.GetComponent<SpriteRenderer>().DOFade(0f, 0f);
            }
        }
    }

    /// <summary>
    /// Builds the next level and runs the screen transition. gameIsStarted is set only after
    /// screenMove stops moving.
    /// </summary>
    IEnumerator StartNewLevel(bool isNewGame)
    {
        SetNewGame(isNewGame);
        StartCoroutine(screenMove.Move(ClockList, isNewGame));
        while (screenMove.isMoving)
        {
            yield return 0;
        }
        gameIsStarted = true;
    }

    //移动中
    public void MoveIng()
    {
        // Each touch adds to the score, then one of two branches moves the player and decrements
        // CircleNum.
        canvasManager.ScoreAdd();
        isMoving = true;
        // Start point logic
        if (CircleNum == 2)
        {
            // With two rings left, the player goes straight to the innermost target. Ring
            // RunCircle - 2 stops its Dot, the innermost Dot copies its rotation, and the gap
            // fades out over one second before ChangeEnd. The 0.5 second move ends in
            // MoveNewLevel.
            gameManager.ClockList[gameManager.RunCircle - gameManager.CircleNum].transform.Find("Dot").GetComponent<DotPosition>().StopAllCoroutines();
            soundManager.PlayTouch(CircleNum);
            ClockList[ClockList.Count - 1].transform.Find("Dot").rotation = ClockList[ClockList.Count - 2].transform.Find("Dot").rotation;
            // This lookup depends on the gap clone's name containing the current ring count.
            ClockList[RunCircle - CircleNum].transform.Find("Dot").Find("gap " + CircleNum + "(Clone)").GetComponent<SpriteRenderer>().DOColor(Color.clear, 1f).OnComplete(ChangeEnd);
            MonoBehaviourHelper.player.playerTransform.DOMove(MovePosList[ClockList.Count - 1].transform.position, 0.5f).OnComplete(MoveNewLevel);
            CircleNum--;
            MonoBehaviourHelper.player.isTouchNext = 0;
        }
        else
        {
            // Normal logic
            soundManager.PlayTouch(CircleNum);
            // The index is read before the decrement: with 6 rings and CircleNum 6, the player
            // moves to MovePosList[0], the outermost target, in 0.1 seconds.
            MonoBehaviourHelper.player.playerTransform.DOMove(MovePosList[RunCircle - CircleNum].transform.position, 0.1f).OnComplete(MoveEnd);
            CircleNum--;
            MonoBehaviourHelper.player.isTouchNext = 0;
        }
    }

    // Start point special
    void ChangeEnd()
    {
        // Removes the base named yuan_1 from the innermost ring, then sends ring RunCircle - 2,
        // the one just crossed, away through effectInterface.
        Destroy(ClockList[RunCircle - 1].transform.Find("yuan_1(Clone)").gameObject);
        effectInterface.GoAwayCircle(ClockList[RunCircle - 2]);
        ClockList[RunCircle - (CircleNum + 1)].transform.Find("Dot").GetComponent<DotPosition>().StopAllCoroutines();
        if (CircleNum > 1)
        {
            Transform tempCircleBase = Instantiate(CircleObj[CircleNum - 1].transform);
            tempCircleBase.SetParent(ClockList[RunCircle - CircleNum].transform);
            tempCircleBase.localScale = Vector3.one;
            tempCircleBase.localPosition = ClockList[RunCircle - CircleNum].transform.Find("Dot").localPosition;
            ClockList[RunCircle - CircleNum].transform.Find("Dot").GetComponent<DotPosition>().dotTransform = tempCircleBase;
        }
    }

    /// <summary>
    /// Runs when a normal move ends, after CircleNum has been decremented, so RunCircle -
    /// (CircleNum + 1) is the ring just crossed. With 6 rings after the first move, CircleNum is 5.
    /// Index 0 loses its Dot coroutines, its yuan_6 base and its gap, and is sent away. Index 1
    /// gets a new base from CircleObj[4] as its Dot's tracked transform.
    /// </summary>
    void MoveEnd()
    {

        ClockList[RunCircle - (CircleNum + 1)].transform.Find("Dot").GetComponent<DotPosition>().StopAllCoroutines();
        Destroy(ClockList[RunCircle - (CircleNum + 1)].transform.Find("yuan_" + (CircleNum + 1) + "(Clone)").gameObject);
        if (CircleNum > 1)
        {
            Transform tempCircleBase = Instantiate(CircleObj[CircleNum - 1].transform);
            tempCircleBase.SetParent(ClockList[RunCircle - CircleNum].transform);
            tempCircleBase.localScale = Vector3.one;
            tempCircleBase.localPosition = ClockList[RunCircle - CircleNum].transform.Find("Dot").localPosition;
            ClockList[RunCircle - CircleNum].transform.Find("Dot").GetComponent<DotPosition>().dotTransform = tempCircleBase;
        }
        Destroy(ClockList[RunCircle - (CircleNum + 1)].transform.Find("Dot").Find("gap " + (CircleNum + 1) + "(Clone)").gameObject);
        effectInterface.GoAwayCircle(ClockList[RunCircle - (CircleNum + 1)]);

        // MoveDone starts the level clear once no rings remain; otherwise the player starts its
        // move on the next ring index.
        gameManager.MoveDone();
        gameManager.isMoving = false;
        if (gameManager.isSuccess) return;
        MonoBehaviourHelper.player.StartTheMove(RunCircle - CircleNum);
    }

    //start point
    void MoveNewLevel()
    {
        // Zeroing CircleNum makes MoveDone clear the level; this finishing move also awards gold.
        CircleNum = 0;
        canvasManager.GoldenAdd();
        gameManager.MoveDone();
        if (gameManager.isSuccess) return;
        MonoBehaviourHelper.player.StartTheMove(RunCircle - CircleNum);
    }
    public void MoveDone()
    {
        // Any count at or below zero ends the level as a continuation, so the score carries over.
        if (CircleNum <= 0)
        {
            LevelCleared (false);//not a new game
        }


    }

    //游戏结束
    public void GameOver()
    {

        // Saves the current score under ScoreNum only when it beats the stored best.
        if (PlayerPrefs.GetInt("ScoreNum", 0) < canvasManager.NowScore)
        {
            PlayerPrefs.SetInt("ScoreNum", canvasManager.NowScore);
        }
        soundManager.PlayFail();
        isGameOver = true;
        // Stops this manager's coroutines, including any pending level transition, before the
        // death sequence starts.
        StopAllCoroutines();
        StartCoroutine(_GameOver());

    }

    IEnumerator _GameOver()
    {

        // Shows the three dead_ effects and hides the player circle and role art for 0.8 seconds,
        // then restores them and opens canvas 1.
        StartCoroutine(ScreenShake.Shake(theGame, 0.1f));
        MonoBehaviourHelper.player.playerTransform.Find("dead_1").gameObject.SetActive(true);
        MonoBehaviourHelper.player.playerTransform.Find("dead_2").gameObject.SetActive(true);
        MonoBehaviourHelper.player.playerTransform.Find("dead_3").gameObject.SetActive(true);
        MonoBehaviourHelper.player.playerTransform.Find("Circle").gameObject.SetActive(false);
        MonoBehaviourHelper.player.playerTransform.Find(roleData.m_playerInfo[PlayerPrefs.GetInt("Role", 1)][1]).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.8f);
        MonoBehaviourHelper.player.playerTransform.Find("dead_1").gameObject.SetActive(false);
        MonoBehaviourHelper.player.playerTransform.Find("dead_2").gameObject.SetActive(false);
        MonoBehaviourHelper.player.playerTransform.Find("dead_3").gameObject.SetActive(false);
        MonoBehaviourHelper.player.playerTransform.Find("Circle").gameObject.SetActive(true);
        MonoBehaviourHelper.player.playerTransform.Find(roleData.m_playerInfo[PlayerPrefs.GetInt("Role", 1)][1]).gameObject.SetActive(true);
        canvasManager.OpenCanvas(1);
        m_endNum++;

        while (ScreenShake.isShaking)
        {
            yield return 0;
        }
    }

    //成功解开一关 use for the main game loop
    public void LevelCleared(bool isNewGame)
    {
        // StartCoroutine runs _LevelCleared up to its first yield. If screenMove is idle, the old
        // rings are destroyed and the next level is built before ChangeColor runs.
        StartCoroutine(_LevelCleared(isNewGame));
        colorManager.ChangeColor();
    }
    IEnumerator _LevelCleared(bool isNewGame)
    {
        if (!isNewGame)
        {
            soundManager.PlaySuccess();
            MonoBehaviourHelper.player.playerTransform.Find("final_1").gameObject.SetActive(true);
            MonoBehaviourHelper.player.playerTransform.Find("final_2").gameObject.SetActive(true);
            MonoBehaviourHelper.player.playerTransform.Find("final_3").gameObject.SetActive(true);
        }
        // Old rings are removed only after any screen transition has stopped.
        while (screenMove.isMoving)
        {
            yield return 0;
        }
        // Empties ClockList and MovePosList together from the front, destroying each ring's
        // children, the ring itself and its move target.
        while (ClockList.Count > 0)
        {
            for (int y = 0; y < ClockList[0].transform.childCount; y++)
            {
                Destroy(ClockList[0].transform.GetChild(y).gameObject);
            }
            Destroy(ClockList[0]);
            ClockList.RemoveAt(0);
            Destroy(MovePosList[0]);
            MovePosList.RemoveAt(0);
        }
        // isRun(0) resets the player circle; the new level's SetNewGame then sets it again from
        // the role data.
        MonoBehaviourHelper.player.playerTransform.Find("Circle").gameObject.GetComponent<Circle>().isRun(0);
        StartCoroutine(StartNewLevel(isNewGame));
        if (!isNewGame)
        {
            // After a cleared level, the player circle shrinks to nothing over half a second and
            // the role art is hidden.
            MonoBehaviourHelper.player.playerTransform.Find("Circle").DOScale(0, 0.5f);
            MonoBehaviourHelper.player.playerTransform.Find(roleData.m_playerInfo[PlayerPrefs.GetInt("Role", 1)][1]).gameObject.SetActive(false);
        }
        // Frees assets the destroyed rings no longer reference and forces a garbage collection
        // between levels.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

    }
}
