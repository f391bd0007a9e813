/*
 * Checks what the enemies see and how they alert one another: each test moves objects by name,
 * lets scene time pass with Wait and reads back the FieldOfView and EnemyController fields.
 * SeePlayer, which puts the player at (0, 0, 12) and waits half a second, is the usual start.
 */
using UnityEngine;
using Xunit;

public class EnemySightTests : SceneTest
{
    static FieldOfView Sight(string enemy) => Get<FieldOfView>(enemy);

    /// <summary>
    /// The y coordinate is always 0.
    /// </summary>
    static void Move(string name, float x, float z) => Find(name).transform.position = new Vector3(x, 0, z);

    static void SeePlayer()
    {
        Move("Player", 0, 12);
        Wait(0.5f);
    }

    [Fact]
    public void AnEnemySeesThePlayerAndAlertsItsFriends()
    {
        SeePlayer();
        var player = Find("Player").transform;
        Assert.Same(player, Sight("Enemy1").playerTarget);
        // Seeing the player widens the view to 180 degrees, and the other two enemies take the
        // same target unasked.
        Assert.Equal(180, Sight("Enemy1").viewAngle);
        Assert.True(Find("Enemy1HealthCanvas").activeSelf);
        Assert.Same(player, Sight("Enemy2").playerTarget);
        Assert.Same(player, Sight("Enemy3").playerTarget);
    }

    [Fact]
    public void AWallBetweenLosesThePlayerAndKeepsTheLastPosition()
    {
        SeePlayer();
        // The wall goes up only after the sighting, so the last known position kept is the
        // player's (0, 0, 12).
        Move("Wall", 0, 16);
        Wait(0.5f);
        Assert.Null(Sight("Enemy1").playerTarget);
        Assert.Equal(new Vector3(0, 0, 12), Sight("Enemy1").lastKnowPosition);
        Assert.True(Get<EnemyController>("Enemy1").islastPosActivated);
        Assert.False(Find("Enemy1HealthCanvas").activeSelf);
    }

    [Fact]
    public void OutOfRangeTheTargetIsDroppedAndTheSightNarrowsAfterAlertTime()
    {
        SeePlayer();
        Move("Player", 0, -20);
        Wait(1);
        Assert.Null(Sight("Enemy1").playerTarget);
        // The view stays at 180 after the target is dropped, and it narrows to 90 only once
        // alertTime more has passed.
        Assert.Equal(180, Sight("Enemy1").viewAngle);
        Wait(Sight("Enemy1").alertTime);
        Assert.Equal(90, Sight("Enemy1").viewAngle);
        Assert.Equal(15, Sight("Enemy1").alertRadius);
    }

    [Fact]
    public void ThePlayerWithinMeleeDistanceStartsAMeleeAttack()
    {
        Move("Player", 0, 18);
        Wait(0.5f);
        Assert.True(Get<EnemyController>("Enemy1").meleeAttackActivated);
        Assert.False(Get<EnemyController>("Enemy2").meleeAttackActivated);
    }

    [Fact]
    public void AnEnemyHitFromAfarReachesForThePlayerAndAlertsItsFriends()
    {
        Sight("Enemy2").AlertThisEnemy();
        // Expected: √601 ≈ 24.52, the distance from (5, 0, 24) to the origin, plus 5, so about
        // 29.52, compared to three decimals.
        Assert.Equal(Vector3.Distance(new Vector3(5, 0, 24), Vector3.zero) + 5, Sight("Enemy2").alertRadius, 3);
        Assert.Equal(360, Sight("Enemy2").viewAngle);
        Assert.True(Get<EnemyController>("Enemy2").isAttacking);
        Assert.NotNull(Sight("Enemy1").playerTarget);
        Assert.NotNull(Sight("Enemy3").playerTarget);
    }

    [Fact]
    public void TheHealthBarShrinksNearTheCameraAndGrowsBackFartherOff()
    {
        SeePlayer();
        var slider = Find("Enemy1HealthSlider").transform;
        Find("MainCamera").transform.position = new Vector3(0, 2.5f, 13);
        Wait(0.5f);
        // xUnit rounds both values to two decimals before comparing.
        Assert.Equal(1, slider.localScale.x, 2);
        // Closer than the limits allow it keeps its size, and backing off a little it grows again.
        Find("MainCamera").transform.position = new Vector3(0, 2.5f, 13.2f);
        Wait(0.5f);
        Find("MainCamera").transform.position = new Vector3(0, 2.5f, 12.5f);
        Wait(1);
        Assert.Equal(1.5f, slider.localScale.x, 2);
        Find("MainCamera").transform.position = new Vector3(0, 2.5f, 10);
        Wait(5);
        // From z 10 the bar ends 1.2 wide and 2.3 tall, so its two axes scale differently.
        Assert.Equal(1.2f, slider.localScale.x, 2);
        Assert.Equal(2.3f, slider.localScale.y, 2);
    }

    [Fact]
    public void AWallAlreadyInTheWayHidesThePlayer()
    {
        // Here the wall is in place before the first look.
        Move("Wall", 0, 16);
        SeePlayer();
        Assert.Null(Sight("Enemy1").playerTarget);
    }

    [Fact]
    public void APlayerOutsideTheViewAngleIsNotSeen()
    {
        // Yaw 0 gives Transform.forward (0, 0, 1), so each enemy looks along +z.
        foreach (var enemy in new[] { "Enemy1", "Enemy2", "Enemy3" })
            Find(enemy).transform.eulerAngles = new Vector3(0, 0, 0);
        SeePlayer();
        Assert.Null(Sight("Enemy1").playerTarget);
        Assert.Equal(90, Sight("Enemy1").viewAngle);
    }

    [Fact]
    public void AFriendBehindAWallIsNotAlerted()
    {
        Find("Enemy3").transform.eulerAngles = new Vector3(0, 0, 0);
        Move("Wall", -2.5f, 22);
        SeePlayer();
        Assert.NotNull(Sight("Enemy1").playerTarget);
        Assert.NotNull(Sight("Enemy2").playerTarget);
        Assert.Null(Sight("Enemy3").playerTarget);
    }
}
