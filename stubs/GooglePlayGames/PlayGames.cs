// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi), written for this
// project: sign-in, leaderboard and achievements kept in memory on this machine; no account, no network.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        internal static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        static bool signedIn;

        public static bool DebugLogEnabled { get; set; }

        public static void Activate() { Social.Active = new PlayGamesPlatform(); }

        internal static void Reset()
        {
            scores.Clear(); achievements.Clear(); signedIn = false; Social.Active = null;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return signedIn; } }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds here, a frame later, with no account screen; the real
            // platform reports false on a failed or cancelled sign-in.
            Engine.Later(() => { signedIn = true; callback(true); });
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            Engine.Later(() => callback(true));
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.TryGetValue(board, out long best) || score > best) scores[board] = score;
            Engine.Later(() => callback(true));
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<BasicApi.LeaderboardScoreData> callback)
        {
            // A player with no score on this board has no PlayerScore.
            BasicApi.Score mine = scores.TryGetValue(leaderboardId, out long best) ? new BasicApi.Score { value = best } : null;
            Engine.Later(() => callback(new BasicApi.LeaderboardScoreData { PlayerScore = mine }));
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            scores.TryGetValue(leaderboardId, out long best);
            // Prints the best score to the console instead of showing the leaderboard screen; an
            // unknown board prints 0.
            System.Console.WriteLine("Leaderboard " + leaderboardId + ": " + best);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class LeaderboardScoreData
    {
        public IScore PlayerScore { get; internal set; }
    }

    internal class Score : IScore
    {
        public long value { get; internal set; }
    }
}
