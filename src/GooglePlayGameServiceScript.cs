/*
 * Keeps one persistent instance that activates Google Play Games, signs in, and wraps Unity's
 * Social API for leaderboards and achievements. Callers pass counts that are mapped at fixed
 * thresholds to achievement ids and reported at 100 percent progress; when the local user is not
 * authenticated these calls do nothing. Results of the asynchronous calls arrive in callbacks that
 * log or write to msgText. LoadCompleted fills the static list of completed ids that
 * HasAchievement reads.
 */
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GooglePlayGameServiceScript : MonoBehaviour
{
    /// <summary>
    /// Filled only by LoadCompleted; empty until then, so HasAchievement returns false.
    /// </summary>
    private static List<string> completed = new List<string>();
    /// <summary>
    /// Set by the first instance to run Start; any later copy destroys itself.
    /// </summary>
    public static GooglePlayGameServiceScript Instance;
    public static int headshots, enemiesKilled, levelCleared,starsCollected;
    private string headShotId, enemiesKilledId, LevelClearId, starsCollectedId;
    public Text msgText;
    // Start is called before the first frame update
    void Start()
    {
        
        // A destroyed Unity object tests false here, so a new instance can take over after the old
        // one is gone.
        if (Instance)
        {
            // Returning right after means a duplicate never initializes the platform or signs in a
            // second time.
            DestroyImmediate(gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        // The sign-in callback writes to msgText, so it must be assigned on the kept instance.
        InitializeGPGS();
    }
    void InitializeGPGS()
    {
        // InitializeInstance must come before Activate, which makes PlayGamesPlatform the
        // Social.Active implementation that the Social calls below go through.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        SignIn();
    }

    public void SignIn()
    {
        // Asynchronous; the result only arrives later in this callback.
        Social.localUser.Authenticate(success =>{
            if(success)
            {
                Debug.Log("Login Sucess " + Social.localUser.userName);
                msgText.text = "success";
            }
            else
            {
                Debug.Log("Login failed ");
                msgText.text = "failed";
            }
        });
        
    }
    /// <summary>
    /// The cast requires Play Games to be the active platform, which InitializeGPGS sets up;
    /// otherwise it throws.
    /// </summary>
    public void SignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
        
    }
    //-------------- SHOW ACHIEVEMENTS
    public void ShowAchievements()
    {
        // When not signed in, the call silently does nothing.
        if(Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }
    //------------SUBMIT LEADERBOARD SCORE
    public void SubmitToLeaderboard(long score)
    {
        
        if(Social.localUser.authenticated)
        {
            // The callback only logs; a failed score is not retried.
            Social.ReportScore(score,string.Empty,(bool success) =>
            {
                if(success)
                Debug.Log("Update Score Success");
                else
                Debug.Log("Update Score Fail");
            });
        }
    }
    public void GetLeaderBoardID()
    {
        ILeaderboard lb = PlayGamesPlatform.Instance.CreateLeaderboard();
        lb.id = string.Empty;
        // Loaded scores are not read; only a failure is logged.
        lb.LoadScores( ok =>
        {
            if(ok)
            {
                
            }
            else
            {
                Debug.Log("Error retrieving leaderboard");
            }
        });
    }
    public void ShowLeaderboards()
    {
        if(Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }
    
    //-------------ACHIEVEMENT CONDITION
    public void KillAcheiv()
    {
        // Both wrappers pass fixed counts: 5 kills here, 3 headshots below.
        KillEnemiesAchievement(5);
    }
    public void HeadshotAcheiv()
    {
        HeadShotAchievement(3);
    }
    public void HeadshotLeaderboard(int headShotCount)
    {
        if(Social.localUser.authenticated)
        {
            Social.ReportScore(headShotCount,"YOUR_LEADERBOARD_ID_HEADSHOTS",(bool success) =>
            {
                if(success)
                Debug.Log("Update Score Success");
                else
                Debug.Log("Update Score Fail");
            });
        }
    }
    public void HeadShotAchievement(int headShotsNo)
    {
        // Only the exact counts 3, 8, 20 and 30 pick an id; any other count leaves an empty id,
        // which is still passed to ReportProgress.
        if(headShotsNo == 3)
        {
            headShotId = "YOUR_ACHIEVEMENT_ID_HEADSHOTS_3";
        }
        else if(headShotsNo == 8)
        {
            headShotId = "YOUR_ACHIEVEMENT_ID_HEADSHOTS_8";
        }
        else if(headShotsNo == 20)
        {
            headShotId = "YOUR_ACHIEVEMENT_ID_HEADSHOTS_20";
        }
        else if(headShotsNo == 30)
        {
            headShotId = "YOUR_ACHIEVEMENT_ID_HEADSHOTS_30";
        }
        else
        headShotId = string.Empty;

        if(Social.localUser.authenticated)
        {
            // Progress 100 unlocks the achievement in one step rather than adding partial
            // progress.
            PlayGamesPlatform.Instance.ReportProgress(headShotId,100,(bool success) =>
            {
                if(success)
                Debug.Log("Achievement Incremented Success");
                else
                Debug.Log("Achievement Unlock Fail");
            });
        }
    }
    public void KillEnemiesAchievement(int enemiesKilled)
    {
        // The parameter hides the static enemiesKilled counter; exact counts 5, 15, 30 and 50 pick
        // an id.
        if(enemiesKilled == 5)
        {
            enemiesKilledId = "YOUR_ACHIEVEMENT_ID_KILLS_5";
        }
        else if(enemiesKilled == 15)
        {
            enemiesKilledId = "YOUR_ACHIEVEMENT_ID_KILLS_15";
        }
        else if(enemiesKilled == 30)
        {
            enemiesKilledId = "YOUR_ACHIEVEMENT_ID_KILLS_30";
        }
        else if(enemiesKilled == 50)
        {
            enemiesKilledId = "YOUR_ACHIEVEMENT_ID_KILLS_50";
        }
        else
        enemiesKilledId = string.Empty;

        if(Social.localUser.authenticated)
        {
            // Unlike the other reports, this callback also writes the outcome to msgText.
            PlayGamesPlatform.Instance.ReportProgress(enemiesKilledId,100,(bool success) =>
            {
                if(success)
                {
                    msgText.text = "sockcess: " + enemiesKilledId;
                    Debug.Log("Achievement Incremented Success");
                }
                else
                {
                    msgText.text = "failuras: ";
                    Debug.Log("Achievement Unlock Fail");
                }
            });
        }
    }
    public void LevelClear(int levelsCleared)
    {
        // Exact matches only: 1, 3, 5 or 7 levels.
        if(levelsCleared == 1)
        {
            LevelClearId = "YOUR_ACHIEVEMENT_ID_LEVELS_1";
        }
        else if(levelsCleared == 3)
        {
            LevelClearId = "YOUR_ACHIEVEMENT_ID_LEVELS_3";
        }
        else if(levelsCleared == 5)
        {
            LevelClearId = "YOUR_ACHIEVEMENT_ID_LEVELS_5";
        }
        else if(levelsCleared == 7)
        {
            LevelClearId = "YOUR_ACHIEVEMENT_ID_LEVELS_7";
        }
        else
        LevelClearId = string.Empty;

        if(Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress(LevelClearId,100,(bool success) =>
            {
                if(success)
                Debug.Log("Achievement Incremented Success");
                else
                Debug.Log("Achievement Unlock Fail");
            });
        }
    }

    public void StarsCollected(int collectedStars)
    {
        // Ranges checked from the top down, so only the highest tier reached is reported, e.g. 10
        // stars picks the 9 id, not 6 or 3.
        if(collectedStars >= 12)
        {
            starsCollectedId = "YOUR_ACHIEVEMENT_ID_STARS_12";
        }
        else if(collectedStars >= 9)
        {
            starsCollectedId = "YOUR_ACHIEVEMENT_ID_STARS_9";
        }
        else if(collectedStars >= 6)
        {
            starsCollectedId = "YOUR_ACHIEVEMENT_ID_STARS_6";
        }
        else if(collectedStars >= 3)
        {
            starsCollectedId = "YOUR_ACHIEVEMENT_ID_STARS_3";
        }
        else
        starsCollectedId = string.Empty;

        if(Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress(starsCollectedId,100,(bool success) =>
            {
                if(success)
                Debug.Log("Achievement Incremented Success");
                else
                Debug.Log("Achievement Unlock Fail");
            });
        }
    }

    //-------------ACHIEVEMENT COMPLETE CHECK
    public static void LoadCompleted()
    {
        // The list is replaced first, so HasAchievement returns false until the asynchronous load
        // below adds ids.
        completed = new List<string>();
        if(Social.localUser.authenticated == false)
        {
            return;
        }
        Social.LoadAchievements(achievements =>
        {
            if(achievements.Length > 0)
            {
                foreach (var item in achievements)
                {
                    // Only completed entries are recorded; achievements in progress are left out.
                    if(item.completed)
                    {
                    completed.Add(item.id);
                    }
                }
            }

        });
    }
    //----------GET LEADERBOARD
    public void GetScores()
    {
        // Requests up to 100 public all-time scores centred on the player; the callback shows
        // validity, approximate total and loaded count on msgText.
        PlayGamesPlatform.Instance.LoadScores(
        string.Empty,
        LeaderboardStart.PlayerCentered,
        100,
        LeaderboardCollection.Public,
        LeaderboardTimeSpan.AllTime,(data) =>
        {
            msgText.text = "Leaderboard data valid: " + data.Valid;
            msgText.text += "\n approx:" + data.ApproximateCount + " have " + data.Scores.Length;
        });
    
    }
    public static bool HasAchievement(string achID)
    {
        if(Social.localUser.authenticated)
        {
            // Reflects only what the last LoadCompleted callback recorded.
            return completed.Contains(achID);
        }
        return false;
    }
}
