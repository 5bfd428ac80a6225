/*
 * Checks each ordinary enemy against a player at x 0 on the ground. Each must wake only within
 * wakeRange, move toward him and hit once for 1 health with a leftward push. Bullet hits must step
 * its HP bar sprite, add to the Given and Kills counters and leave a soul on death. Foe builds any
 * of the three walking types through dynamic, so one set of field writes serves all of them, and
 * AssertHitFromTheRight waits for the first hit.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The bat, the mummy, the slime and the Faton spawner with its projectile, each near the player on
/// the ground.
/// </summary>
public class EnemyTests : SceneTest
{
    Player player;
    Rigidbody2D playerBody;

    void Level()
    {
        Ground();
        Audio();
        player = Player(0);
        playerBody = player.gameObject.GetComponent<Rigidbody2D>();
    }

    // An enemy with 4 health, its HP bar of 5 sprites and its soul prefab.
    static dynamic Foe<T>(float x, float y, float wakeRange) where T : MonoBehaviour, new()
    {
        GameObject go = Box(typeof(T).Name, "Enemy", x, y);
        go.AddComponent<Animator>();
        if (typeof(T) != typeof(EnemyBat)) go.AddComponent<Rigidbody2D>();
        // A field the type lacks fails only at run time, which is why speed and the borders are
        // set per type.
        dynamic foe = go.AddComponent<T>();
        foe.HP = new GameObject("HP");
        foe.SPR = ((GameObject)foe.HP).AddComponent<SpriteRenderer>();
        // The bar sprite follows current health: a health of 3 shows HPbar[3] and 0 shows
        // HPbar[0].
        foe.HPbar = Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray();
        foe.maxHealth = 4;
        foe.wakeRange = wakeRange;
        foe.soul = Prefab("Soul");
        if (typeof(T) != typeof(EnemySlime)) foe.speed = 2;
        if (typeof(T) != typeof(EnemyBat))
        {
            foe.xMinBorder = -10;
            foe.xMaxBorder = 10;
        }
        return foe;
    }

    // The player took one hit from the right: 1 health and a push to the left.
    void AssertHitFromTheRight(float kbX)
    {
        RunUntil(() => player.curHealth < 20, 4);
        Assert.Equal(19, player.curHealth);
        Assert.Equal(-kbX, playerBody.velocity.x);
    }

    [Fact]
    public void BatChasesThePlayerInRangeAndHitsWithKnockback()
    {
        Level();
        Foe<EnemyBat>(3, Floor + 0.5f, 5);
        // Placed 12 units away with a wake range of 5, this bat must stay put.
        dynamic asleep = Foe<EnemyBat>(12, Floor + 0.5f, 5);
        AssertHitFromTheRight(4);
        Assert.Equal(12, ((EnemyBat)asleep).transform.position.x);
        // The push carries the player until kbCount runs out, then his sideways motion stops.
        Engine.Run(0.3f);
        Assert.Equal(0, playerBody.velocity.x);
        Assert.True(player.transform.position.x < -0.5f);
    }

    [Fact]
    public void MummyWalksToThePlayerWithinItsBordersAndHitsWithKnockback()
    {
        Level();
        Foe<EnemyMummy>(3, Floor, 5);
        dynamic held = Foe<EnemyMummy>(8, Floor, 10);
        held.xMinBorder = 7;
        // The held mummy wakes, being 8 units off with a range of 10, but walks left only as far
        // as its border at 7, where Follow drops back to false.
        AssertHitFromTheRight(4);
        EnemyMummy stopped = held;
        Assert.Equal(7, stopped.transform.position.x, 1);
        Assert.False(stopped.gameObject.GetComponent<Animator>().GetBool("Follow"));
    }

    [Fact]
    public void SlimeLandsAndHopsTowardThePlayerAndHitsWithKnockback()
    {
        Level();
        EnemySlime slime = Foe<EnemySlime>(3, Floor + 1, 5);
        Engine.Run(0.5f);
        // Started 1 unit up, the slime has settled on the ground within half a second.
        Assert.Equal(Floor, slime.transform.position.y, 3);
        Engine.Run(1);
        Assert.True(slime.transform.position.y > Floor && slime.transform.position.x < 3);
        AssertHitFromTheRight(3);

        // A touch on the ground pauses it for a second, though the player stays in range.
        RunUntil(() => slime.transform.position.y == Floor, 1);
        // The player is put 0.9 units left of it, well inside its wake range of 5.
        player.transform.position = new Vector3(slime.transform.position.x - 0.9f, Floor, 0);
        Engine.Frame();
        Vector3 rest = slime.transform.position;
        Engine.Run(0.95f);
        // Vector3 equality allows 1e-5 of drift, so this checks the slime did not move.
        Assert.True(slime.transform.position == rest);
    }

    [Theory]
    [InlineData(typeof(EnemyBat))]
    [InlineData(typeof(EnemyMummy))]
    [InlineData(typeof(EnemySlime))]
    public void BulletsShowOnTheHpBarAndCountAsGivenAndDeathLeavesASoul(Type kind)
    {
        Level();
        // At x 20 with a wake range of 1, each foe stays idle while it is shot.
        dynamic foe = kind == typeof(EnemyBat) ? Foe<EnemyBat>(20, Floor, 1) : kind == typeof(EnemyMummy) ? Foe<EnemyMummy>(20, Floor, 1) : Foe<EnemySlime>(20, Floor, 1);
        GameObject go = ((MonoBehaviour)foe).gameObject, bar = foe.HP;
        Engine.Frame();
        Shoot(go, "Bullet");
        Assert.Equal(3, (int)foe.curHealth);
        Assert.Same(foe.HPbar[3], bar.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("Given"));

        Shoot(go, "PowerBullet");
        Assert.Same(foe.HPbar[0], bar.GetComponent<SpriteRenderer>().sprite);
        // Given grows by the damage dealt: 1 for the Bullet, then 3 more for the PowerBullet that
        // empties the remaining health.
        Assert.Equal(4, PlayerPrefs.GetInt("Given"));
        Assert.Equal(2, Printed("Sound: EnemyHit"));
        Engine.Run(1);
        Assert.True(go == null && bar == null);
        Assert.Equal(1, PlayerPrefs.GetInt("Kills"));
        Assert.Equal(1, Spawned("Soul"));
    }

    [Fact]
    public void FatonSpawnsEveryTwoSecondsWhenThePlayerIsNearAndLevelAndItsShotHomesInAndHits()
    {
        Level();
        EnemyFaton faton = new GameObject("Faton spawner").AddComponent<EnemyFaton>();
        faton.transform.position = new Vector3(4, Floor, 0);
        faton.wakeRange = 6;
        faton.Faton = Prefab("Faton");
        faton.Faton.AddComponent<BoxCollider2D>().isTrigger = true;
        faton.Faton.AddComponent<EnemyMeteor>();
        EnemyFaton above = new GameObject("Spawner above").AddComponent<EnemyFaton>();
        // This spawner is within range but 3 units above the player, so it must not fire, and only
        // the level spawner adds shots.
        above.transform.position = new Vector3(0, Floor + 3, 0);
        above.wakeRange = 6;
        above.Faton = faton.Faton;

        Engine.Frame();
        GameObject first = GameObject.FindGameObjectWithTag("Faton");
        Assert.Equal(1, Spawned("Faton"));
        // The first shot appears half a unit above the spawner's height at Floor.
        Assert.Equal(Floor + 0.5f, first.transform.position.y);
        Engine.Run(1.9f);
        Assert.Equal(1, Spawned("Faton"));
        Assert.True(first.transform.position.x < 3);
        // The second shot appears between 1.9 s and 2.1 s after the first.
        Engine.Run(0.2f);
        Assert.Equal(2, Spawned("Faton"));

        AssertHitFromTheRight(4);
        // The shot that hit the player is gone.
        Assert.True(first == null);
    }
}
