// Stand-in for the Google Play Games plug-in (GooglePlayGames): a local sign-in that succeeds
// unless a test makes it fail, achievements and scores kept in memory, and the types of its basic
// API that the game names. Not the plug-in: no server is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        internal static PlayGamesPlatform instance;
        public static bool DebugLogEnabled;
        public bool failSignIn;
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly RealTimeMultiplayerClient RealTime = new RealTimeMultiplayerClient();

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public bool authenticated { get; private set; }

        /// <summary>
        /// The callback runs at once, before Authenticate returns. The plug-in signs in
        /// asynchronously through Google's servers.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = !failSignIn;
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            this.progress[achievementID] = progress;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements: " + string.Join(", ", progress.Select(p => p.Key + " " + p.Value + "%")));
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: " + string.Join(", ", scores.Select(p => p.Key + " " + p.Value)));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener { }

    public interface AppStateClient
    {
        void LoadState(int slot, OnStateLoadedListener listener);
        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Misc
    {
        public static T CheckNotNull<T>(T value)
        {
            if (value == null) throw new ArgumentNullException();
            return value;
        }
    }
}
