using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and reads what the game printed. Floor is the height at
/// which a unit box stands on the ground.
/// </summary>
public class SceneTest : IDisposable
{
    protected const float Floor = -3;
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public SceneTest()
    {
        Engine.Reset();
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    // How many times the game printed this line.
    protected int Printed(string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

    protected static GameObject Box(string name, string tag, float x, float y, bool trigger = false)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }

    protected static GameObject Prefab(string tag)
    {
        GameObject prefab = Engine.Prefab(tag);
        prefab.tag = tag;
        return prefab;
    }

    protected static int Spawned(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    protected static void Ground() => Box("Ground", "Ground", 0, Floor - 1).GetComponent<BoxCollider2D>().size = new Vector2(100, 1);

    protected static Player Player(float x)
    {
        GameObject go = Box("Player", "Player", x, Floor);
        go.AddComponent<Rigidbody2D>();
        return go.AddComponent<Player>();
    }

    protected static void Audio()
    {
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.sounds = new[] { "EnemyHit", "Ground", "Broke", "Splash", "AtackSlime", "PlayerDeath" }.Select(n => new AudioClip { name = n }).ToArray();
    }

    // A bullet of that tag flies into the target for one frame and is gone the next.
    protected static void Shoot(GameObject target, string tag)
    {
        GameObject bullet = Box(tag, tag, target.transform.position.x, target.transform.position.y, true);
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        Engine.Frame();
        UnityEngine.Object.Destroy(bullet);
        Engine.Frame();
    }

    // Runs frames until the condition holds, at most that many seconds.
    protected static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / Time.deltaTime && !done(); i++) Engine.Frame();
        Assert.True(done());
    }
}
