/*
 * Runs a horizontal carousel of eleven image boxes for picking a player role from roleData,
 * recycling the boxes in a ring over the role list. Reset builds the boxes around the saved role,
 * and Update follows mouse drags of trans_content. Each half-gap of drag calls Arrange, which
 * moves the far box to the other end and steps CurRoleIndex; on release LerpToBtn snaps the
 * content so a box sits at the centre. Each change calls CheckIsOwn, which sets the buy, try and
 * play buttons and, for an owned role, saves it under the "Role" key and applies it to the
 * player's Circle. Reset must run before any drag, because Arrange and ClearThis work on the box
 * list it creates.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UIRole : MonoBehaviourHelper {

   


    /// <summary>
    /// Base scale of every box; the centre box is tweened to scale + .3 rather than to scaleUp.
    /// </summary>
    [Range(0, 1)] public float scale = .5f;
    [Range(0, 1)] public float scaleUp = .3f;
    [Range(0, 1)] public float scaleDuration = .3f;
    public bool isRandom  = false;
    public Ease scaleEase = Ease.OutBack;

    public GameObject m_role; //飞机预制件
    /// <summary>
    /// Boxes kept in on-screen order from left to right, so the entry at m_centerIndex is always
    /// the box in the middle.
    /// </summary>
    private List<Image> m_listBtn;

    public RectTransform trans_content;
    public RectTransform trans_center;
    public GameObject btn_buy;
    public GameObject btn_try;
    public GameObject btn_play;
    public Text Golden;
    public Image mask;

    /// <summary>
    /// Index 5 is the middle of the 11 boxes. CurBoxIndex starts here and moves by one on each
    /// Arrange, counting the net shift of the content.
    /// </summary>
    int m_centerIndex = 5;
    int m_totalBoxes = 11;
    bool m_isStop = true;

    private int m_curBoxIndex;
    private int m_curRoleIndex;
    private int m_totalRoles;
    private int m_initRoleIndex;

    bool m_dragging;

    /// <summary>
    /// Spacing between boxes; a drag of more than half of it triggers Arrange.
    /// </summary>
    int gap = 200;
    float curPosX = 600;
    int btnDistance;
    /// <summary>
    /// Set to -gap * m_centerIndex = -1000, so box 5 sits at x = 0 while the content is at x = 0.
    /// </summary>
    int offsetX;

    /// <summary>
    /// Content x at which the current drag step started; Arrange moves it by one gap so the next
    /// step is measured from the new position.
    /// </summary>
    float prePosX;
    bool m_isCal = false;

    int rolePrice = 200;//飞机价格
    public bool Dragging
    {
        get { return m_dragging; }
        set { m_dragging = value; }
    }

    public bool IsStop
    {
        get { return m_isStop; }
        set { m_isStop = value; }
    }

    public bool IsCal
    {
        get { return m_isCal; }
        set { m_isCal = value; }
    }

    public int CurBoxIndex
    {
        get { return m_curBoxIndex; }
        set { m_curBoxIndex = value; }
    }

    /// <summary>
    /// Role indexes are 1-based and wrap by one step: setting 0 gives m_totalRoles, and
    /// m_totalRoles + 1 gives 1.
    /// </summary>
    public int CurRoleIndex
    {
        get { return m_curRoleIndex; }
        set { m_curRoleIndex = value;
            if (m_curRoleIndex < 1)
            {
                m_curRoleIndex = m_totalRoles;
            }
            else if(m_curRoleIndex>m_totalRoles)
            {
                m_curRoleIndex = 1;
            }
        }
    }
    public int InitRoleIndex
    {
        get { return m_initRoleIndex; }
        set { m_initRoleIndex = value; }
    }

    public bool IsRandom { get => isRandom; }

    //重置
    public void Reset ()
    {
        trans_content.anchoredPosition = Vector2.zero;
        m_totalRoles = roleData.m_playerInfo.Count; 
        CurBoxIndex = m_centerIndex;
        // Defaults to role 1 when no role has been saved yet.
        InitRoleIndex = PlayerPrefs.GetInt("Role",1);
        Debug.Log("Current Role Indes: " +InitRoleIndex);
        Saver.CheckHasAwardAds("tryout");
      
        Init();
    
    }

    //初始化
    void Init()
    {
        m_listBtn = new List<Image>();
        // Starts five roles before the saved one so that box 5 shows it. With 8 roles and saved
        // role 2, -3 + 8 = 5; boxes 0..4 then get roles 5, 6, 7, 8, 1 and box 5 gets role 2.
        int curRoleP = InitRoleIndex - m_centerIndex;
        if (curRoleP < 0)
        {
            curRoleP = m_totalRoles + curRoleP;
        }
        CurRoleIndex = curRoleP;
        for (int i = 0; i < m_totalBoxes; i++)
        {
            //创建飞机
            GameObject newObj = Instantiate(m_role, Vector3.zero, Quaternion.identity);
            newObj.transform.SetParent(trans_content);
            
            m_listBtn.Add(newObj.GetComponent<Image>());
            offsetX = -gap * m_centerIndex;
            newObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * gap + offsetX, 0);
            newObj.GetComponent<RectTransform>().localScale =new Vector2(scale, scale);
            SetImage(newObj.GetComponent<Image>());
            // Advances one role per box; the setter wraps past the last role back to 1.
            CurRoleIndex++;
            newObj.GetComponent<Image>().SetNativeSize();
        
        }
        // After the loop, CurRoleIndex is reset to the role shown in the centre box.
        CurRoleIndex = InitRoleIndex;
        m_listBtn[m_centerIndex].transform.DOScale(new Vector2(scale + .3f, scale + .3f), scaleDuration).SetEase(scaleEase);

        SetName();
        CheckIsOwn();
        //前后飞机间距
        btnDistance = (int)Mathf.Abs(m_listBtn[1].GetComponent<RectTransform>().anchoredPosition.x - m_listBtn[0].GetComponent<RectTransform>().anchoredPosition.x);
    }

    //排序
    void Arrange(bool isLeft)
    {
        m_listBtn[m_centerIndex].transform.DOScale(new Vector2(scale, scale), scaleDuration).SetEase(scaleEase);
        if (isLeft)//左
        {
            CurBoxIndex++;
            CurRoleIndex++;
            // Content moved left, so the leftmost box jumps one gap past the rightmost and moves
            // to the end of the list.
            Vector2 newPos = new Vector2(m_listBtn[m_listBtn.Count - 1].GetComponent<RectTransform>().anchoredPosition.x + gap, 0);
            m_listBtn[0].GetComponent<RectTransform>().anchoredPosition = newPos;
            m_listBtn.Add(m_listBtn[0]);
            m_listBtn.RemoveAt(0);
            prePosX -= gap;
          
            // CurRoleIndex is already advanced, so an offset of +5 gives the role for the new
            // right end box.
            SetImage(m_listBtn[m_listBtn.Count - 1].GetComponent<Image>(), m_centerIndex);
        }
        else //右
        {
            CurBoxIndex--;
            CurRoleIndex--;
            Vector2 newPos = new Vector2(m_listBtn[0].GetComponent<RectTransform>().anchoredPosition.x - gap, 0);
            m_listBtn[m_listBtn.Count - 1].GetComponent<RectTransform>().anchoredPosition = newPos;
            m_listBtn.Insert(0, m_listBtn[m_listBtn.Count - 1]);
            m_listBtn.RemoveAt(m_listBtn.Count - 1);
            prePosX += gap;
           
            // Mirrors the left case: the recycled first box shows the role five places before the
            // new centre.
            SetImage(m_listBtn[0].GetComponent<Image>(), -m_centerIndex);
        }
        m_listBtn[m_centerIndex].transform.DOScale(new Vector2(scale + .3f, scale + .3f), scaleDuration).SetEase(scaleEase);
  
        SetName();
        CheckIsOwn();
    }

    //设置飞机名字
    void SetName()
    {
    }

    //设置一个飞机的贴图
    void SetImage(Image img, int offset = 0)
    {
        // Column 0 of a role's info row is its numeric id, and column 1 is its sprite key.
        int roleId = int.Parse(roleData.m_playerInfo[GetNewImgIndex(offset)][0]);
        if (GetRoleOwn(roleId))
        {
            img.sprite = roleData.m_roles[roleData.m_playerInfo[GetNewImgIndex(offset)][1]];
            img.color = Color.white;
            img.SetNativeSize();
        }
        else
        {
        
            // A role on trial shows its real sprite greyed out; any other unowned role shows the
            // lock sprite.
            if (Saver.GetIsTryUseOn(roleId))
            {
                img.sprite = roleData.m_roles[roleData.m_playerInfo[GetNewImgIndex(offset)][1]];
                img.color = Color.gray;
                img.SetNativeSize();
            }
            else
            {
                img.sprite = roleData.m_roles[roleData.m_playerLock[1]];
                img.color = Color.white;
                img.SetNativeSize();
            } 
        }
    }

    /// <summary>
    /// 得到解锁信息
    /// </summary>
    public bool GetRoleOwn(int id)
    {
        // Role id 1 always counts as owned. Any other id is owned only when its "Role_" + id pref
        // is non-zero.
        if (id == 1)//代表第一个人物，直接解锁
        {
            return true;
        }
        if (PlayerPrefs.GetInt("Role_" + id, 0) == 0)
        {
            return false;
        }
        return true;
    }

    //检查飞机是否已经解锁
    void CheckIsOwn()
    {
        //页面展示的孩子ID
        int newId = int.Parse(roleData.m_playerInfo[CurRoleIndex][0]);
        // Scrolling onto an owned role selects it straight away; there is no separate confirm
        // step.
        if (GetRoleOwn(newId))
        {
            btn_buy.SetActive(false);
            btn_try.SetActive(false);
            btn_play.SetActive(true);

            //选中飞机
            MonoBehaviourHelper.player.playerTransform.Find("Circle").gameObject.GetComponent<Circle>().SelectEffect("role"+PlayerPrefs.GetInt("Role",1), roleData.m_playerInfo[CurRoleIndex][1]);

            // This write comes after the SelectEffect call above, which reads the previously saved
            // role before it is replaced here.
            PlayerPrefs.SetInt("Role", CurRoleIndex);
            Debug.Log("CurRoleIndex Role Indes   : " + CurRoleIndex);
            MonoBehaviourHelper.player.playerTransform.Find("Circle").gameObject.GetComponent<SpriteRenderer>().sprite = roleData.game_roles[roleData.m_playerInfo[CurRoleIndex][1]];
            MonoBehaviourHelper.player.playerTransform.Find("Circle").gameObject.GetComponent<Circle>().isRun(int.Parse(roleData.m_playerInfo[CurRoleIndex][3]));
        }
        else
        {
            btn_buy.SetActive(true);
            // The try button shows only when the trial video is available.
            if (Saver.GetHasTyrOutVideo()) {
                btn_try.SetActive(true);
            }
            else
            {
                btn_try.SetActive(false);
            }
            btn_play.SetActive(false);
        }
        
        Debug.Log("Current PlayerPrefs Role Indes    : " + PlayerPrefs.GetInt("Role"));
        Debug.Log("Current  Role Indes111    : " + CurRoleIndex);
    }
    public void OnClickBtnTry()
    {
        Saver.ShowVideo("tryout");
    }


    /// <summary>
    /// 点击金币道具的回调
    /// </summary>
    void UpdateRole(int coins)
    {
        
        // Switches the buttons to the owned state; the coins argument is not read.
        btn_buy.SetActive(false);
        btn_try.SetActive(false);
        btn_play.SetActive(true);
    }

    //得到新的贴图Index
    int GetNewImgIndex(int offset)
    {
        // A single add or subtract of m_totalRoles is enough while |offset| ≤ m_totalRoles. For
        // example, CurRoleIndex 2, offset -5 and 8 roles give -3, then 5.
        int newIndex = CurRoleIndex + offset;
        if (newIndex < 1)
        {
            newIndex += m_totalRoles;
        }
        else if (newIndex > m_totalRoles)
        {
            newIndex -= m_totalRoles;
        }
        return newIndex;
    }

    /// <summary>
    /// 把对象移动到一个坐标(固定在中间)
    /// </summary>
    void LerpToBtn(int positionX)
    {
        // Moves a fraction deltaTime * 12 of the remaining distance each frame (about 0.2 at 60
        // fps), so the content eases in without ever landing exactly on the target.
        float newX = Mathf.Lerp(trans_content.anchoredPosition.x, positionX, Time.deltaTime * 12f);
        Vector2 newPos = new Vector2(newX, trans_content.anchoredPosition.y);

        if (!IsStop)
        {
            // Within 5 units counts as arrived; IsStop then lets the next mouse press start a
            // drag.
            if (Mathf.Abs(trans_content.anchoredPosition.x - (positionX)) < 5)
            {
                IsStop = true;
            }
        }

        trans_content.anchoredPosition = newPos;
    }

    void Show()
    {
        gameObject.SetActive(true);

        // From() makes the mask fade in from transparent to its current alpha.
        mask.DOFade(0, .3f).From();
        foreach (Transform t in trans_content)
        {
            t.GetComponent<Image>().DOFade(1, .3f);

        }
    }

    void Hide()
    {
        mask.DOFade(0, .3f).OnComplete(EndHide);
        foreach (Transform t in trans_content)
        {

            t.GetComponent<Image>().DOFade(0, .3f);
            // The delay matches the 0.3 s fade, so each box is destroyed once it is invisible.
            Destroy(t.gameObject,.3f);

        }
        // Nulls the list, so Reset must run again to rebuild the boxes.
        m_listBtn = null;
    }

    void EndHide()
    {
        gameObject.SetActive(false);
    }

    public void StartDrag()
    {
        Dragging = true;
     
    }

    public void EndDrag()
    {
        Dragging = false;
    }

    private void Update()
    {
        
        if(Input.GetMouseButtonDown(0))
        {
            // Presses are ignored while a snap is still running.
            if (!IsStop)
            {
                return;
            }
            Dragging = true;
            prePosX = trans_content.anchoredPosition.x;
            IsCal = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            Dragging = false;
            // Clearing IsStop starts the snap, which LerpToBtn ends once the content is close
            // enough.
            IsStop = false;
        }
        if (IsCal)
        {
            curPosX = trans_content.anchoredPosition.x;
            // Measured from prePosX. Dragging right by more than 100 shows earlier roles, and
            // dragging left shows later ones.
            if (curPosX - prePosX > gap * .5f)
            {
                Arrange(false);
            }
            else if (curPosX - prePosX <  -gap * .5f)
            {
                Arrange(true);
            }
        }
          
        if (!Dragging)
        {
            // Target is -CurBoxIndex * btnDistance + 1000. At CurBoxIndex 5 that is 0; after one
            // left step, CurBoxIndex 6 gives -200.
            LerpToBtn(CurBoxIndex * -btnDistance-offsetX);
            IsCal = false;
        }

    }

    public void  OnClickUnlock() //解锁飞机
    {
       
        int gold = PlayerPrefs.GetInt("GoldenNum");
        // The 200 price is taken from the "GoldenNum" pref balance through
        // canvasManager.goldenAdd.
        if (gold - rolePrice >= 0)
        {
            canvasManager.goldenAdd(-rolePrice);
            GameObject.FindGameObjectWithTag("UI").transform.Find("Start").GetComponent<StartCanvas>().Button_start.gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("UI").transform.Find("Start").GetComponent<StartCanvas>().isPress = false;
            GameObject.FindGameObjectWithTag("UI2").transform.Find("LockPanel").gameObject.SetActive(true);
            // Passes the role that is in the centre box to the lock panel, then tears down this
            // carousel.
            GameObject.FindGameObjectWithTag("UI2").transform.Find("LockPanel").GetComponent<LockPanel>().Reset(false, CurRoleIndex);
            ClearThis();
        }
        else
        {

            // Not enough currency: only a tip animation is shown.
            GetResAnimArgs result = new GetResAnimArgs();
            result.tipsInfo = "音符不足，请前往商店购买！";
            SDKInteractive.ShowTipsAnim(result);
        }
    }

    //清空
    public void ClearThis()
    {
        // Requires a built list, so Reset must have run and Hide must not have cleared the list
        // since. With an empty list the loop never runs and the panel stays active.
        while (m_listBtn.Count > 0)
        {
            Dragging = false;
            IsStop = false;
            IsCal = false;
            m_listBtn[0].StopAllCoroutines();
            Destroy(m_listBtn[0].gameObject);
            m_listBtn.RemoveAt(0);
            gameObject.SetActive(false);
        }
    }

    //清空
    public void ClearDontClose()
    {
        // Same teardown as ClearThis, but the panel stays active.
        while (m_listBtn.Count > 0)
        {
            Dragging = false;
            IsStop = false;
            IsCal = false;
            m_listBtn[0].StopAllCoroutines();
            Destroy(m_listBtn[0].gameObject);
            m_listBtn.RemoveAt(0);
        }
    }

}
