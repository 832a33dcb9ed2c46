// Stand-in for the game service plug-in's sign-in, leaderboard and achievements (not rebuilt
// here): its local user signs in, each report is printed and kept, and its screens print them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance;
        public readonly PlayGamesClientConfiguration configuration;
        public readonly List<string> reported = new List<string>();
        bool signedIn;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration) { this.configuration = configuration; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform(configuration);
        }

        // Without InitializeInstance the default configuration is used.
        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public string userName { get { return "Player"; } }
        public string id { get { return "local"; } }
        public bool underage { get { return false; } }

        /// <summary>
        /// Sign-in always succeeds at once here. With the real plug-in it goes through the
        /// platform's sign-in and can fail.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback) { Report(board + " score " + score, callback); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Report(achievementID + " " + progress + "%", callback); }

        // Reports are taken only from a signed-in player.
        void Report(string what, Action<bool> callback)
        {
            if (signedIn) reported.Add(what);
            Debug.Log("[game service] " + (signedIn ? "reported " : "not signed in, dropped ") + what);
            callback(signedIn);
        }

        public void ShowLeaderboardUI() { Debug.Log("[game service leaderboard] " + string.Join("; ", reported.FindAll(r => r.Contains(" score ")))); }
        public void ShowAchievementsUI() { Debug.Log("[game service achievements] " + string.Join("; ", reported.FindAll(r => r.EndsWith("%")))); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool savedGames, googlePlus;

        public class Builder
        {
            readonly PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();

            public Builder EnableSavedGames()
            {
                configuration.savedGames = true;
                return this;
            }

            public Builder RequireGooglePlus()
            {
                configuration.googlePlus = true;
                return this;
            }

            /// <summary>
            /// The two flags are only stored. Nothing shown reads them.
            /// </summary>
            public PlayGamesClientConfiguration Build() { return configuration; }
        }
    }
}
