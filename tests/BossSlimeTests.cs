/*
 * Builds a level with the slime boss beside the player and checks it through what the game prints
 * and how many tagged objects exist: hop count, cone attack, contact damage with knockback, and HP
 * loss with a death held until landing. Level fills the player and boss fields each test reads,
 * and Engine.Run or Engine.Frame advance time between asserts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossSlimeTests : SceneTest
{
    Player player;
    BossSlime boss;

    // The slime boss, 2 units wide and heavy, standing on the ground at x.
    void Level(float playerX, float x)
    {
        Ground();
        Audio();
        player = Player(playerX);
        // With its centre at Floor + 0.5, the bottom of the 2-unit-high collider lies where a unit
        // box centred at Floor has its own bottom.
        GameObject go = Box("BossSlime", "Boss", x, Floor + 0.5f);
        go.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        go.AddComponent<Rigidbody2D>().gravityScale = 15;
        go.AddComponent<Animator>();
        go.AddComponent<Animation>();
        boss = go.AddComponent<BossSlime>();
        boss.AtackCone = Prefab("AtackCone");
        boss.Splash1 = Prefab("Splash");
        boss.Splash2 = Prefab("Splash");
        boss.HP = new GameObject("HP").AddComponent<Image>();
    }

    [Fact]
    public void HopsTowardThePlayerAndAttacksWithTheConeAfterEveryThirdTakeoff()
    {
        Level(-10, -2);
        Engine.Run(7.4f);
        // Three hops: four landings, each with two splashes, and no attack yet.
        Assert.Equal(4, Printed("Sound: Splash"));
        Assert.Equal(8, Spawned("Splash"));
        Assert.Equal(0, Spawned("AtackCone"));
        // Starting at -2, an x below -6 means it covered at least 4 units toward the player at
        // -10.
        Assert.True(boss.transform.position.x < -6);

        Engine.Run(1);
        Assert.Equal(1, Printed("Sound: AtackSlime"));
        GameObject cone = GameObject.FindGameObjectWithTag("AtackCone");
        // The cone appears 2 units left of and 2 above the boss centre, checked to 3 decimals.
        Assert.Equal(boss.transform.position.x - 2, cone.transform.position.x, 3);
        Assert.Equal(boss.transform.position.y + 2, cone.transform.position.y, 3);
        Assert.Equal(20, player.curHealth);
    }

    [Fact]
    public void HopsAcrossTheMiddleTowardAMirroredPlayer()
    {
        Level(-4, 4);
        Engine.Run(2.5f);
        Assert.True(boss.transform.position.x < 3);
    }

    [Fact]
    public void LandingOnThePlayerHurtsAndKnocksHimBack()
    {
        Level(0, 2);
        RunUntil(() => player.curHealth < 20, 3);
        Assert.Equal(19, player.curHealth);
        Assert.Equal(-5, player.gameObject.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void BulletsDrainTheHpBarAndItDiesOnlyOnceGrounded()
    {
        Level(-10, -2);
        Engine.Frame();
        Shoot(boss.gameObject, "Bullet");
        // Going by these two asserts, a Bullet takes 0.02 of the bar and a PowerBullet 0.06. The
        // 15 shots below then leave 0.02, so the shot fired in the air is the lethal hit.
        Assert.Equal(0.98f, boss.HP.fillAmount, 4);
        Shoot(boss.gameObject, "PowerBullet");
        Assert.Equal(0.92f, boss.HP.fillAmount, 4);
        for (int i = 0; i < 15; i++) Shoot(boss.gameObject, "PowerBullet");

        // The last hit lands in the air: it dies when it is back on the ground.
        RunUntil(() => boss.transform.position.y > Floor + 1, 3);
        Shoot(boss.gameObject, "PowerBullet");
        Assert.Equal(0, Printed("Sound: PlayerDeath"));
        Engine.Run(0.5f);
        Assert.Equal(1, Printed("Sound: PlayerDeath"));
        Assert.True(boss.Die);
        Engine.Run(2);
        Assert.True(boss == null);
    }
}
