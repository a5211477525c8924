// The fight, played the README way: a level tile, the countdown, every level to game over, the
// results and the saved best score, pause.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class FightTests
{
    // A save whose GK rows are all unlocked (levels 6 to 15 open), made once and copied into each fresh folder.
    static readonly Lazy<string> Unlocked = new Lazy<string>(() =>
    {
        string data = PlayRun.NewData();
        PlayRun.Run(data, "wait 0.1");
        PlayRun.Sql(data, "UPDATE GK SET unLock = 1");
        return data;
    });

    // Home, then the level's tile; levels 1 to 4 on a new save first play their tutorial, skipped when its button shows.
    static List<string> ToLevel(int level)
    {
        var lines = new List<string> { "wait 3", "click But_Go", "wait 3", "click level" + level + "_1/LevelContent" };
        if (level <= 4) lines.AddRange(new[] { "wait 10.5", "click SkipButton" });
        return lines;
    }

    // Taps at the given times (seconds of game time from the launch), then waits until `end` and shows; the results
    // window saves the score once its stages up to ShowButtons have played, some seconds after game over.
    static string[] Script(int level, double[] taps, double end)
    {
        var lines = ToLevel(level);
        double t = level <= 4 ? 16.5 : 6;
        foreach (double x in taps.Concat(new[] { end }))
        {
            lines.Add("wait " + (x - t).ToString("0.00", CultureInfo.InvariantCulture));
            lines.Add(x == end ? "show" : "tap");
            t = x;
        }
        return lines.ToArray();
    }

    static string[] Shows(string output) => output.Split("\nscene ").Skip(1).ToArray();

    public static IEnumerable<object[]> Levels() => new List<object[]>
    {
        // level, tap times, game-over time, score
        new object[] { 1, new[] { 21.0, 29.0 }, "31.00", 6 },
        new object[] { 1, new[] { 21.0, 28.5 }, "28.60", 4 },   // a black piece lands on the white figure
        new object[] { 2, new[] { 21.0, 22.0 }, "26.03", 1 },
        new object[] { 3, new double[0], "42.78", 16 },         // the bars narrow as the score grows
        new object[] { 4, new[] { 24.8, 26.0 }, "26.18", 1 },
        new object[] { 5, new[] { 12.0 }, "16.77", 2 },
        new object[] { 6, new[] { 11.25 }, "15.93", 1 },
        new object[] { 7, new double[0], "15.60", 2 },
        new object[] { 8, new[] { 11.75 }, "15.98", 1 },
        new object[] { 9, new double[0], "15.60", 2 },
        new object[] { 10, new[] { 11.25 }, "15.93", 1 },
        new object[] { 11, new[] { 11.25 }, "16.77", 2 },
        new object[] { 12, new[] { 11.25 }, "15.93", 1 },
        new object[] { 13, new[] { 11.25 }, "15.50", 1 },
        new object[] { 14, new[] { 11.25 }, "15.93", 1 },
        new object[] { 15, new[] { 11.25, 13.75 }, "13.93", 1 },
    };

    [Fact]
    public void TileClickCountsTheLoadingLabelThenThreeTwoOneStartsTheLevel()
    {
        string output = PlayRun.Run(PlayRun.NewData(), ToLevel(1).Concat(new[] {
            "show", "wait 0.12", "show", "wait 0.5", "show", "wait 1", "show", "wait 1", "show", "wait 1.2", "show" }).ToArray());
        string[] s = Shows(output);
        Assert.Contains("tutorial  Type LevelClick", output);
        Assert.Contains("label SprLoding/Label: 0", s[0]);
        Assert.Contains("label SprLoding/Label: 1", s[1]);
        Assert.StartsWith("Scene_Home", s[1]);
        Assert.Contains("analytics Game_Play_Level_1 = 1", output);
        for (int i = 2; i <= 4; i++)
        {
            Assert.StartsWith("Scene_Fight", s[i]);
            Assert.Contains("label SprDaoJiShiBg/LabDaoJiShi: " + (5 - i), s[i]);
            Assert.DoesNotContain("button PauseButton/BtnPause", s[i]);
        }
        Assert.DoesNotContain("LabDaoJiShi", s[5]);
        Assert.Contains("label ContainerTop/LabScoreTop: 0", s[5]);
        Assert.Contains("button PauseButton/BtnPause", s[5]);
    }

    [Theory]
    [MemberData(nameof(Levels))]
    public void EachLevelPlaysToGameOverWithItsScore(int level, double[] taps, string overAt, int score)
    {
        string data = PlayRun.NewData();
        if (level > 5) File.Copy(Path.Combine(Unlocked.Value, "test.db"), Path.Combine(data, "test.db"));
        string output = PlayRun.Run(data, Script(level, taps, double.Parse(overAt, CultureInfo.InvariantCulture) + 8));
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("[" + overAt + "] [Yodo1] analytics Game_Over_Level_" + level + " = 1", output);
        Assert.Contains("oldUserScore 0 score " + score + " levelid" + (level - 1), output);
        string show = Shows(output).Last();
        Assert.Contains("label ContainerTop/LabScoreTop: " + score, show);
        Assert.Contains("label PanelOver/ScoreLabel: Score: " + score, show);
        Assert.Equal(score.ToString(), PlayRun.Sql(data, "SELECT score FROM GK WHERE gkid = " + (level - 1)));
        if (taps.Length > 0) Assert.True(score > 0);
    }

    [Fact]
    public void BothFiguresHitInOneFrameEndTheRoundOnceAndOfferTheVideo()
    {
        // Untapped, level 1's first pieces land on the wrong figures together: one game over, and the results
        // window reaches its continue-by-video offer.
        string output = PlayRun.Run(PlayRun.NewData(), Script(1, new double[0], 26));
        Assert.Contains("[23.57] sound: hit on GunBlack", output);
        Assert.Contains("[23.57] sound: hit on GunWhite", output);
        Assert.Single(Regex.Matches(output, "Game_Over_Level_1"));
        Assert.Contains("label VideoBtn/AdCountdownLabel: 3", Shows(output).Last());
    }

    [Fact]
    public void LevelSevenSwitchesFromItsStickModeToItsBrickModeAtItsScoreThenEnds()
    {
        // Six catches in the FightCtrl_1 mode make 12, the seed's switch score: FightCtrl_7 moves the player to a
        // FightCtrl_2, whose taps voice ha1/ha2 on its own pieces (not FightCtrl_1's move) and whose brick ends it.
        string data = PlayRun.NewData();
        File.Copy(Path.Combine(Unlocked.Value, "test.db"), Path.Combine(data, "test.db"));
        string output = PlayRun.Run(data, Script(7, new[] { 14.40, 19.30, 23.92 }, 25.5).Concat(new[] {
            "wait 0.20", "tap", "wait 0.30", "tap", "wait 2.65", "tap", "wait 12.35", "show" }).ToArray());
        Assert.DoesNotContain("Exception", output);
        string[] s = Shows(output);
        Assert.Contains("label ContainerTop/LabScoreTop: 12", s[0]);
        string before = output.Substring(0, output.IndexOf("level1 成功 次数6")), after = output.Substring(before.Length);
        Assert.Equal(3, Regex.Matches(before, @"sound: move on RenWhite").Count);
        Assert.DoesNotContain("sound: move on", after);
        Assert.Matches(@"sound: ha1 on RenWhite\n.*sound: ha2 on RenBlack\n.*sound: ha1 on RenWhite\n", after);
        Assert.Contains("[32.80] sound: hit on Zhuan4\n[32.80] [Yodo1] analytics Game_Over_Level_7 = 1", output);
        Assert.Contains("oldUserScore 0 score 14 levelid6", output);
        Assert.Contains("label PanelOver/ScoreLabel: Score: 14", s[1]);
    }

    [Fact]
    public void GameOverShowsResultsAndSavesTheBestScore()
    {
        string data = PlayRun.NewData();
        string output = PlayRun.Run(data, Script(3, new double[0], 51));
        string show = Shows(output).Last();
        foreach (string star in new[] { "SprStar1/Label: 40", "SprStar2/Label: 80", "SprStar3/Label: 140", "SprStar4/Label: 200", "SprStar5/Label: 270",
            "PanelOver/ScoreLabel: Score: 16", "PanelOver/NextStarLabel: 24 more points for the next star" })
            Assert.Contains("label " + star, show);
        Assert.Contains("analytics Level_3_Star_0 = 1", output);
        Assert.Equal("16|0", PlayRun.Sql(data, "SELECT score || '|' || startNum FROM GK WHERE gkid = 2"));
        Assert.Equal("0", PlayRun.Sql(data, "SELECT golds FROM GameData"));
        // A lower score later (the tutorial is seen; the daily reward shows first) leaves the best one.
        string again = PlayRun.Run(data, "wait 3", "click But_Go", "wait 3", "click BtnClaim", "click level3_1/LevelContent", "wait 4", "tap", "wait 27");
        Assert.Contains("oldUserScore 16 score 10 levelid2", again);
        Assert.Equal("16", PlayRun.Sql(data, "SELECT score FROM GK WHERE gkid = 2"));
    }

    [Fact]
    public void PauseButtonBackAndFocusPauseAndCountDownBackIntoPlay()
    {
        string output = PlayRun.Run(PlayRun.NewData(), ToLevel(5).Concat(new[] {
            "wait 4", "click BtnPause", "wait 5", "show",                      // pause button: stopped for 5 s
            "click PausePanel", "wait 0.1", "show", "wait 1", "show", "wait 1", "show", "wait 1.5", "show",
            "back", "wait 3", "show", "back", "wait 4",                        // back pauses, back again counts down
            "focus off", "wait 1", "focus on", "wait 3", "show",               // focus on during the fight pauses
            "click PausePanel", "wait 10", "show" }).ToArray());
        string[] s = Shows(output);
        foreach (int i in new[] { 0, 5, 6 })
        {
            Assert.Contains("label PausePanel/LabPause: PAUSE", s[i]);
            Assert.DoesNotContain("button PauseButton/BtnPause", s[i]);
        }
        for (int i = 1; i <= 3; i++) Assert.Contains("label SprDaoJiShiBg/LabDaoJiShi: " + (4 - i), s[i]);
        Assert.Contains("button PauseButton/BtnPause", s[4]);
        Assert.DoesNotContain("PAUSE", s[4]);
        // Level 5 ends 3.5 s into play without taps (at 12.83 unpaused): the pauses hold it well past that.
        Match over = Regex.Match(output, @"\[([0-9.]+)\] \[Yodo1\] analytics Game_Over_Level_5");
        Assert.True(over.Success && double.Parse(over.Groups[1].Value, CultureInfo.InvariantCulture) > 25);
        Assert.Contains("label PanelOver/ScoreLabel: Score: 0", s[7]);
    }
}
