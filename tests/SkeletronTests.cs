using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The skeleton boss with both arms, the arm wake trigger, the ground, the player and the sounds,
/// as the boss level holds them. The boss hovers at (-7.5, 0); the arms rest at (-5, -3) and (+5, -3)
/// from it.
/// </summary>
public class SkeletronTests : SceneTest
{
    BossSkeletron boss;
    BossLeftArm left;
    BossRightArm right;
    ArmTrigger trigger;
    Player player;

    void Level(float playerX, int maxHp = 20)
    {
        Ground();
        Audio();
        player = Player(playerX);
        GameObject skull = Box("Skull", "Boss", -7.5f, 0, true);
        boss = skull.AddComponent<BossSkeletron>();
        boss.maxHp = maxHp;
        left = Arm<BossLeftArm>(-12.5f);
        right = Arm<BossRightArm>(-2.5f);
        left.Boss = skull;
        left.Particle = Prefab("Particle");
        left.Splash = Prefab("Splash");
        right.Boss = skull;
        right.Particle = left.Particle;
        right.Splash = left.Splash;
        boss.LeftScr = left;
        boss.RightScr = right;

        GameObject wake = Box("ArmTrigger", "Untagged", 20, Floor, true);
        wake.transform.parent = left.transform;
        trigger = wake.AddComponent<ArmTrigger>();
        trigger.anim1 = right.gameObject.GetComponent<Animator>();
    }

    static T Arm<T>(float x) where T : MonoBehaviour, new()
    {
        GameObject arm = Box(typeof(T).Name, "Untagged", x, Floor, true);
        arm.AddComponent<Rigidbody2D>().simulated = false;
        arm.AddComponent<Animator>();
        return arm.AddComponent<T>();
    }

    [Fact]
    public void ArmTriggerWakesBothArmsWhileThePlayerIsInside()
    {
        Level(30);
        Engine.Frame();
        player.transform.position = new Vector3(20, Floor, 0);
        Engine.Run(0.1f);
        Assert.True(left.gameObject.GetComponent<Animator>().GetBool("Awake"));
        Assert.True(right.gameObject.GetComponent<Animator>().GetBool("Awake"));

        player.transform.position = new Vector3(30, Floor, 0);
        Engine.Run(0.1f);
        Assert.False(left.gameObject.GetComponent<Animator>().GetBool("Awake"));
        Assert.False(right.gameObject.GetComponent<Animator>().GetBool("Awake"));
    }

    [Fact]
    public void ArmsFollowAtTwoUnitsWhenTheBossIsSlowElseAtNineTenthsOfItsSpeed()
    {
        // The player under the boss keeps it still, so both arms, raised 2 above their rest, come
        // down at 2 units/s and stop on their offsets.
        Level(-7.5f);
        left.transform.position = new Vector3(-12.5f, Floor + 2, 0);
        right.transform.position = new Vector3(-2.5f, Floor + 2, 0);
        Engine.Run(0.5f);
        Assert.Equal(Floor + 1, left.transform.position.y, 3);
        Assert.Equal(Floor + 1, right.transform.position.y, 3);
        Engine.Run(0.5f);
        Assert.True(left.transform.position == new Vector3(-12.5f, Floor, 0));
        Assert.True(right.transform.position == new Vector3(-2.5f, Floor, 0));

        // A far player makes the boss fly at its full speed of 6; the arms keep up at 5.4.
        player.transform.position = new Vector3(30, Floor, 0);
        Engine.Run(0.2f);
        float leftX = left.transform.position.x, rightX = right.transform.position.x;
        Engine.Frame();
        Assert.Equal(6, boss.velcity.x);
        Assert.Equal(5.4f * Time.deltaTime, left.transform.position.x - leftX, 4);
        Assert.Equal(5.4f * Time.deltaTime, right.transform.position.x - rightX, 4);
    }

    [Fact]
    public void ArmsRunAttacksOneTwoThreeToTheirEndsAndHitTheGroundAndThePlayer()
    {
        Level(0);
        var order = new List<int>();
        var most = new int[6];
        RunUntil(() =>
        {
            int now = boss.atack1 ? 1 : boss.atack2 ? 2 : boss.atack3 ? 3 : 0;
            int[] counters = { left.LAtack1, right.RAtack1, left.LAtack2, right.RAtack2, left.LAtack3, right.RAtack3 };
            for (int i = 0; i < 6; i++) most[i] = System.Math.Max(most[i], counters[i]);
            if (order.Count == 0 || order[order.Count - 1] != now)
            {
                order.Add(now);
                // Each attack ends only when both arms are back at phase 0.
                Assert.All(counters, c => Assert.Equal(0, c));
                Assert.Equal(now != 0, boss.cast);
            }
            return order.Count == 7;
        }, 60);

        Assert.Equal(new[] { 0, 1, 0, 2, 0, 3, 0 }, order);
        Assert.Equal(new[] { 2, 2, 1, 1, 3, 3 }, most);
        // Three slams for each arm, each spawning a splash; every ground hit spawns a particle.
        Assert.Equal(6, Spawned("Splash"));
        Assert.Equal(Printed("Sound: Ground"), Spawned("Particle"));
        Assert.True(Printed("Sound: Ground") >= 10);
        // The sweeps went through the player, 4 health a touch.
        Assert.True(player.curHealth < 20);
        Assert.Equal(0, (20 - player.curHealth) % 4);
    }

    [Fact]
    public void ArmsFallAtHalfHpOnlyOnceTheAttackIsOver()
    {
        Level(0, 6);
        RunUntil(() => boss.cast, 3);
        Shoot(boss.gameObject, "PowerBullet");
        Assert.Equal(3, boss.hp);
        RunUntil(() => !boss.cast || Printed("Sound: Broke") > 0, 10);
        Assert.Equal(0, Printed("Sound: Broke"));
        Assert.True(left.LAtack1 == 0 && right.RAtack1 == 0);

        Engine.Run(2);
        Assert.Equal(2, Printed("Sound: Broke"));
        Assert.Equal(-8, left.transform.position.y);
        Assert.Equal(-8, right.transform.position.y);
        Engine.Run(2);
        Assert.True(left == null && right == null);
        Assert.False(boss.leftArm || boss.rightArm || boss.cast);
    }

    [Fact]
    public void BossLosesOneHpToABulletAndThreeToAPowerBulletAndGoesAtZero()
    {
        Level(0, 4);
        Engine.Frame();
        Shoot(boss.gameObject, "Bullet");
        Assert.Equal(3, boss.hp);
        Shoot(boss.gameObject, "PowerBullet");
        Assert.True(boss == null);
        Assert.Equal(2, Printed("Sound: EnemyHit"));
    }
}
