/*
 * Runs the role-unlock reward panel. Reset picks the role to grant, either a random role whose
 * unlock preference is still 0 or a given id, and shows the gift button. Clicking the button
 * starts a chain of timed Invoke calls. Effects appear at 1.4 seconds and are removed 1.6 seconds
 * later along with the button. At 3.5 seconds EndShake unlocks the role, saves it as the current
 * Role and applies its sprite and effect to the player. onClickPlay closes the panel and the
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockPanel : MonoBehaviourHelper
{
	public GameObject Panel;
	public GameObject GiftBtn;
	public GameObject PlayBtn;
	public Sprite img;
	public Animator giftBox;
	public GameObject sys1;
	public GameObject sys2;
	public GameObject sys3;
	private GameObject syss1;
	private GameObject syss2;
	private GameObject syss3;

	public GameObject ball;

	/// <summary>
	/// Holds the chosen role's m_playerInfo key; NeedName holds that role's PlayerPrefs unlock key.
	/// </summary>
	private int CurrSelect = 0;
	private string NeedName;
	public void Reset (bool isRandom,int id=0)
	{
		ball.SetActive (false);
		giftBox.SetFloat ("activity", 0.6f);
        // Each reset marks the Role_1 preference as unlocked.
        PlayerPrefs.SetInt("Role_" + 1, 1);
		GiftBtn.GetComponent<Button> ().enabled = true;
		GiftBtn.SetActive (true);
		Panel.SetActive (true);
		PlayBtn.SetActive (false);
		GiftBtn.GetComponent<Image> ().sprite = img;
		GiftBtn.GetComponent<Image> ().SetNativeSize ();
		if (isRandom) {
			int roles = 0;
			// Counts roles whose Role_ preference is still 0, walking keys 1 to Count. The second
			// pass fills the arrays in the same order, so at least one such role must remain for
			// the random pick.
			for (int i = 1; i <= roleData.m_playerInfo.Count; i++) {
				if (PlayerPrefs.GetInt ("Role_" +roleData.m_playerInfo [i] [0] , 0) == 0) {
					roles ++;
				}
			}
			string[] names = new string[roles];
			int[] ids = new int[roles];
			int count = 0;
			for (int i = 1; i <= roleData.m_playerInfo.Count; i++) {
				if (PlayerPrefs.GetInt ("Role_" +roleData.m_playerInfo [i] [0] , 0) == 0) {
					names [count] = "Role_" + roleData.m_playerInfo [i] [0];
					ids [count] = i;
					count++;
				}
			}
			// CurrSelect first indexes names, then becomes the role key taken from ids.
			CurrSelect = Random.Range (0, names.Length);
			NeedName = names [CurrSelect];
			CurrSelect = ids [CurrSelect];
			names = null;
			ids = null;

		} else {
			// A given id skips the random pick; NeedName still comes from field 0 of that entry.
			CurrSelect = id;
			NeedName = "Role_" +roleData.m_playerInfo [id] [0];
		}
		return;
	}
	// 领取奖励特效
	public void onClickGetBtn ()
	{
		// Effects appear at 1.4 seconds and EndShake runs at 3.5 seconds; the animator's activity
		// value moves from 0.6 to 0.4.
		Invoke ("giftSys", 1.4f);
		giftBox.SetFloat ("activity", 0.4f);
		Invoke ("giftBoxOpen", 3.5f);


	}

	void giftSys ()
	{
		CancelInvoke ("giftSys");
		syss1 = Instantiate (sys1);
		syss2 = Instantiate (sys2);
		syss3 = Instantiate (sys3);
		syss1.transform.SetParent (GiftBtn.transform);
		syss2.transform.SetParent (GiftBtn.transform);
		syss3.transform.SetParent (GiftBtn.transform);
		syss1.transform.localPosition = new Vector3 (0, 50, 0);
		syss2.transform.localPosition = new Vector3 (0, 50, 0);
		syss3.transform.localPosition = new Vector3 (0, 50, 0);
		syss1.transform.localScale = new Vector3 (1, 1, 1);
		syss2.transform.localScale = new Vector3 (1, 1, 1);
		syss3.transform.localScale = new Vector3 (1, 1, 1);
		Invoke ("DesSyss", 1.6f);
	}

	void DesSyss ()
	{
		GiftBtn.SetActive (false);
		CancelInvoke ("DesSyss");
		Destroy (syss1);
		Destroy (syss2);
		Destroy (syss3);
	}

	void giftBoxOpen ()
	{
		CancelInvoke ("giftBoxOpen");
		EndShake ();

	}

	//点击关闭按钮 开始
	public void onClickPlay ()
	{
		Panel.SetActive (false);
		canvasManager.CloseCanvas ();

	}
	//中间动画
	void EndShake ()
	{
		PlayBtn.SetActive (true);
		ball.SetActive (true);
        // Unlocks the role before its art is shown.
        PlayerPrefs.SetInt(NeedName, 1);
		ball.GetComponent<Image> ().sprite = roleData.m_roles[roleData.m_playerInfo[CurrSelect][1]];
		ball.GetComponent<Image> ().SetNativeSize ();
		// SelectEffect reads the previous role number from Role before the next line overwrites
		// it.
		MonoBehaviourHelper.player.playerTransform.Find ("Circle").gameObject.GetComponent<Circle> ().SelectEffect ("role"+PlayerPrefs.GetInt("Role",1), roleData.m_playerInfo [CurrSelect] [1]);
		PlayerPrefs.SetInt ("Role", CurrSelect);
		MonoBehaviourHelper.player.playerTransform.Find ("Circle").gameObject.GetComponent<SpriteRenderer> ().sprite = roleData.game_roles [roleData.m_playerInfo [CurrSelect] [1]];
		MonoBehaviourHelper.player.playerTransform.Find ("Circle").gameObject.GetComponent<Circle> ().isRun (int.Parse (roleData.m_playerInfo [CurrSelect] [3]));
	}
}
