/*
 * Builds the boss level in code, then runs it frame by frame with a timestamp on each printed
 * line. Main places the ground, the player, the sounds, the dialogue, the skeleton boss and its
 * arms, the enemies and the slime boss, wiring each script's fields to the objects it needs. The
 * first Frame runs every script's Start before the dialogue opens. The loop then steps frames,
 * presses Continue on a fixed 1.5 s schedule and reports each new boss attack. It stops on
 * Application.Quit or once the time limit is reached.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the boss level: builds it in code as the scene would hold it, runs its
/// frames until the game quits (or for the seconds given), presses the dialogue's Continue button
/// and prints what the game logs, each line with the time.
/// </summary>
static class Program
{
    const float Floor = -3;

    static void Main(string[] args)
    {
        // float.Parse uses the current culture and throws on text that is not a number.
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 60;
        Console.SetOut(new Stamped(Console.Out));

        // The ground has no Rigidbody2D, so physics treats it as solid. Its centre is at -4 and
        // its height is 1, so its top is at -3.5; one-unit boxes placed at Floor sit exactly on
        // it.
        Box("Ground", "Ground", -5, Floor - 1).GetComponent<BoxCollider2D>().size = new Vector2(80, 1);
        GameObject hero = Box("Player", "Player", 0, Floor);
        hero.AddComponent<Rigidbody2D>();
        Player player = hero.AddComponent<Player>();
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.sounds = new[] { "EnemyHit", "Ground", "Broke", "Splash", "AtackSlime", "PlayerDeath" }.Select(n => new AudioClip { name = n }).ToArray();

        GameObject box = new GameObject("DialogueBox");
        DialogueManager dialogue = box.AddComponent<DialogueManager>();
        dialogue.nameText = new GameObject("Name").AddComponent<Text>();
        dialogue.dialogueText = new GameObject("Sentence").AddComponent<Text>();
        dialogue.animator = box.AddComponent<Animator>();
        DialogueTrigger talk = new GameObject("Skeleton's words").AddComponent<DialogueTrigger>();
        talk.dialogue = new Dialogue { name = "Skeletron", sentences = new[] { "Who dares to enter my crypt?", "Your bones will join mine!" } };

        GameObject skull = Box("Skull", "Boss", -7.5f, 0, true);
        BossSkeletron boss = skull.AddComponent<BossSkeletron>();
        GameObject particle = Effect("Particle"), splash = Effect("Splash");
        // The arms stand 5 units either side of the skull at -7.5. Their bodies are not simulated,
        // so they never fall.
        BossLeftArm left = Arm<BossLeftArm>(-12.5f);
        left.Boss = skull;
        left.Particle = particle;
        left.Splash = splash;
        BossRightArm right = Arm<BossRightArm>(-2.5f);
        right.Boss = skull;
        right.Particle = particle;
        right.Splash = splash;
        boss.LeftScr = left;
        boss.RightScr = right;
        GameObject wake = Box("ArmTrigger", "Untagged", -5, Floor, true);
        wake.GetComponent<BoxCollider2D>().size = new Vector2(20, 4);
        // The parent only links the trigger for lookups; it does not move with the arm.
        wake.transform.parent = left.transform;
        wake.AddComponent<ArmTrigger>().anim1 = right.gameObject.GetComponent<Animator>();

        GameObject loading = new GameObject("LoadLevel");
        loading.AddComponent<LoadingCyrcle>();
        // Inactive objects get neither Start nor Update until they are activated.
        loading.SetActive(false);
        EndTheGame end = new GameObject("EndTheGame").AddComponent<EndTheGame>();
        end.Skull = skull;
        end.LoadLevel = loading;

        EnemyBat bat = Foe<EnemyBat>(5, Floor + 0.5f);
        bat.speed = 2;
        EnemyMummy mummy = Foe<EnemyMummy>(-4, Floor);
        mummy.speed = 1.5f;
        mummy.xMinBorder = -6;
        mummy.xMaxBorder = 6;
        EnemySlime slime = Foe<EnemySlime>(3, Floor);
        slime.xMinBorder = -6;
        slime.xMaxBorder = 6;
        EnemyFaton faton = new GameObject("Faton spawner").AddComponent<EnemyFaton>();
        faton.transform.position = new Vector3(7, Floor, 0);
        faton.wakeRange = 9;
        // A prefab sits outside the scene, so the components added here run only in copies made by
        // Instantiate.
        faton.Faton = Engine.Prefab("Faton");
        faton.Faton.AddComponent<BoxCollider2D>().isTrigger = true;
        faton.Faton.AddComponent<EnemyMeteor>();

        // At -2.5 with height 2, the bottom edge of the 2x2 box is at -3.5, on the ground's top.
        GameObject jelly = Box("BossSlime", "Boss", 10, Floor + 0.5f);
        jelly.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        jelly.AddComponent<Rigidbody2D>().gravityScale = 5;
        jelly.AddComponent<Animator>();
        jelly.AddComponent<Animation>();
        BossSlime slimeBoss = jelly.AddComponent<BossSlime>();
        slimeBoss.AtackCone = Effect("AtackCone");
        slimeBoss.Splash1 = Effect("Splash1");
        slimeBoss.Splash2 = Effect("Splash2");
        slimeBoss.HP = new GameObject("Slime HP").AddComponent<Image>();

        new GameObject("Torch smoke").AddComponent<Destroy>().TimeToDestroy = 5;
        new GameObject("Quit").AddComponent<EhitGame>();

        // The dialogue opens as the level starts; its Continue button is pressed every 1.5 s.
        Engine.Frame();
        talk.TriggerDialogue();
        // After one frame the time is 0.02, so the first press comes at 1.52.
        double press = Engine.time + 1.5;
        int shown = 0;
        while (!Engine.quit && Engine.time < seconds)
        {
            Engine.Frame();
            if (!dialogue.EndDial && Engine.time >= press)
            {
                // This prints the sentence shown during the last 1.5 s before moving to the next.
                Console.WriteLine(dialogue.nameText.text + ": " + dialogue.dialogueText.text);
                dialogue.DisplayNextSentence();
                // Adding 1.5 to the previous due time keeps presses on a fixed grid even when a
                // frame lands late.
                press += 1.5;
            }
            // The boss clears all three flags between casts, so shown falls back to 0. A repeated
            // attack is reported again.
            int atack = boss.atack1 ? 1 : boss.atack2 ? 2 : boss.atack3 ? 3 : 0;
            if (atack != 0 && atack != shown) Console.WriteLine("The boss casts attack " + atack);
            shown = atack;
        }
        if (Engine.quit) Console.WriteLine("Application.Quit");
        // A key that was never set reads 0, and the scene index stays 0 unless LoadScene was
        // called.
        Console.WriteLine($"Player health {player.curHealth}, boss hp {boss.hp}, Kills {PlayerPrefs.GetInt("Kills")}, Given {PlayerPrefs.GetInt("Given")}, scene {SceneManager.GetActiveScene().buildIndex}");
    }

    static GameObject Box(string name, string tag, float x, float y, bool trigger = false)
    {
        // New colliders are 1x1 unless resized.
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }

    // An effect prefab that removes itself after a second.
    static GameObject Effect(string name)
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.AddComponent<Destroy>().TimeToDestroy = 1;
        return prefab;
    }

    static T Arm<T>(float x) where T : MonoBehaviour, new()
    {
        GameObject arm = Box(typeof(T).Name, "Untagged", x, Floor, true);
        arm.AddComponent<Rigidbody2D>().simulated = false;
        arm.AddComponent<Animator>();
        return arm.AddComponent<T>();
    }

    static T Foe<T>(float x, float y) where T : MonoBehaviour, new()
    {
        GameObject go = Box(typeof(T).Name, "Enemy", x, y);
        go.AddComponent<Animator>();
        if (typeof(T) != typeof(EnemyBat)) go.AddComponent<Rigidbody2D>();
        // T is only known to be a MonoBehaviour, so these fields are set by name at run time; a
        // type without one of them throws here.
        dynamic foe = go.AddComponent<T>();
        foe.HP = new GameObject(typeof(T).Name + " HP");
        foe.SPR = ((GameObject)foe.HP).AddComponent<SpriteRenderer>();
        foe.HPbar = Enumerable.Range(0, 4).Select(i => new Sprite()).ToArray();
        foe.maxHealth = 3;
        foe.wakeRange = 6;
        foe.soul = Engine.Prefab("Soul");
        return foe;
    }

    // Puts the frame's time before each line printed.
    class Stamped : TextWriter
    {
        readonly TextWriter inner;
        public Stamped(TextWriter inner) { this.inner = inner; }
        public override Encoding Encoding => inner.Encoding;
        /// <summary>
        /// The time is printed six wide with two decimals, e.g. "  1.52 s  Skeletron: …".
        /// </summary>
        public override void WriteLine(string value) => inner.WriteLine($"{Engine.time,6:0.00} s  {value}");
    }
}
