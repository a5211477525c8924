/*
 * The gold tables, read from Resources/Json once GameManager starts: BindData reads the daily
 * rewards (DailyReward.json, the gold of days 1 to 7 by DayNum 0 to 6), BindStarRewardData the
 * star rewards (StarReward.json, for each of the 15 levels the gold of stars 1 to 5 as "a,b,c,d,e")
 * and BindUnlockGK the lock prices (UnlockGK.json, levels 2 to 15). Each Bind replaces its list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardData
{
    [System.Serializable]
    public class DailyRewardDate
    {
        public int[] DailyRewards;
    }

    [System.Serializable]
    public class StarRewardDate
    {
        public string[] StarRewards;
    }

    [System.Serializable]
    public class UnlockGKDate
    {
        public UnlockGK[] UnlockGKs;
    }

    public static readonly RewardData instance = new RewardData();

    /// <summary>
    /// 每日奖励 index = DayNum
    /// </summary>
    public List<int> DailyRewardDataList = new List<int>();

    /// <summary>
    /// 星星奖励 index = LevelID - 1, then star - 1
    /// </summary>
    public List<int[]> StarRewardDataList = new List<int[]>();

    /// <summary>
    /// 解锁关卡 index = LevelID - 2
    /// </summary>
    public List<UnlockGK> UnlockGKDataList = new List<UnlockGK>();

    public void BindData()
    {
        DailyRewardDate date = JsonUtility.FromJson<DailyRewardDate>(SingleClass<ResourceMgr>.Instance.LoadJson("DailyReward"));
        DailyRewardDataList.Clear();
        DailyRewardDataList.AddRange(date.DailyRewards);
    }

    public void BindStarRewardData()
    {
        StarRewardDate date = JsonUtility.FromJson<StarRewardDate>(SingleClass<ResourceMgr>.Instance.LoadJson("StarReward"));
        StarRewardDataList.Clear();
        for (int i = 0; i < date.StarRewards.Length; i++)
        {
            StarRewardDataList.Add(SingleClass<DrunkerFun>.Instance.StringToArrayList(date.StarRewards[i], CovertDataType.Num).ToArray(typeof(int)) as int[]);
        }
    }

    public void BindUnlockGK()
    {
        UnlockGKDate date = JsonUtility.FromJson<UnlockGKDate>(SingleClass<ResourceMgr>.Instance.LoadJson("UnlockGK"));
        UnlockGKDataList.Clear();
        UnlockGKDataList.AddRange(date.UnlockGKs);
    }
}
