/*
 * Drives one tile of the home level list. InitData fills the tile for a level index: the last
 * index shows a thanks view, and other indexes show the level art plus a lock or price overlay
 * chosen from the unlock flags of this level and the one before it. After the scale tween,
 * ScaleOnFinished places star sprites one at a time and starts a per-second repeat that flips the
 * background between two sprite variants after random delays. LevelBlockClick sets the GameInit
 * fight settings. It then opens the tutorial-aware LevelClick for the first four indexes, starts
 * the fight if the level is unlocked, or spends gold to unlock it. TweenAlphaFinish stores the
 * unlock and refreshes the next tile.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Timeline;

public class LevelBlockItem : UIWindowBase {

	

	TimelinePlayable Timeline;
    public GameObject m_levelContent;
    public UISprite m_background;
    public UILabel m_leveID;
    public UILabel m_highScore;
    public GameObject m_gkBlock;
    public GameObject m_gkLock;
    public UILabel m_gkBlockNum;
    public GameObject m_thanksContent;

    private GameObject buyfailObj;

    public GameObject UnlockAnimation;
    public GameObject oldUnlockAnimation;

    private int LevelID;
    /// <summary>
    /// Read once when the tile is created; index GKNum - 1 is the thanks tile.
    /// </summary>
    private int GKNum = SingleClass<GameInit>.Instance.GKNum;
    private int startJianGe = 5;
    private int startImageW = 56;
    [SerializeField]
    private GameObject ThanksAnimation;
    private GameObject ThanksObj;

    private System.Collections.Generic.List<float> ButtonChangeTimeList = new System.Collections.Generic.List<float>();
    private System.Collections.Generic.List<int> changeTimesList = new System.Collections.Generic.List<int>();


    public GameObject TutorialButton;



    void Start()
    {
        GetGkStartNum();
        InitChangeTimeList();
    }

    public void InitData(int whichGK)
    {

        LevelID = whichGK;
        string levelContentName = string.Empty;
        int currentGKLock = 0;
        int preGKLock = 0;
        // Indexes 0 to 3 show the tutorial button.
        if (LevelID < 4)
        {
            TutorialButton.SetActive(true);
        }
        else
        {
            TutorialButton.SetActive(false);
        }
        if (whichGK < GKNum - 1)
        {
            this.m_levelContent.SetActive(true);
            this.m_thanksContent.SetActive(false);
            // Index 0 has no predecessor; preGKLock of -1 matches neither overlay branch below.
            if (whichGK <= 0)
            {
                currentGKLock = GKDataManager.Instance.getUnLockByGkId(whichGK);
                preGKLock = -1;
            }
            else
            {

                currentGKLock = GKDataManager.Instance.getUnLockByGkId(whichGK);
                preGKLock = GKDataManager.Instance.getUnLockByGkId(whichGK - 1);
            }

            // The sprite comes from FightBase.levelIDs, not the index. If levelIDs[whichGK] is 7,
            // the name is "level7_1", and ChangeButton later swaps it with "level7_2".
            levelContentName = "level" + FightBase.levelIDs[whichGK] + "_" + "1";

            this.m_leveID.text = (whichGK + 1).ToString();
            this.m_background.spriteName = levelContentName;
            this.m_levelContent.GetComponent<UIButton>().pressedSprite = levelContentName;
            this.m_levelContent.GetComponent<UIButton>().normalSprite = levelContentName;
            int score = GKDataManager.Instance.getScoreByGkId(LevelID);
            // With score 0 the label keeps its prior text; LevelClick later parses this text as an
            // int.
            if (score > 0)
            {
                this.m_highScore.text = score.ToString();
            }
        }
        else
        {
            // Lock value 1 keeps the thanks tile out of both overlay branches.
            currentGKLock = 1;
            levelContentName = "thanks";
            this.m_levelContent.SetActive(false);
            // The thanks child is created only once and reused on later InitData calls.
            if (this.ThanksObj == null)
            {
                this.ThanksObj = NGUITools.AddChild(this.m_thanksContent, this.ThanksAnimation);
                this.ThanksObj.transform.localPosition = new Vector3(1.1782f, 128.6f, 0);
                this.ThanksObj.transform.localScale = new Vector3(0.6523002f, 0.6523002f, 0.6523002f);
            }

            this.m_thanksContent.SetActive(true);
        }

        // Both flags 0 shows the lock. A locked level after an unlocked one shows the price
        // overlay. When the level itself is unlocked, neither overlay is changed here.
        if (whichGK > 0 && currentGKLock == 0 && preGKLock == 0)
        {
            this.m_gkLock.SetActive(true);
            this.m_gkBlock.SetActive(false);
        }
        else if (whichGK > 0 && currentGKLock == 0 && preGKLock == 1)
        {
            this.m_gkLock.SetActive(false);
            this.m_gkBlock.SetActive(true);

            // Entry 0 of UnlockGKDataList prices index 1, hence whichGK - 1.
            UnlockGK unlockGk = RewardData.instance.UnlockGKDataList[whichGK - 1];

            this.m_gkBlockNum.text = " X " + unlockGk.glod;
        }

        base.gameObject.name = levelContentName;
    }

    public void ScaleOnFinished()
    {
        if (LevelID == GKNum - 1)
        {

            return;
        }
        // The stars run on GameManager's coroutine host. For that reason, CreateGKStart stops on
        // its own once UIRootHomeCtrlSelf.Instance is null.
        GameManager.Instance.StartCoroutine(CreateGKStart());
        GoChange();
    }

    private IEnumerator CreateGKStart()
    {
        int starNum = 0;
        for (int i = 0; i < SingleClass<GameInit>.Instance.HomeScrollViewItemStartNum; i++)
        {
            if (UIRootHomeCtrlSelf.Instance == null)
            {
                yield break;
            }
            string startObjName;
            // The first GkStartNum[LevelID] stars use SprStar2 and the rest use SprStar1.
            // GkStartNum is filled in Start by GkDatasList position.
            if (i < GkStartNum[LevelID])
            {
                startObjName = "SprStar2";
                starNum++;
            }
            else
            {
                startObjName = "SprStar1";
            }
            GameObject starObj = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, startObjName, string.Empty);
            starObj.transform.parent = m_levelContent.transform;
            // Stars are spaced 56 + 5 = 61 units apart. With three stars, they sit at InitX, InitX
            // + 61 and InitX + 122.
            starObj.transform.localPosition = new Vector3(SingleClass<GameInit>.Instance.HomeScrollViewItemStartPosInitX + i * (startImageW + startJianGe), SingleClass<GameInit>.Instance.HomeScrollViewItemStartPosY);
            yield return new WaitForSeconds(0.2f);

        }
    }

    #region gk change animation
    private System.Collections.Generic.List<int> GkStartNum = new System.Collections.Generic.List<int>();
    private void GetGkStartNum()
    {
        for (int i = 0; i < GKDataManager.Instance.GkDatasList.Count; i++)
        {
            GkStartNum.Add(GKDataManager.Instance.GkDatasList[i].m_startNum);
        }
    }


    void InitChangeTimeList()
    {
        for (int i = 0; i < GKNum; i++)
        {
            changeTimesList.Add(1);
        }
    }

    void GoChange()
    {

        // Each one-second tick may start another ChangeButton. Delays longer than a second
        // therefore overlap, and each finished delay flips the variant once.
        InvokeRepeating("GoChangeButton", 0f, 1f);
    }

    void GoChangeButton()
    {
        // No flip is started while the list's parent is inactive in the hierarchy.
        if (transform.parent.gameObject.activeInHierarchy)
        {
            StartCoroutine(ChangeButton());
        }
    }


    IEnumerator ChangeButton()
    {
        // The whole list is redrawn on each call, although only the LevelID entry is read.
        RandomChangeTime();
        if (LevelID >= GKNum - 1)
        {
            yield break;
        }
        yield return new WaitForSeconds(ButtonChangeTimeList[LevelID]);
        // The variant toggles 1 to 2 and 2 to 1. changeTimesList starts at all 1s, so the first
        // flip shows "_2".
        int now_changeTImes = changeTimesList[LevelID] == 1 ? 2 : 1;

        this.m_background.spriteName = "level" + FightBase.levelIDs[LevelID] + "_" + now_changeTImes;

        changeTimesList[LevelID] = changeTimesList[LevelID] == 1 ? 2 : 1;
    }

    void RandomChangeTime()
    {
        // Each call draws new times for every tile.
        ButtonChangeTimeList.Clear();
        for (int i = 0; i < GKNum; i++)
        {
            float ranTime = UnityEngine.Random.Range(SingleClass<GameInit>.Instance.HomeScrollViewItemChangeTimeMin, SingleClass<GameInit>.Instance.HomeScrollViewItemChangeTimeMax);
            ButtonChangeTimeList.Add(ranTime);
        }
    }
    #endregion


    #region gk button event
    public void thanksClick()
    {
    }

    public void levelItemClick()
    {
        LevelBlockClick(LevelID); 
    }

    public void LevelBlockClick(int levelId)
    {
        // Ids 2 and 20 set GKtwoKuaiNumPerCen to 3 and 4; other ids leave the previous value.
        SingleClass<GameInit>.Instance.NowGKid = FightBase.levelIDs[levelId];
        SingleClass<GameInit>.Instance.GKType = (int)GkType.NGk;
        SingleClass<GameInit>.Instance.InFightType = LorneLor.BlockPuzzel.InFightState.OneGo;
		if (SingleClass<GameInit>.Instance.NowGKid == 2) {
			SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen = 3;
		} else if (SingleClass<GameInit>.Instance.NowGKid == 20) {
			SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen = 4;
		}
        // Indexes below 4 skip all unlock checks.
        if (levelId < 4)
        {
            LevelClick(levelId);
        }
        else
        {
            int currentLock = GKDataManager.Instance.getUnLockByGkId(levelId);
            int preLock = GKDataManager.Instance.getUnLockByGkId(levelId - 1);
            Debug.Log("levelID" + (levelId + 1) + "currentlock " + currentLock);
            Debug.Log("prelock " + levelId + " prelock " + preLock);
            // If this level is already unlocked, the fight starts whatever the predecessor flag
            // is.
            if (currentLock == 1)
            {
                UIRootHomeCtrlSelf.Instance.AlahLoding();
                UIRootHomeCtrlSelf.Instance.GoFight();
            }
            else if (preLock == 0)
            {
                buyfailObj = GameObject.Instantiate(Resources.Load("UIPrefab/UIWindows/Home/WinPopup")) as GameObject;
                buyfailObj.transform.parent = this.transform.parent.parent;
                buyfailObj.transform.localScale = new Vector3(1, 1, 1);
                string tip = GUIUtils.GetTermTranslation("TIP_NOUNLOCK");
                buyfailObj.GetComponent<WinPopup>().Init(tip, null, WinPopup.WinType.defaultWin, null, null);
                Debug.Log("不能解锁");
            }
            else if (preLock == 1)
            {
                UnlockGK unlockGK = RewardData.instance.UnlockGKDataList[levelId - 1];
                int tempGolds = GameDataManager.Golds - unlockGK.glod;
                Debug.Log(" 解锁关卡currentgk" + unlockGK + "block " + unlockGK.glod + " gameData gold " + GameDataManager.Golds + " temp" + tempGolds);
                // With 150 gold and a price of 100, the gold drops to 50 and the currency UI is
                // refreshed. With less gold than the price, the no-gold popup opens.
                if (GameDataManager.Golds >= unlockGK.glod)
                {
                    GameDataManager.RemoveGolds(unlockGK.glod);

                    Currency.instance.UpdateUI(Currency.CurrencyType.Gold, GameDataManager.Golds);

                    Yodo1SDKManager.Instance.AnalyticsData(EventAnalyticsManager.FormatKeyLevelID("Unlock_Level_{0}", levelId + 1), "1");
                    // This branch does not record the unlock through GKDataManager.
                    // TweenAlphaFinish is the code that calls UpdateUnlock.
                    if (this.m_gkBlock.activeSelf)
                    {
                        this.UnlockAnimation.gameObject.SetActive(true);
                        this.oldUnlockAnimation.SetActive(false);
                        m_gkBlock.GetComponent<TweenAlpha>().enabled = true;   
                    }
                    else
                    {
 						StartCoroutine(GoFighting());
                    }


                }
                else
                {
                    buyfailObj = GameObject.Instantiate(Resources.Load("UIPrefab/UIWindows/Home/WinPopup")) as GameObject;
                    buyfailObj.transform.parent = this.transform.parent.parent;
                    buyfailObj.transform.localScale = new Vector3(1, 1, 1);
                    // The DefaultTip alignment, spacing, height and position are changed before
                    // Init sets the no-gold text.
                    UILabel defaultTip = buyfailObj.GetComponent<WinPopup>().DefaultTip;
                    defaultTip.alignment = NGUIText.Alignment.Left;
                    defaultTip.spacingX = 13;
                    defaultTip.spacingY = 18;
                    defaultTip.height = 301;
                    defaultTip.transform.localPosition = new Vector3(21, 8, 0);
                    string tip = GUIUtils.GetTermTranslation("TIP_NOGOLD");
                    buyfailObj.GetComponent<WinPopup>().Init(tip, null, WinPopup.WinType.defaultWin, null, null);
                    Debug.Log("当前砖块不足");
                }
            }
        }
    }

    IEnumerator GoFighting()
    {
        UIRootHomeCtrlSelf.Instance.AlahLoding();
        // The 0.1 second wait separates the loading call from GoFight.
        yield return new WaitForSeconds(0.1f);
        UIRootHomeCtrlSelf.Instance.GoFight();
    }

	public void TweenAlphaFinish()
	{

		// Besides marking this level unlocked, this sets InFightType to DeleaGo. It then
		// reinitialises the tile at LevelID + 1 so that its lock or price overlay reflects the new
		// flag.
		GKDataManager.Instance.UpdateUnlock (LevelID,1);
		SingleClass<GameInit>.Instance.InFightType = LorneLor.BlockPuzzel.InFightState.DeleaGo;
		m_gkBlock.SetActive(false);
		Transform levelItemTran = UIRootHomeCtrlSelf.Instance.GKButtonList [(LevelID+1)] as Transform;
		levelItemTran.GetComponent<LevelBlockItem>().InitData(LevelID+1);
	}
    #endregion

    public void LevelClick(int levelId)
    {
        if (TutorialTimeLineManager.instance.LevelClickShowTutoral(levelId))
        {
            // A nonzero displayed high score clears that level's tutorial flag and starts the
            // fight directly. A score of zero shows the tutorial instead.
            if (int.Parse(this.m_highScore.text) > 0)
            {
                switch (levelId)
                {
                    case 0:
                        GameDataManager.isShowTutorialLevel1 = false;
                        break;
                    case 1:
                        GameDataManager.isShowTutorialLevel2 = false;
                        break;
                    case 2:
                        GameDataManager.isShowTutorialLevel3 = false;
                        break;
                    case 3:
                        GameDataManager.isShowTutorialLevel4 = false;
                        break;
                    default:
                        break;
                }

                UIRootHomeCtrlSelf.Instance.AlahLoding();
                UIRootHomeCtrlSelf.Instance.GoFight();
                TutorialTimeLineManager.instance.setLevelTutorial(levelId);

            }
            else
            {
                TutorialTimeLineManager.instance.ShowTutorial(levelId, TutorialTimeLineManager.TutorialType.LevelClick);
            }

        }
        else
        {
            UIRootHomeCtrlSelf.Instance.AlahLoding();
            UIRootHomeCtrlSelf.Instance.GoFight();
        }

    }

    //教程按钮
    public void TutorialClick()
    {
        TutorialTimeLineManager.instance.ShowTutorial(LevelID, TutorialTimeLineManager.TutorialType.TutorialClick);
    }

}
