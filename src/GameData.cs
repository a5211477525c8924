/*
 * Holds the player's single saved game record: currency, ad and review counters, buff state,
 * tutorial flags and per-level play counts. LoadGameData reads the first row of the GameData table
 * as text, parses it into a dictionary, and FromDic copies it into fields. Every property setter
 * and currency change writes its own column straight back through CommonManager, so fields and
 * table stay in step with no separate save. The static column arrays describe the table for
 * CheckTable.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class GameData
{
    //玩家数据
    private int m_coins;
    //玩家钻石
    private int m_golds;

    private string m_dailyRewardTime;
    private string m_dayNum;
    /// <summary>
    /// colNames, colTypes and gameDatas are parallel arrays of 32 entries. Entry i of each names,
    /// types and gives the starting value of the same column; for example, entry 16 is
    /// ControlReview, type int, starting at 1. A new column must be added to all three at the same
    /// position.
    /// </summary>
    public static string[] colNames = new string[]{"coins", "golds", "DailyRewardTime", "DayNum", "test", "LastVideoAdvertTime"
       , "MaxUnlockCoin", "IsBuyReviveCoinGroove", "TutrialStep", "ActiveBuffType", "BuffExpirationTime", "ActiveBuffValue",
       "FirstGame", "ControlInterstitial", "BoughtRemoveAds", "IsFirstReview", "ControlReview", "CurrentVision", "preLevel", "isShowTutorialLevel1",
       "isShowTutorialLevel2", "isShowTutorialLevel3", "isShowTutorialLevel4", "menusTutorial", "PlayedCountLevel1", "PlayedCountLevel2", "PlayedCountLevel3" , "PlayedCountLevel4",
       "WacthedTutorialLevel1", "WacthedTutorialLevel2", "WacthedTutorialLevel3", "WacthedTutorialLevel4"};

    // 各种数据类型
    public static string[] colTypes = new string[]{ "int", "int", "VARCHAR(20)", "VARCHAR(10)", "VARCHAR(10)", "VARCHAR(20)"
        , "int", "int", "int", "int", "VARCHAR(20)", "VARCHAR(20)", "int", "int", "int", "int", "int", "VARCHAR(20)", "int", "int", "int", "int",
        "int", "VARCHAR(20)", "int", "int", "int", "int", "int", "int", "int", "int"};

    //一开始游戏记录设置
    public static string[] gameDatas = new string[]{0.ToString(),
        0.ToString(), "\"\"", 0 + "", "\" \"", "null", 0 + "", 0 + "", 0 + "", 0 + "", "\" \"", 0 + "",
        0 + "", 0 + "", 0 + "", 0 + "", 1 + "" , "0", "0", "0", "0", "0", "0", "10101010", "0", "0", "0", "0", "0", "0", "0", "0"
    };

    private int m_maxUnlockCoin;//最大解锁Coin时需要花费的Coin

    private int m_isBuyReviveCoinGroove;//是否已购买复活Coin

    private int m_TutrialStep;//教学步骤

    private int m_firstGame;//是第几次进游戏2019/10/15

    private int m_ControlInterstitial;//控制插屏广告显示次数

    private int m_BoughtRemoveAds;//是否购买了去广告产品

    private int m_IsFirstReview;//是否弹出过评价窗口

    private int m_ControlReview;//控制评价窗口显示的次数

    private string m_CurrentVision;//保存当前版本号

    private string m_MenuTutorial;

    private int m_PlayedCountLevel1;

    private int m_PlayedCountLevel2;

    private int m_PlayedCountLevel3;

    private int m_PlayedCountLevel4;

    private int m_WacthedTutorialLevel1;

    private int m_WacthedTutorialLevel2;

    private int m_WacthedTutorialLevel3;

    private int m_WacthedTutorialLevel4;

    /// <summary>
    /// Stored in the column named menusTutorial, which differs from the property name.
    /// </summary>
    public string MenuTutorial
    {
        get { return m_MenuTutorial; }
        set
        {
            m_MenuTutorial = value;
            UpdateField("menusTutorial", m_MenuTutorial);
        }
    }

    /// <summary>
    /// Each setter here stores the value and writes it to its column at once, so every assignment
    /// is one database write, even when the value is unchanged.
    /// </summary>
    public int FirstGame
    {
        get { return m_firstGame; }
        set
        {
            m_firstGame = value;
            UpdateIntField("FirstGame", m_firstGame);
        }
    }

    public int BoughtRemoveAds
    {
        get { return m_BoughtRemoveAds; }
        set
        {
            m_BoughtRemoveAds = value;
            UpdateIntField("BoughtRemoveAds", m_BoughtRemoveAds);
        }
    }

    public int ControlInterstitial
    {
        get { return m_ControlInterstitial;}
        set
        {
            m_ControlInterstitial = value;
            UpdateIntField("ControlInterstitial", m_ControlInterstitial); 
        }
    }

    /// <summary>
    /// 当前激活Buff类型
    /// </summary>
    private int m_activeBuffType;

    public int ActiveBuffType
    {
        get { return m_activeBuffType; }
        set
        {
            m_activeBuffType = value;
            UpdateIntField("ActiveBuffType", m_activeBuffType);
        }
    }

    /// <summary>
    /// Buff到期时间
    /// </summary>
    private string m_buffExpirationTime;

    public string BuffExpirationTime
    {
        get { return m_buffExpirationTime; }
        set
        {
            m_buffExpirationTime = value;
            UpdateField("BuffExpirationTime", m_buffExpirationTime);
        }
    }

    /// <summary>
    /// Read-only; AddCoins and RemoveCoins change the balance and save each change.
    /// </summary>
    public int Coins
    {
        get { return m_coins;}
    }



    public int Golds
    {
        get { return m_golds; }
    }

    public string DailyRewardTime
    {
        get { return m_dailyRewardTime; }
        set
        {
            m_dailyRewardTime = value;
            UpdateField("DailyRewardTime", m_dailyRewardTime);
        }
    }

    public string DayNum
    {
        get { return m_dayNum; }
        set
        {
            m_dayNum = value;
            UpdateField("DayNum", m_dayNum);
        }
    }

    private string m_lastVideoAdvertTime;//上次看视频广告的时间

    public string LastVideoAdvertTime
    {
        get { return m_lastVideoAdvertTime; }
        set
        {
            m_lastVideoAdvertTime = value;
            UpdateField("LastVideoAdvertTime", m_lastVideoAdvertTime);
        }
    }

    public int MaxUnlockCoin
    {
        get { return m_maxUnlockCoin; }
        set
        {
            m_maxUnlockCoin = value;
            UpdateIntField("MaxUnlockCoin", m_maxUnlockCoin);

        }
    }

    public int IsBuyReviveCoinGroove
    {
        get { return m_isBuyReviveCoinGroove; }
        set
        {
            m_isBuyReviveCoinGroove = value;
            UpdateIntField("IsBuyReviveCoinGroove", m_isBuyReviveCoinGroove);

        }
    }

    public int TutrialStep
    {
        get { return m_TutrialStep; }
        set
        {
            m_TutrialStep = value;
            UpdateIntField("TutrialStep", m_TutrialStep);

        }
    }

    /// <summary>
    /// The backing field m_activeBuffValue is declared further down; the value is saved through
    /// UpdateFloatField.
    /// </summary>
    public float ActiveBuffValue
    {
        get { return m_activeBuffValue; }
        set
        {
            m_activeBuffValue = value;
            UpdateFloatField("ActiveBuffValue", m_activeBuffValue);
        }
    }

    /// <summary>
    /// Saved through UpdateFloatField, so the int is converted to float for the write; FromDic
    /// reads the column back with GetInt.
    /// </summary>
    public int IsFirstReview
    {
        get { return m_IsFirstReview; }
        set
        {
            m_IsFirstReview = value;
            UpdateFloatField("IsFirstReview", m_IsFirstReview);
        }
    }

    /// <summary>
    /// Saved the same way as IsFirstReview.
    /// </summary>
    public int ControlReview
    {
        get { return m_ControlReview; }
        set
        {
            m_ControlReview = value;
            UpdateFloatField("ControlReview", m_ControlReview);
        }
    }

    public string CurrentVision {
        get { return m_CurrentVision; }
        set
        {
            m_CurrentVision = value;
            UpdateField("CurrentVision", m_CurrentVision);
        }
    }


    private int m_preLeve;
    // 记录上一次打开的关卡 ， 如果是死关 就从这一关继续开始
    public int PreLevel {
        get { return m_preLeve; }
        set
        {
            m_preLeve = value;
            UpdateIntField("preLevel", m_preLeve);

        }
    }

    // 第一关是否展示教学的标记
    private int m_isShowTutorialLevel1;

    public int isShowTutorialLevel1 {
        get { return m_isShowTutorialLevel1; }
        set
        {
            m_isShowTutorialLevel1 = value;
            UpdateIntField("isShowTutorialLevel1", m_isShowTutorialLevel1);

        }
    }

    // 第二关是否展示教学的标记
    private int m_isShowTutorialLevel2;

    public int isShowTutorialLevel2
    {
        get { return m_isShowTutorialLevel2; }
        set
        {
            m_isShowTutorialLevel2 = value;
            UpdateIntField("isShowTutorialLevel2", m_isShowTutorialLevel2);

        }
    }

    // 第三关是否展示教学的标记
    private int m_isShowTutorialLevel3;

    public int isShowTutorialLevel3
    {
        get { return m_isShowTutorialLevel3; }
        set
        {
            m_isShowTutorialLevel3 = value;
            UpdateIntField("isShowTutorialLevel3", m_isShowTutorialLevel3);

        }
    }

    // 第四关是否展示教学的标记
    private int m_isShowTutorialLevel4;

    public int isShowTutorialLevel4
    {
        get { return m_isShowTutorialLevel4; }
        set
        {
            m_isShowTutorialLevel4 = value;
            UpdateIntField("isShowTutorialLevel4", m_isShowTutorialLevel4);
        }
    }

    // 第一关关卡是第几次打开


    public int PlayedCountLevel1
    {
        get { return m_PlayedCountLevel1; }
        set
        {
            m_PlayedCountLevel1 = value;
            UpdateIntField("PlayedCountLevel1", m_PlayedCountLevel1);

        }
    }

    // 第二关关卡是第几次打开
    public int PlayedCountLevel2
    {
        get { return m_PlayedCountLevel2; }
        set
        {
            m_PlayedCountLevel2 = value;
            UpdateIntField("PlayedCountLevel2", m_PlayedCountLevel2);

        }
    }

    // 第三关关卡是第几次打开
    public int PlayedCountLevel3
    {
        get { return m_PlayedCountLevel3; }
        set
        {
            m_PlayedCountLevel3 = value;
            UpdateIntField("PlayedCountLevel3", m_PlayedCountLevel3);

        }
    }

    // 第四关关卡是第几次打开
    public int PlayedCountLevel4
    {
        get { return m_PlayedCountLevel4; }
        set
        {
            m_PlayedCountLevel4 = value;
            UpdateIntField("PlayedCountLevel4", m_PlayedCountLevel4);

        }
    }

    // 是否看过第一关教学
    public int WacthedTutorialLevel1
    {
        get { return m_WacthedTutorialLevel1; }
        set
        {
            m_WacthedTutorialLevel1 = value;
            UpdateIntField("WacthedTutorialLevel1", m_WacthedTutorialLevel1);
        }
    }

    // 是否看过第二关教学
    public int WacthedTutorialLevel2
    {
        get { return m_WacthedTutorialLevel2; }
        set
        {
            m_WacthedTutorialLevel2 = value;
            UpdateIntField("WacthedTutorialLevel2", m_WacthedTutorialLevel2);
        }
    }

    // 是否看过第三关教学
    public int WacthedTutorialLevel3
    {
        get { return m_WacthedTutorialLevel3; }
        set
        {
            m_WacthedTutorialLevel3 = value;
            UpdateIntField("WacthedTutorialLevel3", m_WacthedTutorialLevel3);
        }
    }

    // 是否看过第四关教学
    public int WacthedTutorialLevel4
    {
        get { return m_WacthedTutorialLevel4; }
        set
        {
            m_WacthedTutorialLevel4 = value;
            UpdateIntField("WacthedTutorialLevel4", m_WacthedTutorialLevel4);
        }
    }

    /// <summary>
    /// Buff类型的值
    /// </summary>
    private float m_activeBuffValue;

    /// <summary>
    /// Starts empty and is replaced on each LoadGameData; CheckTable receives whatever it holds at
    /// call time.
    /// </summary>
    private Dictionary<string, object> dicGameData = new Dictionary<string, object>();

    /// <summary>
    /// Every read and write in this class targets this table.
    /// </summary>
    private string tableName = "GameData";

    /// <summary>
    /// 从字典中获取数据
    /// </summary>
    public void FromDic()
    {
        // Copies the dictionary into the backing fields without writing anything back. An empty
        // dictionary logs a warning and leaves every field as it was. A missing key takes the
        // default passed, 0 or the empty string. The test column is not read.
        if (dicGameData.Count == 0)
        {
            Debug.LogWarning("dicGameData was empty");
            return;
        }

        m_coins = dicGameData.GetInt("coins", 0);
        m_golds = dicGameData.GetInt("golds", 0);
        m_dailyRewardTime = dicGameData.GetStringt("DailyRewardTime", string.Empty);
        m_dayNum = dicGameData.GetStringt("DayNum", string.Empty);
        m_lastVideoAdvertTime = dicGameData.GetStringt("LastVideoAdvertTime", string.Empty);
        m_maxUnlockCoin = dicGameData.GetInt("MaxUnlockCoin", 0);
        m_isBuyReviveCoinGroove = dicGameData.GetInt("IsBuyReviveCoinGroove", 0);
        m_TutrialStep = dicGameData.GetInt("TutrialStep", 0);
        m_activeBuffType = dicGameData.GetInt("ActiveBuffType", 0);
        m_buffExpirationTime = dicGameData.GetStringt("BuffExpirationTime", string.Empty);
        m_activeBuffValue = dicGameData.GetFloat("ActiveBuffValue", 0);
        m_firstGame = dicGameData.GetInt("FirstGame", 0);
        m_ControlInterstitial = dicGameData.GetInt("ControlInterstitial", 0);
        m_BoughtRemoveAds = dicGameData.GetInt("BoughtRemoveAds", 0);
        m_IsFirstReview = dicGameData.GetInt("IsFirstReview", 0);
        m_ControlReview = dicGameData.GetInt("ControlReview", 0);
        m_CurrentVision = dicGameData.GetStringt("CurrentVision", string.Empty);
        m_preLeve = dicGameData.GetInt("preLevel", 0);
        m_isShowTutorialLevel1 = dicGameData.GetInt("isShowTutorialLevel1", 0);
        m_isShowTutorialLevel2 = dicGameData.GetInt("isShowTutorialLevel2", 0);
        m_isShowTutorialLevel3 = dicGameData.GetInt("isShowTutorialLevel3", 0);
        m_isShowTutorialLevel4 = dicGameData.GetInt("isShowTutorialLevel4", 0);
        m_MenuTutorial = dicGameData.GetStringt("menusTutorial", string.Empty);
        m_PlayedCountLevel1 = dicGameData.GetInt("PlayedCountLevel1", 0);
        m_PlayedCountLevel2 = dicGameData.GetInt("PlayedCountLevel2", 0);
        m_PlayedCountLevel3 = dicGameData.GetInt("PlayedCountLevel3", 0);
        m_PlayedCountLevel4 = dicGameData.GetInt("PlayedCountLevel4", 0);

        m_WacthedTutorialLevel1 = dicGameData.GetInt("WacthedTutorialLevel1", 0);
        m_WacthedTutorialLevel2 = dicGameData.GetInt("WacthedTutorialLevel2", 0);
        m_WacthedTutorialLevel3 = dicGameData.GetInt("WacthedTutorialLevel3", 0);
        m_WacthedTutorialLevel4 = dicGameData.GetInt("WacthedTutorialLevel4", 0);
    }

    public void LoadGameData()
    {
        // Only the first row returned is used; an empty result makes the [0] index throw.
        var gameDataStr = CommonManager.instance.LoadGameData(tableName)[0];
        dicGameData = new Dictionary<string, object>();

        string[] gameArr = gameDataStr.Split(';');
        string[] data = null;
        for (int j = 0; j < gameArr.Length; j++)
        {
            data = gameArr[j].Split(',');
            // Segments that do not split into exactly two parts on ',' are skipped, such as the
            // empty segment after a trailing ';'. A repeated name throws from Dictionary.Add.
            if (data.Length != 2)
            {
                continue;
            }
            dicGameData.Add(data[0], data[1]);
        }
        FromDic();
    }

    public void CheckTable()
    {
        // Passes the column arrays and starting values to CommonManager; dicGameData is still
        // empty if LoadGameData has not run.
        CommonManager.instance.CheckTable(tableName, dicGameData, colNames, colTypes, gameDatas);
    }

    public void AddCoins(int coins)
    {
        // Negative amounts are logged and ignored; otherwise the new total is saved.
        if (coins < 0)
        {
            Debug.Log("coins should be positive: " + coins);
            return;
        }
        m_coins += coins;
        UpdateIntField("coins", m_coins);
    }

    public void AddGolds(int golds)
    {
        if (golds < 0)
        {
            Debug.Log("coins should be positive: " + golds);
            return;
        }
        m_golds += golds;
        UpdateIntField("golds", m_golds);
    }

    public void RemoveCoins(int coins)
    {
        // Rejects negative amounts and any removal that would go below zero. With 50 coins,
        // RemoveCoins(80) logs an error and changes nothing, while RemoveCoins(50) leaves 0.
        if (coins < 0)
        {
            Debug.Log("coins should be positive: " + coins);
            return;
        }
        if (m_coins - coins < 0)
        {
            Debug.LogError("coins total should be positive: " + m_coins + ", " + coins);
            return;
        }
        
        m_coins -= coins;
        UpdateIntField("coins", m_coins);
    }

    public void RemoveGolds(int golds)
    {
        // Same rules as RemoveCoins, applied to golds.
        if (golds < 0)
        {
            Debug.Log("golds should be positive: " + golds);
            return;
        }
        if (m_golds - golds < 0)
        {
            Debug.LogError("golds total should be positive: " + m_golds + ", " + golds);
            return;
        }
        m_golds -= golds;
        UpdateIntField("golds", m_golds);
    }

    public void UpdateField(string fieldName, string value)
    {
        // Writes one text column of this table.
        CommonManager.instance.UpdateStringField(tableName, fieldName, value);
    }

    public void UpdateIntField(string fieldName, int value)
    {
        CommonManager.instance.UpdateIntField(tableName, fieldName, value);
    }

    public void UpdateFloatField(string fieldName, float value)
    {
        CommonManager.instance.UpdateFloatField(tableName, fieldName, value);
    }


    /// <summary>
    /// 今天是否需要弹出可以领取免费钞票（大于一天领取一次）
    /// </summary>
    /// <returns></returns>
    public bool DailyRewardPop()
    {
        // Returns true when no reward time is stored, whether empty or blank, or when the stored
        // day is before today.
        if (string.IsNullOrEmpty(DailyRewardTime.Trim()))
        {
            return true;
        }
        return IsPassDay(DailyRewardTime);

    }

    /// <summary>
    /// Compares calendar dates only, ignoring the time. A time stored at 23:59 yesterday counts as
    /// passed at 00:01 today, while any time earlier today does not. Convert.ToDateTime parses with
    /// the current culture and throws FormatException on text it cannot read.
    /// </summary>
    public bool IsPassDay(string time)
    {
        DateTime spendTime = Convert.ToDateTime(time);
        return DateTime.Now.Date > spendTime.Date;
    }
}
