/*
 * The start: does the host's part that Unity would do. It boots an object carrying AppInit, fills the
 * scene "login" when it is loaded (the game screen view and the scene objects that the code finds by
 * name), runs the player loop at a fixed frame length and reads the host input from standard input,
 * one command a line, standing for the touch screen and the keys.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float FrameLength = 0.02f;

    public static int Main(string[] args)
    {
        // The game's server address is a setting: this machine unless told otherwise.
        AppConst.SocketAddress = Environment.GetEnvironmentVariable("GAME_SERVER_ADDRESS") ?? "127.0.0.1";
        // A player who skips the rewarded ads (the ad network then reports them not watched).
        Services.AdNetwork.WatchRewarded = Environment.GetEnvironmentVariable("GAME_ADS_WATCHED") != "0";
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;

        GameObject boot = new GameObject("AppInit");
        UnityEngine.Object.DontDestroyOnLoad(boot);
        boot.AddComponent<AppInit>();
        RunFrames(1);
        Console.WriteLine("boot: AppInit started, resources checked: " + Util.Singleton<LoadResManager>.Instance.m_bLoadRes
            + ", LoadResManager complete: " + Util.Singleton<LoadResManager>.Instance.m_bComplete);

        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            Run(line);
        }
        PlayerPrefs.Save();
        return 0;
    }

    static void Run(string line)
    {
        List<string> words = Split(line);
        string rest = line.Substring(words[0].Length).Trim().Replace("\"", "");
        switch (words[0])
        {
            case "wait":
                RunFrames((int)Math.Round(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / FrameLength));
                return;
            case "click":
                GameObject target = Find(rest);
                if (target != null)
                    PointerInput.Click(target);
                break;
            case "drag":
                GameObject from = Find(words[1]);
                GameObject to = Find(words[2]);
                if (from != null && to != null)
                    PointerInput.Drag(from, to);
                break;
            case "key":
                Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                break;
            case "pause":
                PlayerLoop.SendApplicationPause(true);
                break;
            case "resume":
                PlayerLoop.SendApplicationPause(false);
                break;
            case "print":
                if (rest.Length == 0)
                {
                    foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                        Print(root.transform, 0);
                }
                else if (Find(rest) != null)
                    Print(Find(rest).transform, 0);
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        RunFrames(1);
    }

    static void RunFrames(int count)
    {
        for (int i = 0; i < count && !Application.QuitRequested; i++)
            PlayerLoop.RunFrame(FrameLength);
    }

    // A path as GameObject.Find takes it; "Name#3" picks the third active child of that name (rows
    // cloned from one template share their name).
    static GameObject Find(string path)
    {
        string[] steps = path.Split('/');
        GameObject go = GameObject.Find(path.Contains("#") ? steps[0] : path);
        for (int i = 1; i < steps.Length && go != null && path.Contains("#"); i++)
        {
            string[] step = steps[i].Split('#');
            int count = step.Length > 1 ? int.Parse(step[1]) : 1;
            Transform parent = go.transform;
            go = null;
            for (int c = 0; c < parent.childCount && go == null; c++)
            {
                Transform child = parent.GetChild(c);
                if (child.name == step[0] && child.gameObject.activeInHierarchy && --count == 0)
                    go = child.gameObject;
            }
        }
        if (go == null)
            Console.WriteLine("not found: " + path);
        return go;
    }

    // Splits on blanks; "quoted words" keep their blanks (names such as "Image (1)").
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = new StringBuilder();
        bool quoted = false;
        foreach (char c in line + " ")
        {
            if (c == '"')
                quoted = !quoted;
            else if (c == ' ' && !quoted)
            {
                if (word.Length > 0)
                    words.Add(word.ToString());
                word.Clear();
            }
            else
                word.Append(c);
        }
        return words;
    }

    // The screen: the active tree with each object's texts (a CanvasGroup at alpha 0 hides its tree).
    static void Print(Transform t, int depth)
    {
        CanvasGroup group = t.GetComponent<CanvasGroup>();
        if (!t.gameObject.activeInHierarchy || (group != null && group.alpha <= 0f))
            return;
        Text text = t.GetComponent<Text>();
        Console.WriteLine(new string(' ', depth * 2) + t.name + (text != null ? " \"" + text.text + "\"" : ""));
        for (int i = 0; i < t.childCount; i++)
            Print(t.GetChild(i), depth + 1);
    }

    // Unity would load the scene "login" from its file; here the start builds what it holds.
    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != "login")
            return;
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        new GameObject("UIPanelCavas").transform.SetParent(canvas.transform, false);
        GameObject screen = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/GameView"), canvas.transform);
        screen.name = "GameView";
        screen.transform.SetAsFirstSibling();
        new GameObject("SecPageCanvas").AddComponent<Canvas>();
        new GameObject("SecPage").transform.SetParent(GameObject.Find("SecPageCanvas").transform, false);
        new GameObject("NetworkMsgManager").AddComponent<NetworkMsgManager>();
    }
}
