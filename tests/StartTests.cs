// The start, the login screen and the home screen, played the README way.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class StartTests
{
    /// <summary>
    /// The three steps the home-screen tests play first. The wait lets the start reach the login
    /// panel, the click on But_Go leaves it, and the second wait lets the home scene load.
    /// </summary>
    static readonly string[] ToHome = { "wait 3", "click But_Go", "wait 3" };

    [Fact]
    public void FirstLaunchCreatesTheSaveAndShowsTheLoginPanel()
    {
        string data = PlayRun.NewData();
        // Splitting on "scene " leaves the text before the first dump at index 0. So shows[1] is
        // the screen after 0.01 seconds and shows[2] the screen three seconds later, when the
        // login button has appeared.
        string output = PlayRun.Run(data, "wait 0.01", "show", "wait 3", "show");
        string[] shows = output.Split("scene ");
        Assert.DoesNotContain("button Panel_Login/But_Go", shows[1]);
        Assert.Contains("button Panel_Login/But_Go", shows[2]);
        Assert.Equal("15", PlayRun.Sql(data, "SELECT COUNT(*) FROM FaillTimes"));
        Assert.Equal("0000-00-00", PlayRun.Sql(data, "SELECT UnlockTime FROM HelpTimes"));
        Assert.Equal("0,1,2,3,4", PlayRun.Sql(data, "SELECT group_concat(gkid) FROM GK WHERE unLock = 1"));
        Assert.Equal("1", PlayRun.Sql(data, "SELECT COUNT(*) FROM GameData"));

        // Changing rows and launching again checks that the second start keeps the existing save;
        // recreating it would undo the golds and score edits.
        PlayRun.Sql(data, "UPDATE GameData SET golds = 42");
        PlayRun.Sql(data, "UPDATE GK SET score = 99 WHERE gkid = 2");
        PlayRun.Run(data, "wait 1");
        Assert.Equal("42", PlayRun.Sql(data, "SELECT golds FROM GameData"));
        Assert.Equal("99", PlayRun.Sql(data, "SELECT score FROM GK WHERE gkid = 2"));
    }

    [Fact]
    public void GoRequestsProductsSendsClickGoOnceAndLoadsHome()
    {
        string output = PlayRun.Run(PlayRun.NewData(), ToHome.Concat(new[] { "show", "click BtnHome", "wait 2", "click But_Go", "wait 2", "show" }).ToArray());
        // The run reaches the login screen twice (at start and after BtnHome), so products are
        // requested twice, yet click_go is sent once despite two But_Go clicks.
        Assert.Equal(2, Regex.Matches(output, "request products").Count);
        Assert.Single(Regex.Matches(output, "analytics click_go = 1"));
        string[] shows = output.Split("scene ").Skip(1).ToArray();
        Assert.All(shows, s => Assert.StartsWith("Scene_Home", s));
        Assert.All(shows, s => Assert.DoesNotContain("button Panel_Login/But_Go", s));
    }

    [Fact]
    public void HomeShowsEachLevelTileAsGKSays()
    {
        string data = PlayRun.NewData();
        PlayRun.Run(data, "wait 1");
        // Level 1's tile shows gkid 0's score of 120, so gkid n is level n+1; unlocking gkid 5
        // therefore opens level 6.
        PlayRun.Sql(data, "UPDATE GK SET score = 120, startNum = 2 WHERE gkid = 0");
        PlayRun.Sql(data, "UPDATE GK SET unLock = 1 WHERE gkid = 5");
        string output = PlayRun.Run(data, ToHome.Concat(new[] { "show" }).ToArray());
        string home = output.Split("scene Scene_Home")[1];
        for (int level = 1; level <= 15; level++)
            Assert.Contains("button level" + level + "_1/LevelContent", home);
        Assert.Contains("label LevelContent/LabelScore: 120", home);
        // Level 7 is the first locked level after an open one: it is the one on sale.
        Assert.Single(Regex.Matches(home, "LabelBlockNum"));
        // Only label lines may sit between level 7's LevelContent line and the GkBlock count, so a
        // count under any other tile fails.
        Assert.Matches(@"level7_1/LevelContent\n(label .*\n)*label GkBlock/LabelBlockNum:  X \d+", home);
    }

    [Fact]
    public void HomeButtonsSwitchMusicOpenPagesAndGoBackToLogin()
    {
        string output = PlayRun.Run(PlayRun.NewData(), ToHome.Concat(new[] {
            "click BtnMusic", "wait 0.5", "click BtnMusic", "wait 0.5", "click BtnRank", "wait 0.5",
            "click BtnShare", "wait 0.5", "click BtnKT", "wait 0.5", "click BtnHome", "wait 2", "show",
            "click But_Go", "wait 2", "show" }).ToArray());
        // Checks order: the first BtnMusic click stops the looping bg sound, the second restarts
        // it, and the rank page opens after both.
        Assert.Matches(@"sound stops: bg on Main Camera\n(.*\n)*.*sound: bg \(loop\) on Main Camera\n(.*\n)*.*rank page", output);
        Assert.Contains("Application.OpenURL", output);
        Assert.Contains("[KTPlay] community window", output);
        // Skip(1) drops the text before the first dump, so each element is one "show": the login
        // scene reached by BtnHome, then home again after But_Go.
        string[] shows = output.Split("scene ").Skip(1).ToArray();
        Assert.StartsWith("Scene_Login", shows[0]);
        Assert.Contains("button Panel_Login/But_Go", shows[0]);
        Assert.StartsWith("Scene_Home", shows[1]);
    }
}
