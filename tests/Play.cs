// Test helper: a game session started the way the example starts it, on simulated time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly string prefs;
    public bool keep;
    readonly StringWriter _out = new StringWriter();
    readonly TextWriter _old = Console.Out;

    // A fresh start: Loading, then Welcome. prefs: the PlayerPrefs file of an earlier session, if any.
    public Play(bool ios = false, string prefs = null, bool toWelcome = true)
    {
        this.prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        Console.SetOut(_out);
        Host.prefsPath = this.prefs;
        Example.Setup(ios);
        if (toWelcome)
        {
            Do("wait 3");
        }
    }

    public Play Do(params string[] lines)
    {
        foreach (string l in lines)
        {
            Example.Do(l);
        }
        return this;
    }

    // The game from its ready-go on: play, then 7 s, when a swipe "1 1 3000" lands in the first bowl.
    public Play Game()
    {
        return Do("click play", "wait 7");
    }

    public string output { get { return _out.ToString(); } }

    public int Count(string s)
    {
        return output.Split(s).Length - 1;
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    // The screen, as `look` prints it.
    public static string Screen()
    {
        return Host.Look();
    }

    public static string Pref(string key)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key).ToString() : null;
    }

    // What a context's injector hands out (the main context's, or the scene root's).
    public static T Get<T>(string root = "Main")
    {
        Context c = (Context)GameObject.Find(root).GetComponent<ContextView>().context;
        return (T)c.injectionBinder.GetInstance(typeof(T));
    }

    public void Dispose()
    {
        Console.SetOut(_old);
        string[] errors = Host.errors.ToArray();
        Host.Reset();
        if (!keep)
        {
            File.Delete(prefs);
        }
        Assert.Empty(errors);
    }

    // The example as its own process (for what the iOS natives print), fed the typed commands.
    public static string Run(string arg, string commands, string env = null)
    {
        string dir = Path.GetDirectoryName(typeof(Example).Assembly.Location);
        ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(dir, "Example.dll") + " " + arg);
        psi.RedirectStandardInput = psi.RedirectStandardOutput = true;
        psi.WorkingDirectory = Path.GetTempPath();
        psi.Environment["PLAYERPREFS"] = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        if (env != null)
        {
            psi.Environment[env.Split('=')[0]] = env.Split('=')[1];
        }
        using (Process p = Process.Start(psi))
        {
            p.StandardInput.Write(commands.Replace(';', '\n') + "\nquit\n");
            p.StandardInput.Close();
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            File.Delete(psi.Environment["PLAYERPREFS"]);
            return text;
        }
    }
}

// The rank server on a free loopback port, reached through the http_proxy setting as in the README.
public sealed class RankOnProxy : IDisposable
{
    public readonly RankServer.Server server = RankServer.Server.Start(0);

    public RankOnProxy()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
    }

    // Adds a player to the board, the way another device would.
    public void Report(string uid, int score, string name)
    {
        using (HttpClient c = new HttpClient(new HttpClientHandler { UseProxy = false }))
        {
            c.PostAsync("http://127.0.0.1:" + server.Port + "/?/score/report/null/null/null", new FormUrlEncodedContent(new Dictionary<string, string> {
                { "rid", GameConst.GAME_CENTER_LEADER_BOARD_ID }, { "uid", uid }, { "score", score.ToString() }, { "name", name } })).Wait();
        }
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("http_proxy", null);
        server.Stop();
    }
}
