// Stand-in for Unity's scene manager, social API and ads namespace, which can't be had here. No
// scene files exist: a scene load is recorded and printed. Social forwards to the active platform
// (the Play Games stand-in once it is activated).
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Host-facing: the build index last asked for, -1 before any.
        public static int requestedScene { get; internal set; } = -1;

        public static void LoadScene(int sceneBuildIndex) => Request(sceneBuildIndex);
        public static void LoadSceneAsync(int sceneBuildIndex) => Request(sceneBuildIndex);

        static void Request(int sceneBuildIndex)
        {
            requestedScene = sceneBuildIndex;
            Console.WriteLine($"[scene] load scene {sceneBuildIndex}");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }

    public interface IScore
    {
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) => Active.LoadAchievements(callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

// Gameover.cs names this namespace; the ad calls themselves go through the AdsMobMangr stand-in.
namespace UnityEngine.Advertisements { }
