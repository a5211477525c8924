/*
 * Keeps per-level records in memory and mirrors every change into the GK table of the database.
 * InitGameData must run before any other member is used, because every member reads the static
 * GKData that it creates and loads. The Awake singleton survives scene loads. Each update sets the
 * field in the list first and then issues an SQL update keyed on the gkid column, so the list and
 * the table stay in step.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
using UnityEngine;

public class GKDataManager : MonoBehaviour
{
    public static GKDataManager Instance = null;

    private static GKData m_GKData;
    public List<GKData> GkDatasList
    {
        get
        {
            return m_GKData.GkDatasList;
        }
    }

    /// <summary>
    /// 常驻场景并设置单例
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }
    /// <summary>
    /// 从SQL加载配置数据
    /// </summary>
    public static void InitGameData()
    {
        // This replaces any earlier GKData, so calling it again reloads every record from the
        // database instead of keeping values that were changed in memory.
        m_GKData = new GKData();
        m_GKData.LoadGameData();
    }

    /// <summary>
    /// gkId is used directly as a list index, so it must lie in 0..Count-1. The update methods
    /// below use the same gkId both as this index and as the gkid column value, so list position
    /// and gkid must match.
    /// </summary>
    public int getUnLockByGkId(int gkId)
    {
        return GkDatasList[gkId].m_unLock;
    }

    public int getScoreByGkId(int gkId)
    {
        return GkDatasList[gkId].m_score;
    }

    public int getStartNumByGkId(int gkId)
    {
        return GkDatasList[gkId].m_startNum;
    }

    public void UpdateUnlock(int gkId, int value)
    {
        GkDatasList[gkId].m_unLock = value;
        SingleClass<SqliteMgr>.Instance.Update("GK", new string[] { "unLock" }, new string[] { value.ToString() }, "gkid", "=", gkId.ToString());
    }

    public void UpdateSartNumByGkId(int gkId, int value)
    {
        GkDatasList[gkId].m_startNum = value;
        SingleClass<SqliteMgr>.Instance.Update("GK", new string[] { "startNum" }, new string[] { value.ToString() }, "gkid", "=", gkId.ToString());
    }

    public void UpdateScoreByGkId(int gkId, int value)
    {
        GkDatasList[gkId].m_score = value;
        SingleClass<SqliteMgr>.Instance.Update("GK", new string[] { "score" }, new string[] { value.ToString() }, "gkid", "=", gkId.ToString());
    }  
}
