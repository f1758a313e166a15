// Stand-in for the sign-in service (GooglePlayGames and GooglePlayGames.BasicApi): Activate makes it
// Social's platform; Authenticate signs in a local player; reported scores and achievement progress
// are kept per id and answered true; the native screens print what is kept.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName => authenticated ? "Local Player" : "";
        /// <summary>
        /// Always succeeds at once here; the real sign-in may fail, be cancelled or answer later.
        /// </summary>
        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            Console.WriteLine("sign-in: signed in as " + userName);
            callback(true, null);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled;
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public ILocalUser localUser { get; } = new PlayGamesLocalUser();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Keeps the larger score per board, even where a Play Games leaderboard ranks lower
            // scores as better.
            scores[board] = Math.Max(score, scores.TryGetValue(board, out long kept) ? kept : 0);
            Console.WriteLine($"sign-in: score {score} reported to {board}");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            Console.WriteLine($"sign-in: achievement {achievementID} at {progress}%");
            callback(true);
        }

        public void ShowAchievementsUI() =>
            Console.WriteLine("sign-in: achievements [" + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")) + "]");

        public void ShowLeaderboardUI() =>
            Console.WriteLine("sign-in: leaderboards [" + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)) + "]");
    }
}
