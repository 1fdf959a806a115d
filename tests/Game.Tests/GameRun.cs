/*
 * Runs the start (example/) as a player would: a fresh process reading the host input commands,
 * with its own save folder, and hands back what it printed.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

public class GameRun
{
    // False: the player skips every rewarded ad (the ad network reports it not watched).
    public bool WatchAds = true;

    // The game screen's paths that the tests click and print.
    public const string Park = "Canvas/GameView/GameView/CarPark/";
    public const string Panels = "Canvas/UIPanelCavas/";
    public const string Mid = "Canvas/GameView/UI/Anchor_Mid/";
    public const string Top = "Canvas/GameView/UI/Anchor_Top/";
    public const string Bottom = "Canvas/GameView/UI/Anchor_Bottom/";
    public const string Gold = "print " + Mid + "totalGold\n";

    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    // The save the start reads and writes (int, float and string buckets).
    public string PrefsFile => Path.Combine(DataPath, "PlayerPrefs.json");

    public GameRun()
    {
        Directory.CreateDirectory(DataPath);
    }

    // Runs the commands (one a line) and returns everything the start printed.
    public string Play(string commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.Environment["GAME_DATA_PATH"] = DataPath;
        info.Environment["GAME_ADS_WATCHED"] = WatchAds ? "1" : "0";
        using (Process process = Process.Start(info))
        {
            var error = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output + error.Result;
        }
    }

    // A save as a player who played before would have it: an int, float or string under key.
    public GameRun Save(string key, object value)
    {
        JsonObject prefs = File.Exists(PrefsFile) ? JsonNode.Parse(File.ReadAllText(PrefsFile)).AsObject()
            : new JsonObject { ["int"] = new JsonObject(), ["float"] = new JsonObject(), ["string"] = new JsonObject() };
        string kind = value is int ? "int" : value is float ? "float" : "string";
        foreach (var bucket in prefs)
            bucket.Value.AsObject().Remove(key);
        prefs[kind][key] = JsonValue.Create(value);
        File.WriteAllText(PrefsFile, prefs.ToJsonString());
        return this;
    }

    // A saved player with the given UserInfo fields (JSON members, e.g. "\"Lv\":8,\"UnlockCarLv\":6"),
    // the others at a new player's values; a car level above 1 means the tutorial is done.
    public GameRun Player(string fields)
    {
        return Save("GAME_USERINFO", "{" + fields + "}");
    }

    // Starts the game and waits until the game screen is up (boot, login scene, loading view).
    public string Start(string commands)
    {
        return Play("wait 12\n" + commands);
    }

    // The values saved under kind ("int", "float" or "string") after a run.
    public JsonObject Prefs(string kind = "string")
    {
        return JsonNode.Parse(File.ReadAllText(PrefsFile))[kind].AsObject();
    }

    // A time as the game writes it ("yyyy/MM/dd HH:mm:ss", invariant culture).
    public static string Time(DateTime time)
    {
        return time.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    // A day as the game writes it (LastTaskTime, the day keys): "2024/3/9".
    public static string Day(DateTime day)
    {
        return day.Year + "/" + day.Month + "/" + day.Day;
    }

    // The saved gift state (GAME_GIFTINFO) with the level-three reward taken and, where an item is
    // given, that gift item (still a box where isBox) waiting on the spot.
    public static string Gifts(string spot = null, string item = null, bool isBox = false)
    {
        JsonArray keys = new JsonArray(), values = new JsonArray();
        if (item != null)
        {
            keys.Add(spot);
            values.Add(new JsonObject { ["ParkName"] = spot, ["ItemName"] = item, ["Number"] = 30, ["IsBox"] = isBox });
        }
        return new JsonObject
        {
            ["mList"] = "{\"target\":[]}",
            ["mDIc"] = new JsonObject { ["keys"] = keys, ["values"] = values }.ToJsonString(),
            ["mRewardLvList"] = "{\"target\":[3]}",
        }.ToJsonString();
    }

    // The lines printed by the n-th (0-based) "print path" command.
    public static string Printed(string output, string path, int n = 0)
    {
        string echo = "> print " + path + "\n";
        int at = -1;
        for (int i = 0; i <= n; i++)
        {
            at = output.IndexOf(echo, at + 1, StringComparison.Ordinal);
            Assert.True(at >= 0, "no " + echo + output);
        }
        at += echo.Length;
        int end = output.IndexOf("\n> ", at, StringComparison.Ordinal);
        return end < 0 ? output.Substring(at) : output.Substring(at, end + 1 - at);
    }
}
