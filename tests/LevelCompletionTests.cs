/*
 * Drives the level-complete flow through LevelCompletion on the built scene and checks the panel,
 * stars, coins, saved progress, the rating prompt and the loading of the next level. Complete
 * seeds the static enemy count and arrow totals, opens the panel and steps frames while capturing
 * console output. Short waits stop mid-count, so later taps can be tested before the award
 * finishes. The rating tests rebuild the scene over the kept save, so their completion counts as a
 * later one.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelCompletionTests : SceneTest
{
    /// <summary>
    /// Looks the component up on the GameManager object each time it is read, so it follows a
    /// rebuilt scene.
    /// </summary>
    static LevelCompletion Completion => Get<LevelCompletion>("GameManager");

    static string Complete(float hit = 3, float fired = 4, float seconds = 8)
    {
        // Zero enemies left and the arrow totals are static state that the completion reads; the
        // defaults of 3 hits from 4 shots give 75% accuracy, which the first test expects to earn
        // all three stars.
        EnemiesCount.currentEnemiesCount = 0;
        LevelCompletion.totalArrowsHit = hit;
        LevelCompletion.totalArrowsFired = fired;
        return Printed(() =>
        {
            Completion.ActivateLevelCompletePanel();
            // At 50 frames a second, 8 seconds is 400 steps, enough for the tests to see the count
            // finish, while 3.8 seconds is 190 steps and leaves it running.
            Wait(seconds);
        });
    }

    // The first completion was in an earlier level's scene; its count is saved.
    static void CompleteASecondLevel()
    {
        // The base constructor sets rateTargetAttempt to 2, and with this saved count the tests
        // expect the rating panel on the coming completion.
        PlayerPrefs.SetInt("rateAttemptStatus", 1);
        LevelScene.Build();
        Complete();
    }

    [Fact]
    public void AWonLevelAwardsThreeStarsAndTheirCoins()
    {
        string printed = Complete();
        Assert.True(Find("CompletePanel").activeSelf);
        Assert.True(Find("Stars0").activeSelf && Find("Stars1").activeSelf && Find("Stars2").activeSelf);
        Assert.Equal(3, Get<Animator>("Stars2").parameters["StarPathNo"]);
        // The defaults give 150 coins for three stars and the next test expects 50 for one, so
        // each star is worth 50 here.
        Assert.Equal("150", TextOf("TotalScoreText"));
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerStars"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level0Stars"));
        Assert.Equal(150, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelState"));
        Assert.Equal(true, Get<Animator>("Player").parameters["Victory"]);
        Assert.True(Find("RespawnFX").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(3, Regex.Matches(printed, "Star at").Count);
        Assert.Equal(2, Regex.Matches(printed, "Achievement Incremented Success").Count);
        Assert.Contains("(Level # 00) | Pass", printed);
        Assert.False(Find("RateItPanel").activeSelf);
    }

    [Fact]
    public void AHitPlayerAndALowAccuracyLoseTheirStars()
    {
        Get<CustomControls>("Player").health = 60;
        // One hit from four shots is 25% accuracy, and with health at 60 both checks fail and only
        // the first star stays.
        Complete(hit: 1);
        Assert.True(Find("Stars0").activeSelf);
        Assert.False(Find("Stars1").activeSelf || Find("Stars2").activeSelf);
        Assert.True(Find("AccuracyUnChecked").activeSelf && Find("HealthUnChecked").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerStars"));
        Assert.Equal(50, PlayerPrefs.GetInt("PlayerCurrency"));
    }

    [Fact]
    public void TheSecondCompletionAsksForARatingAndRateOpensTheStore()
    {
        CompleteASecondLevel();
        Assert.True(Find("RateItPanel").activeSelf);
        Assert.Contains("[open url] https://", Printed(() => Tap("RateButton")));
        Assert.False(Find("RateItPanel").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isRated"));
        Assert.Equal(0, PlayerPrefs.GetInt("rateAttemptStatus"));
    }

    [Fact]
    public void RateLaterAsksAgainAfterFourCompletions()
    {
        CompleteASecondLevel();
        Tap("RateLaterButton");
        Assert.False(Find("RateItPanel").activeSelf);
        Assert.Equal(4, Mainmenu.rateTargetAttempt);
        Assert.Equal(0, PlayerPrefs.GetInt("isRated"));
    }

    [Fact]
    public void TheRewardVideoMultipliesTheCoins()
    {
        Complete();
        Assert.True(Tap("MultiplierButton"));
        Assert.Equal("300", TextOf("TotalScoreText"));
        Assert.Equal(300, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal("Extra Coins Rewarded", TextOf("CompleteRewardMsg"));
        Assert.False(Find("MultiplierButton").activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheRewardVideoDuringTheCountMultipliesTheWholeSum()
    {
        // The tap lands before the count ends, and the doubled sum is checked only after the
        // remaining frames have run.
        Complete(seconds: 3.8f);
        Tap("MultiplierButton");
        Wait(4);
        Assert.Equal("300", TextOf("TotalScoreText"));
        Assert.Equal(300, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerStars"));
    }

    [Fact]
    public void NextBeforeTheCountEndsStillAwardsTheStarsAndLoadsTheNextLevel()
    {
        string printed = Complete(seconds: 3.8f);
        // Mid-count nothing is saved yet, so the Next tap must finalise the stars and coins before
        // it leaves.
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerStars"));
        printed += Printed(() => Tap("NextButton"));
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerStars"));
        Assert.Equal(150, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal(1, Mainmenu.selectedLevel);
        Assert.Equal(1, SceneManager.requestedScene);
        Assert.True(Find("LoadingScreen").activeSelf);
        Assert.Contains(TextOf("TipText"), Get<TipsManager>("GameManager").tips);
        Assert.False(Find("CompletePanel").activeSelf);
        Assert.Contains("[ads] interstitial", printed);
        Assert.Contains("(Level # 01) | start", printed);
        // The count stopped: the level loading in the background awards nothing more.
        Wait(4);
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerStars"));
        Assert.Equal(150, PlayerPrefs.GetInt("PlayerCurrency"));
    }

    [Fact]
    public void ReplayingAnEarlierLevelKeepsProgressAndStarsOnlyImprove()
    {
        Mainmenu.selectedLevel = 2;
        PlayerPrefs.SetInt("LevelState", 5);
        PlayerPrefs.SetInt("Level2Stars", 3);
        PlayerPrefs.SetInt("PlayerStars", 7);
        // Level 2 already has 3 stars, so the weaker run keeps the best count and the star total,
        // and the saved LevelState of 5 stays above this level.
        Complete(hit: 0);
        Assert.Equal(5, PlayerPrefs.GetInt("LevelState"));
        Assert.Equal(7, PlayerPrefs.GetInt("PlayerStars"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level2Stars"));
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerCurrency"));
    }

    [Fact]
    public void HardDifficultyRaisesTheScores()
    {
        PlayerPrefs.SetInt("Difficulty", 2);
        Complete();
        // Difficulty 2 triples the 150 coins of the normal run.
        Assert.Equal(450, PlayerPrefs.GetInt("PlayerCurrency"));
    }

    [Fact]
    public void AfterTheLastLevelTheMenuSceneLoadsWithoutAnAdWhenAdsAreRemoved()
    {
        // Treated as the last level here: Next requests scene 0 and leaves selectedLevel
        // unchanged.
        Mainmenu.selectedLevel = 20;
        PlayerPrefs.SetInt("RemoveAds", 1);
        Complete();
        Assert.DoesNotContain("interstitial", Printed(() => Tap("NextButton")));
        Assert.Equal(0, SceneManager.requestedScene);
        Assert.Equal(20, Mainmenu.selectedLevel);
    }
}
