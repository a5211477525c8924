using UnityEngine;

/// <summary>
/// 用于统计游戏过程关卡通过率，每局游戏数据的key 
/// </summary>
public class EventAnalyticsKey
{
    //===================main
    /// <summary>
    /// 点击开始
    /// </summary>
    public const string EA_click_go_first = "click_go";
    public const string Click_KT = "Click_KT";
    /// <summary>
    /// 主页商店
    /// </summary>
    public const string Click_Shop = "Click_Shop";
    /// <summary>
    /// 商店
    /// </summary>
    public const string GameOver_Click_Shop = "GameOver_Click_Shop";
    /// <summary>
    /// 免费领取 进入
    /// </summary>
    public const string Click_Gacha = "Click_Gacha";
    /// <summary>
    /// 看广告
    /// </summary>
    public const string Gacha_Ad_Play = "Gacha_Ad_Play";
    /// <summary>
    /// 看完广告
    /// </summary>
    public const string Gacha_Ad_Finish = "Gacha_Ad_Finish";
    /// <summary>
    /// GameOver看广告
    /// </summary>
    public const string GameOver_Ad_Play = "GameOver_Ad_Play_Level_{0}";
    /// <summary>
    /// GameOver看完广告
    /// </summary>
    public const string GameOver_Ad_Finish = "GameOver_Ad_Finish";
    /// <summary>
    /// 游戏进入打点
    /// </summary>
    public const string Game_Play = "Game_Play_Level_{0}";
    /// <summary>
    /// 游戏结束打点
    /// </summary>
    public const string Game_Over = "Game_Over_Level_{0}";
    /// <summary>
    /// 游戏结束点击Home
    /// </summary>
    public const string GameOver_Home = "GameOver_Home_level_{0}";
    /// <summary>
    /// 游戏结束点击replay
    /// </summary>
    public const string GameOver_Replay = "GameOver_Replay_level_{0}";
    /// <summary>
    /// 解锁关卡
    /// </summary>
    public const string Unlock_Level = "Unlock_Level_{0}";
    //==================video
    public const string VideoNotReady = "VideoNotReady";//广告加载加锁
    /// <summary>
    /// Takes two format arguments, level then count. Use FormatKey2Param.
    /// </summary>
    public const string TutorialSuccessCount = "Tutorial_SuccessCount_Level_{0}_Count_{1}";
    public const string WatchTutorial = "Watch_Tutorial_Level_{0}_Count_{1}";

    /// <summary>
    /// Takes two format arguments. The second is filled by the caller.
    /// </summary>
    public const string Level_Star = "Level_{0}_Star_{1}";
}
