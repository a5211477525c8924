// The results window: each job plays a real game over with Play on a script and a fresh
// data folder; the rules beneath run in-process on the save database SaveDataTests prepares.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// End-to-end checks of the results window. Each test plays a level to a game over through Play,
/// then checks the dump cut by Shows and the saved GK and GameData rows; gkid 4 is level 5.
/// </summary>
public class ResultsTests
{
    // Level 5 from a new save: two taps, one point, and a game over at about 15 s of game time.
    const string Level5 = "wait 3;click But_Go;wait 3;click level5_1/LevelContent;wait 6;tap;wait 1;tap;";
    // Taps that keep level 5 alive to 21 points (one star), game over at about 52 s.
    static readonly double[] Taps = { 6, 11.63, 15.57, 17.5, 19.43, 21.35, 23.27, 25.17, 32.7, 34.55, 36.4, 38.25, 41.9, 43.73, 47.33 };
    /// <summary>
    /// The first entry only sets the base. The first wait is 11.63 - 6 = 5.63 s after the level
    /// click, and each later wait is the gap to the next entry, 14 taps in all. Invariant
    /// formatting keeps a dot as the decimal sign whatever the culture.
    /// </summary>
    static readonly string Level5To21 = "wait 3;click But_Go;wait 3;click level5_1/LevelContent;"
        + string.Concat(Taps.Skip(1).Select((t, i) => FormattableString.Invariant($"wait {t - Taps[i]:0.00};tap;")));

    /// <summary>
    /// An expiry one day ahead keeps the buff active through the run.
    /// </summary>
    static string Buff(int type, int value) =>
        $"UPDATE GameData SET ActiveBuffType = {type}, ActiveBuffValue = {value}, BuffExpirationTime = '{DateTime.Now.AddDays(1)}'";

    [Fact]
    public void AgainPlaysAPendingTutorialThenCountsDownAndStartsFromZero()
    {
        string data = PlayRun.NewData();
        // Level 1 from a new save: its tutorial is skipped by hand and one tap scores. At the game
        // over, BtnAgain replays the pending tutorial before the countdown.
        string[] s = PlayRun.Shows(PlayRun.Play(data, "wait 3;click But_Go;wait 3;click level1_1/LevelContent;wait 8;click SkipButton;"
            + "wait 7.5;tap;wait 14;show;click BtnAgain;wait 1;show;wait 7.5;show;wait 3.5;show"));
        // s[1] is the game over with score 2, and the replayed TimelineLevel1 is logged after
        // BtnAgain.
        Assert.Contains("PanelOver/ScoreLabel: Score: 2", s[1]);
        Assert.Contains("TimelineLevel1", s[1]);
        Assert.Contains("TutorialTimeLine/SkipButton", s[2]);
        // After the 7.5 s replay the countdown shows and the replay is logged; s[4] is the new
        // run, starting from 0 with its pause button.
        Assert.Matches(@"LabDaoJiShi: [123]", s[3]);
        Assert.Contains("analytics GameOver_Replay_level_1 = 1", s[3]);
        Assert.Contains("ContainerTop/LabScoreTop: 0", s[4]);
        Assert.Contains("PauseButton/BtnPause", s[4]);
        // One play is counted when the fight starts, one by the replay; only the replay counts a watch.
        Assert.Equal("2", PlayRun.Sql(data, "SELECT PlayedCountLevel1 FROM GameData"));
        Assert.Equal("1", PlayRun.Sql(data, "SELECT WacthedTutorialLevel1 FROM GameData"));

        // Level 5 has no pending tutorial, so BtnAgain goes straight to the countdown.
        s = PlayRun.Shows(PlayRun.Play(PlayRun.NewData(), Level5 + "wait 10;click BtnAgain;wait 1;show;wait 3;show"));
        Assert.DoesNotContain("TimelineLevel", s[1]);
        Assert.Matches(@"LabDaoJiShi: [23]", s[1]);
        Assert.Contains("analytics GameOver_Replay_level_5 = 1", s[1]);
        Assert.Contains("ContainerTop/LabScoreTop: 0", s[2]);
    }

    [Fact]
    public void HomeShowsTheBestScoreAndCountsTowardsAnInterstitial()
    {
        string data = PlayRun.NewData();
        // BtnClaim closes the daily reward that comes up when the first game returns home.
        string[] s = PlayRun.Shows(PlayRun.Play(data, Level5 + "wait 10;click BtnHome;wait 2;click BtnClaim;wait 1;show"));
        // A first trip home from the game over logs analytics but no interstitial. The home tile
        // then shows level 5's best score of 1, and the counter is saved as 1.
        Assert.Contains("analytics GameOver_Home_level_5 = 1", s[0]);
        Assert.DoesNotContain("interstitial", s[0]);
        Assert.StartsWith("Scene_Home", s[1]);
        Assert.Matches(@"button level5_1/LevelContent\nlabel LevelContent/LabelLevel: 5\nlabel LevelContent/LabelScore: 1\n", s[1]);
        Assert.Equal("1", PlayRun.Sql(data, "SELECT ControlInterstitial FROM GameData"));

        // With the counter at 4, the next trip home plays an interstitial, and the counter is
        // saved as 4 again.
        data = PlayRun.Save("UPDATE GameData SET ControlInterstitial = 4");
        Assert.Contains("[Yodo1] interstitial ad", PlayRun.Play(data, Level5 + "wait 10;click BtnHome;wait 1"));
        Assert.Equal("4", PlayRun.Sql(data, "SELECT ControlInterstitial FROM GameData"));

        // BoughtRemoveAds stops the interstitial at the same count.
        data = PlayRun.Save("UPDATE GameData SET ControlInterstitial = 4, BoughtRemoveAds = 1");
        Assert.DoesNotContain("interstitial", PlayRun.Play(data, Level5 + "wait 10;click BtnHome;wait 1"));
    }

    [Fact]
    public void VideoContinuesTheRunAndPlaysTheAdAtTheNextGameOver()
    {
        string data = PlayRun.NewData();
        // At the game over the script clicks VideoBtn, taps to continue and lets the countdown
        // run. It then plays on with two taps to a second game over.
        string output = PlayRun.Play(data, Level5 + "wait 5;show;click VideoBtn;wait 1;show;tap;wait 1.5;show;wait 3;show;"
            + "wait 3;tap;wait 1;tap;wait 6;show");
        string[] s = PlayRun.Shows(output);
        // s[1] offers the video, and s[2] shows the ad panel without a home button. s[3] is the
        // countdown, and s[4] is the continued run keeping its score of 1.
        Assert.Contains("PanelOver/VideoBtn", s[1]);
        Assert.Contains("ShowAdPanel/LabAdTip", s[2]);
        Assert.DoesNotContain("PanelOver/BtnHome", s[2]);
        Assert.Matches(@"LabDaoJiShi: [12]", s[3]);
        Assert.Contains("ContainerTop/LabScoreTop: 1", s[4]);
        Assert.Contains("PauseButton/BtnPause", s[4]);
        // The ad plays at the second game over, before the results count the stars.
        Assert.Matches(@"GameOver_Ad_Play_Level_5 = 1\n.*video ad plays\n.*video ad finished\n(.*\n)*.* startnum", s[4]);
        Assert.Contains("PanelOver/ScoreLabel: Score: 3", s[5]);
        Assert.DoesNotContain("VideoBtn", s[5]);
        // Only one video ad plays in the whole output, and it plays at the second game over.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "video ad plays"));

        // Level 6 loses its loaded ball at game over: a tap right after the continue fires nothing.
        output = PlayRun.Play(PlayRun.Save("UPDATE GK SET unLock = 1"), "wait 3;click But_Go;wait 3;click level6_1/LevelContent;"
            + "wait 5.25;tap;wait 9.75;click VideoBtn;wait 1;tap;wait 3.3;tap;wait 1");
        // On level 6 the ad is shown and nothing throws when the tap after the continue finds no
        // loaded ball.
        Assert.Matches(@"\] showAd\n", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void BuffsReviveOnceOrRaiseTheScoreStarsAndGold()
    {
        // Buff type 3 with value 1: the first game over revives with a coin animation instead of
        // showing the results.
        string output = PlayRun.Play(PlayRun.Save(Buff(3, 1)), Level5 + "wait 2;show;wait 3;show;wait 3;tap;wait 1;tap;wait 5;show");
        string[] s = PlayRun.Shows(output);
        Assert.Contains("revive", s[0]);
        Assert.Contains("sound: coin on CoinAnimation", s[0]);
        Assert.DoesNotContain("PanelOver/BtnHome", s[1]);
        Assert.Matches(@"LabDaoJiShi: [123]", s[2]);
        // Two game overs are logged but only one revive, and the second ends on the results with
        // BtnAgain and score 1.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, "Game_Over_Level_5").Count);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "revive"));
        Assert.Contains("PanelOver/BtnAgain", s[3]);
        Assert.Contains("PanelOver/ScoreLabel: Score: 1", s[3]);

        // Buff type 1 with value 70 raises the score, 1 + 70 = 71.
        string data = PlayRun.Save(Buff(1, 70));
        s = PlayRun.Shows(PlayRun.Play(data, Level5 + "wait 12;show"));
        // The next star is at 100, so 29 more points are needed. The stars at 20 and 60 pay 5 and
        // 10, 15 gold in all, and two stars are saved.
        Assert.Contains("PanelOver/ScoreLabel: Score: 71", s[1]);
        Assert.Contains("NextStarLabel: 29 more points for the next star", s[1]);
        Assert.Contains("RewardBlock1/Label: 5", s[1]);
        Assert.Contains("RewardBlock2/Label: 10", s[1]);
        Assert.Contains("Currency/Label: 15", s[1]);
        Assert.Equal("71|2|15", PlayRun.Sql(data, "SELECT GK.score || '|' || startNum || '|' || golds FROM GK, GameData WHERE gkid = 4"));
    }

    [Fact]
    public void NewStarsPayTheirGoldOnceWhenTheButtonsStageEnds()
    {
        string data = PlayRun.NewData();
        // s[1] is 5.5 s after the game over, before the buttons stage ends, with no gold counted
        // yet. s[2], 8 s later, shows the one star's 5 gold paid.
        string[] s = PlayRun.Shows(PlayRun.Play(data, Level5To21 + "wait 5.5;show;wait 8;show"));
        Assert.Contains("PanelOver/ScoreLabel: Score: 21", s[1]);
        Assert.Contains("Currency/Label: 0", s[1]);
        Assert.Contains("Rewardobj/RewardLabel:", s[1]);
        Assert.Contains("Rewardobj/RewardLabel: 5", s[2]);
        Assert.Contains("RewardBlock1/Label: 5", s[2]);
        Assert.Contains("Currency/Label: 5", s[2]);
        Assert.Equal("21|1|5", PlayRun.Sql(data, "SELECT GK.score || '|' || startNum || '|' || golds FROM GK, GameData WHERE gkid = 4"));

        // Over an old best of 30 with one star, a run of 21 earns no new star, shows no reward and
        // changes neither the record nor the gold.
        data = PlayRun.Save("UPDATE GK SET score = 30, startNum = 1 WHERE gkid = 4");
        s = PlayRun.Shows(PlayRun.Play(data, Level5To21 + "wait 13.5;show"));
        Assert.Contains("PanelOver/ScoreLabel: Score: 21", s[1]);
        Assert.DoesNotContain("RewardBlock", s[1]);
        Assert.DoesNotContain("Rewardobj", s[1]);
        Assert.Equal("30|1|0", PlayRun.Sql(data, "SELECT GK.score || '|' || startNum || '|' || golds FROM GK, GameData WHERE gkid = 4"));
    }

    [Fact]
    public void ReviewIsAskedOncePerVersionOnALevelChange()
    {
        // ControlReview 3 brings the rating popup at this game over, and the save then holds 1 and
        // the current version name.
        string data = PlayRun.Save("UPDATE GameData SET ControlReview = 3");
        string[] s = PlayRun.Shows(PlayRun.Play(data, Level5 + "wait 10;show;click BtnOk;wait 1"));
        Assert.Contains("WinPopup(Clone)/LabelTip: Enjoying the game? Please give it a rating!", s[1]);
        Assert.Contains("[Yodo1] review page https://play.google.com/store/apps/details?id=", s[1]);
        Assert.Equal("1|1.0.0", PlayRun.Sql(data, "SELECT ControlReview || '|' || CurrentVision FROM GameData"));

        // With the version remembered, a counter of 5 and a level change bring no popup, and the
        // counter stays 5.
        PlayRun.Sql(data, "UPDATE GameData SET ControlReview = 5, preLevel = 0");
        s = PlayRun.Shows(PlayRun.Play(data, "wait 3;click But_Go;wait 3;click BtnClaim;wait 1;click level5_1/LevelContent;wait 6;tap;wait 1;tap;wait 10;show"));
        Assert.Contains("PanelOver/BtnHome", s[1]);
        Assert.DoesNotContain("WinPopup", s[1]);
        Assert.Equal("5", PlayRun.Sql(data, "SELECT ControlReview FROM GameData"));
    }

    [Fact]
    public void TopBarShopMovesTheResultsAsideAndBack()
    {
        // Opening the shop from the top bar blanks the score and hides the shop button. Leaving
        // restores both, along with the results buttons.
        string[] s = PlayRun.Shows(PlayRun.Play(PlayRun.NewData(), Level5 + "wait 3;click BtnShop;wait 0.5;show;click BtnExit;wait 0.5;show"));
        Assert.Contains("analytics GameOver_Click_Shop = 1", s[0]);
        Assert.Contains("ShopPanel/BtnExit", s[1]);
        Assert.Contains("ContainerTop/LabScoreTop: \n", s[1]);
        Assert.DoesNotContain("UITopWeiget/BtnShop", s[1]);
        Assert.DoesNotContain("ShopPanel", s[2]);
        Assert.Contains("ContainerTop/LabScoreTop: 1\n", s[2]);
        Assert.Contains("UITopWeiget/BtnShop", s[2]);
        Assert.Contains("PanelOver/BtnAgain", s[2]);
    }

    [Fact]
    public void BackAtGameOverAsksAndTheConfirmGoesHome()
    {
        // Back at the game over shows the leave alert, and the confirm takes the run home.
        string[] s = PlayRun.Shows(PlayRun.Play(PlayRun.NewData(), Level5 + "wait 3;back;wait 2;show"));
        Assert.Contains("[Yodo1] alert \"Do you want to leave?\"", s[0]);
        Assert.StartsWith("Scene_Home", s[1]);
    }

    // The rules beneath, in-process on a results window that never wakes.
    public class Rules
    {
        static Rules()
        {
            // The save database of this process: SqliteMgr keeps the first folder it is given.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SaveDataTests).TypeHandle);
            // This loads the star reward table that the reward and next-star methods read.
            RewardData.instance.BindStarRewardData();
        }

        // The window after a run of the level with this score, over a saved best of oldScore with oldStars.
        static OverContainerCenterCtrlSelf Over(int level, int score, int oldScore = 0, int oldStars = 0)
        {
            // The level is set on GameInit before the window's setup runs.
            SingleClass<GameInit>.Instance.LevelID = level;
            var go = new GameObject("OverContainerCenter");
            // The object stays inactive so the window never wakes; LoadJson and GetCurrentStarNum
            // are called through reflection instead.
            go.SetActive(false);
            var over = go.AddComponent<OverContainerCenterCtrlSelf>();
            over.fightCtrl = go.AddComponent<FightBase>();
            over.fightCtrl.Score = score;
            over.fightCtrl.OldUserScore = oldScore;
            over.fightCtrl.OldUserStarNum = oldStars;
            over.NextStarLabel = go.AddComponent<UILabel>();
            Call(over, "LoadJson");
            Call(over, "GetCurrentStarNum");
            return over;
        }

        /// <summary>
        /// Only non-public instance methods are looked up. A public method would not be found, and
        /// the call would then fail on null.
        /// </summary>
        static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

        // Runs with the score buff of the given value active (0: none).
        static void WithScoreBuff(int value, Action run)
        {
            // The old buff value and the static flag are put back in finally, since the whole
            // process shares both.
            float old = GameDataManager.ActiveBuffValue;
            OverContainerCenterCtrlSelf.isPermanentScore = value > 0;
            GameDataManager.ActiveBuffValue = value;
            try { run(); }
            finally { OverContainerCenterCtrlSelf.isPermanentScore = false; GameDataManager.ActiveBuffValue = old; }
        }

        [Fact]
        public void StarRewardsPayOnlyStarsAboveTheOldCount()
        {
            // Level 5: stars at 20, 60, 100, 140, 180 pay 5, 10, 15, 20, 30.
            var over = Over(5, 0);
            // A score of 65 passes the stars at 20 and 60, paying 5 + 10 = 15. One old star leaves
            // 10, and two leave 0.
            Assert.Equal(15, over.CaculateRewardNum(65, 5, 0));
            Assert.Equal(10, over.CaculateRewardNum(65, 5, 1));
            Assert.Equal(0, over.CaculateRewardNum(65, 5, 2));
            Assert.Equal(0, over.CaculateRewardNum(19, 5, 0));
            // A score of 180 reaches all five stars: 5 + 10 + 15 + 20 + 30 = 80.
            Assert.Equal(80, over.CaculateRewardNum(180, 5, 0));
            // Level 7: stars 4 and 5 (100, 150) pay 30 + 40.
            Assert.Equal(70, over.CaculateRewardNum(150, 7, 3));
        }

        [Theory]
        [InlineData(30, 10, 0, "30 more points for the next star")]
        [InlineData(30, 50, 0, "20 more points to beat your best")]
        [InlineData(30, 70, 0, "30 more points for the next star")]
        [InlineData(200, 150, 0, "New best score: 200!")]
        [InlineData(185, 190, 0, "5 more points to beat your best")]
        [InlineData(30, 10, 50, "20 more points for the next star")]
        public void NextStarTextNamesTheNearerGoal(int score, int best, int buff, string text)
        {
            // Row by row: 30 over a best of 10 is 30 short of the star at 60. A best of 50 is
            // nearer than 60, so 20 more beats it. A best of 70 lies past the star at 60, so the
            // star is named. 200 passes the last star and the best of 150. With a buff of 50, 30
            // becomes 80, and the star at 100 is 20 away.
            var over = Over(5, score, best);
            WithScoreBuff(buff, () => Call(over, "showNexScore", buff > 0));
            Assert.Equal(text, over.NextStarLabel.text);
        }

        [Fact]
        public void UpdateDataByBuffSavesTheRaisedScoreAndPaysOnlyTheRewardGap()
        {
            void Run(int score, int best, int bestStars, int buff, int paid, string saved)
            {
                // This stores the record the run left on level 5 (gkid 4): the higher of score and
                // best, with the old star count.
                GKDataManager.Instance.UpdateScoreByGkId(4, Math.Max(score, best));
                GKDataManager.Instance.UpdateSartNumByGkId(4, bestStars);
                int golds = GameDataManager.Golds;
                var over = Over(5, score, best, bestStars);
                WithScoreBuff(buff, () => Call(over, "UpdateDataByBuff"));
                Assert.Equal(paid, GameDataManager.Golds - golds);
                Assert.Equal(saved, GKDataManager.Instance.getScoreByGkId(4) + "/" + GKDataManager.Instance.getStartNumByGkId(4));
            }
            // 10 + 70 = 80 over a best of 30 (one star): two stars; star 2 pays 15 - 5.
            Run(10, 30, 1, 70, 10, "80/2");
            // A best above the raised score keeps its record and gets nothing back.
            Run(10, 200, 5, 70, 0, "200/5");
            // Without the buff the stars were paid and stored already: nothing more.
            Run(25, 10, 1, 0, 0, "25/1");
        }

        [Fact]
        public void ReviewCounterCountsLevelChangesUntilTheVersionIsRemembered()
        {
            var over = Over(5, 0);
            GameDataManager.CurrentVision = "0";
            GameDataManager.PreLevel = 5;
            GameDataManager.ControlReview = 1;
            // The level equals PreLevel, so nothing is counted.
            over.Review();
            Assert.Equal(1, GameDataManager.ControlReview);
            SingleClass<GameInit>.Instance.LevelID = 6;
            // The change to level 6 counts once, and the second call finds PreLevel already at 6.
            over.Review();
            over.Review();
            Assert.Equal(2, GameDataManager.ControlReview);
            Assert.Equal(6, GameDataManager.PreLevel);
            SingleClass<GameInit>.Instance.LevelID = 7;
            over.Review();
            Assert.Equal(3, GameDataManager.ControlReview);
            // Once CurrentVision holds the app's version name, a level change neither counts nor
            // updates PreLevel.
            GameDataManager.CurrentVision = Yodo1U3dUtils.getVersionName();
            SingleClass<GameInit>.Instance.LevelID = 8;
            over.Review();
            Assert.Equal(3, GameDataManager.ControlReview);
            Assert.Equal(7, GameDataManager.PreLevel);
        }
    }
}
