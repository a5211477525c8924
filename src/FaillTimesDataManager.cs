/*
 * Holds the FaillTimes rows loaded by InitGameData, indexed by level index (0 for level 1). The
 * scene object carrying it stays across scenes and sets Instance in Awake, like GKDataManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class FaillTimesDataManager : MonoBehaviour
{
    public static FaillTimesDataManager Instance = null;

    private static FaillTimesData m_faillTimesData;

    public List<FaillTimesData> FaillTimesDatasList
    {
        get
        {
            return m_faillTimesData.FaillTimesDatasList;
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
        m_faillTimesData = new FaillTimesData();
        m_faillTimesData.LoadGameData();
    }

    public int getoTimesByGkId(int gkId)
    {
        return FaillTimesDatasList[gkId].m_oTimes;
    }
}
