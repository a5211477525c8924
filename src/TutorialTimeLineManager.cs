/*
 * Plays a per-level Timeline tutorial clip and decides what happens when it finishes. ShowTutorial
 * is the entry point. It records the mode, loads or reuses the level's Timeline prefab under
 * content, starts its PlayableDirector and fits the camera. It also starts polling CloseTutorial
 * every 0.5 seconds after a 2-second delay. CloseTutorial waits until the director's time stops
 * advancing, then shows the skip button, resets the view, or restarts the fight. SkipClick ends a
 * LevelClick tutorial by entering the fight and marking the level as seen. Seen state lives in
 * GameDataManager as per-level flags and as the MenuTutorial string of '0'-terminated entries.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Playables;

public class TutorialTimeLineManager : MonoBehaviour
{

    public TutorialType tutorialType = TutorialType.LevelClick;

    [SerializeField]
    Camera m_tutorialCamera;

    public GameObject content;

    public GameObject timelineObj;

    public GameObject SkipButton;

    /// <summary>
    /// Assigned in Start, so it stays null until this component's first Start has run.
    /// </summary>
    public static TutorialTimeLineManager instance;

    PlayableDirector director;


    /// <summary>
    /// The currently loaded Timeline prefab, kept between plays so the same level's clip is reused
    /// instead of loaded again.
    /// </summary>
    GameObject t_LevelPrefab;
    /// <summary>
    /// One-based level number (levelid + 1), used to build the prefab name TimelineLevelN;
    /// SkipClick subtracts 1 to get back the zero-based index.
    /// </summary>
    int GKid;
    /// <summary>
    /// Director time read at the previous poll, rounded to two decimals; isEnd compares against it
    /// and initTimeLine resets it to 0.
    /// </summary>
    float AnimationTime;
    /// <summary>
    /// Entries parsed from GameDataManager.MenuTutorial by LevelClickShowTutoral and written back
    /// by setLevelTutorial.
    /// </summary>
    ArrayList LevelclickTutorialList = new ArrayList();

    void Start()
    {
        instance = this;
    }
    void OnEnable()
    {
        // OnEnable runs before Start on first activation, so the view is hidden and reset every
        // time the object is enabled, before instance is assigned.
        initTimeLine();
    }

    //播放TimeLine
    public void TimeLinePlay(int levelid)
    {
        // Only LevelClick tutorials hide the skip button while playing; CloseTutorial shows it
        // once the clip has ended.
        if (tutorialType == TutorialType.LevelClick)
        {
            SkipButton.SetActive(false);
        }
        else {
            SkipButton.SetActive(true);
        }
        loadTutorialPrefab();
        content.SetActive(true);
        timelineObj.SetActive(true);
        // director comes from the prefab that loadTutorialPrefab just loaded or reused, so that
        // call must come first.
        director.Play();
    }

    /// <summary>
    /// 初始化TimelineObj
    /// </summary>
    public void initTimeLine()
    {
        timelineObj.SetActive(false);
        content.SetActive(false);
        SkipButton.SetActive(false);
        AnimationTime = 0;

    }

    //主入口函数
    public void ShowTutorial(int levelid, TutorialType tutorialType)
    {
        // GKid must be set before TimeLinePlay, because loadTutorialPrefab builds the prefab name
        // from it; levelid 0 loads TimelineLevel1.
        GKid = levelid + 1;
        this.tutorialType = tutorialType;
        TimeLinePlay(levelid);
        //每隔0.5秒调用一次，检查动画是否结束
        InvokeRepeating("CloseTutorial", 2, 0.5f);

        SetCamera();
    }

    public void CloseTutorial()
    {

        if (isEnd())
        {

            switch (tutorialType)
            {
                case TutorialType.LevelClick:
                    SkipButton.SetActive(true);
                    // Schedules an automatic skip after 5 seconds; SkipClick cancels this pending
                    // call when it runs.
                    Invoke("SkipClick", 5);
                    break;
                case TutorialType.TutorialClick:
                    initTimeLine();
                    break;
                case TutorialType.RestartClick:
                    initTimeLine();
                    OverContainerCenterCtrlSelf.Instance.Restart();
                    break;
            }
            // Stops polling, so the end branch runs only once per tutorial.
            CancelInvoke("CloseTutorial");
        }
    }


    /// <summary>
    /// 动画播完进游戏界面.
    /// </summary>
    public void SkipClick()
    {
        Debug.Log("tutorial  Type " + tutorialType);
        if (tutorialType == TutorialType.LevelClick)
        {
            initTimeLine();
            UIRootHomeCtrlSelf.Instance.AlahLoding();
            UIRootHomeCtrlSelf.Instance.GoFight();

            // Cancels the pending 5-second auto-skip, so a manual skip does not enter the fight a
            // second time.
            CancelInvoke("SkipClick");
            //防止死循环
            setLevelTutorial(GKid-1);

        }
        else
        {
            // After this change, the switch in CloseTutorial matches no case for the rest of this
            // tutorial.
            tutorialType = TutorialType.SkipClick;
            initTimeLine();
            if (SceneManager.GetActiveScene().name.Equals("Scene_Fight")) {
                OverContainerCenterCtrlSelf.Instance.Restart();
            }
        }
        CancelInvoke("CloseTutorial");
    }

    /// <summary>
    /// 是否需要教程
    /// </summary>
    /// <returns><c>true</c>, if show tutorial was ised, <c>false</c> otherwise.</returns>
    /// <param name="levelid">Levelid.</param>
    public bool isShowTutorial(int levelid)
    {
        Debug.Log("levelid isShow " + levelid);

        bool isShow = true;
        // Only levels 1 to 4 have flags; any other level id returns false.
        switch (levelid)
        {
            case 1:
                isShow = GameDataManager.isShowTutorialLevel1;
                break;
            case 2:
                isShow = GameDataManager.isShowTutorialLevel2;
                break;
            case 3:
                isShow = GameDataManager.isShowTutorialLevel3;
                break;
            case 4:
                isShow = GameDataManager.isShowTutorialLevel4;
                break;
            default:
                isShow = false;
                break;
        }
        Debug.Log("isshow " + GameDataManager.isShowTutorialLevel1);
        return isShow;

    }

    //关掉教程提示
    public void setIsShowTutorial(int successTime) {

        // Nothing changes until successTime reaches the threshold. Then the current level's flag
        // is cleared. The analytics pair is sent only while the flag is still set and the level
        // was played at most threshold times. Example with threshold 3: PlayedCountLevel2 = 2
        // sends both events, then isShowTutorialLevel2 becomes false.
        if (successTime >= Yodo1OnlineManager.GameSuccesTime)
        {
            switch (GameInit.Instance.LevelID) {
                case 1:
                    if (GameDataManager.isShowTutorialLevel1 && GameDataManager.PlayedCountLevel1 <= Yodo1OnlineManager.GameSuccesTime)
                    {
                        //发送成就埋点
                        AnalyticsTutorialTimeLine(GameDataManager.PlayedCountLevel1, GameDataManager.WacthedTutorialLevel1);
                    }
                    GameDataManager.isShowTutorialLevel1 = false;
                    break;

                case 2:
                    if (GameDataManager.isShowTutorialLevel2 && GameDataManager.PlayedCountLevel2 <= Yodo1OnlineManager.GameSuccesTime)
                    {
                        //发送成就埋点
                        AnalyticsTutorialTimeLine(GameDataManager.PlayedCountLevel2, GameDataManager.WacthedTutorialLevel2);
                    }
                    GameDataManager.isShowTutorialLevel2 = false;
                    break;

                case 3:
                    if (GameDataManager.isShowTutorialLevel3 && GameDataManager.PlayedCountLevel3 <= Yodo1OnlineManager.GameSuccesTime)
                    {
                        //发送成就埋点
                        AnalyticsTutorialTimeLine(GameDataManager.PlayedCountLevel3, GameDataManager.WacthedTutorialLevel3);
                    }
                    GameDataManager.isShowTutorialLevel3 = false;
                    break;

                case 4:
                    if (GameDataManager.isShowTutorialLevel4 && GameDataManager.PlayedCountLevel4 <= Yodo1OnlineManager.GameSuccesTime)
                    {
                        //发送成就埋点
                        AnalyticsTutorialTimeLine(GameDataManager.PlayedCountLevel4, GameDataManager.WacthedTutorialLevel4);
                    }
                    GameDataManager.isShowTutorialLevel4 = false;
                    break;
                default:
                    break;

            }

        }
    }


    /// <summary>
    /// 埋点.
    /// </summary>
    /// <param name="playedCount">Played count.</param>
    /// <param name="watchCount">Watch count.</param>
    void AnalyticsTutorialTimeLine(int playedCount,int watchCount)
    {
        // Sends two events per call, each with value "1", whose keys are built from the current
        // level id together with the played count or the watch count.
        Yodo1SDKManager.Instance.AnalyticsData(
        EventAnalyticsManager.FormatKey2Param("Tutorial_SuccessCount_Level_{0}_Count_{1}", GameInit.Instance.LevelID, playedCount), "1");
        Yodo1SDKManager.Instance.AnalyticsData(
        EventAnalyticsManager.FormatKey2Param("Watch_Tutorial_Level_{0}_Count_{1}", GameInit.Instance.LevelID, watchCount), "1");
    
    }


    /// <summary>
    /// 判断timeline是否播放完毕.
    /// </summary>
    /// <returns><c>true</c>, if end was ised, <c>false</c> otherwise.</returns>
    public bool isEnd()
    {
        // With no director nothing is playing, so the poll treats the clip as finished.
        if (director == null) {
            return true;
        }
        //保留小数点后两位
        float time = float.Parse(director.time.ToString("0.00"));

        // The clip counts as ended once two polls 0.5 s apart read the same rounded time, e.g.
        // 3.20 then 3.20; a paused director also counts as ended. The first poll compares against
        // 0, so a director still at 0.00 ends at once.
        if (System.Math.Abs(AnimationTime - time) > 0)
        {
            AnimationTime = time;
            return false;
        }
        return true;

    }


    /// <summary>
    /// 加载相应的Timeline.
    /// </summary>
    void loadTutorialPrefab()
    {

        string ltpObjName = "TimelineLevel" + GKid;
        Debug.Log(ltpObjName);

        // A different level's clip is destroyed first, so only one Timeline prefab lives under
        // content.
        if (t_LevelPrefab != null && t_LevelPrefab.name != ltpObjName)
        {
            Destroy(t_LevelPrefab);
            t_LevelPrefab = null;
        }

        if (t_LevelPrefab == null)
        {
            // Loaded by name from a Resources folder. The instance is renamed because Instantiate
            // appends "(Clone)", which would fail the name check above on later calls.
            t_LevelPrefab = Instantiate(Resources.Load(ltpObjName)) as GameObject;
            t_LevelPrefab.name = ltpObjName;
            t_LevelPrefab.transform.parent = content.transform;
            t_LevelPrefab.transform.localScale = new Vector3(60, 60, 60);
            t_LevelPrefab.transform.localPosition = new Vector3(2000, 0, 0);
            director = t_LevelPrefab.GetComponent<PlayableDirector>();          
        }
    }
    void SetCamera()
    {
        float ratio = (float)Screen.width / (float)Screen.height;
        // Screens narrower than 1:2 width to height get a smaller orthographic size. Example:
        // 1080x2340 gives about 0.46 and takes 0.82, while 1080x1920 (0.56) keeps 1.
        if (ratio < 0.5)
        {
            m_tutorialCamera.orthographicSize = 0.82f;
        }
        else
        {
            m_tutorialCamera.orthographicSize = 1f;
        }

    }

    /// <summary>
    /// 该关卡是否需要教程
    /// </summary>
    /// <returns><c>true</c> if this instance is leve lclick tutoral show the specified levelid; otherwise, <c>false</c>.</returns>
    /// <param name="levelid">Levelid.</param>
    public bool LevelClickShowTutoral(int levelid)
    {
        // Rebuilt on every call, so setLevelTutorial edits the list this call just parsed.
        LevelclickTutorialList = new ArrayList();
        // Each entry is followed by '0', and the loop bound drops the empty piece after the last
        // one. Example: "10109010" gives "1","1","9","1"; levelid 2 returns false and levelid 3
        // returns true.
        string[] allTutorial = GameDataManager.MenuTutorial.Split('0');
        for (int i = 0; i < allTutorial.Length - 1; i++)
        {
            LevelclickTutorialList.Add(allTutorial[i]);
        }
        // Out-of-range ids and an empty string both return false.
        if (LevelclickTutorialList.Count <= levelid || string.IsNullOrEmpty(GameDataManager.MenuTutorial))
        {
            return false;
        }

        return (string)LevelclickTutorialList[levelid] == "1" ? true : false;

    }

    /// <summary>
    /// 设置关卡的教程状态
    /// </summary>
    /// <param name="levelid">Levelid.</param>
    public void setLevelTutorial(int levelid)
    {

        //将该关卡的状态设为 9
        if (levelid < 4 && LevelClickShowTutoral(levelid))
        {
            // Only the first four entries can change, and only while they read "1"; writing "9"
            // makes later LevelClickShowTutoral calls return false for that level.
            LevelclickTutorialList[levelid] = "9";

            string newTutoral = string.Empty;
            for (int i = 0; i < LevelclickTutorialList.Count; i++)
            {
                // Each entry is written back with a trailing '0', the format LevelClickShowTutoral
                // parses; e.g. ["1","9"] becomes "1090".
                newTutoral = newTutoral + LevelclickTutorialList[i] + "0";

            }

            GameDataManager.MenuTutorial = newTutoral;

        }
    }

    //提示类型，原来的，重玩的
    public enum TutorialType
    {
        LevelClick,
        TutorialClick,
        RestartClick,
        SkipClick
    }
}
