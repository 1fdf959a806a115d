/*
 * Runs the start (example/) as a player would: a fresh process reading the host input commands,
 * with its own save folder, and hands back what it printed.
 */
using System;
using System.Diagnostics;
using System.IO;

public class GameRun
{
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

    // Starts the game and waits until the game screen is up (boot, login scene, loading view).
    public string Start(string commands)
    {
        return Play("wait 12\n" + commands);
    }
}
