/*
 * Gives static access to the player's saved state: currencies, daily-reward and advert times, the
 * active buff, tutorial flags and per-level counters. Every member forwards to one static GameData
 * that InitGameData builds and loads, so that call has to come before any other. The Awake
 * singleton persists across scenes. Stored ints are turned into bools, enums and DateTime values
 * here. Two helpers choose which per-level counter to increment from the current level id.
 */
using Mono.Data.Sqlite;
using System;
using UnityEngine;

public class GameDataManager : MonoBehaviour
{
    public static GameDataManager Instance = null;
    private static GameData m_gameData;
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
        // Any earlier instance is dropped, so calling this again reloads everything from storage
        // instead of reusing cached values.
        if (m_gameData != null)
        {
            m_gameData = null;
        }
        m_gameData = new GameData();
        m_gameData.LoadGameData();
    }
    #region 检查数据表
    /// <summary>
    /// 检查数据表
    /// </summary>
    public static void CheckTable()
    {
        // This only forwards; the table checks themselves happen inside GameData.
        m_gameData.CheckTable();
    }
    #endregion
    #region Currency
    /// <summary>
    /// 增加金币
    /// </summary>
    /// <param name="coins"></param>
    public static void AddCoins(int coins)
    {
        // The four currency methods only forward, so any clamping, validation or saving is done
        // inside GameData.
        m_gameData.AddCoins(coins);
    }
    /// <summary>
    /// 增加钻石
    /// </summary>
    /// <param name="golds"></param>
    public static void AddGolds(int golds)
    {
        m_gameData.AddGolds(golds);
    }
    /// <summary>
    /// 减少金币
    /// </summary>
    /// <param name="coins"></param>
    public static void RemoveCoins(int coins)
    {
        m_gameData.RemoveCoins(coins);
    }
    /// <summary>
    /// 减少钻石
    /// </summary>
    /// <param name="golds"></param>
    public static void RemoveGolds(int golds)
    {
        m_gameData.RemoveGolds(golds);
    }

    #endregion

    #region //每日奖励

    /// <summary>
    /// 每日奖励弹出
    /// </summary>
    /// <returns></returns>
    public static bool DailyRewardPop()
    {
        // Whether the daily reward popup should appear is decided entirely by GameData; this only
        // relays the result.
        return m_gameData.DailyRewardPop();
    }
    
    /// <summary>
    /// 存的是当前是第几天了
    /// </summary>
    public static string DayNum
    {
        get
        {
            return m_gameData.DayNum;
        }
        set
        {
            m_gameData.DayNum = value;
        }
    }


    /// <summary>
    /// 每日奖励领取后的记录时间
    /// </summary>
    public static string DailyRewardTime
    {
        get
        {
            return m_gameData.DailyRewardTime;
        }
        set
        {
            m_gameData.DailyRewardTime = value;
        }
    }


    #endregion

    #region Data

    /// <summary>
    /// Read-only here. From this class, coins change only through AddCoins and RemoveCoins.
    /// </summary>
    public static int Coins
    {
        get
        {
            return m_gameData.Coins;
        }
    }

    public static int Golds
    {
        get
        {
            return m_gameData.Golds;
        }
    }


    /// <summary>
    /// 上次视频广告弹出时间
    /// </summary>
    public static string LastVideoAdvertTime
    {
        get
        {
            return m_gameData.LastVideoAdvertTime;
        }
        set
        {
            m_gameData.LastVideoAdvertTime = value;
        }
    }

    /// <summary>
    /// 设置解锁的卡片加速充能位数量
    /// </summary>
    public static int MaxUnlockCoin
    {
        get
        {
            // UIItemReviveCoin treats this as the number of unlocked revive slots and also as the
            // cap on coins held, so lowering it below Coins leaves coins that have no slot shown
            // for them.
            return m_gameData.MaxUnlockCoin;
        }
        set
        {
            m_gameData.MaxUnlockCoin = value;
        }
    }

    /// <summary>
    /// 设置购买加速复活凹槽
    /// </summary>
    public static bool IsBuyReviveCoinGroove
    {
        get
        {
            // Stored as an int: any nonzero value reads as true, and writing stores 1 or 0.
            // BoughtRemoveAds and IsFirstReview below use the same mapping.
            return m_gameData.IsBuyReviveCoinGroove == 0 ? false : true;
        }
        set
        {
            m_gameData.IsBuyReviveCoinGroove = value ? 1 : 0;
        }
    }

    /// <summary>
    /// 教学场
    /// </summary>
    public static int TutrialStep
    {
        get
        {
            return m_gameData.TutrialStep;
        }
        set
        {
            m_gameData.TutrialStep = value;
        }
    }

    #region buff
    /// <summary>
    /// 激活的buff类型
    /// </summary>
    public static BuffType ActiveBuffType
    {
        // The stored int is cast straight to BuffType. A value outside the enum's named members
        // comes back as that raw number, with no exception.
        get { return (BuffType)m_gameData.ActiveBuffType; }
        set { m_gameData.ActiveBuffType = (int)value; }
    }


    /// <summary>
    /// buff过期时间
    /// </summary>
    public static DateTime BuffExpirationTime
    {
        get
        {
            DateTime dateTime;
            // The result of TryParse is ignored. An empty or unparsable string therefore yields
            // DateTime.MinValue, which is earlier than any real time.
            DateTime.TryParse(m_gameData.BuffExpirationTime, out dateTime);
            return dateTime;
        }
        // Saved with the current culture's format and read back with the same culture's parser, so
        // the two round-trip only while that culture stays the same.
        set { m_gameData.BuffExpirationTime = value.ToString(); }
    }


    /// <summary>
    /// 激活buff值
    /// </summary>
    public static float ActiveBuffValue
    {
        get { return m_gameData.ActiveBuffValue; }
        set { m_gameData.ActiveBuffValue = value; }
    }

    #endregion

    /// <summary>
    /// 是第几次安装的玩家
    /// </summary>
    public static int FirstGame
    {
        get { return m_gameData.FirstGame; }
        set { m_gameData.FirstGame = value; }
    }

    /// <summary>
    /// 控制插屏广告、解锁复活机制的变量
    /// </summary>
    public static int ControlInterstitial
    {
        get { return m_gameData.ControlInterstitial; }
        set { m_gameData.ControlInterstitial = value; }
    }

    /// <summary>
    /// 记录玩家是否购买解除广告
    /// </summary>
    public static bool BoughtRemoveAds
    {
        get { return m_gameData.BoughtRemoveAds == 0 ? false : true; }
        set { m_gameData.BoughtRemoveAds = value ? 1 : 0; }
    }

    /// <summary>
    /// 控制是否是第一次Review游戏
    /// </summary>
    public static bool IsFirstReview
    {
        get { return m_gameData.IsFirstReview == 0 ? false : true; }
        set { m_gameData.IsFirstReview = value ? 1 : 0; }
    }


    /// <summary>
    /// 控制review，加载的时候弹框用
    /// </summary>
    public static int ControlReview
    {
        get { return m_gameData.ControlReview; }
        set { m_gameData.ControlReview = value; }
    }

    /// <summary>
    /// 当前关卡配置json的版本号
    /// </summary>
    public static string CurrentVision
    {
        get { return m_gameData.CurrentVision; }
        set { m_gameData.CurrentVision = value; }
    }



    /// <summary>
    /// 这里保存玩家之前在那一关的记录，换关卡的时候要用
    /// </summary>
    public static int PreLevel
    {
        get { return m_gameData.PreLevel; }
        set { m_gameData.PreLevel = value; }
    }



    /// <summary>
    /// 是否显示第1关教学界面 bool
    /// </summary>
    public static bool isShowTutorialLevel1
    {
        // The mapping is inverted: a stored 0 reads as true (show the level 1 tutorial) and any
        // other value reads as false. Setting false writes 1. The level 2, 3 and 4 flags below
        // follow the same rule.
        get { return m_gameData.isShowTutorialLevel1 == 0 ? true : false; }
        set { m_gameData.isShowTutorialLevel1 = value ? 0 : 1; }
    }
    /// <summary>
    /// 是否显示第2关教学界面 bool
    /// </summary>
    public static bool isShowTutorialLevel2
    {
        get { return m_gameData.isShowTutorialLevel2 == 0 ? true : false; }
        set { m_gameData.isShowTutorialLevel2 = value ? 0 : 1; }
    }
    /// <summary>
    /// 是否显示第3关教学界面 bool
    /// </summary>
    public static bool isShowTutorialLevel3
    {
        get { return m_gameData.isShowTutorialLevel3 == 0 ? true : false; }
        set { m_gameData.isShowTutorialLevel3 = value ? 0 : 1; }
    }
    /// <summary>
    /// 是否显示第4关教学界面 bool
    /// </summary>
    public static bool isShowTutorialLevel4
    {
        get { return m_gameData.isShowTutorialLevel4 == 0 ? true : false; }
        set { m_gameData.isShowTutorialLevel4 = value ? 0 : 1; }
    }

    /// <summary>
    /// 游戏过程中是否观看过教学当前类型
    /// </summary>
    public static string MenuTutorial
    {
        get { return m_gameData.MenuTutorial; }
        set { m_gameData.MenuTutorial = value; }
    }

    /// <summary>
    /// 当前参与关卡1的累计次数
    /// </summary>
    public static int PlayedCountLevel1
    {
        get { return m_gameData.PlayedCountLevel1; }
        set { m_gameData.PlayedCountLevel1 = value; }
    }
    /// <summary>
    /// 当前参与关卡2的累计次数
    /// </summary>
    public static int PlayedCountLevel2
    {
        get { return m_gameData.PlayedCountLevel2; }
        set { m_gameData.PlayedCountLevel2 = value; }
    }
    /// <summary>
    /// 当前参与关卡3的累计次数
    /// </summary>
    public static int PlayedCountLevel3
    {
        get { return m_gameData.PlayedCountLevel3; }
        set { m_gameData.PlayedCountLevel3 = value; }
    }
    /// <summary>
    /// 当前参与关卡4的累计次数
    /// </summary>
    public static int PlayedCountLevel4
    {
        get { return m_gameData.PlayedCountLevel4; }
        set { m_gameData.PlayedCountLevel4 = value; }
    }
    
    /// <summary>
    /// 当前观看的关卡1教学次数
    /// </summary>
    public static int WacthedTutorialLevel1
    {
        get { return m_gameData.WacthedTutorialLevel1; }
        set { m_gameData.WacthedTutorialLevel1 = value; }
    }
    /// <summary>
    /// 当前观看的关卡2教学次数
    /// </summary>
    public static int WacthedTutorialLevel2
    {
        get { return m_gameData.WacthedTutorialLevel2; }
        set { m_gameData.WacthedTutorialLevel2 = value; }
    }
    /// <summary>
    /// 当前观看的关卡3教学次数
    /// </summary>
    public static int WacthedTutorialLevel3
    {
        get { return m_gameData.WacthedTutorialLevel3; }
        set { m_gameData.WacthedTutorialLevel3 = value; }
    }
    /// <summary>
    /// 当前观看的关卡4教学次数
    /// </summary>
    public static int WacthedTutorialLevel4
    {
        get { return m_gameData.WacthedTutorialLevel4; }
        set { m_gameData.WacthedTutorialLevel4 = value; }
    }


    public static void CalulatorPlayedCountLevel()
    {
        // Reads the current level from GameInit. Ids 1 to 4 increment their own counter. Because
        // each counter is a property, ++ reads through GameData and then writes the new value back
        // through it. Any other id changes nothing. Example: with LevelID 3 and PlayedCountLevel3
        // at 5, it becomes 6.
        switch (SingleClass<GameInit>.Instance.LevelID)
        {
            case 1:
                PlayedCountLevel1++;
                break;
            case 2:
                PlayedCountLevel2++;
                break;
            case 3:
                PlayedCountLevel3++;
                break;
            case 4:
                PlayedCountLevel4++;
                break;
            default:
                break;
        }
    }

    public static void CalulatorWacthedTutorialLevel()
    {
        // Same dispatch for tutorial views. A LevelID of 0 or 5 leaves all four counters
        // unchanged.
        switch (SingleClass<GameInit>.Instance.LevelID)
        {
            case 1:
                WacthedTutorialLevel1++;
                break;
            case 2:
                WacthedTutorialLevel2++;
                break;
            case 3:
                WacthedTutorialLevel3++;
                break;
            case 4:
                WacthedTutorialLevel4++;
                break;
            default:
                break;
        }
    }
    #endregion
}
