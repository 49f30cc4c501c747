// Stand-ins for the Unity Ads service and Google Play Games with the engine's Social API: a test
// ad shown for a few seconds of frames, and a local player whose sign-in, scores and achievement
// steps are kept and written to the console. Neither service is reached.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        const int AdFrames = 150;
        static bool s_initialized;
        static int s_framesLeft;
        static ShowOptions s_options;

        public static bool isShowing { get; private set; }

        /// <summary>A test's own call: the next ad ends with this result instead of Finished.</summary>
        public static ShowResult NextResult = ShowResult.Finished;
        /// <summary>A test's own call: no ad is ready.</summary>
        public static bool NoAdReady;

        public static void Initialize(string gameId, bool testMode)
        {
            s_initialized = true;
            Console.WriteLine("ads initialized, test mode " + testMode);
        }

        public static bool IsReady(string placementId) { return s_initialized && !NoAdReady; }

        /// <summary>
        /// The placement and IsReady are ignored here, and the result always comes after AdFrames
        /// frames through Tick.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ad showing: test ad");
            isShowing = true;
            s_framesLeft = AdFrames;
            s_options = options;
        }

        /// <summary>Counts the ad's frames, whatever Time.timeScale is.</summary>
        internal static void Tick()
        {
            if (!isShowing || --s_framesLeft > 0) return;
            isShowing = false;
            ShowResult result = NextResult;
            NextResult = ShowResult.Finished;
            Console.WriteLine("ad result: " + result);
            s_options?.resultCallback?.Invoke(result);
        }

        internal static void Reset()
        {
            s_initialized = isShowing = NoAdReady = false;
            NextResult = ShowResult.Finished;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            // The callback runs at once, before Authenticate returns, while the real sign-in
            // answers later.
            authenticated = !Social.RefuseSignIn;
            Console.WriteLine(authenticated ? "signed in: local player" : "sign-in refused");
            callback(authenticated);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser { get; private set; } = new SocialPlatforms.LocalUser();
        /// <summary>A test's own call: the next sign-ins are refused.</summary>
        public static bool RefuseSignIn;
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

        /// <summary>Keeps the best score per board.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!Scores.ContainsKey(board) || Scores[board] < score) Scores[board] = score;
            Console.WriteLine("score " + board + " " + score);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Progress[achievementId] = progress;
            Console.WriteLine("achievement " + achievementId + " progress " + progress);
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("achievements shown: " + string.Join(", ", GooglePlayGames.PlayGamesPlatform.Instance.Steps));
        }

        internal static void Reset()
        {
            localUser = new SocialPlatforms.LocalUser();
            RefuseSignIn = false;
            Scores.Clear();
            Progress.Clear();
            GooglePlayGames.PlayGamesPlatform.Instance.Steps.Clear();
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public readonly Dictionary<string, int> Steps = new Dictionary<string, int>();

        /// <summary>
        /// The configuration is dropped in this stub.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }

        /// <summary>
        /// The call only writes a line here, while Play Games sets itself as the platform behind
        /// Social.
        /// </summary>
        public static void Activate() { Console.WriteLine("play games activated"); }

        /// <summary>Steps add up per achievement.</summary>
        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            Steps.TryGetValue(achievementId, out int held);
            Steps[achievementId] = held + steps;
            Console.WriteLine("achievement " + achievementId + " steps " + Steps[achievementId]);
            callback(true);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            UnityEngine.Social.Scores.TryGetValue(leaderboardId, out long best);
            Console.WriteLine("leaderboard shown: " + leaderboardId + " best " + best);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent { }
}
