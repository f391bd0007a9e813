// Stand-in for the Google Play Games plug-in, a sign-in, achievements and leaderboards service
// that can't be had here. Sign-in succeeds as the local player; achievement progress (per id, 100
// completes it) and the player's best score (per leaderboard id, as given) are kept in memory for
// the run. Calls made while signed out fail, and so does progress for an empty id, which no
// achievement has. The "UI" calls print what the service holds.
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

    public enum LeaderboardStart { TopScores, PlayerCentered }
    public enum LeaderboardCollection { Public, Social }
    public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

    public class LeaderboardScoreData
    {
        public bool Valid;
        public ulong ApproximateCount;
        public IScore[] Scores;
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }
        /// <summary>
        /// This stub gives the operating system's account name, where the plugin gives the
        /// signed-in Play Games player's name.
        /// </summary>
        public string userName => Environment.UserName;

        /// <summary>
        /// Sign-in always succeeds here and calls back at once; the plugin's sign-in can fail.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        sealed class Score : IScore
        {
            public long value { get; init; }
        }

        sealed class Achievement : IAchievement
        {
            public string id { get; init; }
            public double percentCompleted;
            public bool completed => percentCompleted >= 100;
        }

        sealed class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            public void LoadScores(Action<bool> callback) => callback(Instance.user.authenticated && Instance.scores.ContainsKey(id));
        }

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        public static PlayGamesPlatform Instance { get; private set; }
        public ILocalUser localUser => user;

        // The configuration holds nothing that this stand-in uses.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate()
        {
            Instance ??= new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut() => user.authenticated = false;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated || string.IsNullOrEmpty(achievementID))
            {
                callback(false);
                return;
            }
            if (!achievements.TryGetValue(achievementID, out var achievement))
                achievements[achievementID] = achievement = new Achievement { id = achievementID };
            achievement.percentCompleted = Math.Max(achievement.percentCompleted, progress);
            callback(true);
        }

        // Keeps the player's best score on each leaderboard.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                callback(false);
                return;
            }
            scores[board] = scores.TryGetValue(board, out var best) ? Math.Max(best, score) : score;
            callback(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback) =>
            callback(user.authenticated ? achievements.Values.ToArray<IAchievement>() : new IAchievement[0]);

        public ILeaderboard CreateLeaderboard() => new Leaderboard();

        /// <summary>
        /// This stub returns only the player's own best and ignores start, rowCount, collection and
        /// timeSpan, which the plugin uses to choose the rows it returns.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            long best = 0;
            bool valid = user.authenticated && scores.TryGetValue(leaderboardId, out best);
            callback(new LeaderboardScoreData
            {
                Valid = valid,
                ApproximateCount = valid ? 1UL : 0,
                Scores = valid ? new IScore[] { new Score { value = best } } : new IScore[0],
            });
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine($"[achievements] {achievements.Count(a => a.Value.completed)} of {achievements.Count} completed");
            foreach (var a in achievements.Values)
                Console.WriteLine($"[achievements] {a.id}: {a.percentCompleted:0.#}%");
        }

        public void ShowLeaderboardUI()
        {
            foreach (var board in scores)
                Console.WriteLine($"[leaderboards] '{board.Key}': {user.userName} {board.Value}");
        }
    }
}
