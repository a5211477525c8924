// The home screen's features: each job runs Play on a script and a fresh data folder;
// the rules beneath run in-process on the save database SaveDataTests prepares.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

/// <summary>
/// End-to-end jobs on the home screen. Each test runs Play in its own process through PlayRun and
/// checks the printed dump. Shows cuts that dump so that s[0] holds what printed before the first
/// show, and s[k] holds the k-th show's dump plus everything printed until the next one. SQL reads
/// of test.db then confirm what the run saved.
/// </summary>
public class HomeJobTests
{
    /// <summary>
    /// Every script here starts with this prefix: three seconds on the login scene, the But_Go
    /// button, then two seconds for the home scene to settle before the first home click.
    /// </summary>
    const string ToHome = "wait 3;click But_Go;wait 2;";

    [Fact]
    public void UnlockPaysGoldAndSavesOnlyAnAffordableNextLevel()
    {
        // Starting gold of 150 drives the whole trace: unlocking level 6 costs 100 and leaves 50.
        // That is below level 7's price of 150, so the level 7 click is refused.
        string data = PlayRun.Save("UPDATE GameData SET golds = 150");
        // The clicks run in order: level 6 unlocks, level 7 is too dear, level 8 is refused while
        // level 7 is still locked, and the last click on the now open level 6 starts its fight.
        // Each popup is closed with BtnOk before the next click.
        string[] s = PlayRun.Shows(PlayRun.Play(data, ToHome + "click level6_1/LevelContent;wait 1;click level7_1/LevelContent;wait 0.5;show;"
            + "click BtnOk;click level8_1/LevelContent;wait 0.5;show;click BtnOk;click level6_1/LevelContent;wait 4;show"));
        Assert.Contains("analytics Unlock_Level_6 = 1", s[0]);
        Assert.Contains("LabelGold: 50", s[1]);
        // Once bought, level 6 no longer shows its price of 100, while level 7 still shows its
        // 150.
        Assert.DoesNotContain("LabelBlockNum:  X 100", s[1]);
        Assert.Contains("GkBlock/LabelBlockNum:  X 150", s[1]);
        Assert.Contains("WinPopup(Clone)/LabelTip: Not enough blocks.", s[1]);
        Assert.Contains("WinPopup(Clone)/LabelTip: Unlock the previous level first.", s[2]);
        // This is logged after the second show, so it comes from the final level 6 click, not from
        // the unlock.
        Assert.Contains("analytics Game_Play_Level_6 = 1", s[2]);
        Assert.StartsWith("Scene_Fight", s[3]);
        // gkid is the level number minus one: gkid 5 is level 6, now open, and gkid 6 is level 7,
        // still locked. The saved gold matches 150 - 100.
        Assert.Equal("1", PlayRun.Sql(data, "SELECT unLock FROM GK WHERE gkid = 5"));
        Assert.Equal("0", PlayRun.Sql(data, "SELECT unLock FROM GK WHERE gkid = 6"));
        Assert.Equal("50", PlayRun.Sql(data, "SELECT golds FROM GameData"));
    }

    [Fact]
    public void LevelTutorialsPlayOnceSkipToTheFightAndAreMarkedSeen()
    {
        // A best score on gkid 2, that is level 3, is what makes level 3's tutorial get passed
        // over later in this test.
        string data = PlayRun.Save("UPDATE GK SET score = 40 WHERE gkid = 2");
        // The tile's tutorial button replays level 4's with its skip button; then level 1's plays and skips itself.
        string[] s = PlayRun.Shows(PlayRun.Play(data, ToHome + "click level4_1/TutorialButton;wait 1;show;wait 9;show;"
            + "click level1_1/LevelContent;wait 2;show;wait 8;show;wait 6;show"));
        // s[1] is one second into level 4's replayed tutorial, where the skip button shows. s[2]
        // is ten seconds in plus the level 1 click: the skip button is gone and level 1's timeline
        // has started.
        Assert.Contains("TutorialTimeLine/SkipButton", s[1]);
        Assert.DoesNotContain("SkipButton", s[2]);
        Assert.Contains("TimelineLevel1", s[2]);
        // Two seconds into level 1's own tutorial there is no skip button. By ten seconds it shows
        // and the LevelClick tutorial event is logged, and within six more seconds the fight
        // starts without a click.
        Assert.DoesNotContain("SkipButton", s[3]);
        Assert.Contains("TutorialTimeLine/SkipButton", s[4]);
        Assert.Contains("tutorial  Type LevelClick", s[4]);
        Assert.StartsWith("Scene_Fight", s[5]);
        // Level 2 (after the daily reward the first game brings): skipped by hand; level 3 has a best
        // score, so its tutorial is passed over.
        string two = PlayRun.Play(data, ToHome + "click BtnClaim;click level2_1/LevelContent;wait 9;click SkipButton;wait 4;show");
        Assert.Contains("TimelineLevel2", two);
        Assert.Contains("scene Scene_Fight", two);
        string three = PlayRun.Play(data, ToHome + "click level3_1/LevelContent;wait 4;show");
        Assert.DoesNotContain("TimelineLevel3", three);
        Assert.Contains("scene Scene_Fight", three);
        // Every value read here comes from the save written by three separate processes: the first
        // three two-character pairs end as 90 and the fourth stays 10.
        Assert.Equal("90909010", PlayRun.Sql(data, "SELECT menusTutorial FROM GameData"));
        Assert.Equal("1", PlayRun.Sql(data, "SELECT isShowTutorialLevel3 FROM GameData"));
    }

    [Fact]
    public void GachaPaysItsPrizeThenCountsDown()
    {
        string data = PlayRun.NewData();
        // Clicking ADObj watches the gacha video, and two background clicks close the prize. The
        // second BtnGacha click comes during the countdown that follows.
        string[] s = PlayRun.Shows(PlayRun.Play(data, ToHome + "click BtnGacha;wait 2;click ADObj;wait 2.5;show;"
            + "click GachaBackground;wait 1;click GachaBackground;wait 2;click BtnGacha;wait 1;show"));
        Assert.Contains("Gacha_Ad_Finish = 1", s[0]);
        Assert.Contains("Gacha/LabelTip: You won 100 blocks!", s[1]);
        // The countdown lasts 600 s, which is ten minutes; a few seconds after the prize, s[2]
        // shows it just under that, as 09:5x.
        Assert.Contains("notification CountDownGacha #3 in 600 s", s[1]);
        Assert.Contains("LabelGold: 100", s[2]);
        Assert.Contains("BtnGacha/LabelTime: 09:5", s[2]);
        // The BtnGacha click made during the countdown logs no Click_Gacha event.
        Assert.DoesNotContain("Click_Gacha", s[1] + s[2]);
        Assert.Equal("100", PlayRun.Sql(data, "SELECT golds FROM GameData"));
        // The video time is saved; the countdown is computed from it, as
        // GachaAndReviveCoinButtonsCountDownFromTheLastVideo shows in-process.
        Assert.NotEmpty(PlayRun.Sql(data, "SELECT LastVideoAdvertTime FROM GameData"));
    }

    [Fact]
    public void ReviveCoinsNeedAFreeSlotAndBillingAnswersUnpaid()
    {
        string data = PlayRun.NewData();
        // On a new save the label offers a free coin, yet the click is refused because the slots
        // are reported full.
        string full = PlayRun.Shows(PlayRun.Play(data, ToHome + "click BtnReviveCoin;wait 0.5;show"))[1];
        Assert.Contains("BtnReviveCoin/LabelCoin: Free", full);
        Assert.Contains("WinPopup(Clone)/LabelTip: Your revive coin slots are full.", full);
        // This writes straight to the database between runs, so the next process reads one
        // unlocked slot at start.
        PlayRun.Sql(data, "UPDATE GameData SET MaxUnlockCoin = 1");
        // The second slot is locked: it opens the panel to close only. Then a video fills the free slot.
        string[] s = PlayRun.Shows(PlayRun.Play(data, ToHome + "click ReviveCoin(Clone)#2;wait 0.5;show;click BtnSure;"
            + "click BtnReviveCoin;wait 0.5;show;click BtnBuy;wait 0.5;click BtnSure;wait 1;show"));
        // The locked slot #2 opens the panel with only a Close button. BtnReviveCoin opens it with
        // Claim, and BtnBuy is answered unpaid.
        Assert.Contains("BtnSure/Label: Close", s[1]);
        Assert.Contains("BtnSure/Label: Claim", s[2]);
        Assert.Contains("purchase product_revive_coin_groove: not paid", s[2]);
        // After the claim the button is disabled and counts down from an hour (3600 s), so a
        // second later it reads 00:59:5x.
        Assert.Contains("ContainerCenter/BtnReviveCoin (disabled)", s[3]);
        Assert.Matches("BtnReviveCoin/LabelCoin: 00:59:5\\d", s[3]);
        // One coin sits in one unlocked slot, and the unpaid purchase left the groove unbought.
        Assert.Equal("1|1|0", PlayRun.Sql(data, "SELECT coins || '|' || MaxUnlockCoin || '|' || IsBuyReviveCoinGroove FROM GameData"));
    }

    [Fact]
    public void ShopShowsItsItemsFailsAnUnpaidPurchaseAndCloses()
    {
        // The script opens the shop and buys the big block pack, which goes unpaid, then closes
        // the popup and leaves by BtnExit. It then opens the shop again and leaves with the back
        // key; both ways must land on the home screen.
        string[] s = PlayRun.Shows(PlayRun.Play(PlayRun.NewData(), ToHome + "click BtnShop;click ShopItemBigBlock;wait 0.5;show;"
            + "click BtnOk;click BtnExit;wait 0.5;show;click BtnShop;back;wait 0.5;show"));
        Assert.Contains("ShopItemSmallBlock/LabelName: Pile of Blocks", s[1]);
        Assert.Contains("ShopItemBigBlock/LabelText: Get 1200 blocks", s[1]);
        Assert.Contains("ShopItemRemoveAds/LabelText: Remove all ads", s[1]);
        // While the shop is open it covers the home screen, so no level tile is listed.
        Assert.DoesNotContain("level1_1/LevelContent", s[1]);
        Assert.Contains("purchase product_big_block: not paid", s[0]);
        Assert.Contains("WinPopup(Clone)/LabelTip: The purchase failed.", s[1]);
        foreach (string after in new[] { s[2], s[3] })
        {
            Assert.DoesNotContain("ShopPanel", after);
            Assert.Contains("button level1_1/LevelContent", after);
            Assert.Contains("button ContainerCenter/BtnReviveCoin", after);
        }
    }

    [Fact]
    public void DailyRewardShowsOnANewDayAndPaysOnce()
    {
        // A stored DayNum of 2 with a reward time long past makes this run a new day.
        string data = PlayRun.Save("UPDATE GameData SET FirstGame = 1, DayNum = '2', DailyRewardTime = '2020-01-01 10:00:00'");
        // The script claims, goes home, then goes back through the login with But_Go; the panel
        // must not come up again on the same day.
        string[] s = PlayRun.Shows(PlayRun.Play(data, ToHome + "show;click BtnClaim;wait 0.5;show;click BtnHome;wait 3;click But_Go;wait 2;show"));
        // Day 3 is the stored DayNum plus one, and it pays 30 blocks.
        Assert.Contains("DailyRewardPanel/LabelDay: Day 3", s[1]);
        Assert.Contains("DailyRewardPanel/LabelReward: 30", s[1]);
        Assert.DoesNotContain("level1_1", s[1]);
        Assert.Contains("LabelGold: 30", s[2]);
        Assert.DoesNotContain("DailyRewardPanel", s[3]);
        // The claim saves the gold, the new day number and today's local date, which is why the
        // check builds the date from DateTime.Now.
        Assert.Equal("30|3|" + DateTime.Now.ToString("yyyy-MM-dd"),
            PlayRun.Sql(data, "SELECT golds || '|' || DayNum || '|' || substr(DailyRewardTime, 1, 10) FROM GameData"));
    }

    [Fact]
    public void BackLeavesHomeForLoginAndAsksToQuitThere()
    {
        // The first back on home shows the leave alert and lands on the login scene; the second
        // back, there, opens the exit dialog.
        string[] s = PlayRun.Shows(PlayRun.Play(PlayRun.NewData(), ToHome + "back;wait 1;show;back;wait 0.5"));
        Assert.Contains("alert \"Do you want to leave?\"", s[0]);
        Assert.StartsWith("Scene_Login", s[1]);
        Assert.Contains("[Yodo1] exit game dialog", s[1]);
    }
}

/// <summary>
/// In-process checks of the home screen's components, run on the shared save database without Play.
/// The tests set GameDataManager values directly and build only the objects each component needs.
/// </summary>
public class HomeRuleTests
{
    static HomeRuleTests()
    {
        // The save database of this process: SqliteMgr keeps the first folder it is given.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SaveDataTests).TypeHandle);
    }

    // A component on a new object, wired before it wakes as a view would wire it.
    static T Make<T>(Action<T> wire = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        // The object is kept inactive so the component does not wake until wire has set its
        // fields; SetActive(true) below then wakes it with them in place.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        wire?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Content, timeline object and skip button all point at one empty object, which is enough for
    /// the manager to wake without a view.
    /// </summary>
    static TutorialTimeLineManager Tutorials() =>
        Make<TutorialTimeLineManager>(t => t.content = t.timelineObj = t.SkipButton = new GameObject());

    static UILabel Label() => new GameObject("Label").AddComponent<UILabel>();

    static UIItemReviveCoin Coins() => Make<UIItemReviveCoin>(c =>
    {
        // The coin prefab comes from Resources, and an empty grid is given to hold the coins.
        c.m_ReviveCoinPrefab = (GameObject)Resources.Load("UIPrefab/UIWindows/Home/ReviveCoin");
        c.m_grid = new GameObject("CoinGrid").AddComponent<UIGrid>();
    });

    static List<string> Logs(Action run)
    {
        var lines = new List<string>();
        Action<string> add = lines.Add;
        // Host.Log lines are captured only while run executes. The finally detaches the handler
        // even when run throws, so later tests stop collecting.
        Host.Log += add;
        try { run(); } finally { Host.Log -= add; }
        return lines;
    }

    // Runs frames of game time. The login logo SaveDataTests made sleeps meanwhile: awake, it would
    // start the login in this process.
    static void Wait(float seconds)
    {
        GameObject logo = GameObject.Find("Sprite_EvneNexlogo");
        logo?.SetActive(false);
        try { Host.Wait(seconds); }
        finally { logo?.SetActive(true); }
    }

    /// <summary>
    /// LastVideoAdvertTime is stored as DateTime ticks in text; this returns the tick string for
    /// the local time the given number of seconds ago.
    /// </summary>
    static string Ago(double seconds) => DateTime.Now.AddSeconds(-seconds).Ticks.ToString();

    [Fact]
    public void MenuTutorialStringMarksLevelsSeen()
    {
        var tutorials = Tutorials();
        // Each level takes two characters. The pairs 10, 10, 90, 10 read true, true, false, true,
        // and index 4 lies past the eight characters and reads false.
        GameDataManager.MenuTutorial = "10109010";
        Assert.Equal(new[] { true, true, false, true, false }, Enumerable.Range(0, 5).Select(tutorials.LevelClickShowTutoral));
        // Level 1 turns pair 1 from 10 to 90, so 10109010 becomes 10909010. Level 2 finds pair 2
        // already at 90 and keeps the string.
        tutorials.setLevelTutorial(1);
        Assert.Equal("10909010", GameDataManager.MenuTutorial);
        tutorials.setLevelTutorial(2);
        Assert.Equal("10909010", GameDataManager.MenuTutorial);
        GameDataManager.MenuTutorial = "1010101010";
        tutorials.setLevelTutorial(4);
        Assert.Equal("1010101010", GameDataManager.MenuTutorial);
        // An empty string reads false rather than failing.
        GameDataManager.MenuTutorial = "";
        Assert.False(tutorials.LevelClickShowTutoral(0));
    }

    [Fact]
    public void TutorialFlagsCloseAtTheSuccessThreshold()
    {
        var tutorials = Tutorials();
        // With level 1's flag off, indexes 0 and 1 both read false, index 4 follows level 4's
        // flag, and index 5 reads false.
        GameDataManager.isShowTutorialLevel1 = false;
        GameDataManager.isShowTutorialLevel4 = true;
        Assert.Equal(new[] { false, false, true, false }, new[] { 0, 1, 4, 5 }.Select(tutorials.isShowTutorial));
        // GameInit's LevelID picks the flag that setIsShowTutorial updates, here level 2's.
        GameInit.Instance.LevelID = 2;
        GameDataManager.isShowTutorialLevel2 = true;
        GameDataManager.PlayedCountLevel2 = 2;
        GameDataManager.WacthedTutorialLevel2 = 1;
        // One below GameSuccesTime leaves the flag open. Reaching it closes the flag and logs
        // analytics naming the played count 2 and the watched count 1.
        tutorials.setIsShowTutorial(Yodo1OnlineManager.GameSuccesTime - 1);
        Assert.True(tutorials.isShowTutorial(2));
        var sent = Logs(() => tutorials.setIsShowTutorial(Yodo1OnlineManager.GameSuccesTime));
        Assert.False(tutorials.isShowTutorial(2));
        Assert.Contains(sent, l => l.EndsWith("analytics Tutorial_SuccessCount_Level_2_Count_2 = 1"));
        Assert.Contains(sent, l => l.EndsWith("analytics Watch_Tutorial_Level_2_Count_1 = 1"));
        // The flag is reopened with a played count above the threshold; it still closes, but no
        // analytics line is logged.
        GameDataManager.isShowTutorialLevel2 = true;
        GameDataManager.PlayedCountLevel2 = Yodo1OnlineManager.GameSuccesTime + 1;
        sent = Logs(() => tutorials.setIsShowTutorial(Yodo1OnlineManager.GameSuccesTime));
        Assert.False(tutorials.isShowTutorial(2));
        Assert.DoesNotContain(sent, l => l.Contains("analytics"));
    }

    [Fact]
    public void GachaAndReviveCoinButtonsCountDownFromTheLastVideo()
    {
        // The last video was 450.5 s ago.
        GameDataManager.LastVideoAdvertTime = Ago(450.5);
        var gacha = Make<GachaButton>(g => { g.m_label = Label(); g.m_videoIcon = new GameObject("VideoIcon"); });
        var coin = Make<UIReviveCoinCtrl>(c => { c.gameObject.AddComponent<UIButton>(); c.m_label = Label(); c.m_videoIcon = new GameObject("VideoIcon"); });
        // 600 - 450 = 150 s left, one second counted at once; the revive coin waits 3600 - 450.
        Assert.Equal(149, gacha.CurrentTimeCountDown);
        // 149 s prints as minutes and seconds, 02:29.
        Assert.Equal("02:29", gacha.m_label.text);
        Assert.False(gacha.m_videoIcon.activeSelf);
        // The coin's 3149 s print with hours as 00:52:29, since 52 × 60 + 29 = 3149.
        Assert.Equal(3149, coin.CurrentTimeCountDown);
        Assert.Equal("00:52:29", coin.m_label.text);
        // During the countdown the video icons are hidden and the coin button is disabled; PlayAD
        // then logs nothing.
        Assert.False(coin.GetComponent<UIButton>().isEnabled);
        Assert.Empty(Logs(gacha.PlayAD));
        // This is further back than both waits, so CalculationTime ends both countdowns. The video
        // icons come back, the gacha hides its label, and the coin reads Free with its button
        // enabled.
        GameDataManager.LastVideoAdvertTime = Ago(3600.5);
        gacha.CalculationTime();
        coin.CalculationTime();
        Assert.True(gacha.m_videoIcon.activeSelf);
        Assert.False(gacha.m_label.gameObject.activeSelf);
        Assert.True(coin.GetComponent<UIButton>().isEnabled);
        Assert.Equal("Free", coin.m_label.text);
        Assert.True(coin.m_videoIcon.activeSelf);
    }

    [Fact]
    public void ReviveCoinsStayWithinUnlockedSlotsAndTheCap()
    {
        // This empties whatever coins the shared save still holds from earlier tests.
        GameDataManager.RemoveCoins(GameDataManager.Coins);
        GameDataManager.MaxUnlockCoin = 1;
        var coins = Coins();
        // Two coins do not fit one free slot, and none is added at all, not even one.
        coins.AddCoin(2);
        Assert.Equal(0, GameDataManager.Coins);
        coins.AddCoin(1);
        // At one slot the second coin is refused. UseCoin reports true once, then false once the
        // slot is empty.
        coins.AddCoin(1);
        Assert.Equal(1, GameDataManager.Coins);
        Assert.True(coins.UseCoin());
        Assert.False(coins.UseCoin());
        Assert.Equal(0, GameDataManager.Coins);
        GameDataManager.MaxUnlockCoin = 5;
        // Three coins add nothing even with five slots unlocked. With two slots, AddCoin with no
        // argument fills up to two.
        coins.AddCoin(3);
        Assert.Equal(0, GameDataManager.Coins);
        GameDataManager.MaxUnlockCoin = 2;
        coins.AddCoin();
        Assert.Equal(2, GameDataManager.Coins);
    }

    [Fact]
    public void APaidRevivePurchaseUnlocksAndFillsASlot()
    {
        GameDataManager.RemoveCoins(GameDataManager.Coins);
        GameDataManager.MaxUnlockCoin = 1;
        // The test starts from one slot and an unbought groove so each effect of the purchase can
        // be checked.
        GameDataManager.IsBuyReviveCoinGroove = false;
        Coins();
        var panel = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UIPrefab/UIWindows/Home/UIReviveCoinPanel"))).GetComponent<UIReviveCoinPanel>();
        // Paid makes the SDK manager answer the purchase as paid. The finally resets it so that
        // later tests, even after a failure here, see unpaid.
        Yodo1SDKManager.Paid = true;
        try
        {
            panel.OnBuyButtonDown();
            // A short run of game frames lets the purchase result be handled before the checks.
            Wait(0.05f);
        }
        finally { Yodo1SDKManager.Paid = false; }
        // The paid purchase takes the slots from 1 to 2, puts one coin in, records the groove as
        // bought and disables the buy button.
        Assert.Equal(2, GameDataManager.MaxUnlockCoin);
        Assert.Equal(1, GameDataManager.Coins);
        Assert.True(GameDataManager.IsBuyReviveCoinGroove);
        Assert.False(panel.m_buyBtn.isEnabled);
    }

    [Fact]
    public void BackgroundLoadsAFreshOrnamentSetWhenTheThemeChanges()
    {
        // LoadWindow builds the login background, and a few frames let it set itself up before the
        // theme changes.
        GameObject bg = SingleClass<UIWindowMgr>.Instance.LoadWindow(WindowType.LoginBg);
        Wait(0.02f);
        // NowGKid is shared by every test in the process, so the finally puts it back.
        int level = SingleClass<GameInit>.Instance.NowGKid;
        try
        {
            // Themes above 6 draw a set at random; the same seed draws the same set for both.
            foreach (int theme in new[] { 8, 9 })
            {
                SingleClass<GameInit>.Instance.NowGKid = theme;
                UnityEngine.Random.InitState(3);
                bg.GetComponent<SpriteBgCtrlSelf>().Again();
                Wait(0.02f);
            }
        }
        finally { SingleClass<GameInit>.Instance.NowGKid = level; }
        // After both reloads the background holds three children, and the third is an ornament
        // set.
        Assert.Equal(3, bg.transform.childCount);
        Assert.StartsWith("BgOrnamental", bg.transform.GetChild(2).name);
        UnityEngine.Object.Destroy(bg);
    }

    // A view built from JSON text and put on stage, as Instantiate does with a prefab.
    static GameObject View(string json)
    {
        // Each view's JSON goes into a new temp folder, so no two views share a file.
        string file = Path.Combine(PlayRun.NewData(), "view.json");
        File.WriteAllText(file, json);
        return UnityEngine.Object.Instantiate(Views.Prefab(file, file));
    }

    /// <summary>
    /// This builds JSON for one object with a PlayableDirector that does not play on awake and
    /// stops at its end (extrapolation None). The director carries a TimelineAsset of the given
    /// duration and tracks, and binds track T to the object itself. A control component, when
    /// given, comes first.
    /// </summary>
    static string Director(string name, double duration, string tracks = "[]", string control = null) =>
        "{\"name\":\"" + name + "\",\"components\":[" + (control == null ? "" : control + ",")
        + "{\"type\":\"PlayableDirector\",\"playOnAwake\":false,\"extrapolationMode\":\"None\",\"playableAsset\":{\"type\":\"TimelineAsset\",\"duration\":"
        + duration + ",\"tracks\":" + tracks + "},\"bindings\":[{\"track\":\"T\",\"target\":\"#" + name + "\"}]}]}";

    [Fact]
    public void TimeLineSequencePlaysActiveEntriesInOrderWithCallbacks()
    {
        // The sequence starts disabled, so callbacks and switches can be set before enabling it
        // runs the list.
        GameObject go = View("{\"name\":\"Seq\",\"components\":[{\"type\":\"TimeLineSequence\",\"enabled\":false,\"animationSequenceDirectors\":["
            + "{\"key\":\"A\",\"active\":true,\"director\":\"#A\",\"dontWait\":true},{\"key\":\"B\",\"active\":true,\"director\":\"#B\"},"
            + "{\"key\":\"C\",\"active\":true,\"director\":\"#C\"},{\"key\":\"D\",\"active\":true,\"director\":\"#D\"}]}],\"children\":["
            + string.Join(",", Director("A", 0.5), Director("B", 1), Director("C", 0.5), Director("D", 0.5)) + "]}");
        var seq = go.GetComponent<TimeLineSequence>();
        var calls = new List<string>();
        foreach (string key in new[] { "A", "B", "C", "D" })
        {
            seq.AddBeginCallback(key, () => calls.Add("+" + key));
            seq.AddEndCallback(key, () => calls.Add("-" + key));
        }
        // With C switched off it is passed over, so the order runs A, B, D.
        seq.SetSwitchValue("C", false);
        seq.enabled = true;
        // A is marked dontWait, so enabling logs its begin and end at once, and B begins in the
        // same call.
        Assert.Equal(new[] { "+A", "-A", "+B" }, calls);
        Wait(0.5f);
        // Half a second into B's one second, its director time is past 0.4.
        Assert.True(go.transform.Find("B").GetComponent<PlayableDirector>().time > 0.4);
        Wait(1.2f);
        // After 1.7 s in all, B has ended at 1.0, C was skipped, and D played from 1.0 to 1.5.
        Assert.Equal(new[] { "+A", "-A", "+B", "-B", "+D", "-D" }, calls);
        // A switched-off entry still reports its director's duration.
        Assert.Equal(0.5, seq.GetTimelineDuration("C"));
        // Enabled again it starts over. Paused 0.8 s into B it waits; resumed, it moves on once B's
        // last 0.2 s have played. SkipAll stops the directors and calls nothing more.
        seq.enabled = false;
        seq.enabled = true;
        Wait(0.8f);
        seq.Pause();
        Wait(1f);
        // Restarting adds +A, -A and +B to the six earlier calls, 9 in all, and a second of pause
        // adds none.
        Assert.Equal(9, calls.Count);
        seq.Resume();
        Wait(0.3f);
        Assert.Equal(new[] { "-B", "+D" }, calls.Skip(9));
        seq.SkipAll();
        Wait(2f);
        // SkipAll sends no end callback for D, so the count stays at 11.
        Assert.Equal(11, calls.Count);
        // Stopping B's director put its time back to 0.
        Assert.Equal(0.0, go.transform.Find("B").GetComponent<PlayableDirector>().time);
    }

    [Fact]
    public void JumpSwitchAndFinishJumpControlsMoveTheDirector()
    {
        // clip and track build the JSON for timeline clips and for a single track named T, the
        // name the director's binding uses.
        string clip(double start, double duration, string asset) =>
            "{\"start\":" + start + ",\"duration\":" + duration + ",\"asset\":" + asset + "}";
        string track(string type, params string[] clips) => "[{\"type\":\"" + type + "\",\"name\":\"T\",\"clips\":[" + string.Join(",", clips) + "]}]";
        // There are three directors. Jump marks Loop at 1 s and jumps back there at 3 s while Loop
        // is true. Switch has Mid (2 to 4 s) switched off and End (7 to 10 s) on. Finish runs A
        // from 1 to 3 s with B next at 4 s, and B has no next.
        GameObject go = View("{\"name\":\"Controls\",\"children\":[" + string.Join(",",
            Director("Jump", 6, track("JumpControlTrack",
                clip(1, 0.5, "{\"$type\":\"JumpControlAsset\",\"type\":\"Points\",\"points\":[\"Loop\"]}"),
                clip(3, 0.5, "{\"$type\":\"JumpControlAsset\",\"type\":\"JumpToPoint\",\"jumpTo\":\"Loop\"}")),
                "{\"type\":\"JumpControl\",\"conditions\":[{\"conditionKey\":\"Loop\",\"conditionValue\":true}]}"),
            Director("Switch", 10, track("SwitchControlTrack",
                clip(2, 2, "{\"$type\":\"SwitchControlAsset\",\"conditionKey\":\"Mid\"}"),
                clip(7, 3, "{\"$type\":\"SwitchControlAsset\",\"conditionKey\":\"End\"}")),
                "{\"type\":\"SwitchControl\",\"conditions\":[{\"conditionKey\":\"Mid\",\"active\":false},{\"conditionKey\":\"End\",\"active\":true}]}"),
            Director("Finish", 6, track("FinishJumpControlTrack",
                clip(1, 2, "{\"$type\":\"FinishJumpControlAsset\",\"current\":\"A\",\"next\":\"B\"}"),
                clip(4, 1, "{\"$type\":\"FinishJumpControlAsset\",\"current\":\"B\"}")),
                "{\"type\":\"FinishJumpControl\"}")) + "]}");
        PlayableDirector jump = go.transform.Find("Jump").GetComponent<PlayableDirector>();
        PlayableDirector sw = go.transform.Find("Switch").GetComponent<PlayableDirector>();
        PlayableDirector finish = go.transform.Find("Finish").GetComponent<PlayableDirector>();
        int ends = 0;
        // This counts how often the End switch's callback runs.
        sw.GetComponent<SwitchControl>().AddCallback("End", () => ends++);
        // The JSON set extrapolation to None; Hold instead keeps each director at its last time
        // after it ends, so the finishing times can be read.
        foreach (var d in new[] { jump, sw, finish }) { d.extrapolationMode = DirectorWrapMode.Hold; d.Play(); }
        Wait(3.3f);
        Assert.InRange(jump.time, 1, 1.4);      // jumped back to Loop at 3
        Assert.InRange(sw.time, 5.2, 5.4);      // passed over Mid, 2 to 4
        Assert.InRange(finish.time, 4.2, 4.4);  // A ended near 3 and went on at B's start
        // With Loop false the jump at 3 s is no longer taken, and with End off the Switch director
        // leaves its End clip.
        jump.GetComponent<JumpControl>().SetConditionValue("Loop", false);
        sw.GetComponent<SwitchControl>().SetSwitchValue("End", false);
        Wait(3f);
        // From about 1.3 s, three more seconds carry Jump past its jump point without jumping
        // back.
        Assert.InRange(jump.time, 3.3, 4.4);
        Assert.Equal(10.0, sw.time);              // End switched off: straight to its end, where the callback runs
        Assert.True(ends > 0);
        Assert.Equal(6.0, finish.time);           // B has no next: it plays on to the end
    }
}
