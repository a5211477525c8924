/*
 * Loads the per-level records of the GK table into a list of GKData objects, each holding the id,
 * gkid, startNum, unLock and score values. Records arrive as text rows from CommonManager and are
 * parsed here; writes go straight back through CommonManager.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

// 关卡数据
public class GKData:MonoBehaviour
{
    /// <summary>
    /// colNames, colTypes and gameDatas are parallel: entry i of each describes the same column.
    /// </summary>
    public static string[] colNames = new string[]{"id", "gkid", "startNum","unLock", "score"};

    // 各种数据类型
    public static string[] colTypes = new string[]{ "int", "int", "int", "int", "int"};

    //一开始游戏记录设置
    public static string[] gameDatas = new string[]{0.ToString(),0.ToString(),
        0.ToString(), 0.ToString(),0.ToString()
    };

    public int m_id;

    public int m_gkid;

    public int m_startNum;

    public int m_unLock;

    public int m_score;

    private Dictionary<string, object> dicGameData;

    public string tableName = "GK";

    private List<GKData> m_gKDatasList = new List<GKData>();

    public List<GKData> GkDatasList
    {
        get { return m_gKDatasList;}
    }

    public void LoadGameData()
    {
        // Each row is split on ';' into name,value pairs, and the last segment is skipped. A
        // repeated name throws from Dictionary.Add, and missing names take the default 0. Calls
        // append to the list without clearing it.
        var sqlData= CommonManager.instance.LoadGameData(tableName);
        
        for(int i=0;i< sqlData.Length;i++)
        {
            string[] gameArr = sqlData[i].Split(';');
            string[] data = null;
            GKData gd = new GKData();
            dicGameData = new Dictionary<string, object>();
            for(int j = 0; j < gameArr.Length - 1; j++)
    {
            data = gameArr[j].Split(',');
            dicGameData.Add(data[0], data[1]);
            }
            gd.m_id = dicGameData.GetInt("id", 0);
            gd.m_gkid = dicGameData.GetInt("gkid", 0);
            gd.m_startNum = dicGameData.GetInt("startNum", 0);
            gd.m_unLock = dicGameData.GetInt("unLock", 0);
            gd.m_score = dicGameData.GetInt("score", 0);
            m_gKDatasList.Add(gd);
        }
    }

    public void UpdateIntField(string fieldName, int value)
    {
        // Writes to the GK table by column name only; no row key is passed.
        CommonManager.instance.UpdateIntField(tableName, fieldName, value);
    }
}
