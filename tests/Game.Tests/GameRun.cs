/*
 * Runs the start (example/) as a player would: a fresh process reading the host input commands,
 * with its own save folder, and hands back what it printed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;

public class GameRun
{
    // False: the player skips every rewarded ad (the ad network reports it not watched).
    public bool WatchAds = true;

    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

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
        string file = Path.Combine(DataPath, "PlayerPrefs.json");
        JsonObject prefs = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject()
            : new JsonObject { ["int"] = new JsonObject(), ["float"] = new JsonObject(), ["string"] = new JsonObject() };
        string kind = value is int ? "int" : value is float ? "float" : "string";
        foreach (var bucket in prefs)
            bucket.Value.AsObject().Remove(key);
        prefs[kind][key] = JsonValue.Create(value);
        File.WriteAllText(file, prefs.ToJsonString());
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
}
