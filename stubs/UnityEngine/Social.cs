// Stand-in for the Unity engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms),
// written for this project. Until a platform is activated, a local one answers every call with false.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
    }

    /// <summary>
    /// Declares no members, unlike Unity's ILeaderboard, which has an id, score ranges, filters and
    /// LoadScores.
    /// </summary>
    public interface ILeaderboard { }

    public interface IScore
    {
        long value { get; }
    }

    public enum LeaderboardStart { PlayerCentered }
    public enum LeaderboardCollection { Public }
    public enum LeaderboardTimeSpan { AllTime }

    internal class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { Engine.Later(() => callback(false)); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Engine.Later(() => callback(false)); }
        public void ReportScore(long score, string board, Action<bool> callback) { Engine.Later(() => callback(false)); }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new LocalPlatform()); }
            set { active = value; }
        }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
    }
}
