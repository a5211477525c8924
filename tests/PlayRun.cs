// Runs the program the README way, in a fresh process: Play on a script and a data folder.
using System;
using System.Diagnostics;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class PlayRun
{
    /// <summary>A new empty data folder.</summary>
    public static string NewData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Runs one statement on the data folder's test.db and returns the first column of its first row.</summary>
    public static string Sql(string data, string sql)
    {
        using (var c = new Mono.Data.Sqlite.SqliteConnection("data source=" + data + "/test.db"))
        {
            c.Open();
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = sql;
                return Convert.ToString(cmd.ExecuteScalar(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>Plays the script's lines on the data folder and returns what Play printed.</summary>
    public static string Run(string data, params string[] lines)
    {
        string play = Path.Combine(AppContext.BaseDirectory, "Play.dll");
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.ArgumentList.Add(play);
        info.ArgumentList.Add("--data");
        info.ArgumentList.Add(data);
        using (Process p = Process.Start(info))
        {
            var err = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(string.Join("\n", lines) + "\nquit\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output + err.Result;
        }
    }

    /// <summary>Plays a script whose lines are separated by ';'.</summary>
    public static string Play(string data, string script) => Run(data, script.Split(';'));

    /// <summary>The printed output cut at each `show`: [0] is what came before the first.</summary>
    public static string[] Shows(string output) => output.Split("\nscene ");

    /// <summary>A save made by the game, with the given columns set (unless null) before the job runs.</summary>
    public static string Save(string set)
    {
        string data = NewData();
        Play(data, "wait 0.1");
        if (set != null) Sql(data, set);
        return data;
    }
}
