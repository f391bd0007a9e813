/*
 * Exercises the services script on the PlayGames object: sign-in state, tiered achievements,
 * leaderboard submission and reading, the signed-out path and the frame-time label. Results are
 * read from the message text, the captured console output and HasAchievement. The scene is
 * expected to sign in when it is built, so each test starts authenticated.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayGamesTests : SceneTest
{
    static GooglePlayGameServiceScript Service => Get<GooglePlayGameServiceScript>("PlayGames");

    static bool Has(string id)
    {
        // LoadCompleted runs before every query, so each check goes through the same load step
        // before HasAchievement answers.
        GooglePlayGameServiceScript.LoadCompleted();
        return GooglePlayGameServiceScript.HasAchievement(id);
    }

    [Fact]
    public void TheSceneSignsInAndTheButtonsSignOutAndIn()
    {
        Assert.Equal("success", TextOf("PlayGamesMsgText"));
        Assert.True(Social.localUser.authenticated);
        Tap("SignOutButton");
        Assert.False(Social.localUser.authenticated);
        Tap("SignInButton");
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void AchievementsUnlockForTheirCountsAndShow()
    {
        // The tests expect 10 stars to unlock the 9-star tier, and 13 stars the 12-star tier
        // further down.
        Assert.Contains("Achievement Incremented Success", Printed(() => Service.StarsCollected(10)));
        Assert.True(Has("YOUR_ACHIEVEMENT_ID_STARS_9"));
        Assert.Contains("Achievement Incremented Success", Printed(() => Service.LevelClear(3)));
        Assert.True(Has("YOUR_ACHIEVEMENT_ID_LEVELS_3"));
        Assert.Contains("Achievement Incremented Success", Printed(() => Tap("HeadshotAchievementButton")));
        Assert.True(Has("YOUR_ACHIEVEMENT_ID_HEADSHOTS_3"));
        Tap("KillAchievementButton");
        Assert.Equal("sockcess: YOUR_ACHIEVEMENT_ID_KILLS_5", TextOf("PlayGamesMsgText"));
        Assert.Contains("YOUR_ACHIEVEMENT_ID_STARS_9: 100%", Printed(() => Tap("ShowAchievementsButton")));
    }

    [Fact]
    public void LeaderboardsKeepTheScoresThatAreReadBack()
    {
        Assert.Contains("Update Score Success", Printed(() => Service.SubmitToLeaderboard(1200)));
        Service.HeadshotLeaderboard(7);
        Tap("GetScoresButton");
        Assert.Equal("Leaderboard data valid: True\n approx:1 have 1", TextOf("PlayGamesMsgText"));
        Assert.Contains("'YOUR_LEADERBOARD_ID_HEADSHOTS': " + Social.localUser.userName + " ", Printed(() => Tap("ShowLeaderboardsButton")));
        Assert.DoesNotContain("Error", Printed(() => Tap("GetLeaderboardIdButton")));
    }

    [Fact]
    public void TiersPickTheAchievement()
    {
        Service.StarsCollected(13);
        Assert.True(Has("YOUR_ACHIEVEMENT_ID_STARS_12"));
        Service.KillEnemiesAchievement(15);
        Assert.Equal("sockcess: YOUR_ACHIEVEMENT_ID_KILLS_15", TextOf("PlayGamesMsgText"));
        // Seven kills leave the failure message, with an empty id after it.
        Service.KillEnemiesAchievement(7);
        Assert.Equal("failuras: ", TextOf("PlayGamesMsgText"));
        Assert.Contains("Achievement Unlock Fail", Printed(() => Service.HeadShotAchievement(5)));
    }

    [Fact]
    public void SignedOutNothingIsReported()
    {
        Tap("SignOutButton");
        string printed = Printed(() =>
        {
            Service.StarsCollected(3);
            Service.SubmitToLeaderboard(5);
            Service.HeadshotLeaderboard(5);
            Tap("GetScoresButton");
            Tap("GetLeaderboardIdButton");
        });
        // Signed out, none of the reports prints anything, and only the leaderboard id lookup logs
        // its error.
        Assert.Equal("Error retrieving leaderboard", printed.Trim());
        Assert.Equal("Leaderboard data valid: False\n approx:0 have 0", TextOf("PlayGamesMsgText"));
        Assert.False(Has("YOUR_ACHIEVEMENT_ID_STARS_3"));
    }

    [Fact]
    public void TheFpsLabelShowsTheFrameTimeInAFontOfSevenPercent()
    {
        // Two seconds at 30 fps is 60 steps of 1/30 s each, shown as 33.3 ms.
        Wait(2, 30);
        var label = GUI.Labels.Single();
        Assert.Equal("33.3 ms (30 fps)", label.text);
        Assert.Equal(50, label.style.fontSize);
        Wait(2);
        Assert.Equal("20.0 ms (50 fps)", GUI.Labels.Single().text);
        Engine.Step(0.03f);
        // One 30 ms frame after steady 20 ms frames reads 21.0 ms, a tenth of the way toward 30,
        // and 1000/21 rounds to 48 fps.
        Assert.Equal("21.0 ms (48 fps)", GUI.Labels.Single().text);
    }
}
