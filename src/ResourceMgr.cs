/*
 * Builds a Resources path from a folder prefix chosen by ResourseType plus a name. It takes the
 * prefab from the table given to SetPrefabTable when that table holds the exact path, otherwise
 * from Resources.Load, and returns a new instance. For types other than Json it renames the
 * instance to the part after the first slash, and outside Chinese system languages it swaps in
 * another logo texture on the login panel. LoadJson returns the text of an asset under Json/.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class ResourceMgr : SingleClass<ResourceMgr>
{
    Hashtable m_PrefabTable = new Hashtable();//预设排序
    /// <summary>
    /// 保存所有预制体
    /// </summary>
    /// <param name="PrefabTable"></param>
    public void SetPrefabTable(Hashtable PrefabTable)
    {
        // Replaces the whole table; its keys must equal the built path string exactly, separators
        // included, such as UIPrefab\UIRoot\ followed by the name.
        m_PrefabTable = PrefabTable;
    }
    /// <summary>
    /// 加载资源
    /// </summary>
    /// <param name="type"></param>
    /// <param name="name"></param>
    /// <param name="prename"></param>
    /// <returns></returns>
    public GameObject LoadResource(ResourseType type, string name, string prename = "")
    {

        SystemLanguage language = Application.systemLanguage;
        StringBuilder sb = new StringBuilder();
        switch (type)
        {
            case ResourseType.NoUI:
                sb.Append(@"UIPrefab\NoUI\");
                // prename adds one subfolder, and only for NoUI: prename A and name B give
                // UIPrefab\NoUI\A\B.
                if (prename != string.Empty)
                {
                    sb.Append(prename).Append(@"\");
                }
                break;
            case ResourseType.UIRoot:
                sb.Append(@"UIPrefab\UIRoot\");
                break;
            case ResourseType.UIWindows:
                sb.Append(@"UIPrefab\UIWindows\");
                break;
            case ResourseType.Json:
                sb.Append(@"Json/");
                break;
            default: break;
        }
        sb.Append(name);
  
        // 优先从集合中加载预制体对象
        GameObject itemObj = null;
        if (m_PrefabTable.Count > 0 && m_PrefabTable.Contains(sb.ToString()))
        {
            itemObj = m_PrefabTable[sb.ToString()] as GameObject;
        }
        else
        {
            itemObj = Resources.Load(sb.ToString()) as GameObject;
        }

        // If neither the table nor Resources has the path, itemObj is null and Instantiate throws.
        GameObject Item = GameObject.Instantiate(itemObj);
        if (type != ResourseType.Json)
        {
            #region 正常语言

            if (language != SystemLanguage.Chinese
                && language != SystemLanguage.ChineseSimplified
                && language != SystemLanguage.ChineseTraditional)
            {
                if (name == "Login/Panel_Login")
                {
                    Item.transform.Find("Spr_GameLogo").GetComponent<UITexture>().mainTexture = Resources.Load("Login/logo") as Texture;


                }




            }
            #endregion

            // 还要去掉后面的：(Clone)
            // 分开创建的没有Clone
            int index = name.IndexOf("/");
            // Renaming also drops Unity's (Clone) suffix: Login/Panel_Login becomes Panel_Login,
            // and a name with no slash is kept whole.
            if (index == -1)
            {
                Item.name = name;
            }
            else
            {
                Item.name = name.Substring(name.IndexOf("/") + 1);
            }
        }

        return Item;
    }
    /// <summary>
    /// 加载json
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public string LoadJson(string name)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(@"Json/").Append(name);
        // Resources.Load returns a TextAsset, whose ToString gives its text; a missing asset makes
        // this line throw.
        return Resources.Load(sb.ToString()).ToString();
    }
}
