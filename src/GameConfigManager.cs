/*
 * Holds the gacha prizes read from Json/GachaData.json on first use, and draws one of them at
 * random, each with the same chance.
 */
using UnityEngine;

public class GameConfigManager : SingleClass<GameConfigManager>
{
    /// <summary>
    /// Shape of the gacha JSON file.
    /// </summary>
    [System.Serializable]
    public class GachaConfig
    {
        public GachaData[] GachaDatas;
    }

    private GachaConfig m_gachaConfig;

    public GachaData RandomGachaData()
    {
        if (m_gachaConfig == null)
        {
            m_gachaConfig = JsonUtility.FromJson<GachaConfig>(SingleClass<ResourceMgr>.Instance.LoadJson("GachaData"));
        }
        return m_gachaConfig.GachaDatas[Random.Range(0, m_gachaConfig.GachaDatas.Length)];
    }
}
