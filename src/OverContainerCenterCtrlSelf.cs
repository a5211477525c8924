/*
 * Runs the end-of-round screen. Show takes a snapshot of gold, loads per-level star thresholds
 * from JSON, counts the stars reached by fightCtrl.Score, works out gold for stars not earned
 * before, and then sets up the UI and the switches and callbacks of timeLineSequence. The timeline
 * plays star, buff-star, reward-block and buff steps. The end callback of the ShowButtons step
 * saves gold, best score, stars and buff gains, and may ask for a review. StarNum, starRewardNum,
 * OriginalGold and the static revive and score flags link these steps, and GoAgain sets the static
 * flags that the next Show reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class OverContainerCenterCtrlSelf : UIWindowBase
{
	
	/// <summary>
	/// Shape of the StartScore JSON. Each field is a string of numbers for one level, and LoadJson
	/// maps the fields in order to levels 1 to 15.
	/// </summary>
	[System.Serializable]
	public class StartScore
	{
		public string stick;
		public string brick;
		public string highshort;
		public string pencil1;
		public string redhat;
		public string upball;
		public string stick_brick;
		public string upwhite;
		public string stick_highshort;
		public string uptriangle;
		public string greenhat;
		public string upnumber;
		public string brick_highshort;
		public string upA;
		public string pencil2;
	}
	
	[SerializeField]private GameObject PanelStar;
	[SerializeField]private GameObject SprDaoJiShiBg;
	[SerializeField]public GameObject PanelOver;
	[SerializeField]private UILabel RewardLabel;
	[SerializeField]public GameObject Rewardobj;
	[SerializeField]public UILabel NextStarLabel;
	[SerializeField]public UILabel NextStarScore;
	[SerializeField]public Animator CoinAnimator;
	[SerializeField]public UILabel scoreLabel;
	[SerializeField]public GameObject ShowAdPanel;
	[SerializeField]public UILabel AdCountdownLabel;
	[SerializeField]public UISprite AdCountdownSprite;
	[SerializeField] private RewardBlock[] m_rewardBlocks;
	[SerializeField] private VideoButtonCountDown videoBtn;
	public int starRewardNum = 0;
	public int startReviewLevel = 3;

	//星星分数
	private int[] StarScore_1 = new int[] { 40, 80, 150, 220, 320 }; //Gk1
	private int[] StarScore_2 = new int[] { 20, 45, 85, 130, 170 }; //Gk2
	private int[] StarScore_3 = new int[] { 40, 80, 140, 200, 270 };  //Gk3
	private int[] StarScore_4 = new int[] { 15, 30, 60, 100, 150 }; //Gk4
	private int[] StarScore_5 = new int[] { 20, 60, 100, 140, 180 };  //Gk5
	private int[] StarScore_6 = new int[] { 20, 45, 70, 100, 150 };//Gk6
	private int[] StarScore_7 = new int[] { 20, 45, 70, 100, 150 };//Gk7
	private int[] StarScore_8 = new int[] { 20, 45, 70, 100, 150 };//Gk8
	private int[] StarScore_9 = new int[] { 20, 45, 70, 100, 150 };//Gk9
	private int[] StarScore_10 = new int[] { 20, 45, 70, 100, 150 };//Gk10
	private int[] StarScore_11 = new int[] { 20, 45, 70, 100, 150 };//Gk11
	private int[] StarScore_12 = new int[] { 20, 45, 70, 100, 150 };//Gk12
	private int[] StarScore_13 = new int[] { 20, 45, 70, 100, 150 };//Gk13
	private int[] StarScore_14 = new int[] { 20, 45, 70, 100, 150 };//Gk14
	private int[] StarScore_15 = new int[] { 20, 45, 70, 100, 150 };//Gk15
	private string TIMELINE_KEY_STAR = "Star";
	private string TIMELINE_KEY_BUFF_STAR = "BuffStar";
	private string TIMELINE_KEY_BLOCK_REWARD = "BlockReward";
	private string TIMELINE_KEY_REWARD = "Reward";
	private string TIMELINE_KEY_BUFF = "Buff";
	private string TIMELINE_KEY_SHOWBUTTONS = "ShowButtons";
	private string TIMELINE_KEY_VIDEO = "Video";
	public TimeLineSequence timeLineSequence;
	public FightBase fightCtrl;
	/// <summary>
	/// Holds one threshold array per level, indexed by LevelID - 1, so LevelID must be between 1
	/// and 15. It is refilled by LoadJson on each Show.
	/// </summary>
	private System.Collections.Generic.List<int[]> StarScore = new System.Collections.Generic.List<int[]>();
	/// <summary>
	/// Number of thresholds reached by the raw score, without buff. It is reset in Show and filled
	/// by GetCurrentStarNum.
	/// </summary>
	private int StarNum = 0;
	private bool isUseRevive = false;
	public static bool isPermanentRevive = false;
	public static bool isPermanentScore = false;
	/// <summary>
	/// Gold at the moment Show was called. Reward-block callbacks add to this copy to animate the
	/// gold counter.
	/// </summary>
	private int OriginalGold = 0;
	private StartScore TheStartScore;
	private string starScoreFileName = "StartScore";

	public static OverContainerCenterCtrlSelf Instance;
	public static bool IsPlayingCoinAnimation;
	private bool m_showReward;
	private bool IsShowHelpTimes = true;
	
	/// <summary>
	/// Needs a GameObject named FightCtrl with a FightCtrol component in the scene, or fightCtrl
	/// stays unset and Show fails.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl;
	}
	
	/// <summary>
	/// 显示
	/// </summary>
	public void Show(bool isUpdateData = true)
	{
		// The order matters: gold is read before any reward is added, LoadJson fills StarScore
		// before CaculateRewardNum indexes it, and StarNum is counted before InitUI and
		// initTimeLineSequence read it.
		OriginalGold = GameDataManager.Golds;
		LoadJson();
		StarNum = 0;
		
		starRewardNum = CaculateRewardNum(fightCtrl.Score,SingleClass<GameInit>.Instance.LevelID,fightCtrl.OldUserStarNum);
		if (starRewardNum > 0)
		{
			ShowReward(true);
		}
		else
		{
			ShowReward(false);
		}
		NGUITools.SetActive(this.gameObject, true);
		SprDaoJiShiBg.SetActive(false);

		GetCurrentStarNum();
		InitUI();
		initTimeLineSequence();
	}

	public void ShowDaoJishi(LabDaoJiShiCtrlSelf.Source a_source)
	{
		SprDaoJiShiBg.SetActive(true);
		SprDaoJiShiBg.transform.Find("LabDaoJiShi").gameObject.SetActive(true);
		SprDaoJiShiBg.transform.Find("LabDaoJiShi").GetComponent<LabDaoJiShiCtrlSelf>().DaoJiShi(a_source);
	}

	/// <summary>
	/// 更新Update
	/// </summary>
	void Update()
	{
		UpdateVideoCount();
	}

	/// <summary>
	/// Polled every frame. While the ad panel is visible, the first press flags a video ad, pauses
	/// the game and starts the VIDEO countdown. Hiding the panel stops a second press from firing
	/// again.
	/// </summary>
	private void UpdateVideoCount()
	{
		if (ShowAdPanel.activeSelf && Input.GetMouseButtonDown(0))
		{
			Yodo1SDKManager.Instance.ShowVideoAdvert = true;
			FightBase.SetGameState = FightBase.GameState.Waiting;
			ShowCountDown(LabDaoJiShiCtrlSelf.Source.VIDEO);
			ShowAdPanel.SetActive(false);
			Debug.Log("showAd");
		}
	}

	/// <summary>
	/// 得到当前星星数量
	/// </summary>
	private void GetCurrentStarNum()
	{
		// Counts ascending thresholds until the first one not reached. For example, thresholds
		// {20,45,70,100,150} with a score of 80 give StarNum 3.
		int currentPoint = fightCtrl.Score;
		for (int i = 0; i < StarScore[SingleClass<GameInit>.Instance.LevelID - 1].Length; i++)
		{
			if (currentPoint < StarScore[SingleClass<GameInit>.Instance.LevelID - 1][i])
				break;
			StarNum++;
		}
		Debug.Log(" startnum " + StarNum);
	}
	
	/// <summary>
	/// 显示所有的分数
	/// </summary>
	private void ShowAllScore()
	{
		Debug.Log(" levelID " + SingleClass<GameInit>.Instance.LevelID);
		Yodo1SDKManager.Instance.AnalyticsData(EventAnalyticsManager.FormatKey2Param("Level_{0}_Star_{1}", SingleClass<GameInit>.Instance.LevelID, StarNum), "1");
		// Assumes the five star sprites SprStar1 to SprStar5 and at least five thresholds for the
		// level.
		for (int i = 0; i < 5; i++)
		{
			Transform SprStar = PanelStar.transform.Find("SprStar" + (1 + i));
			SprStar.Find("Label").gameObject.SetActive(true);
			SprStar.Find("Label").GetComponent<UILabel>().text = StarScore[SingleClass<GameInit>.Instance.LevelID - 1][i].ToString();
		}
		scoreLabel.text = string.Format(GUIUtils.GetTermTranslation("OVER_CURRENTSCORE"), fightCtrl.Score.ToString());

		showNexScore(false);
	}

	/// <summary>
	/// 显示下5一个星星需要多少分
	/// </summary>
	private void showNexScore(bool isbuff = false)
	{
		var currentScore = 0;
		var currentNumStar = 0;
		if (!isbuff)
		{
			currentScore = fightCtrl.Score;
			currentNumStar = StarNum;
		}
		else
		{
			// With isbuff set, the buff value is added when isPermanentScore is true, and stars
			// are recounted from that total, the same way as GetCurrentStarNum.
			currentScore = fightCtrl.Score + (isPermanentScore ? (int) GameDataManager.ActiveBuffValue : 0);
			for (int i = 0; i < StarScore[SingleClass<GameInit>.Instance.LevelID - 1].Length; i++)
			{
				if (currentScore < StarScore[SingleClass<GameInit>.Instance.LevelID - 1][i])
					break;
				currentNumStar++;
			}
		}
		
		if (currentNumStar < 5)
		{
			Debug.Log("oldscore " + fightCtrl.OldUserScore);
			if (fightCtrl.OldUserScore <= currentScore)
			{
				var pointsToNextStar = StarScore[SingleClass<GameInit>.Instance.LevelID - 1][currentNumStar] - currentScore;
				NextStarLabel.text = string.Format(GUIUtils.GetTermTranslation("OVER_NEXTSTARSCORE"), pointsToNextStar.ToString());
			}
			else
			{
				var pointsToNextStar = StarScore[SingleClass<GameInit>.Instance.LevelID - 1][currentNumStar] - currentScore;
				var pointsToBest = fightCtrl.OldUserScore - currentScore;
				if (pointsToNextStar - pointsToBest > 0)
				{
					NextStarLabel.text = string.Format(GUIUtils.GetTermTranslation("OVER_NEWSCORE"), pointsToBest.ToString());
				}
				else
				{
					NextStarLabel.text = string.Format(GUIUtils.GetTermTranslation("OVER_NEXTSTARSCORE"), pointsToNextStar.ToString());
				}
			}
		}
		else
		{
			int maxValue;
			if (currentScore > fightCtrl.OldUserScore)
			{
				maxValue = currentScore;
				NextStarLabel.text = string.Format(GUIUtils.GetTermTranslation("OVER_OverNEWSCORE"), maxValue);
			}
			else
			{
				 maxValue = fightCtrl.OldUserScore - currentScore;
				NextStarLabel.text = string.Format(GUIUtils.GetTermTranslation("OVER_NEWSCORE"), maxValue);
			}
		}
	}

	/// <summary>
	/// 更新星星的数量
	/// </summary>
	private void UpdateStarNum()
	{
		// Saves the star count only when it beats the stored one, so a worse run never lowers it.
		// The level index is zero-based.
		if (fightCtrl.OldUserStarNum < StarNum)
		{
			GKDataManager.Instance.UpdateSartNumByGkId(SingleClass<GameInit>.Instance.LevelID - 1, StarNum);
		}
	}

	IEnumerator HideReward()
	{
		yield return new WaitForSeconds(3f);
		starRewardNum = 0;
	}
	
	public void ShowReward(bool a_showReward)
	{
		m_showReward = a_showReward;
	}
	
	/// <summary>
	/// Sums the per-star rewards only for thresholds at or above OldUserStarNum + 1. For example,
	/// with a score of 80 on {20,45,70,100,150} and an old count of 1, it adds reward[1] +
	/// reward[2].
	/// </summary>
	public int CaculateRewardNum(int Score, int gkid, int OldUserStarNum)
	{
		int starRewardNum = 0;
		for (int i = 0; i < StarScore[gkid - 1].Length; i++)
		{
			if (Score < StarScore[gkid - 1][i])
			{
				break;
			}
			if (i + 1 > OldUserStarNum)
			{
				var starRward = RewardData.instance.StarRewardDataList[gkid - 1];
				starRewardNum += starRward[i];
				Debug.Log("增加砖块" + this.starRewardNum + " starRward " + starRward[i]);
			}
		}

		return starRewardNum;
	}
	
	protected override void OnBtnClick(GameObject go)
	{
		base.OnBtnClick(go);
		// Dispatches on the clicked object's name. Only goBtnRank and BtnShare act here.
		switch (go.name)
		{
			case "BtnHome":
				break;
			case "goBtnRank":
				UIRootHomeCtrlSelf.GoRank();
				break;
			case "BtnShare":
				UIRootHomeCtrlSelf.GoShare();
				break;
			case "BtnAgain":
				break;
			default:
				break;
		}
	}

	public void GoHome()
	{
		Yodo1SDKManager.Instance.AnalyticsData(EventAnalyticsManager.FormatKeyLevelID("GameOver_Home_level_{0}", SingleClass<GameInit>.Instance.LevelID), "1");
		SingleClass<MusicMgr>.Instance.ChangeMainMusic(0);
		SingleClass<SceneMgr>.Instance.ToScene(SceneType.Home);
		GameObject.Destroy(gameObject);
		if (!GameDataManager.BoughtRemoveAds)
		{
			// No interstitial is shown until the counter has been increased past 3. After that,
			// every trip home shows one while ads are not removed, because the counter is not
			// reset here.
			if (GameDataManager.ControlInterstitial > 3)
			{
				Debug.Log("播放插屏");
				Yodo1SDKManager.Instance.ShowInterstitialAd();
			}
			else
			{
				GameDataManager.ControlInterstitial++;
			}
		}
	}

	public void RestartGame()
	{
		// isShowTutorial takes the one-based LevelID, but ShowTutorial takes the zero-based index.
		if (TutorialTimeLineManager.instance.isShowTutorial(SingleClass<GameInit>.Instance.LevelID))
		{
			TutorialTimeLineManager.instance.ShowTutorial(SingleClass<GameInit>.Instance.LevelID - 1, TutorialTimeLineManager.TutorialType.RestartClick);
		}
		else
		{
			Restart();
		}
	}
	
	public void Restart()
	{
		PanelOver.SetActive(false);
		FightBase.SetGameState = FightBase.GameState.Waiting;
		ShowDaoJishi(LabDaoJiShiCtrlSelf.Source.RESTART);
	}
	
	public void GoAgain()
	{
		Yodo1SDKManager.Instance.AnalyticsData(EventAnalyticsManager.FormatKeyLevelID("GameOver_Replay_level_{0}", SingleClass<GameInit>.Instance.LevelID), "1");
		GameDataManager.CalulatorPlayedCountLevel();
		GameDataManager.CalulatorWacthedTutorialLevel();
		// Copies the buff states into static flags so that they last after this object is hidden,
		// and are read by InitUI and initTimeLineSequence on the next Show. isUseRevive is cleared
		// so the revive can fire again.
		if (BuffBase.IsLifeBuffActive())
		{
			isPermanentRevive = true;
			isUseRevive = false;
		}
		else
		{
			isPermanentRevive = false;
			isUseRevive = false;
		}

		if (BuffBase.IsScoreBuffActive())
		{
			isPermanentScore = true;
		}
		else
		{
			isPermanentScore = false;
		}

		IsShowHelpTimes = true;
		fightCtrl.Again(true, true);
		fightCtrl.TouchTimes = 0;
		starRewardNum = 0;
		NGUITools.SetActive(this.gameObject, false);
	}

	/// <summary>
	/// Hides the end panel and shows the ad panel, and skips the timelines. The next tap is then
	/// picked up by UpdateVideoCount.
	/// </summary>
	public void ShowVideoClick()
	{
		UITopWeiget.Instance.gameObject.SetActive(false);
		PanelOver.SetActive(false);
		ShowAdPanel.SetActive(true);
		timeLineSequence.SkipAll();
	}

	IEnumerator PlayCoinAnimation()
	{
		// Waits frame by frame until the static IsPlayingCoinAnimation is set to false, then
		// pauses the game and starts the BUFFER countdown.
		while (IsPlayingCoinAnimation)
		{
			yield return new WaitForEndOfFrame();
		}

		FightBase.SetGameState = FightBase.GameState.Waiting;
		ShowCountDown(LabDaoJiShiCtrlSelf.Source.BUFFER);
	}

	public void ShowCountDown(LabDaoJiShiCtrlSelf.Source _source)
	{
		PanelOver.SetActive(false);
		ShowDaoJishi(_source);
		UITopWeiget.Instance.gameObject.SetActive(false);
	}

	public void HelpAgain()
	{
		fightCtrl.Again(false,true);
		fightCtrl.TouchTimes = 0;
		NGUITools.SetActive(this.gameObject, false);
	}

	private void LoadJson()
	{
		// Cleared first so that repeated Show calls do not add all 15 arrays again.
		StarScore.Clear();
		//比如stick文件中，80，220，320，-1，-1---出现位置-->Background/Fight/CantainerCtrl/BaseContainer/OverContainerCenter/PanelStar/SprStar (1/2/3/4/5)/Label
		string starScoreJson = SingleClass<ResourceMgr>.Instance.LoadJson(starScoreFileName);
		TheStartScore = JsonUtility.FromJson<StartScore>(starScoreJson);
		// Each string is split into numbers and copied to an int array. The cast gives null if the
		// result is not an int array.
		StarScore_1 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.stick,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_2 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.brick,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_3 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.highshort,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_4 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.pencil1,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_5 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.redhat,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_6 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.upball,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_7 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.stick_brick,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_8 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.upwhite,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_9 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.stick_highshort,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_10 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.uptriangle,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_11 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.greenhat,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_12 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.upnumber,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_13 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.brick_highshort,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_14 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.upA,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore_15 = (SingleClass<DrunkerFun>.Instance.StringToArrayList(TheStartScore.pencil2,CovertDataType.Num).ToArray(typeof(int)) as int[]);
		StarScore.Add(StarScore_1);
		StarScore.Add(StarScore_2);
		StarScore.Add(StarScore_3);
		StarScore.Add(StarScore_4);
		StarScore.Add(StarScore_5);
		StarScore.Add(StarScore_6);
		StarScore.Add(StarScore_7);
		StarScore.Add(StarScore_8);
		StarScore.Add(StarScore_9);
		StarScore.Add(StarScore_10);
		StarScore.Add(StarScore_11);
		StarScore.Add(StarScore_12);
		StarScore.Add(StarScore_13);
		StarScore.Add(StarScore_14);
		StarScore.Add(StarScore_15);
	}

	private void InitUI()
	{
		ShowAllScore();
		// Shows the normal end panel when no permanent revive is active, or when it has already
		// been used this round.
		if ((!isPermanentRevive && !isUseRevive) || (isPermanentRevive && isUseRevive))
		{
			ShowAdPanel.SetActive(false);
			PanelOver.SetActive(true);
			UITopWeiget.Instance.gameObject.SetActive(true);
			PauseButtonCtrl.Instance.ButtonWideget.gameObject.SetActive(false);
			Currency.instance.UpdateUI(Currency.CurrencyType.Gold, OriginalGold);
			if (Yodo1SDKManager.Instance.CheckVideoIsReady())
			{
				// The Video step is offered only on the first end screen after a fresh start or
				// revive. IsShowHelpTimes is then cleared, so a later Show in the same run hides
				// it.
				if (IsShowHelpTimes)
				{
					timeLineSequence.SetSwitchValue(TIMELINE_KEY_VIDEO, true);
					IsShowHelpTimes = false;
				}
				else
				{
					timeLineSequence.SetSwitchValue(TIMELINE_KEY_VIDEO, false);
				}
			}
			else
			{
				PanelOver.SetActive(true);
				timeLineSequence.SetSwitchValue(TIMELINE_KEY_VIDEO, false);
				Yodo1SDKManager.Instance.AnalyticsData("VideoNotReady", "1");
			}
		}
		else if (isPermanentRevive && !isUseRevive)
		{
			Debug.Log("revive");

			timeLineSequence.SkipAll();
			PanelOver.SetActive(false);
			ShowAdPanel.SetActive(false);
			IsPlayingCoinAnimation = true;
			IsShowHelpTimes = true;
			CoinAnimator.Play("CoinAnimation");
			CoinAnimator.GetComponent<AudioSource>().Play();
			StartCoroutine(PlayCoinAnimation());
			isUseRevive = true;
			PauseButtonCtrl.Instance.ButtonWideget.gameObject.SetActive(false);
		}
	}

	private void initTimeLineSequence()
	{
		// Resets every block and all five Star, BuffStar and BlockReward switches before turning
		// on only those earned. The keys are built by concatenation, such as "Star1" to "Star5".
		for (int i = 0; i < m_rewardBlocks.Length; i++)
		{
			m_rewardBlocks[i].gameObject.SetActive(false);
		}
		for (int i = 1; i < 6; i++)
		{
			timeLineSequence.SetSwitchValue(TIMELINE_KEY_STAR + i, false);
			timeLineSequence.SetSwitchValue(TIMELINE_KEY_BUFF_STAR + i, false);
			timeLineSequence.SetSwitchValue(TIMELINE_KEY_BLOCK_REWARD + i, false);
		}
		for (int i = 1; i < StarNum + 1; i++)
		{
			timeLineSequence.SetSwitchValue(TIMELINE_KEY_STAR + i, true);
			Debug.Log("星：" + i);
		}
		
		timeLineSequence.SetSwitchValue(TIMELINE_KEY_REWARD, m_showReward);
		timeLineSequence.SetSwitchValue(TIMELINE_KEY_BUFF, isPermanentScore);
		if (isPermanentScore)
		{
			// When the Buff step begins, the buff animation is played near the next-star label.
			// When it ends, the score label counts up from the raw score to the buffed score, and
			// the hint is recomputed with the buff.
			timeLineSequence.AddBeginCallback(TIMELINE_KEY_BUFF, () =>
			{
				UITopWeiget.Instance.buffItem.ScoreBuffUseAnimation(NextStarLabel.transform.position + new Vector3(-0.15f, 0.1f, 0), 1, transform,
					(int) GameDataManager.ActiveBuffValue);
			});

			timeLineSequence.AddEndCallback(TIMELINE_KEY_BUFF, () =>
			{
				if (scoreLabel.gameObject.activeSelf)
				{
					scoreLabel.gameObject.GetComponent<OverNumAnimator>().StartAnimate(fightCtrl.Score, ScoreAddedBuff());
				}
				showNexScore(true);
			});

			SetScoreBuffAnimation();
		}

		CaculateRewardBlock();

		// Persistence happens only when the ShowButtons step finishes, so stored gold, score and
		// stars are updated after the animations, not in Show.
		timeLineSequence.AddEndCallback(TIMELINE_KEY_SHOWBUTTONS, () =>
		{
			GameDataManager.AddGolds(starRewardNum);
			fightCtrl.StoreScore();
			UpdateStarNum();
			UpdateDataByBuff();
			Review();
			Debug.Log("视频播放完成");
		});
	}

	/// <summary>
	/// Total length of the Star1 to StarN timelines. OverNumAnimator.CurrentScore uses it to make
	/// the score count-up span the star animations.
	/// </summary>
	public double StarsTimeDuration()
	{
		double totalDuration = 0;
		for (int i = 1; i < StarNum + 1; i++)
		{
			totalDuration += timeLineSequence.GetTimelineDuration(TIMELINE_KEY_STAR + i);
		}
		return totalDuration;
	}
	
	private void CaculateRewardBlock()
	{
		// Turns on a reward block, and queues its gold update, for each earned star above the old
		// count. These are the same stars that CaculateRewardNum pays for.
		for (int i = 0; i < StarNum; i++)
		{
			if (fightCtrl.Score >= StarScore[SingleClass<GameInit>.Instance.LevelID - 1][i] && i + 1 > fightCtrl.OldUserStarNum)
			{
				int[] StarRewardDataList = RewardData.instance.StarRewardDataList[SingleClass<GameInit>.Instance.LevelID - 1];
				var reward = StarRewardDataList[i];
				SetRewardBlock(i, true, reward);
				UpdateGoldUI(i, reward, TIMELINE_KEY_BLOCK_REWARD);
				Debug.Log("砖块:" + (i + 1));
			}
		}
	}

	private int ScoreAddedBuff()
	{
		return fightCtrl.Score + (isPermanentScore ? (int) GameDataManager.ActiveBuffValue : 0);
	}

	private void UpdateGoldUI(int i, int reward, string aniName)
	{
		timeLineSequence.AddEndCallback(aniName + (i + 1), () =>
		{
			Debug.Log("更新界面Glod" + reward + "originalGold " + OriginalGold + " i " + i + " gold " + GameDataManager.Golds);
			// Only moves the shown gold while it differs from the stored gold. Each callback adds
			// its own block's reward to the copy.
			if (OriginalGold != GameDataManager.Golds)
			{
				OriginalGold += reward;
				Currency.instance.UpdateUI(Currency.CurrencyType.Gold, OriginalGold);
			}
		});
	}

	private void SetScoreBuffAnimation()
	{
		timeLineSequence.SetSwitchValue(TIMELINE_KEY_BUFF, true);
		// Starts at the first star not reached by the raw score and turns on the BuffStar switches
		// reached with the buff. For example, a score of 80 plus a buff of 30 gives 110 on
		// {20,45,70,100,150}, so only BuffStar4 is turned on. It also shows a reward block for it
		// if it is above the old count.
		for (int i = StarNum; i < StarScore[SingleClass<GameInit>.Instance.LevelID - 1].Length; i++)
		{
			if (ScoreAddedBuff() >= StarScore[SingleClass<GameInit>.Instance.LevelID - 1][i])
			{
				timeLineSequence.SetSwitchValue(TIMELINE_KEY_BUFF_STAR + (i + 1), true);
				Debug.Log("Buff星：" + (i + 1));
				if (i + 1 > fightCtrl.OldUserStarNum)
				{
					int[] StarRewardDataList = RewardData.instance.StarRewardDataList[SingleClass<GameInit>.Instance.LevelID - 1];
					var reward = StarRewardDataList[i];
					SetRewardBlock(i, true, reward);
					UpdateGoldUI(i, reward, TIMELINE_KEY_BLOCK_REWARD);
					Debug.Log("Buff砖块:" + (i + 1) + " reward:" + reward);
				}
			}
		}
	}

	private void UpdateDataByBuff()
	{
		// Works out extra gold from the buff. Both the stored score and the buffed score are
		// turned into full reward sums, and the difference is paid, never less than zero. For
		// example, a stored score reaching 2 thresholds and a new score reaching 4 pays reward[2]
		// + reward[3].
		var oldScore = GKDataManager.Instance.getScoreByGkId(SingleClass<GameInit>.Instance.LevelID - 1);
		var newScore = fightCtrl.Score + (isPermanentScore ? (int) GameDataManager.ActiveBuffValue : 0);
		if (fightCtrl.OldUserScore < newScore)
		{
			GKDataManager.Instance.UpdateScoreByGkId(SingleClass<GameInit>.Instance.LevelID - 1, newScore);
		}

		int newStarNum = 0;
		for (int i = 0; i < StarScore[SingleClass<GameInit>.Instance.LevelID - 1].Length; i++)
		{
			if (newScore < StarScore[SingleClass<GameInit>.Instance.LevelID - 1][i])
				break;
			newStarNum++;
		}

		if (fightCtrl.OldUserStarNum < newStarNum)
		{
			GKDataManager.Instance.UpdateSartNumByGkId(SingleClass<GameInit>.Instance.LevelID - 1, newStarNum);
		}

		int oldReward = CaculateReward(oldScore, SingleClass<GameInit>.Instance.LevelID, StarNum);
		int newReward = CaculateReward(newScore, SingleClass<GameInit>.Instance.LevelID, newStarNum);
		int addReward = newReward - oldReward;
		Debug.Log(" old 新增奖励 " + oldReward + " 新的新增奖励" + newReward + " temp " + addReward);
		GameDataManager.AddGolds(addReward>0?addReward:0);
	}

	/// <summary>
	/// Unlike CaculateRewardNum, this sums the reward of every threshold that Score reaches,
	/// whether or not it was earned before.
	/// </summary>
	public int CaculateReward(int Score, int gkid, int OldUserStarNum)
	{
		int starRewardNum = 0;
		for (int i = 0; i < StarScore[gkid - 1].Length; i++)
		{
			if (Score < StarScore[gkid - 1][i])
			{
				break;
			}

			var starRward = RewardData.instance.StarRewardDataList[gkid - 1];
			starRewardNum += starRward[i];
		}

		return starRewardNum;
	}

	public void Review()
	{
		// The prompt is limited to once per app version. Each level change adds to ControlReview
		// until it reaches the online threshold. Then the current version is stored, the counter
		// is reset to 1 and the two-option popup opens, with OpenReview on confirm.
		if (GameDataManager.CurrentVision != Yodo1U3dUtils.getVersionName()) //审核版本不一致需要进行审核
		{
			Debug.Log("levelid " + SingleClass<GameInit>.Instance.LevelID + " preLevel" + GameDataManager.PreLevel);
			if (SingleClass<GameInit>.Instance.LevelID != GameDataManager.PreLevel)
			{
				Debug.Log(" controlReview " + GameDataManager.ControlReview);
				if (GameDataManager.ControlReview >= Yodo1OnlineManager.ReviewControl)
				{
					GameDataManager.CurrentVision = Yodo1U3dUtils.getVersionName();
					GameDataManager.ControlReview = 1;
					GameObject panel = Instantiate(Resources.Load("UIPrefab/UIWindows/Home/WinPopup")) as GameObject;
					panel.transform.parent = this.transform;
					panel.transform.localScale = new Vector3(1, 1, 1);
					string content = GUIUtils.GetTermTranslation("Review_Tip");
					string okTxt = GUIUtils.GetTermTranslation("Review_Ok");
					panel.GetComponent<WinPopup>().Init(content, okTxt, WinPopup.WinType.TwoOption, OpenReview, null);
					panel.SetActive(true);
				}
				else
				{
					GameDataManager.ControlReview++;
					GameDataManager.PreLevel = SingleClass<GameInit>.Instance.LevelID;
				}
			}
		}
	}
	
	public void OpenReview()
	{
		Debug.Log("评价");
		string review = string.Empty;
		review = "https://play.google.com/store/apps/details?id=" + Application.identifier;
		Yodo1U3dUtils.openReviewPage(review);
	}

	/// <summary>
	/// a_index is zero-based. The switch key and the block are both picked from it, so
	/// m_rewardBlocks needs an entry for every star index used.
	/// </summary>
	private void SetRewardBlock(int a_index, bool a_active, int a_score)
	{
		timeLineSequence.SetSwitchValue(TIMELINE_KEY_BLOCK_REWARD + (a_index + 1), a_active);
		m_rewardBlocks[a_index].SetCount(a_score);
	}

	/// <summary>
	/// Called when the ad countdown runs out. It hides the video button and moves the timeline past
	/// the Video step.
	/// </summary>
	public void VideoTimerEnd()
	{
		videoBtn.gameObject.SetActive(false);
		timeLineSequence.Stop(TIMELINE_KEY_VIDEO);
		timeLineSequence.PlayNext();
	}
}
