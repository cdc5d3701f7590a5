// The rules the game rests on: game maths, the game model, scene loading, the rank model and client,
// the ad timers and the ad command.
using System;
using System.Collections.Generic;
using System.Linq;
using com.talnonia.srank;
using com.talnonia.srank.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using talteren.game.model;
using talteren.main;
using talteren.main.events;
using talteren.main.model;
using talteren.main.service;
using talteren.main.service.sdks;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests that build a Play or call Host share Host's static state, so they rely on the assembly
/// setting in Play.cs that turns off parallel test runs.
/// </summary>
public class RuleTests
{
    [Fact]
    public void LevelTimeSpeedAndBowlIntervalFollowTheLevel()
    {
        // The speed at level 1 fits the bowl interval below: 0.24 / 0.02 / 2 = 6 s.
        Assert.Equal(20f, GameMathLib.getLevelTime(1));
        Assert.Equal(30f, GameMathLib.getLevelTime(2));
        Assert.Equal(0.02f, GameMathLib.getSpeed(1));
        Assert.Equal(0.028f, GameMathLib.getSpeed(2));
        // Level 1.5 gives the midpoint of the level 1 and level 2 speeds, yet 1.1 still gives the
        // level 1 speed exactly.
        Assert.Equal(0.024f, GameMathLib.getSpeed(1.5f));
        Assert.Equal(0.02f, GameMathLib.getSpeed(1.1f));
        Assert.Equal(6f, GameMathLib.placeBowlTime(1), 3);
        // The level 2 interval is the same formula with the level 2 speed: 0.24 / 0.028 / 2 ≈
        // 4.286 s, checked to 3 decimals.
        Assert.Equal(0.24f / 0.028f / 2, GameMathLib.placeBowlTime(2), 3);
    }

    [Fact]
    public void BowlTypesComeFromTheLevelsTable()
    {
        // Draws 3000 bowl types for one level, so the shares below can be checked against ranges.
        Func<float, int[]> types = k => Enumerable.Range(0, 3000).Select(i => GameMathLib.randomBowlType(k)).ToArray();
        Assert.Equal(new[] { 0 }, types(0.5f).Distinct());
        Assert.Equal(new[] { 0 }, types(1.9f).Distinct());
        int[] two = types(2);
        Assert.Equal(new[] { 0, 1 }, two.Distinct().OrderBy(t => t));
        // The range 1000 to 1400 of 3000 expects type 1 in roughly a third to a half of the draws.
        // These bands are statistical, so a rare unlucky run could fall outside them.
        Assert.InRange(two.Count(t => t == 1), 1000, 1400);
        foreach (float k in new[] { 3f, 4f, 7f })
        {
            int[] all = types(k);
            Assert.Equal(new[] { 0, 1, 2 }, all.Distinct().OrderBy(t => t));
            // At levels 3, 4 and 7, type 0 should fall in 450 to 750 of 3000, that is 15% to 25%.
            Assert.InRange(all.Count(t => t == 0), 450, 750);
        }
        // At level 5, type 2 should come in 45% to 55% of the draws.
        Assert.InRange(types(5).Count(t => t == 2), 1350, 1650);
    }

    /// <summary>
    /// Builds a model on its own dispatcher and records only the score, combo and game-over events,
    /// as the type plus "=data" when data is set, such as "combo_changed_event=True".
    /// </summary>
    static XGameModel Model(List<string> events)
    {
        XGameModel m = new XGameModel();
        m.dispatcher = new EventDispatcher();
        foreach (string key in new[] { XGameModel.GAME_SCORE_CHANGE, XGameModel.COMBO_CHANGED_EVENT, XGameModel.GAME_OVER })
        {
            m.dispatcher.AddListener(key, e => events.Add(e.type + (e.data != null ? "=" + e.data : "")));
        }
        return m;
    }

    [Fact]
    public void TheScoreTableGoesByBowlAndNoodlesIn()
    {
        List<string> events = new List<string>();
        XGameModel m = Model(events);
        // Each noodle scores 5 more than the last until the count passes the first argument, and
        // then it scores 0. The total over the nine calls is 30 + 15 + 5 = 50.
        Assert.Equal(new[] { 5, 10, 15, 0 }, new[] { 1, 2, 3, 4 }.Select(n => m.noodle_into_bowl(3, n)));
        Assert.Equal(new[] { 5, 10, 0 }, new[] { 1, 2, 3 }.Select(n => m.noodle_into_bowl(2, n)));
        Assert.Equal(new[] { 5, 0 }, new[] { 1, 2 }.Select(n => m.noodle_into_bowl(1, n)));
        Assert.Equal(50, m.totleScore);
        // Nine calls give six score events, one for each non-zero score.
        Assert.Equal(6, events.Count(e => e == XGameModel.GAME_SCORE_CHANGE));
        // A first argument of 4 is outside the table and throws.
        Assert.Throws<UnityException>(() => m.noodle_into_bowl(4, 1));
        Assert.True(m.isFull(2, 2));
        Assert.False(m.isFull(3, 2));
    }

    [Fact]
    public void FullBowlsInARowRaiseMoodUpTo200AndOthersBreakTheCombo()
    {
        List<string> events = new List<string>();
        XGameModel m = Model(events);
        // The first full check leaves mood at 100 and the combo at 0. The next full one, (2, 5),
        // adds 10 mood and 1 combo.
        m.bowlCheck(1, 1);
        Assert.Equal(100, m.moodScore);
        Assert.Equal(0, m.combo);
        m.bowlCheck(2, 5);
        Assert.Equal(110, m.moodScore);
        Assert.Equal(1, m.combo);
        // Each check dispatches the combo change, with its flag as data, before the score change.
        Assert.Equal(new[] { "combo_changed_event=False", "game_score_change", "combo_changed_event=True", "game_score_change" }, events);
        // A partial bowl breaks the combo but costs no mood.
        m.bowlCheck(3, 2);
        Assert.Equal(0, m.combo);
        Assert.Equal(110, m.moodScore);
        // After the break, 12 full checks reach combo 11. Mood would be 110 + 11 × 10 = 220 if the
        // first of them added nothing, but it is held at 200.
        for (int i = 0; i < 12; i++)
        {
            m.bowlCheck(1, 1);
        }
        Assert.Equal(200, m.moodScore);
        Assert.Equal(11, m.combo);
        // An empty bowl costs 10 mood and resets the combo.
        m.bowlCheck(3, 0);
        Assert.Equal(190, m.moodScore);
        Assert.Equal(0, m.combo);
    }

    [Fact]
    public void WasteCostsMoodAndMissesInARowCountUntilABowlIsHit()
    {
        XGameModel m = Model(new List<string>());
        // Each wasted noodle costs 5 mood, so two wastes leave 90.
        m.noodleWasteNum(1);
        m.noodleWasteNum(1);
        Assert.Equal(90, m.moodScore);
        Assert.Equal(2, m.noodleContinuousWasteNum);
        // Scores 0, because 2 noodles overflow a bowl of 1, yet it still counts as a hit and
        // clears the miss streak. The dropped total is not cleared.
        m.noodle_into_bowl(1, 2);
        Assert.Equal(0, m.noodleContinuousWasteNum);
        m.noodleWasteNum(1);
        Assert.Equal(1, m.noodleContinuousWasteNum);
        Assert.Equal(3, m.dropedNoodleNum);
        Assert.Equal(0, m.totleScore);
    }

    [Fact]
    public void GameOverComesWhenMoodReachesZeroAndTheWarningSpeedsUpOnTheWay()
    {
        List<string> events = new List<string>();
        XGameModel m = Model(events);
        List<float> speeds = new List<float> { m.getWarningAnimSpeed() };
        // Thirteen wastes at 5 each take mood from 100 to 35.
        m.noodleWasteNum(13);
        speeds.Add(m.getWarningAnimSpeed());
        m.noodleWasteNum(1);
        speeds.Add(m.getWarningAnimSpeed());
        m.bowlCheck(1, 0);
        speeds.Add(m.getWarningAnimSpeed());
        m.bowlCheck(1, 0);
        speeds.Add(m.getWarningAnimSpeed());
        m.bowlCheck(1, 0);
        speeds.Add(m.getWarningAnimSpeed());
        // Mood 100, 35, 30, 20, 10, 0: no warning, then speed 1, then 2.
        Assert.Equal(new[] { 0f, 0f, 1f, 1f, 2f, 2f }, speeds);
        Assert.Equal(0, m.moodScore);
        Assert.Equal(1, events.Count(e => e == XGameModel.GAME_OVER));
        // A waste after mood has reached 0 dispatches game over a second time, and the warning
        // speed stays at 2.
        m.noodleWasteNum(1);
        Assert.Equal(2, events.Count(e => e == XGameModel.GAME_OVER));
        Assert.Equal(2f, m.getWarningAnimSpeed());
    }

    [Fact]
    public void OneSceneLoadsAtATimeAndOnlyItsOwnReportEndsIt()
    {
        // This test builds no Play, so it clears Host itself before and after, keeping scene state
        // from leaking into other tests.
        Host.Reset();
        XSceneModel m = new XSceneModel();
        m.loadScene("Welcome");
        // A load asked for while another is still loading is dropped.
        m.loadScene("X_Root");
        Assert.Equal("Welcome", m.curr_need_loaded_scene_name);
        // A report for a scene other than the pending one leaves the load open.
        m.setSceneLoaded("X_Root");
        Assert.True(m.isLoading);
        Assert.Null(m.curr_scene_name);
        m.setSceneLoaded("Welcome");
        Assert.False(m.isLoading);
        Assert.Equal("Welcome", m.curr_scene_name);
        m.loadScene("X_Root");
        Assert.Equal("X_Root", m.curr_need_loaded_scene_name);
        Host.Reset();
    }

    [Fact]
    public void OnlyAHigherScoreIsSavedAndReported()
    {
        using (Play p = new Play())
        {
            ScoreRankModel m = Play.Get<ScoreRankModel>();
            // The lower score 3 neither replaces the best nor triggers a second report.
            m.addScore(8);
            m.addScore(3);
            // Half a simulated second lets the queued report request go out, so its "[WWW]>>" line
            // reaches the captured output.
            p.Do("wait 0.5");
            Assert.Equal(8, m.bestScore);
            Assert.Equal("8", Play.Pref(ShareObjectKey.ScoreLocationSaveKey));
            // Exactly one report line means the score of 3 sent no report.
            Assert.Equal(1, p.Count("[WWW]>>" + SystemConst.ScoreRankServerPath + API_Keys.REPORT_SCORE));
        }
    }

    [Fact]
    public void TheRankListKeepsOneRowAPlayerInRankOrder()
    {
        using (RankOnProxy s = new RankOnProxy())
        {
            // These reports bypass the proxy and go straight to the server, as a second device
            // would.
            s.Report("alice", 300, "Alice");
            s.Report("bob", 2, "Bob");
            using (Play p = new Play())
            {
                ScoreRankModel m = Play.Get<ScoreRankModel>();
                int updates = 0;
                m.dispatcher.AddListener(ScoreRankModel.REMOTE_RANK_INFO_UPDATE_EVENT, e => updates++);
                // The first rank update comes from the session itself during this wait. The
                // explicit getRankList call makes the second.
                p.Do("wait 0.5");
                s.Report("bob", 500, "Bobby");
                m.getRankList();
                p.Do("wait 0.5");
                Assert.Equal(2, updates);
                // Bob's new score moves him to rank 1, but the list keeps the name he first
                // reported, "Bob", not "Bobby".
                Assert.Equal(new[] { "bob 1 500 Bob", "alice 2 300 Alice" }, m.rankList.Select(u => u.id + " " + u.rank + " " + u.score + " " + u.name));
            }
        }
    }

    [Fact]
    public void TheAndroidLeaderboardAnswersNothingForFailuresAndRefusals()
    {
        using (RankOnProxy s = new RankOnProxy())
        {
            using (Play p = new Play())
            {
                IXLeaderboard lb = new Leaderboard_Android("r", SystemConst.ScoreRankServerPath, "nobody", XMain.self);
                List<string> got = new List<string>();
                // Asking for the local player's scores before signing in answers null.
                lb.getScores(true, null, r => got.Add("self " + (r == null ? "null" : r.Length.ToString())));
                lb.authenticate(ok => got.Add("signed in " + ok + " " + lb.localUser.id));
                p.Do("wait 0.2");
                // Once the server stops, sign-in answers false and both queries answer null. The
                // callbacks come back in the order the calls were made.
                s.server.Stop();
                lb.authenticate(ok => got.Add("signed in " + ok));
                lb.getScores(false, new[] { 0, 10 }, r => got.Add("scores " + (r == null ? "null" : "")));
                lb.getUsers(new[] { "a" }, r => got.Add("users " + (r == null ? "null" : "")));
                p.Do("wait 0.2");
                Assert.Equal(new[] { "self null", "signed in True nobody", "signed in False", "scores null", "users null" }, got);
            }
        }
    }

    [Fact]
    public void SpotAdsComeInTheFirstMinuteThenAMinuteApart()
    {
        Host.Reset();
        Host.platform = RuntimePlatform.Android;
        // The platform is set before the Android ad object is built. Host is cleared between the
        // two platforms so each starts its timers at zero.
        AdTimers(new YoumiAndroid());
        Host.Reset();
        AdTimers(new YoumiIos());
        Host.Reset();
    }

    static void AdTimers(talteren.main.interfaces.IYoumi ym)
    {
        Assert.True(ym.canShow);
        Host.Run(50);
        // The timeline runs from the start: a spot at 50 s is still allowed right after it shows,
        // refused at 65 s and 109 s, and allowed again at 111 s.
        ym.showSpot();
        Assert.True(ym.canShow);
        Host.Run(15);
        Assert.False(ym.canShow);
        Host.Run(44);
        Assert.False(ym.canShow);
        Host.Run(2);
        Assert.True(ym.canShow);
    }

    [Fact]
    public void TheAdCommandPicksSpotOrVideoAndGivesTheSoundBack()
    {
        using (Play p = new Play())
        {
            // Ad requests go through the main context's dispatcher. The bool in the event data
            // chooses a video (true) over a spot.
            IEventDispatcher d = ((Context)XMain.self.context).dispatcher;
            ShareObjectService sound = Play.Get<ShareObjectService>();
            d.Dispatch(XMainEvent.SHOW_YM_SPOT_AD, false);
            Assert.Equal(1, p.Count("[activity] ad_showAD()"));
            // A spot asked for 58 s later prints no second ad_showAD line.
            p.Do("wait 58");
            d.Dispatch(XMainEvent.SHOW_YM_SPOT_AD);
            Assert.Equal(1, p.Count("[activity] ad_showAD()"));
            p.Do("wait 3");
            // A video ad: no video, then one that plays with the sound off until its end.
            d.Dispatch(XMainEvent.SHOW_YM_SPOT_AD, true);
            // A status of 1 means no video, so the sound is left on.
            p.Do("native ym_video_statue:1");
            Assert.False(sound.mute);
            d.Dispatch(XMainEvent.SHOW_YM_SPOT_AD, true);
            // A status of 0 mutes the game and pauses AudioListener until the video reports
            // completion.
            p.Do("native ym_video_statue:0");
            Assert.True(sound.mute);
            Assert.True(AudioListener.pause);
            // A repeated status of 0 changes nothing, and completion brings back both the sound
            // and AudioListener.
            p.Do("native ym_video_statue:0", "native ym_video_play_complete");
            Assert.False(sound.mute);
            Assert.False(AudioListener.pause);
            // Sound already off stays off.
            sound.mute = true;
            d.Dispatch(XMainEvent.SHOW_YM_SPOT_AD, true);
            p.Do("native ym_video_statue:0", "native ym_video_play_complete");
            Assert.True(sound.mute);
            // The video path never prints ad_showAD, so only the first spot is counted.
            Assert.Equal(1, p.Count("[activity] ad_showAD()"));
        }
    }
}
