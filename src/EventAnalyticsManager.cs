/*
 * Builds analytics event names by filling the level (and a count) into a format key, or returns an
 * error name when the level index is too large.
 */
using UnityEngine;

/// <summary>
/// 用于统计游戏过程关卡通过率，每局游戏数据的管理类 
/// </summary>
public class EventAnalyticsManager
{
    static string error = "error_{0}";

    public static string FormatKeyLevelID(string key, int levelID)
    {
        // Level IDs at or above GKNum (16) give "error_[EventAnalytic]" plus the key and "
        // IndexOutOfRangeException"; otherwise Game_Play with level 3 gives "Game_Play_Level_3".
        if (levelID >= SingleClass<GameInit>.Instance.GKNum)
        {
            return string.Format(error, "[EventAnalytic]" + key + " IndexOutOfRangeException");
        }
        else
        {
            return string.Format(key, levelID);
        }
    }

    public static string FormatKey2Param(string key, int levelID, int count)
    {
        if (levelID >= SingleClass<GameInit>.Instance.GKNum)
        {
            return string.Format(error, "[EventAnalytic]" + key + " IndexOutOfRangeException");
        }
        else
        {
            return string.Format(key, levelID, count);
        }
    }

    public static bool isStatisticsClickGoBtn = false;
}
