/*
 * Reads the roleData text asset line by line into m_playerInfo, keyed by each line's first column,
 * and keeps the last line as m_playerLock. It also indexes the ui_role and game_role sprites by
 * name. init must run before callers such as RestartCanvas read m_playerInfo or m_playerLock[2].
 */
using System.Collections.Generic;
using UnityEngine;
public class RoleData
{
    public Dictionary<int, string[]> m_playerInfo = new Dictionary<int, string[]>();
    public string[] m_playerLock;
    public Dictionary<string, Sprite> m_roles = new Dictionary<string, Sprite>();
    public Dictionary<string, Sprite> game_roles = new Dictionary<string, Sprite>();

    public void init()
    {
        TextAsset ta = Resources.Load("roleData", typeof(TextAsset)) as TextAsset;
        // CRLF is turned into LF first so splitting on '\n' leaves no trailing '\r' in the last
        // column.
        string[] datas = ta.text.Replace("\r\n", "\n").Split("\n"[0]);
        int length = datas.Length - 1;
        for (var i = 0; i <= length; ++i)
        {
            if (i == 0)
            {
                ///标题栏，无需添加
            }
            else if (i == length)
            {
                m_playerLock = datas[i].Split(',');
                m_playerLock[0] = "-1";
            }
            else
            {
                // Dictionary.Add throws on a duplicate id, and also on a duplicate sprite name
                // below.
                int index = int.Parse(datas[i].Split(',')[0]);//该行第一列为编号
                m_playerInfo.Add(index, datas[i].Split(','));
            }
        }

        Sprite[] uiRoles = Resources.LoadAll<Sprite>("ui_role");
        for (int i = 0; i < uiRoles.Length; i++)
        {
            m_roles.Add(uiRoles[i].name, uiRoles[i]);
        }
        Sprite[] gameRoles = Resources.LoadAll<Sprite>("game_role");
        for (int i = 0; i < gameRoles.Length; i++)
        {
            game_roles.Add(gameRoles[i].name, gameRoles[i]);
        }
    }
}
