// One test for each thing the game does, through the game as the example starts and drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.talnonia.srank;
using com.talnonia.srank.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using talteren.game.model;
using talteren.main;
using talteren.main.events;
using talteren.main.model;
using talteren.main.service;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test wraps its game in a using block, so the game is disposed even when an assertion throws
/// partway through.
/// </summary>
public class FeatureTests
{
    /// <summary>
    /// Reads the countdown label under UI_Root. Tests either parse it as whole seconds or compare
    /// two readings to see whether the clock still runs.
    /// </summary>
    static string Timer()
    {
        return GameObject.Find("UI_Root").transform.Find("time_txt").GetComponent<Text>().text;
    }

    [Fact]
    public void StartUpReachesWelcomeThroughLoading()
    {
        // toWelcome is false so the loading screen can be watched frame by frame. Otherwise the
        // helper would already have passed through it.
        using (Play p = new Play(toWelcome: false))
        {
            List<string> progress = new List<string>();
            // The progress label is sampled on every frame it is shown. This lets the check below
            // find some value strictly between 0% and 100%, not only the two ends.
            for (int i = 0; i < 120; i++)
            {
                Host.Frame();
                if (Play.Shown("LoadingProgressText"))
                {
                    progress.Add(Play.Text("LoadingProgressText"));
                }
            }
            // The calls that initialise the share and ad plugins on the Android activity can be
            // seen only as these lines in the captured output.
            Assert.Contains("[activity] weixin_init(YOUR_WECHAT_APP_ID)", p.output);
            Assert.Contains("[activity] ad_init(YOUR_YOUMI_APP_ID, YOUR_YOUMI_APP_SECRET)", p.output);
            // Using a C# relational pattern, the test accepts any label such as "40%": the
            // trailing % is trimmed, and the number must be above 0 and below 100.
            Assert.Contains(progress, t => t.EndsWith("%") && int.Parse(t.TrimEnd('%')) is > 0 and < 100);
            Assert.False(Play.Shown("Loading"));
            Assert.True(Play.Shown("play"));
            Assert.Equal("Welcome", Play.Get<XSceneModel>().curr_scene_name);
        }
    }

    [Fact]
    public void PlayOpensTheGameAndAfterTheReadyGoTheCookTakesSwipes()
    {
        using (Play p = new Play())
        {
            // One second after the click, the Welcome scene is gone and the game root is playing
            // its first background track.
            p.Do("click play", "wait 1");
            Assert.False(Play.Shown("Welcome"));
            Assert.Contains("X_Root (music background0)", Play.Screen());
            // A swipe during the ready-go count must not throw a noodle. Two seconds later the
            // count has ended, the pause button shows, and the same swipe now throws one.
            p.Do("swipe 1 1 3000");
            Assert.False(Play.Shown("noodle"));
            p.Do("wait 2");
            Assert.True(Play.Shown("pause_btn"));
            Assert.False(Play.Shown("readyGo"));
            p.Do("swipe 1 1 3000");
            Assert.True(Play.Shown("noodle"));
            // The regex accepts either cook pose, so the test does not depend on which of the two
            // the throw shows.
            Assert.Matches("Cook \\[cook[12]\\]", Play.Screen());
            p.Do("wait 3");
            // The range leaves one second of slack for where the timer's count began relative to
            // these waits.
            Assert.InRange(int.Parse(Timer()), 3, 4);
        }
    }

    [Fact]
    public void ANoodleInABowlScoresAndMissesCostMoodAndAngerTheBoss()
    {
        using (Play p = new Play())
        {
            // This swipe, the same one that throws above, lands in a bowl. One noodle in a bowl
            // scores 5, the popup shows +5, the bowl glows, and mood stays at its starting 100.
            p.Game().Do("swipe 1 1 3000", "wait 1.5");
            XGameModel m = Play.Get<XGameModel>("X_Root");
            Assert.Equal("5", Play.Text("score"));
            Assert.Equal("+5", Play.Text("+"));
            Assert.Contains("bowl1 [glow]", Play.Screen());
            Assert.Equal("wan1f", GameObject.Find("wanyanwu").transform.parent.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(100, m.moodScore);
            // Flat, hard swipes fly over the bowls on the belt.
            p.Do("swipe 1 0 9000", "wait 1.5");
            // A single miss costs 5 mood, from 100 to 95. It turns the cook sad and shows the
            // guide, but it does not yet anger the boss.
            Assert.Equal(95, m.moodScore);
            Assert.Contains("Cook [cook_sad]", Play.Screen());
            Assert.True(Play.Shown("guide(Clone)"));
            Assert.DoesNotContain("boss [angry]", Play.Screen());
            // Two more misses take mood from 95 to 85. The boss is now angry and the tool shakes,
            // and the guide has closed with its status saved as 1.
            p.Do("swipe 1 0 9000", "wait 0.5", "swipe 1 0 9000", "wait 1.5");
            Assert.Equal(85, m.moodScore);
            Assert.Contains("boss [angry]", Play.Screen());
            Assert.Contains("daoju [shake]", Play.Screen());
            Assert.False(Play.Shown("guide(Clone)"));
            Assert.Equal("1", Play.Pref(ShareObjectKey.GuideStatusKey));
        }
    }

    [Fact]
    public void FullBowlsBuildCombosAndEmptyOnesCostMoodUntilTheWarningShows()
    {
        using (Play p = new Play())
        {
            // Three hits spaced six seconds apart give 3 × 5 = 15 points and a combo of 2, and
            // they raise mood from 100 to 120. The final ten-second wait leaves the game running
            // with no throws.
            p.Game().Do("swipe 1 1 3000", "wait 6", "swipe 1 1 3000", "wait 6", "swipe 1 1 3000", "wait 10");
            XGameModel m = Play.Get<XGameModel>("X_Root");
            Assert.Equal(120, m.moodScore);
            Assert.Equal("2", Play.Text("Text"));
            Assert.Equal("15", Play.Text("score"));
            Assert.True(Play.Shown("tag(Clone)"));
            // The belt's speed must match GameMathLib.getSpeed for the current combo of 2, so the
            // combo drives how fast bowls move.
            Assert.Equal(GameMathLib.getSpeed(2), GameObject.Find("desktop").GetComponent<talteren.game.view.BowlContainerView>().v);
            Assert.DoesNotContain("baojing [baojing_show]", Play.Screen());
            int mood = m.moodScore;
            // Runs at most 600 frames, stopping at the first change in mood. With nothing thrown,
            // that change must be a drop of exactly 10.
            for (int i = 0; i < 600 && m.moodScore == mood; i++)
            {
                Host.Frame();
            }
            Assert.Equal(mood - 10, m.moodScore);
            // The 6000-frame caps make a stuck game fail instead of hanging. Here frames run until
            // mood falls below 35, where the warning animation must be showing.
            for (int i = 0; i < 6000 && m.moodScore >= 35; i++)
            {
                Host.Frame();
            }
            Assert.Contains("baojing [baojing_show]", Play.Screen());
            // Once mood is below 15, the warning's animator must run at double speed.
            for (int i = 0; i < 6000 && m.moodScore >= 15; i++)
            {
                Host.Frame();
            }
            Assert.Equal(2f, GameObject.Find("baojing").GetComponent<Animator>().speed);
        }
    }

    [Fact]
    public void AtMoodZeroTheGameStopsAndTheResultsShowScoreAndBest()
    {
        using (Play p = new Play())
        {
            // One hit followed by 90 idle seconds lets the empty bowls drain mood to zero or
            // below, which ends the game.
            p.Game().Do("swipe 1 1 3000", "wait 90");
            Assert.True(Play.Get<XGameModel>("X_Root").moodScore <= 0);
            // The results panel sits at y = 0 when shown. Playing again moves it back to y = 10,
            // as the next test checks.
            Assert.Equal(0f, GameObject.Find("jiesuan").transform.position.y, 3);
            Assert.Equal("5", Play.Text("ScoreText"));
            Assert.Equal("5", Play.Text("BestText"));
            // The score of 5 is also the best, so it is saved under the score pref and reported to
            // the rank server's report path.
            Assert.Equal("5", Play.Pref(ShareObjectKey.ScoreLocationSaveKey));
            Assert.Contains("[WWW]>>" + SystemConst.ScoreRankServerPath + com.talnonia.srank.API_Keys.REPORT_SCORE, p.output);
            Assert.Contains("[activity] ad_showAD()", p.output);
            Assert.False(Play.Shown("pause_btn"));
            // After the game ends, a swipe throws no noodle, and the timer reads the same before
            // and after a two-second wait.
            string time = Timer();
            p.Do("swipe 1 1 3000", "wait 2");
            Assert.False(Play.Shown("noodle"));
            Assert.Equal(time, Timer());
        }
    }

    [Fact]
    public void ResultsSharePlayAgainAndOpenTheRankPanel()
    {
        using (Play p = new Play())
        {
            p.Game().Do("swipe 1 1 3000", "wait 90", "click fenxiangBTN", "click paihangBTN", "wait 1");
            // The share message carries the score of 5 in its text. Apart from that text, it goes
            // to the same activity call, with the same arguments, as sharing from the Welcome
            // screen.
            Assert.Contains("[activity] weixin_sendAppMessage(最新成绩5，我削的不是面条，是寂寞，求超越！, 最新成绩5，我削的不是面条，是寂寞，求超越！, 1, https://store.example/app/id000000000, 00)", p.output);
            Assert.True(Play.Shown("paihang(Clone)"));
            // Playing again from the results resets the score to 0 and mood to 100, and it moves
            // the panel back up to y = 10.
            p.Do("click playBTN", "wait 3");
            Assert.Equal("0", Play.Text("score"));
            Assert.Equal(100, Play.Get<XGameModel>("X_Root").moodScore);
            Assert.Equal(10f, GameObject.Find("jiesuan").transform.position.y, 3);
        }
    }

    [Fact]
    public void PauseStopsTimeAndAsksForAnAdThenResumeRestartAndHome()
    {
        using (Play p = new Play())
        {
            p.Game().Do("click pause_btn");
            // Pausing sets timeScale to 0 and asks for an ad at the same moment.
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("[activity] ad_showAD()", p.output);
            // The bowl's position is unchanged after two seconds because a timeScale of 0 stops
            // the belt.
            Vector3 bowl = GameObject.Find("bowl1").transform.position;
            p.Do("wait 2");
            Assert.Equal(bowl, GameObject.Find("bowl1").transform.position);
            p.Do("click resume_btn");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Play.Shown("resume_btn"));
            // Restarting from pause and going home must each set timeScale back to 1. Otherwise
            // the next scene would start frozen.
            p.Do("swipe 1 1 3000", "wait 1.5", "click pause_btn", "click reset_btn", "wait 3");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("0", Play.Text("score"));
            p.Do("wait 2", "click pause_btn", "click gohome_btn", "wait 3");
            Assert.True(Play.Shown("Welcome"));
            Assert.False(Play.Shown("X_Root"));
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void TheSoundToggleIsSavedPausesTheListenerAndIsKeptOverARestart()
    {
        string prefs;
        using (Play p = new Play())
        {
            // With keep set, this run's prefs file is passed as prefs to the second Play, so the
            // mute saved here is read back there.
            p.keep = true;
            prefs = p.prefs;
            p.Game().Do("click shengyin");
            // Muting is stored as 1 and pauses the game's music source. Unmuting in the second run
            // stores 0 and unpauses the listener.
            Assert.Equal("1", Play.Pref(ShareObjectKey.GlobalMute));
            Assert.Contains("X_Root (music background0, paused)", Play.Screen());
        }
        using (Play p = new Play(prefs: prefs))
        {
            // The saved mute takes effect before the game scene opens: the listener is already
            // paused, and the toggle later reads off.
            Assert.True(AudioListener.pause);
            p.Game();
            Assert.False(GameObject.Find("shengyin").GetComponent<Toggle>().isOn);
            p.Do("click shengyin");
            Assert.Equal("0", Play.Pref(ShareObjectKey.GlobalMute));
            Assert.False(AudioListener.pause);
        }
    }

    [Fact]
    public void ShareReachesTheAndroidActivityAndTheIosNatives()
    {
        string txt = "有面的地方就有江湖，吃了面，总要削一碗来还的。";
        using (Play p = new Play())
        {
            p.Do("click fenxiang");
            Assert.Contains("[activity] weixin_isInstalled()", p.output);
            Assert.Contains("[activity] weixin_sendAppMessage(" + txt + ", " + txt + ", 1, https://store.example/app/id000000000, 00)", p.output);
        }
        // Play.Run drives a separate run on the ios platform from a script of commands separated
        // by semicolons, and returns its output. The native call gets the same texts and link as
        // Android, with the last two arguments in the other order.
        Assert.Contains("[ios] sendAppWxMessage(" + txt + ", " + txt + ", https://store.example/app/id000000000, 1)", Play.Run("ios", "wait 3;click fenxiang"));
    }

    [Fact]
    public void TheAndroidRankPanelShowsTheServersBoardAndSurvivesNoServer()
    {
        using (RankOnProxy s = new RankOnProxy())
        {
            s.Report("alice", 300, "Alice");
            s.Report("bob", 2, "Bob");
            using (Play p = new Play())
            {
                // A best kept from an earlier run is reported again after sign-in.
                PlayerPrefs.SetInt(ShareObjectKey.ScoreLocationSaveKey, 7);
                p.Do("click paihang", "wait 1");
                string screen = Play.Screen();
                Assert.False(Play.Shown("s_loading"));
                // Rows are sorted by score: Alice's 300, then this device's 7, then Bob's 2. Each
                // row is a rank_item clone with its rank, name and score texts.
                Assert.Contains("rank_item\n              rank_txt \"1\"\n              name_txt \"Alice\"\n              score_txt \"300\"", screen);
                Assert.Contains("rank_item1\n              rank_txt \"2\"\n              name_txt \"" + XDevice.device_name + "\"\n              score_txt \"7\"", screen);
                Assert.Contains("rank_item2\n              rank_txt \"3\"\n              name_txt \"Bob\"\n              score_txt \"2\"", screen);
                // The board keeps the scores it loaded.
                IXLeaderboard lb = new ScoreRank_Android().leaderboard(GameConst.GAME_CENTER_LEADER_BOARD_ID);
                lb.getScores(false, new[] { 0, 100 });
                p.Do("wait 0.2");
                // The ids are in the same order as the rows, with this device's id between the two
                // reported by the proxy.
                Assert.Equal(new[] { "alice", XDevice.device_id, "bob" }, lb.scores.Select(x => x.userID));
            }
            // After the server stops, the panel still clears its loading spinner. The player can
            // close it with the mask and start a game.
            s.server.Stop();
            using (Play p = new Play())
            {
                p.Do("click paihang", "wait 1");
                Assert.False(Play.Shown("s_loading"));
                p.Do("click mask", "click play", "wait 3");
                Assert.True(Play.Shown("X_Root"));
            }
        }
    }

    [Fact]
    public void TheIphoneRankPanelGoesThroughGameCenterAndARefusedSignInAlerts()
    {
        using (Play p = new Play(ios: true))
        {
            PlayerPrefs.SetInt(ShareObjectKey.ScoreLocationSaveKey, 9);
            p.Do("click paihang", "wait 1");
            Assert.False(Play.Shown("s_loading"));
            // Only this device has reported a score, so it ranks 1 with the 9 taken from prefs.
            Assert.Contains("rank_txt \"1\"\n              name_txt \"" + SystemInfo.deviceName + "\"\n              score_txt \"9\"", Play.Screen());
            IXLeaderboard lb = new ScoreRank_IOS().leaderboard(GameConst.GAME_CENTER_LEADER_BOARD_ID);
            lb.getScores(false, new[] { 0, 100 });
            p.Do("wait 0.1");
            // The board built here loads the same single score, which shows it is read from the
            // stub's Game Center and not from the panel.
            Assert.Equal(9, lb.scores.Single().score);
        }
        // With GAMECENTER=off the stub's sign-in fails, and the game shows a native network alert
        // instead of the board.
        Assert.Contains("[ios] _alert(网络错误, 获取排行榜相关信息失败！请检查网络。, ok)", Play.Run("ios", "wait 3;click paihang;wait 1", "GAMECENTER=off"));
    }

    [Fact]
    public void TheSeventhClickOnTheBowlOpensTheStorePage()
    {
        // Eight clicks split the output into nine parts. Part i holds what follows the i-th click,
        // so the store call must appear only in part 7, right after the seventh click.
        string[] parts = Play.Run("ios", "wait 3" + string.Concat(Enumerable.Repeat(";click wan", 8))).Split("> click wan");
        Assert.Equal(9, parts.Length);
        Assert.Equal(new[] { 7 }, Enumerable.Range(0, 9).Where(i => parts[i].Contains("[ios] _openAppStore(YOUR_APP_STORE_ID)")));
    }

    [Fact]
    public void TheIphoneVideoAdMutesTheSoundUntilItHasPlayed()
    {
        // Splitting on "look" gives three parts. Before the first look the video ad was checked
        // and shown. Status 0 then pauses the music, and play complete resumes it.
        string[] looks = Play.Run("ios", "wait 3;click play;wait 90;native ym_video_statue:0;look;native ym_video_play_complete;look").Split("> look");
        Assert.Contains("[ios] _hasVideo()", looks[0]);
        Assert.Contains("[ios] _showVideo()", looks[0]);
        Assert.Contains("X_Root (music background0, paused)", looks[1]);
        // The newline right after the closing bracket rules out a ", paused" suffix.
        Assert.Contains("X_Root (music background0)\n", looks[2]);
    }

    [Fact]
    public void NativeMessagesBecomeTypedAdEvents()
    {
        using (Play p = new Play())
        {
            List<string> got = new List<string>();
            IEventDispatcher d = ((Context)XMain.self.context).dispatcher;
            foreach (YoumiEvent e in Enum.GetValues(typeof(YoumiEvent)))
            {
                // One listener is added for every YoumiEvent value, so any event the messages
                // raise is recorded with its payload.
                d.AddListener(e, evt => got.Add(evt.type + "=" + evt.data));
            }
            // The seven known messages each map to one event with a true or false payload, and
            // status 0 alone gives True. "hello" raises nothing, so eight messages yield seven
            // entries.
            string[] msgs = { "ym_video_play_complete", "ym_video_break", "ym_video_is_legal", "ym_video_no_legal", "ym_video_statue:0", "ym_video_statue:1", "ym_video_statue:2", "hello" };
            foreach (string m in msgs)
            {
                p.Do("native " + m);
            }
            Assert.Equal(new[] { "VIDEO_PLAY_INFO_UPDATE=True", "VIDEO_PLAY_INFO_UPDATE=False", "VIDEO_LEGAL_INFO_UPDATE=True", "VIDEO_LEGAL_INFO_UPDATE=False",
                "VIDEO_STATUE_UPDATE=True", "VIDEO_STATUE_UPDATE=False", "VIDEO_STATUE_UPDATE=False" }, got);
        }
    }

    [Fact]
    public void TheSocketSendsFramedMessagePackAndDispatchesWhatComesBack()
    {
        using (Play p = new Play())
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            List<byte[]> back = new List<byte[]>();
            CountdownEvent got = new CountdownEvent(2);
            ((Context)XMain.self.context).dispatcher.AddListener(AppEvent.SERVER_MSGPACK_RECIVE, e => { back.Add((byte[])e.data); got.Signal(); });
            SocketService socket = Play.Get<SocketService>();
            socket.initSocket(IPAddress.Loopback.ToString(), port);
            TcpClient client = server.AcceptTcpClient();
            NetworkStream ns = client.GetStream();
            socket.SendMessage("Hello", 5);
            byte[] frame = new byte[12];
            int n = 0;
            while (n < frame.Length)
            {
                n += ns.Read(frame, n, frame.Length - n);
            }
            // The frame is a 4-byte big-endian length of 8, then the MessagePack body. 0x92 opens
            // a two-item array, 0xa5 a five-byte string whose bytes follow, and the positive
            // fixint 5 ends it.
            Assert.Equal(new byte[] { 0, 0, 0, 8, 0x92, 0xa5, (byte)'h', (byte)'e', (byte)'l', (byte)'l', (byte)'o', 5 }, frame);
            // The length and the body each come in two parts, then a body of 64 KiB and more.
            foreach (byte[] part in new[] { new byte[] { 0, 0 }, new byte[] { 0, 2, 0x91 }, new byte[] { 0x01 } })
            {
                ns.Write(part);
                Thread.Sleep(50);
            }
            byte[] big = Enumerable.Range(0, 70000).Select(i => (byte)i).ToArray();
            // 0x00011170 is 70000, the length of the body that follows. It is larger than a 16-bit
            // length could hold.
            ns.Write(new byte[] { 0, 1, 0x11, 0x70 }.Concat(big).ToArray());
            // Waits up to five seconds for both messages to be dispatched. Without this wait, the
            // checks below could run before anything has been received.
            Assert.True(got.Wait(5000));
            Assert.Equal(new byte[] { 0x91, 0x01 }, back[0]);
            Assert.Equal(big, back[1]);
            // The server hanging up ends the receive loop; after Closed nothing is sent.
            client.Close();
            Thread.Sleep(200);
            Assert.Equal(3, p.Count("ReceiveSorket"));
            socket.Closed();
            socket.SendMessage("Bye");
            // A refused connect starts no receive loop.
            server.Stop();
            new SocketService().initSocket(IPAddress.Loopback.ToString(), port);
            Thread.Sleep(200);
            Assert.Equal(3, p.Count("ReceiveSorket"));
        }
    }

    [Fact]
    public void HttpGetAndPostCallBackWithTheFinishedRequest()
    {
        using (RankServer.Server s = RankServer.Server.Start(0))
        using (Play p = new Play())
        {
            p.Do("click play", "wait 2");
            HTTPService http = Play.Get<HTTPService>("X_Root");
            // Both calls go to the local rank server started above, which is listening on a free
            // port.
            string url = "http://127.0.0.1:" + s.Port + "/?/";
            WWW got = null, posted = null;
            http.getData(url + "user/load_users", d => got = (WWW)d);
            http.postData(url + "user/authenticate", new Dictionary<string, string> { { "rid", "r" }, { "uid", "u1" } }, d => posted = (WWW)d);
            p.Do("wait 0.1");
            Assert.Contains("\"ret\":-1001", got.text);
            Assert.Equal("{\"ret\":10,\"msg\":{\"pid\":\"u1\",\"name\":\"u1\"}}", posted.text);
        }
    }
}
