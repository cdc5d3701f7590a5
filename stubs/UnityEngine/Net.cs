// Stand-in for the Unity engine: WWW and WWWForm (real HTTP through HttpClient) and Social (a plain Game Center).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;

namespace UnityEngine
{
    public class WWWForm
    {
        List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? "")); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    // The request runs at once in the constructor (isDone is true when it returns), so Dispose has
    // nothing left open to release.
    public class WWW : YieldInstruction, IDisposable
    {
        public string text = "", error;
        public bool isDone;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form.data) { }
        public WWW(string url, byte[] postData)
        {
            var proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            var handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(proxy)) { handler.Proxy = new WebProxy(proxy); handler.UseProxy = true; }
            else handler.UseProxy = false;
            try
            {
                // A request here fails after five seconds, with the exception's message as error.
                // Unity's WWW has no such time limit.
                using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(5) })
                {
                    HttpResponseMessage res;
                    if (postData == null) res = client.GetAsync(url).Result;
                    else
                    {
                        var body = new ByteArrayContent(postData);
                        body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                        res = client.PostAsync(url, body).Result;
                    }
                    text = res.Content.ReadAsStringAsync().Result;
                    if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                text = "";
                error = (e.InnerException ?? e).Message;
            }
            isDone = true;
        }

        public void Dispose() { }
    }

    public static class Social
    {
        class Profile : ILocalUser
        {
            public string id { get; set; }
            public string userName { get; set; }
            public Texture2D image { get { return null; } }
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                // Sign-in succeeds unless the GAMECENTER environment variable is "off", and the
                // account is this machine's. Real Game Center asks the player's account.
                authenticated = Environment.GetEnvironmentVariable("GAMECENTER") != "off";
                Log("Authenticate -> " + authenticated);
                if (authenticated) names[id] = userName;
                bool ok = authenticated;
                Later(() => callback(ok));
            }
        }

        class Score : IScore
        {
            public int rank { get; set; }
            public long value { get; set; }
            public string userID { get; set; }
        }

        class Board : ILeaderboard
        {
            public string id { get; set; }
            public Range range { get; set; } = new Range(1, 10);
            public IScore[] scores { get; set; } = new IScore[0];
            public IScore localUserScore { get; set; }
            public void LoadScores(Action<bool> callback)
            {
                Log("LoadScores(" + id + ", from " + range.from + ", count " + range.count + ")");
                if (!local.authenticated) { Later(() => callback(false)); return; }
                Dictionary<string, long> board;
                // The board exists only in this process. It ranks the best scores that ReportScore
                // stored since start or Reset, not scores loaded from a server.
                var all = (best.TryGetValue(id ?? "", out board) ? board : new Dictionary<string, long>())
                    .OrderByDescending(kv => kv.Value).Select((kv, i) => new Score { rank = i + 1, value = kv.Value, userID = kv.Key }).ToArray();
                scores = all.Skip(range.from - 1).Take(range.count).ToArray();
                localUserScore = all.FirstOrDefault(s => s.userID == local.id);
                Later(() => callback(true));
            }
        }

        static Profile local = NewLocal();
        static Dictionary<string, string> names = new Dictionary<string, string>();
        static Dictionary<string, Dictionary<string, long>> best = new Dictionary<string, Dictionary<string, long>>();

        static Profile NewLocal() { return new Profile { id = SystemInfo.deviceUniqueIdentifier, userName = SystemInfo.deviceName }; }
        static void Log(string s) { Console.Out.WriteLine("[gamecenter] " + s); }

        // Game Center answers later, on the next frame.
        static List<Action> answers = new List<Action>();
        static void Later(Action a) { answers.Add(a); }
        internal static void Answer()
        {
            var l = answers.ToArray();
            answers.Clear();
            foreach (var a in l)
            {
                try { a(); }
                catch (Exception e) { Engine.Report(e, "Game Center callback"); }
            }
        }

        internal static void Reset()
        {
            answers.Clear();
            local = NewLocal();
            names.Clear();
            best.Clear();
        }

        public static ILocalUser localUser { get { return local; } }

        public static ILeaderboard CreateLeaderboard() { Log("CreateLeaderboard"); return new Board(); }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Log("ReportScore(" + score + ", " + board + ")");
            if (!local.authenticated) { Later(() => callback(false)); return; }
            Dictionary<string, long> b;
            if (!best.TryGetValue(board, out b)) best[board] = b = new Dictionary<string, long>();
            long old;
            if (!b.TryGetValue(local.id, out old) || score > old) b[local.id] = score;
            Later(() => callback(true));
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Log("LoadUsers(" + string.Join(", ", userIDs) + ")");
            // Only ids that signed in during this process are known. Any other id is dropped from
            // the answer rather than looked up.
            var users = userIDs.Where(names.ContainsKey).Select(i => (IUserProfile)new Profile { id = i, userName = names[i] }).ToArray();
            Later(() => callback(users));
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        int rank { get; }
        long value { get; }
        string userID { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        Range range { get; set; }
        IScore[] scores { get; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }

    public struct Range
    {
        public int from, count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { Console.Out.WriteLine("[gamecenter] ShowDefaultAchievementCompletionBanner(" + value + ")"); }
    }
}
