/*
 * Drives the game-over panel through its causes by setting static state directly, asking Gameover
 * for the panel and letting 1.5 seconds pass; Lose bundles these steps and returns the output that
 * Printed captures. Most tests then tap the reward button and check what it restores, and that
 * time scale and music volume come back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameoverTests : SceneTest
{
    /// <summary>
    /// The reason is static, so it is set before the request that reads it.
    /// </summary>
    static string Lose(int reason)
    {
        Gameover.gameoverReason = reason;
        return Printed(() =>
        {
            Get<Gameover>("GameManager").activateGameoverPanel();
            Wait(1.5f);
        });
    }

    [Fact]
    public void DeathShowsThePanelAndTheRewardVideoRespawnsThePlayer()
    {
        Get<CustomControls>("Player").health = 0;
        CustomControls.isPlayerDead = true;
        string printed = Lose(0);
        Assert.True(Find("GameoverPanel").activeSelf);
        Assert.Equal("YOU ARE DEAD", TextOf("GameoverCauseText"));
        Assert.Equal("RespawnSprite", Get<Image>("RewardButton").sprite.name);
        // The panel pauses the game with time scale 0 and turns the music down to 0.2.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0.2f, Get<AudioSource>("BGMusic").volume);
        Assert.Contains("[sound] Gameover", printed);
        Assert.Contains("(Level # 00) | Fail - Dead", printed);

        Assert.True(Tap("RewardButton"));
        Assert.Equal(100, Get<CustomControls>("Player").health);
        Assert.False(CustomControls.isPlayerDead);
        Assert.Equal("Player", Find("Player").tag);
        Assert.True(Find("GameoverRewardMsg").activeInHierarchy);
        Assert.Equal("Player Respawned", TextOf("GameoverRewardMsg"));
        Assert.False(Find("GameoverPanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Get<AudioSource>("BGMusic").volume);
        Wait(2);
        Assert.False(Find("GameoverRewardMsg").activeSelf);
    }

    [Fact]
    public void RunningOutOfArrowsIsRewardedWithArrows()
    {
        Lose(1);
        Assert.Equal("Arrow Depleted", TextOf("GameoverCauseText"));
        Assert.Equal("ArrowsSprite", Get<Image>("RewardButton").sprite.name);
        Tap("RewardButton");
        Assert.Equal(20, Get<CustomControls>("Player").arrows);
        Assert.True(Find("GameoverRewardMsg").activeInHierarchy);
        Assert.Equal("Arrows Granted", TextOf("GameoverRewardMsg"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(-1, Gameover.gameoverReason);
    }

    [Fact]
    public void TheLevelTimeRunsOutAndTheRewardGrantsExtraTimeOnce()
    {
        // 119 seconds leave the panel hidden, and 2.5 more, 121.5 in all, bring it up.
        Wait(119);
        Assert.False(Find("GameoverPanel").activeSelf);
        Wait(2.5f);
        Assert.Equal("Time Out", TextOf("GameoverCauseText"));
        Assert.True(Tap("RewardButton"));
        Assert.Equal(30, Get<Timer>("GameManager").timeLeft);
        Assert.True(Find("GameoverRewardMsg").activeInHierarchy);
        Assert.Equal("Extra Time Granted", TextOf("GameoverRewardMsg"));

        // After 29 of the 30 granted seconds no panel shows; 2.5 more time out again, and now the
        // reward button can't be tapped.
        Wait(29);
        Assert.False(Find("GameoverRewardMsg").activeSelf);
        Assert.False(Find("GameoverPanel").activeSelf);
        Wait(2.5f);
        Assert.True(Find("GameoverPanel").activeSelf);
        Assert.False(Get<Button>("RewardButton").interactable);
        Assert.False(Tap("RewardButton"));
    }

    [Fact]
    public void NoPanelOnceTheLevelIsWonOrNoEnemyIsLeft()
    {
        // With no enemy left the request is ignored and the game is not paused.
        EnemiesCount.currentEnemiesCount = 0;
        Lose(0);
        Assert.False(Find("GameoverPanel").activeSelf);
        Assert.Equal(1, Time.timeScale);

        EnemiesCount.currentEnemiesCount = 3;
        Gameover.gameoverReason = 0;
        Get<Gameover>("GameManager").activateGameoverPanel();
        // Completion comes after the request but within the 1.5-second wait, and the panel is
        // still expected to stay hidden.
        LevelCompletion.isLevelCompleted = true;
        Wait(1.5f);
        Assert.False(Find("GameoverPanel").activeSelf);
    }
}
