/*
 * Runs the shared life cycle of one fight scene. It finds the scene and UI objects, shows a
 * three-second countdown, gates per-frame work, maps level numbers to data rows, ends the round
 * with an optional video ad and saves a better score. Subclasses hook in through OnStart,
 * OnUpdate, Init, Go, Over and Again, while this class owns the scene lookup and the countdown
 * coroutine. The game state is one static field, so every FightBase instance reads and writes the
 * same value. Level tuning data is loaded from the GKDate JSON resource into static fields that
 * all fights share.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 战斗中的Base类，不然万一之后要加接口又不想把所有类名称都改掉。。。
/// </summary>
public class FightBaseBase : MonoBehaviour
{

}

public class FightBase : FightBaseBase
{
    /// <summary>
    /// JsonUtility only fills classes marked Serializable, and it matches fields to JSON keys by
    /// exact name, leaving unmatched fields at their defaults.
    /// </summary>
    [System.Serializable]
    public class TheGkDate
    {
        public int Gkid;

        public float RenX;//人物起始位置

        public float InitDownSpeed;//初始落体速度

        public float DownSpeedPerAdd;//落体速度每次加不分

        public float DownSpeedMax;//落体速度最大值

        public float CreateGunTimeInit;//初始创建笔触时间

        public float CreateGunTimeMin;//最小值

        public float CreateGunTimePreAdd;//每次减少多少

        /// <summary>
        /// Kept as raw text; nothing in this class parses it.
        /// </summary>
        public string CreateGunTimeChangScore;//时间改变对应的分数

        public string CreateGunTimeChang;//时间改变

        public float GunScaleXmin;//创建笔触的最小比例

        public float GunScaleXmax;// 最大

        public float ChangeBallTimeInit;//初始改变小球颜色时间

        public float ChangeBallTimeMin;//改变颜色时间最小值

        public float ChangeBallTimePreAdd;//改变颜色时间每次增加值;

        public float ChangeGameTypeScorMin;//更改游戏方式分数开始时间

        public float ChangeGameTypeScorMax;//更改游戏方式分数结束时间

        /// <summary>
        /// GetLevelIDs parses the part before the first '-' as an integer, so that part must be
        /// numeric or int.Parse throws.
        /// </summary>
        public string LevelID;
    }

    /// <summary>
    /// JsonUtility cannot read a bare top-level array, so the file's rows must sit under a
    /// TheGkDates key.
    /// </summary>
    [System.Serializable]
    public class GkDate
    {
        public TheGkDate[] TheGkDates;
    }

    /// <summary>
    /// Static, so one state is shared by every fight instance and keeps its value across scene
    /// loads.
    /// </summary>
    private static GameState m_state;//游戏状态

    public static GameState GetGameState => m_state;

    /// <summary>
    /// Write-only; isOver goes through here, while ShowCountDown and GoDaojishi set m_state
    /// directly.
    /// </summary>
    public static GameState SetGameState { set { m_state = value; } }

    /// <summary>
    /// 当前关卡ID
    /// </summary>
    public int gkid
    {
        get;
        set;
    }

    public int TouchTimes;

    /// <summary>
    /// 分数
    /// </summary>
    public int Score
    {
        get;
        set;
    }

    /// <summary>
    /// 成功次数
    /// </summary>
    public int SuccessTime
    {
        get;
        set;
    }

    protected Transform UIRootOver;//ui层面的父类

    /// <summary>
    /// 顶部分数UILlabel
    /// </summary>
    protected UILabel SclorLabel;

    protected GameObject FightCamera;

    public Transform ParentTransform;

    public Transform RootTransform;

    /// <summary>
    /// 左边的墙壁位置
    /// </summary>
    public float LeftPosX;

    /// <summary>
    /// 右边的墙壁位置
    /// </summary>
    public float RightPosX;

    /// <summary>
    /// 人初始化的Y的位置
    /// </summary>
    protected float RenInitPosy;

    /// <summary>
    /// 人高度
    /// </summary>
    public float RenH;

    /// <summary>
    /// Field initializers run when the component is created and read the GameInit singleton at that
    /// moment; Init reads it again to pick up a later value.
    /// </summary>
    public PostionType WhiteRenPos= SingleClass<GameInit>.Instance.GKWhiteRenInitPos;
    public PostionType BlackRenPos= SingleClass<GameInit>.Instance.GKBlackRenInitPos;

    public int OldUserScore;

    public int OldUserStarNum;

    /// <summary>
    /// Datte里面的关卡id
    /// </summary>
    public int Datteid;

    /// <summary>
    /// 是否结束
    /// </summary>
    public bool isOver
    {
        get
        {
            return GetGameState == GameState.Over;
        }

        set
        {
            // Setting false goes straight to Fight, not back to Waiting, Pause or PauseCountDown.
            SetGameState = value ? GameState.Over : GameState.Fight;
        }
    }

    /// <summary>
    /// 其他分数
    /// </summary>
    public int OtherScore
    {
        get;
        set;
    }

    private GameObject OverObj;

    private GameObject Countdown;
    /// <summary>
    /// ShowCountDown resets this to 3, and GoDaojishi lowers it by one each second.
    /// </summary>
    private int times = 3;//倒计时时间

    /// <summary>
    /// Filled by LoadJson and shared by all fights.
    /// </summary>
    public static GkDate theGkDate;

    /// <summary>
    /// Distinct level numbers built by GetLevelIDs, in first-seen order.
    /// </summary>
    public static int[] levelIDs;

    public float mainCamareSize;

    public enum GameState
    {
        None,
        Fight,
        Over,
        Waiting,
        Pause,
        PauseCountDown
    }

    /// <summary>
    /// For MGk levels the scene objects and the hidden Over window are set up here on enable; NGk
    /// levels do this in Start instead, which also starts the countdown.
    /// </summary>
    void OnEnable()
    {
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.NGk)
        {
        }
        else if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)
        {
            UIRootOver = GameObject.Find("UIRootOver").transform;
            SclorLabel = GameObject.Find("LabScoreTop").GetComponent<UILabel>();
            FightCamera = GameObject.Find("FightCamera");
            ParentTransform = GameObject.Find("Parent").transform;
            // Orthographic size is half the view height, so y = -size puts Parent at the bottom
            // edge of the view when the camera is centered on y = 0.
            ParentTransform.position = new Vector3(ParentTransform.position.x, -Camera.main.orthographicSize);
            RootTransform = GameObject.Find("Root").transform;

            OverObj = SingleClass<UIWindowMgr>.Instance.LoadWindow(WindowType.Over);
            OverObj.transform.parent = UIRootOver;
            OverObj.transform.localScale = Vector3.one;
            // Loaded now but kept hidden until LoadOverContainer shows it at the end of a round.
            NGUITools.SetActive(OverObj, false);
        }
    }

    void Start()
    {
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.NGk)
        {
            if(SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk&&SingleClass<GameInit>.Instance.NowGKid < 7)
            {
                return;
            }
            // NGk setup restarts the background, finds the scene objects, prepares the hidden Over
            // window, then starts the countdown.
            GameObject.Find("SpriteBg").GetComponent<SpriteBgCtrlSelf>().Again();
            UIRootOver = GameObject.Find("UIRootOver").transform;
            SclorLabel = GameObject.Find("LabScoreTop").GetComponent<UILabel>();
            FightCamera = GameObject.Find("FightCamera");
            ParentTransform = GameObject.Find("Parent").transform;
            ParentTransform.position = new Vector3(ParentTransform.position.x, -Camera.main.orthographicSize);
            RootTransform = GameObject.Find("Root").transform;

            OverObj = SingleClass<UIWindowMgr>.Instance.LoadWindow(WindowType.Over);
            OverObj.transform.parent = UIRootOver;
            OverObj.transform.localScale = Vector3.one;

            NGUITools.SetActive(OverObj, false);
            // Must come after UIRootOver is found, because the countdown window is parented under
            // it.
            ShowCountDown();
            UIRootOverCtrl.Instance.m_showShopHideObj.Add(OverObj);
        }
        else if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)
        {
            
        }
    }

    private void Update()
    {
        // On levels 1 and 3, subclass updates wait until the countdown window is hidden, which
        // GoDaojishi does at zero; this relies on ShowCountDown having assigned Countdown. Other
        // levels call OnUpdate every frame, even during the countdown.
        if(SingleClass<GameInit>.Instance.NowGKid == 1 || SingleClass<GameInit>.Instance.NowGKid == 3)
        {
            if (!Countdown.activeSelf)
            {
                OnUpdate();
            }
        }
        else
        {
            OnUpdate();
        }
    }

    /// <summary>
    /// 刚睁开眼睛的时候做什么
    /// </summary>
    protected virtual void OnAwake()
    {

    }

    /// <summary>
    /// 开始运行
    /// </summary>
    protected virtual void OnStart()
    {

    }

    /// <summary>
    /// 更新的时候做什么
    /// </summary>
    protected virtual void OnUpdate()
    {

    }

    /// <summary>
    /// Empty hook; subclasses supply the behavior.
    /// </summary>
    public virtual void Go(int type = 0)
    {

    }

    public virtual void Init(int TheGkId = 0, int Type = 0)
    {
        // With TheGkId 0, the level comes from NowGKid and the data row is one less: NowGKid 5
        // gives gkid 5 and Datteid 4, and score and success count are reset. A nonzero TheGkId
        // picks Datteid from the table below, keyed on NowGKid and TheGkId: NowGKid 9 with TheGkId
        // 3 gives Datteid 10. Pairs with no case keep the previous Datteid, and the score is not
        // reset.
        if (TheGkId == 0)
        {
            gkid = SingleClass<GameInit>.Instance.NowGKid;
            Datteid = gkid - 1;
            Score = 0;
            // Needs SclorLabel, found in OnEnable or Start, so Init must run after those.
            SclorLabel.text = Score.ToString();
            SuccessTime = 0;
        }
        else
        {
            gkid = TheGkId;
            if (SingleClass<GameInit>.Instance.NowGKid == 7)
            {
                if (TheGkId == 1)
                {
                    Datteid = 6;
                }
                else if (TheGkId == 2)
                {
                    Datteid = 7;
                }
            }
            if(SingleClass<GameInit>.Instance.NowGKid == 8)
            {
                Datteid = 8;
            }
            if (SingleClass<GameInit>.Instance.NowGKid == 9)
            {
                if (TheGkId == 1)
                {
                    Datteid = 9;
                }
                else if (TheGkId == 3)
                {
                    Datteid = 10;
                }
            }
            if (SingleClass<GameInit>.Instance.NowGKid == 10)
            {
                Datteid = 11;
            }
            if (SingleClass<GameInit>.Instance.NowGKid == 11)
            {
                Datteid = 12;
            }
            if (SingleClass<GameInit>.Instance.NowGKid == 12)
            {
                Datteid = 13;
            }
            if (SingleClass<GameInit>.Instance.NowGKid == 13)
            {
                if (TheGkId == 2)
                {
                    Datteid = 14;
                }
                else if (TheGkId == 3)
                {
                    Datteid = 15;
                }
            }
            if (SingleClass<GameInit>.Instance.NowGKid == 14)
            {
                Datteid = 16;
            }
            if (SingleClass<GameInit>.Instance.NowGKid == 15)
            {
                Datteid = 17;
            }
        }

        // Both branches refresh the start positions from GameInit.
        WhiteRenPos = SingleClass<GameInit>.Instance.GKWhiteRenInitPos;
        BlackRenPos = SingleClass<GameInit>.Instance.GKBlackRenInitPos;
    }

    protected virtual void InitRenPos()
    {

    }

    public virtual void Over()
    {
        // Marks the round over, then reads the stored score and star count for this level before
        // anything can save a new score. Stored data is indexed by LevelID - 1.
        Yodo1SDKManager.Instance.AnalyticsData(EventAnalyticsManager.FormatKeyLevelID("Game_Over_Level_{0}", SingleClass<GameInit>.Instance.LevelID), "1");
        isOver = true;

        OldUserScore = GKDataManager.Instance.getScoreByGkId(SingleClass<GameInit>.Instance.LevelID - 1);

        OldUserStarNum = GKDataManager.Instance.getStartNumByGkId(SingleClass<GameInit>.Instance.LevelID - 1);

        Debug.Log("成功次数 " + SuccessTime);

        TutorialTimeLineManager.instance.setIsShowTutorial(SuccessTime);


        
        // The flag is cleared first, so a later Over shows no ad unless something sets it again.
        // When the ad callback runs, a finished ad opens the Over window with data updating, and a
        // failed one opens it with isUpdateData false.
        if (Yodo1SDKManager.Instance.ShowVideoAdvert)
        {
            Yodo1SDKManager.Instance.ShowVideoAdvert = false;
            Yodo1SDKManager.Instance.AnalyticsData(EventAnalyticsManager.FormatKeyLevelID("GameOver_Ad_Play_Level_{0}", SingleClass<GameInit>.Instance.LevelID), "1");
            Yodo1SDKManager.Instance.ShowVideoAD((bool isSuccessful) =>
            {
                if (isSuccessful)
                {
                    //广告播放完成：isSuccessful == True, 玩家获得奖励，可以播放动画刷新显示
                    Debug.Log("ShowAd successful");
                    LoadOverContainer();
                    Yodo1SDKManager.Instance.AnalyticsData("GameOver_Ad_Finish", "1");

                }
                else
                {
                    //广告播放失败：isSuccessful == False
                    Debug.Log("showAd fail");
                    LoadOverContainer(false);
                }

            });
        }
        else
        {
            LoadOverContainer();
        }
    }

    /// <summary>
    /// Shows the Over window and passes isUpdateData on to OverContainerCenterCtrlSelf.Show.
    /// </summary>
    private void LoadOverContainer(bool isUpdateData = true)
    {
        OverObj.SetActive(true);
        OverObj.GetComponent<OverContainerCenterCtrlSelf>().Show(isUpdateData);
    }

    /// <summary>
    /// Filled by OnClearGameScene: childCount is the Root child count at the start, and clearCount
    /// is how many of those were destroyed.
    /// </summary>
    protected int clearCount;//当前清除物体数量
    protected int childCount;//需要清除的物体
    protected Transform clearTr;//清除物体

    /// <summary>
    /// 清除战场
    /// </summary>
    public virtual void OnClearGameScene()
    {
        // Hides the top widget and destroys every child of Root. Unity's Destroy takes effect at
        // the end of the frame, so childCount and the child indices stay stable while the loop
        // runs.
        UITopWeiget.Instance.gameObject.SetActive(false);
        clearCount = 0;
        childCount = RootTransform.childCount;
        clearTr = null;
        for (int i = 0; i < childCount; i++)
        {
            clearTr = RootTransform.GetChild(i);
            if (clearTr != null)
            {
                clearCount++;
                Destroy(clearTr.gameObject);
            }
        }
    }

    public virtual void Again(bool a_initData, bool a_clearGameScene = true)
    {
        // Optionally clears Root. With a_initData, it also moves Parent back to the bottom of the
        // view and destroys all its children except the one named Bottom. Index iteration works
        // because destroyed children stay in the hierarchy until the frame ends.
        if (a_clearGameScene)
        {
            OnClearGameScene();
        }
        

        if (a_initData)
        {
            ParentTransform.position = new Vector3(ParentTransform.position.x, -Camera.main.orthographicSize);

            for (int i = 0; i < ParentTransform.childCount; i++)
            {
                Transform tr = ParentTransform.GetChild(i);
                if (tr.gameObject.name != "Bottom")
                {
                    Destroy(tr.gameObject);
                }
            }
        }
    }

    protected void ShakeCamare(int type = 0)
    {
        // Adds a CameraShake to the fight camera on first use and reuses it afterwards; needs
        // FightCamera, found in OnEnable or Start.
        CameraShake cameraShake = FightCamera.GetComponent<CameraShake>();
        if (cameraShake == null)
        {
            cameraShake = FightCamera.AddComponent<CameraShake>();
        }
        cameraShake.Shake(type);
    }

    public void StoreScore()
    {
        //本地化存储数据
        Debug.Log("oldUserScore " + OldUserScore + " score " + Score + " levelid" + (SingleClass<GameInit>.Instance.LevelID - 1));
        // Writes Score only when it is strictly greater than OldUserScore, which Over reads, so
        // Over must run first; an equal score writes nothing.
        if (OldUserScore < Score)
        {
            GKDataManager.Instance.UpdateScoreByGkId(SingleClass<GameInit>.Instance.LevelID - 1, Score);
        }
    }

    public static void LoadJson()
    {
        // Assigns theGkDate before building levelIDs, since GetLevelIDs reads it.
        var jsonStr = SingleClass<ResourceMgr>.Instance.LoadJson("GKDate");
        theGkDate = JsonUtility.FromJson<GkDate>(jsonStr);
        levelIDs = GetLevelIDs();
    }

    private static int[] GetLevelIDs()
    {
        // Takes the text before the first '-' of each LevelID, parses it and keeps each number
        // once in first-seen order: "3-1", "3-2", "4-1" give [3, 4]. A LevelID with no '-' is
        // parsed whole.
        if (null == FightBase.theGkDate)
        {
            LoadJson();
        }
        List<int> levelIDList = new List<int>();
        TheGkDate theGkDate = null;
        for (int i=0; i < FightBase.theGkDate.TheGkDates.Length; i++)
        {
            theGkDate = FightBase.theGkDate.TheGkDates[i];
            var levelIDStr = theGkDate.LevelID.Split('-');
            int levelID = int.Parse(levelIDStr[0]);
            if (!levelIDList.Contains(levelID))
            {
                levelIDList.Add(levelID);
            }
        }
        return levelIDList.ToArray();
    }

    private void ShowCountDown()
    {
        // Hides the pause button, sets the state to Waiting, shows the countdown under UIRootOver
        // and starts GoDaojishi. The pause button comes back only when that coroutine finishes.
        PauseButtonCtrl.Instance.ButtonWideget.gameObject.SetActive(false);
        m_state = GameState.Waiting;
        Countdown = SingleClass<UIWindowMgr>.Instance.LoadWindow(WindowType.Countdown);
        Countdown.transform.parent = UIRootOver;
        
        Countdown.transform.Find("LabDaoJiShi").gameObject.SetActive(true);
        NGUITools.SetActive(Countdown, true);
        times = 3;
        Countdown.GetComponent<TweenScale>().PlayForward();
        StartCoroutine(GoDaojishi());
    }

    private IEnumerator GoDaojishi()
    {
        // Shows 3, 2 and 1 for one second each, then sets Fight, hides the countdown and calls
        // OnStart. Subclass start logic therefore runs about three seconds after ShowCountDown.
        Debug.Log("times " + times);
        while (times > 0)
        {
            Debug.Log("times " + times);
            Countdown.transform.Find("LabDaoJiShi").gameObject.GetComponent<UILabel>().text = times.ToString();
            yield return new WaitForSeconds(1f);
            times--;
        }
        if (times == 0)
        {
            m_state = GameState.Fight;
            Countdown.transform.gameObject.SetActive(false);
            OnStart();
            PauseButtonCtrl.Instance.ButtonWideget.gameObject.SetActive(true);
        }
    }
}
