/*
 * The failure counts per level, one row each in the FaillTimes table: id and gkid are both the
 * level index (0 for level 1), oTimes is the count getoTimesByGkId reads and tTimes a second count
 * kept beside it. UserDataInit creates and seeds the table from colNames, colTypes and gameDatas.
 */
using System.Collections.Generic;

// 闯关失败次数
public class FaillTimesData
{
    public static string[] colNames = new string[] { "id", "gkid", "oTimes", "tTimes" };

    // 各种数据类型
    public static string[] colTypes = new string[] { "int", "int", "int", "int" };

    //一开始游戏记录设置
    public static string[] gameDatas = new string[] { 0.ToString(), 0.ToString(), 0.ToString(), 0.ToString() };

    public int m_id;

    public int m_gkid;

    public int m_oTimes;

    public int m_tTimes;

    private Dictionary<string, object> dicGameData;

    public string tableName = "FaillTimes";

    private List<FaillTimesData> m_faillTimesDatasList = new List<FaillTimesData>();

    public List<FaillTimesData> FaillTimesDatasList
    {
        get { return m_faillTimesDatasList; }
    }

    public void LoadGameData()
    {
        var sqlData = CommonManager.instance.LoadGameData(tableName);

        for (int i = 0; i < sqlData.Length; i++)
        {
            string[] gameArr = sqlData[i].Split(';');
            string[] data = null;
            FaillTimesData fd = new FaillTimesData();
            dicGameData = new Dictionary<string, object>();
            // The last piece is what follows the row's final ';'.
            for (int j = 0; j < gameArr.Length - 1; j++)
            {
                data = gameArr[j].Split(',');
                dicGameData.Add(data[0], data[1]);
            }
            fd.m_id = dicGameData.GetInt("id", 0);
            fd.m_gkid = dicGameData.GetInt("gkid", 0);
            fd.m_oTimes = dicGameData.GetInt("oTimes", 0);
            fd.m_tTimes = dicGameData.GetInt("tTimes", 0);
            m_faillTimesDatasList.Add(fd);
        }
    }
}
