/*
 * Runs the home menu: on start it sets the music button sprites, computes each level block's
 * position and drop time, and one frame later instantiates the level blocks into the scroll view
 * from those lists. Clicks are routed by GameObject name to the ranking, store page, shop, music
 * toggle and revive coin handlers. The shop and daily flows hide the menu objects and later
 * restore their saved active states by index. GoFight loads the fight scene asynchronously with
 * activation held back, while a self-rescheduling counter fills the loading label until Update
 * sees the load ready and lets the scene activate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// UIHome control.
/// </summary>
public class UIRootHomeCtrlSelf : UIWindowBase
{
    /// <summary>
    /// Assigned in OnStart, so the most recently started home menu is the one other code reaches.
    /// </summary>
    public static UIRootHomeCtrlSelf Instance;  //singleton

    [SerializeField]
    GameObject BtnMusic;  //music button
    [SerializeField]
    Transform ScrollViewTransform; //GK Button parent
    [SerializeField]
    GameObject ThanksContent;  //Thank page
    [SerializeField]
    Transform ContainerCtenerTransform;  //Button parent
    [SerializeField]
    Transform PanelLoding;  //Prepareing to load page
    GameObject ScrollViewObj;  //GK Button parent object
    private UIAtlas traceAtlas;
    private UIAtlas CommonAtlas;
    [SerializeField]
    private UIFont font;

    [SerializeField]
    GameObject TopParent;

    /// <summary>
    /// Read in a field initializer, so the GameInit singleton must already be usable when this
    /// component is created; it sets how many blocks are positioned and instantiated.
    /// </summary>
    int GKNum = SingleClass<GameInit>.Instance.GKNum;  //number of level items
    /// <summary>
    /// Used with the configured gap to space blocks: block i sits i * (gap + 380) above block 0
    /// before the shared offset.
    /// </summary>
    int GKImageH = 380;  //each level block item's own height
    [SerializeField]
    Transform BtnReviveCoin;  //spend moon/revive button in menu mainmenu
    [SerializeField]
    Animator CoinAnimator;  //flow moon counter anim play controller
 
    public UIGacha Gacha; //gacha panel
    public DailyRewardPanel dailyRewardPanel; //reward day 1-7 panel , and show and hide

    List<int> GkStartNum = new List<int>();  //start number of each level block
    ArrayList GKButtonTransform = new ArrayList(); //store all gk buttons which instantiate later
    public ArrayList GKButtonList  //galska level block item list
    {   
        get{ return GKButtonTransform;}
    }
    /// <summary>
    /// Filled in index order by CreateGkButtonLastPosAndDownTime and read by the same index in
    /// GoCreateGKButton.
    /// </summary>
    List<Vector3> ButtonJianGeList = new List<Vector3>();  //each galska level block's position
    /// <summary>
    /// Entry 0 is the configured drop time; later entries scale it by distance, see
    /// CreateGkButtonLastPosAndDownTime.
    /// </summary>
    List<float> ButtonDownTimeList = new List<float>();   //each level block come in time speed
    List<float> ButtonChangeTimeList = new List<float>();
    int GKImageW;  //block item's width
    public GameObject LevelBlockItem;  //each level bock's prefab object

    [SerializeField]
    List<GameObject> ShowShopHideObj;  //menu objects hidden while the shop is shown
    List<bool> AfterHideState;  //store each item's former state, when we go into shop page(setactive for all item as false) 
                                // and come back , we need them as the same

    [SerializeField]
    ShopPanel ShopPanel; //shop page
    [SerializeField]
    LoadingPanel LoadingPanel; //loading page

    static Dictionary<string, int> hr;

    public string timeURL = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";  //timestamp to record player's use app date
    bool IsWaitWWWTime = true;  //wait for date
    string Time_s = string.Empty; 

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void OnStart()
    {
        // Set first, so anything reached through base.OnStart and the calls below already sees
        // this menu as Instance.
        Instance = this;

        // Each panel is shown here only while its static Instance is still null.
        if (ShopPanel.Instance == null)  // shop page
        {
            this.ShopPanel.Show();
        }
        if (LoadingPanel.Instance == null)  // load page
        {
            this.LoadingPanel.Show();
        }

        // Reopens the GoFight guard for this menu instance.
        inFightTimes = 0;

        base.OnStart();  //call father class Start()

        StartCoroutine(Img()); //copy the share image to persistent storage

        GameObject sleepObj = GameObject.Find("Sprite_EvneNexlogo"); //find logo obj
        if (sleepObj!=null)
        {
            Destroy(sleepObj);
        }

        // The sprite pair follows the current music state: while playing, over_9 is normal and
        // over_10 pressed; when muted the two swap.
        if(SingleClass<MusicMgr>.Instance.IsPlay) //access app  => check sound state
        {
            BtnMusic.GetComponent<UIButton>().normalSprite = "over_9";
            BtnMusic.GetComponent<UIButton>().pressedSprite = "over_10";
        }
        else
        {
            BtnMusic.GetComponent<UIButton>().normalSprite = "over_10";
            BtnMusic.GetComponent<UIButton>().pressedSprite = "over_9";

        }
        // UIRoot_Login is registered by UIRootLoginCtrlSelf and survives scene loads, so it is
        // hidden here on every home start.
        SingleClass<GameInit>.Instance.UIRoot_Login.SetActive(false); //login page is auto hide after load the app first time
		ScrollViewObj = ScrollViewTransform.gameObject; 
        GetGkStartNum();
        // Must run before Go, because GoCreateGKButton reads ButtonJianGeList by index when it
        // instantiates the blocks.
        CreateGkButtonLastPosAndDownTime();  // current location each GKbutton each smoving time each GK go down speed
        StartCoroutine(Go());

        ShowDailyPanel();
    }
    /// <summary>
    /// Places Home and Gacha by their left anchor offset and shows KT only when the KTPlay switch
    /// is on; with the switch off Home moves from -380 to -130 and Gacha from 36 to -214.
    /// </summary>
    void SortMenuButtons() //refresh menu button layout
    {
        string name = string.Empty;
        Transform buttonTransform = null;
        for (int i = 0; i < this.ShowShopHideObj.Count; i++)
        {
            name = this.ShowShopHideObj[i].name;
            buttonTransform = this.ShowShopHideObj[i].transform;
            if(name.Equals("BtnHome"))
            {
                if(Yodo1OnlineManager.KTPlaySwitch)
                {
                    buttonTransform.GetComponent<UIWidget>().leftAnchor.absolute = HomeAbsolute;
                }
                else
                {
                    buttonTransform.GetComponent<UIWidget>().leftAnchor.absolute = -130;
                }
                
            }
            else if(name.Equals("BtnKT"))
            {
                if (Yodo1OnlineManager.KTPlaySwitch)
                {
                    buttonTransform.gameObject.SetActive(true);
                }else
                {
                    buttonTransform.gameObject.SetActive(false);
                }
                
            }else if(name.Equals("BtnGacha"))
            {
                if(Yodo1OnlineManager.KTPlaySwitch)
                {
                    buttonTransform.GetComponent<UIWidget>().leftAnchor.absolute = GachaAbsolute;
                }
                else
                {
                    buttonTransform.GetComponent<UIWidget>().leftAnchor.absolute = -214;
                }
            }
        }
    }
    private const int GapAbsolute = 250;
    private const int HomeAbsolute = -380;
    private const int GachaAbsolute = 36;

    /// <summary>
    /// Re-runs the layout each time the menu is enabled, so the current switch value is applied.
    /// </summary>
    void OnEnable()
    {
        SortMenuButtons();
    }
    /// <summary>
    /// Copies each level group's start number in GKDataManager list order.
    /// </summary>
    void GetGkStartNum()
    {
        for (int i = 0; i < GKDataManager.Instance.GkDatasList.Count; i++)
        {
            GkStartNum.Add(GKDataManager.Instance.GkDatasList[i].m_startNum);
        }
    }

    /// <summary>
    /// Held so Update can allow activation once loading is ready; null until GoFight starts a load.
    /// </summary>
    AsyncOperation m_AsyncOperation = null;
    /// <summary>facilitate loading process and can't open new page immediatly till loading 100%</summary>
    void Update()
    {
        if (IsCheckm_AsyncOperation && m_AsyncOperation!=null)
        {
            // Unity holds an async load at progress 0.9 while allowSceneActivation is false, so
            // reaching 0.9 means the scene is loaded and only waits for this switch.
            if (m_AsyncOperation.progress >= 0.9f)
            {
                PanelLoding.Find("SprLoding").Find("Label").GetComponent<UILabel>().text = 100.ToString();
                m_AsyncOperation.allowSceneActivation = true;
            }
        }
    }
    int currPropress = 0;
    /// <summary>for smoothantion=> compute from 1-100</summary>
    IEnumerator Jishiqi()
    {
        yield return new WaitForSeconds(0.1f);
        if (loadingProgress < 100)
            loadingProgress += 1;
        PanelLoding.Find("SprLoding").Find("Label").GetComponent<UILabel>().text = loadingProgress.ToString();
        GoJishiqi();
    }

    bool IsCheckm_AsyncOperation = false;   //disallow load new page  when go is not finished
    int loadingProgress = 0;

    void GoJishiqi()
    {
        StartCoroutine(Jishiqi());
    }

    int inFightTimes = 0; //only 1/0  avoid double click before scene release

    /// <summary>
    /// Streaming assets are read through WWW because on Android they sit inside the package rather
    /// than as plain files; File.Create replaces any earlier copy in persistent storage.
    /// </summary>
    IEnumerator Img()
    {
        string ImgUrl = Application.streamingAssetsPath + "/builderduetshare.png";
        WWW www = new WWW(ImgUrl);
        yield return www;
        FileStream fileStream = File.Create(Application.persistentDataPath + "/builderduetshare.png");
        fileStream.Write(www.bytes, 0, www.bytes.Length);
        fileStream.Close();
    }

    /// <summary>
    /// Polls the request until it is done, then hands the raw response text to SplitTime, which
    /// sets Time_s.
    /// </summary>
    IEnumerator GetTime()
    {
        WWW www = new WWW(timeURL);
        while (!www.isDone)
        {
            yield return www;
        }
        SplitTime(www.text);
    }

    string GetTime_s()
    {
        string time = string.Empty;
        while (true)
        {
            if(!IsWaitWWWTime)
            {
                time = "noTime";
                IsWaitWWWTime = false;
                break;
            }
            else
            {
                if(Time_s!=string.Empty)
                {
                    time = Time_s;
                    IsWaitWWWTime = false;
                    break;
                }
                else
                {
                    continue;
                }
            }
        }
        if(time!="noTime" || !time.Contains("-"))
        {
            time = System.DateTime.Now.ToShortDateString();
        }
        if (time == "noTime")
        {
            time = System.DateTime.Now.ToShortDateString();
        }
        return time;
    }

	

    /// <summary>
    /// Needs at least six numeric fields separated by '-', ' ' or ':', otherwise indexing or
    /// int.Parse throws. Only year, month and day are kept, and the int round trip drops leading
    /// zeros, so a month field of 03 is stored as 3.
    /// </summary>
    void SplitTime(string dateTime)
    {
        dateTime = dateTime.Replace("-", "|");
        dateTime = dateTime.Replace(" ", "|");
        dateTime = dateTime.Replace(":", "|");
        string[] some = dateTime.Split('|');
        int Year = int.Parse(some[0]);
        int Month = int.Parse(some[1]);
        int Day = int.Parse(some[2]);
        int Hours = int.Parse(some[3]);
        int Minuts = int.Parse(some[4]);
        int Second = int.Parse(some[5]);
        Time_s = Year.ToString() + "-" + Month.ToString() + "-" + Day.ToString();
    }

    /// <summary>home menu buttons on click functions</summary>
    /// <param name="go"></param>
    protected override void OnBtnClick(GameObject go)
    {
        base.OnBtnClick(go);
        // Clicks are matched on the clicked GameObject's name; the thanks body itself is ignored.
        if (go.name == "thanks")
            return;
        if (go.name == "ButThanksClose")
        {
            CloseThanks();
            return;
        }
        switch (go.name)
        {
            case "BtnHome":
                SingleClass<SceneMgr>.Instance.ToScene(SceneType.Login);
                break;
            case "BtnRank":
                GoRank();
                break;
            case "BtnShare":
                GoShare();
                break;
            case "BtnKT":  
                ShowKT();
                break;
            case "BtnMusic":
                // Sprites are set for the state after ChangeMusic toggles it: while playing, the
                // pair becomes over_10/over_9, the same pair OnStart uses for muted music.
                if (SingleClass<MusicMgr>.Instance.IsPlay)
                {
                    go.GetComponent<UIButton>().normalSprite = "over_10";
                    go.GetComponent<UIButton>().pressedSprite = "over_9";
                }
                else
                {
                    go.GetComponent<UIButton>().normalSprite = "over_9";
                    go.GetComponent<UIButton>().pressedSprite = "over_10";
                }
                ChangeMusic();
                break;
            case "BtnReviveCoin":
                go.GetComponent<UIReviveCoinCtrl>().OnButtonClick();
                break;
            case "BtnShop":
                ShowShop();
                break;
            case "BtnExit":
                HideShop();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Gos the fight.
    /// </summary>
    public void GoFight()
    {
        // inFightTimes becomes 1 on the first call and is only reset in OnStart, so repeat taps
        // during the load start no second load.
        if (inFightTimes == 0)
        {
            // Static flags on OverContainerCenterCtrlSelf receive the current life and score buff
            // states before the fight scene loads.
            if(BuffBase.IsLifeBuffActive())
            {
                OverContainerCenterCtrlSelf.isPermanentRevive = true;
            }else
            {
                OverContainerCenterCtrlSelf.isPermanentRevive = false;
            }
            if(BuffBase.IsScoreBuffActive())
            {
                OverContainerCenterCtrlSelf.isPermanentScore = true;
            }
            else
            {
                OverContainerCenterCtrlSelf.isPermanentScore = false;
            }
            inFightTimes = 1;
            StartCoroutine(LoadingScene());
            // FirstGame becomes 1 only when the chosen level ID is 5 or lower; ShowDailyPanel
            // keeps daily rewards hidden while FirstGame is 0.
            if (SingleClass<GameInit>.Instance.LevelID <= 5 && GameDataManager.FirstGame !=1)
            {
                GameDataManager.FirstGame = 1;
            }
        }
    }


    /// <summary>prepareForNextScene</summary>
    /// <returns></returns>
    IEnumerator LoadingScene()
    {
        string strSceneName = "Scene_" + SceneType.Fight.ToString();

        // The flag is raised before the load starts so Update begins checking on the next frame;
        // activation is held back so the counter runs until Update releases it.
        IsCheckm_AsyncOperation = true;
        m_AsyncOperation = SceneManager.LoadSceneAsync(strSceneName);
        IsCheckm_AsyncOperation = true;
        m_AsyncOperation.allowSceneActivation = false;

        GoJishiqi();

        yield return m_AsyncOperation;
    }

    /// <summary>
    /// Closes the thanks.
    /// </summary>
    void CloseThanks()
    {
        ThanksContent.SetActive(false);
        ScrollViewTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the thanks.
    /// </summary>
    void OpenThanks()
    {
        // Swaps the level scroll view for the thanks content; CloseThanks reverses both steps.
        ScrollViewTransform.gameObject.SetActive(false);
        ThanksContent.SetActive(true);
        addButtonListener();
    }

    /// <summary>
    /// Changes the music.
    /// </summary>
    void ChangeMusic()
    {
        SingleClass<MusicMgr>.Instance.OnOff();
    }

    /// <summary>
    /// Each implementation opens a store page for its build target; CPlatfromFactory picks one by
    /// platform name.
    /// </summary>
    public interface IPlatformUpdate
    {
        void DoPlatformUpdate();
    }

    /// <summary>android</summary>
    public class CAndroidUpdate : IPlatformUpdate
    {
        public void DoPlatformUpdate()
        {
            Application.OpenURL(wwwhtml);
        }
    }
    /// <summary>windows</summary>
    public class CEXEUpdate : IPlatformUpdate
    {
        public void DoPlatformUpdate()
        {
            Application.OpenURL(wwwhtml);
        }
    }
    /// <summary> iphone target</summary>
    public class CIOSUpdate : IPlatformUpdate
    {
        public void DoPlatformUpdate()
        {
            Application.OpenURL("https://itunes.apple.com/cn/app/mexingjianzhugong/id1264504603?mt=8");
        }
    }
    /// <summary>creates the store page opener for a platform</summary>
    public class CPlatfromFactory
    {
        /// <summary>
        /// Matches Android, EXE or IOS exactly and case-sensitively; any other string returns null.
        /// </summary>
        public IPlatformUpdate CreatePlatfrom(string platfrom)
        {
            IPlatformUpdate ret = null;
            if (platfrom.Equals("Android"))
            {
                ret = new CAndroidUpdate();
            }
            else if (platfrom.Equals("EXE"))
            {
                ret = new CEXEUpdate();
            }
            else if (platfrom.Equals("IOS"))
            {
                ret = new CIOSUpdate();
            }
            return ret;
        }
    }


    /// <summary>opens the store page of the current platform</summary>
    public static void GoShare()
    {
        // GetPlatfom always answers Android, so this always goes through CAndroidUpdate and opens
        // wwwhtml.
        CPlatfromFactory factory = new CPlatfromFactory();
        IPlatformUpdate pln = factory.CreatePlatfrom(GetPlatfom());
        pln.DoPlatformUpdate();
    }
    /// <returns></returns>
    public static string GetPlatfom()
    {
        return "Android";
    }

    /// <summary>opens the ranking</summary>
    public static void GoRank()
    {
        Yodo1SDKManager.OpenRank();
    }

    /// <summary>more system use unity fucntion to communicate with android</summary>
    /// <param name="v"></param>
    /// <returns></returns>
    int openPackage(string v)
    {
        // Works only on Android: it reads the static m_instance of the player activity class
        // through JNI and returns what its package-start method answers for package name v.
        int i = -1;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.DraviNex.BuilderDuetEn.UnityPlayerActivity"))
        {
            //获取实例对象 
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("m_instance");
            i = jo.Call<int>("doStartApplicationWithPackageName", new object[] { v });
        }
        return i;
    }

    /// <summary>creates the level buttons after the frame and resets the scroll view</summary>
    /// <returns></returns>
    IEnumerator Go()
    {
        // Blocks are created one frame after OnStart; ResetPosition then recomputes the scroll
        // view's start position with them in place.
        yield return new WaitForEndOfFrame();
        GoCreateGKButton();
        ScrollViewTransform.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Creates the gk button last position and DownTime.
    /// </summary>
    void CreateGkButtonLastPosAndDownTime()
    {
        // Height is the configured item Y, used as the reference point for scaling drop times.
        float Height = SingleClass<GameInit>.Instance.HomeScrollViewItemPosY;
        for (int i = 0; i < GKNum; i++)
        {
            // The offset grows by gap + GKImageH per index; with a gap of 40, block 2 gets 2*40 +
            // 2*380 = 840.
            int height = i * SingleClass<GameInit>.Instance.HomeScrollViewItemJanGe + i * GKImageH;
            if (SingleClass<GameInit>.Instance.APKtype == APKType.Lite)
            {
            }
            // Adds -189 plus a quarter of the gap using integer division: a gap of 40 gives 840 -
            // 189 + 10 = 661 for block 2 and -179 for block 0.
            Vector3 pos = new Vector3(0, height - 189 + SingleClass<GameInit>.Instance.HomeScrollViewItemJanGe / 2 / 2, 0);
            ButtonJianGeList.Add(pos);
            if (i == 0)
            {
                ButtonDownTimeList.Add(SingleClass<GameInit>.Instance.HomeScrollViewItemDownTime);
            }
            else
            {
                // The drop time shrinks linearly as the offset nears Height, measured from block
                // 0's y: with Height 1000 and a gap of 40, block 2 gets DownTime * (1000 - 840) /
                // (1000 + 179), about 0.14 of block 0's time.
                float downTime = SingleClass<GameInit>.Instance.HomeScrollViewItemDownTime * (Height - height) / (Height - ButtonJianGeList[0].y);
                ButtonDownTimeList.Add(downTime);
            }
        }
    }

    /// <summary>
    /// Gos the create GK button.
    /// </summary>
    void GoCreateGKButton()
    {
        for (int i = 0; i < GKNum; i++)
        {
            // Each block gets its index as data and is placed under the scroll view at its
            // precomputed y. Local rotation and scale are reset because assigning parent keeps
            // world values.
            GameObject item = Instantiate<GameObject>(LevelBlockItem);
            item.GetComponent<LevelBlockItem>().InitData(i);
            item.transform.parent = ScrollViewObj.transform;
            item.transform.localPosition = new Vector3(0, ButtonJianGeList[i].y, 0);
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = new Vector3(1, 1, 1);
            // Stored in creation order, so a GKButtonList index matches the level block index.
            GKButtonTransform.Add(item.transform);
        }
    }

    public void AlahLoding()
    {
        PanelLoding.gameObject.SetActive(true);
        PanelLoding.Find("SprLoding").GetComponent<TweenAlpha>().PlayForward();
    }

    ///ShowKT
    public void ShowKT()
    {
		Debug.Log("show KT");
        KTManager.ShowKT();
        Yodo1SDKManager.Instance.AnalyticsData("Click_KT", "1");

    }

    public void ShowShop()
    {
        // Menu objects are hidden before the shop opens; HideShop restores them.
        this.HideLevelsUIForShopOrDaily();
        this.ShopPanel.Show();
        Yodo1SDKManager.Instance.AnalyticsData("Click_Shop", "1");
    }

    public void HideLevelsUIForShopOrDaily()
    {
        // A fresh list is built on each call, so hiding twice in a row records the already hidden
        // objects as inactive, and the later restore leaves them hidden.
        AfterHideState = new List<bool>();
        for(int i = 0;i<this.ShowShopHideObj.Count;i++)
        {
            AfterHideState.Add(this.ShowShopHideObj[i].activeSelf);
            this.ShowShopHideObj[i].SetActive(false);
        }
    }

    public void ShowLevelsUIAfterShopOrDaily()
    {
        for (int i = 0; i < this.ShowShopHideObj.Count; i++)
        {
            // Relies on AfterHideState from a preceding hide, matched by index to ShowShopHideObj;
            // called first, it finds the list null.
            this.ShowShopHideObj[i].SetActive(AfterHideState[i]);
        }
    }

    public void HideShop()
    {
        this.ShopPanel.Hide();
        this.ShowLevelsUIAfterShopOrDaily();
    }

    void ShowDailyPanel()
    {
        // Daily rewards stay hidden while FirstGame is 0. Otherwise DayNum must parse as an
        // integer, and only days up to 6 with a pending reward show the panel: DayNum 3 with
        // DailyRewardPop true shows it, DayNum 7 hides it.
        if(GameDataManager.FirstGame!=0)
        {
            if(int.Parse(GameDataManager.DayNum)<=6)
            {
                if (GameDataManager.DailyRewardPop())
                {
                    this.dailyRewardPanel.gameObject.SetActive(true);
                    this.dailyRewardPanel.showAward();
                }
                else
                {
                    this.dailyRewardPanel.gameObject.SetActive(false);
                }
            }
            else
            {
                this.dailyRewardPanel.gameObject.SetActive(false);
            }
        }
        else
        {
            this.dailyRewardPanel.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Store page opened by both the Android and EXE openers.
    /// </summary>
    static string wwwhtml = "https://www.taptap.com/app/58595";
}
