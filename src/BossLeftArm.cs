/*
 * Drives the boss's left arm. Each frame it trails the boss at an offset of (-5, -3), and when the
 * boss raises attack flags it runs three coroutine attacks. These attacks move the arm to fixed
 * points, switch it between a solid physics body and a trigger, and then bring it back. The LAtack
 * fields are per-attack step counters read by both the movement loops and the WaitUntil checks,
 * and Spell2 also waits on the right arm's RAtack2 step. A ground hit plays a sound, spawns
 * particles and opens a 1.5 second boomOnce window that Spell3 waits on. At half boss hp, Down
 * drops the arm and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossLeftArm : MonoBehaviour
{
    public GameObject Boss;
    private BossSkeletron bossScript;

    private Rigidbody2D rb2d;
    private Collider2D col2d;
    private Player player;

    /// <summary>
    /// Step counters for the three attacks: 0 means rising to the start point, higher values mark
    /// later stages, and each coroutine sets its counter back to 0 when it finishes.
    /// </summary>
    public int LAtack1;
    public int LAtack2;
    public int LAtack3;
    private int spellPhase;
    private bool descending;

    public GameObject Particle;
    public GameObject Splash;

    /// <summary>
    /// Set by a ground hit and cleared by Booms 1.5 s later, so one impact counts per window;
    /// Spell3 also waits on it before lifting the arm again.
    /// </summary>
    private bool boomOnce;

    void Start()
    {
        bossScript = Boss.GetComponent<BossSkeletron>();
        rb2d = gameObject.GetComponent<Rigidbody2D>();
        col2d = gameObject.GetComponent<Collider2D>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    void Update()
    {
        // While the boss is casting, or once the arm falls, the coroutines move the arm, so the
        // follow step is skipped here.
        if (bossScript.cast == false && descending == false)
        {
            // Mathf.Round rounds halves to even, so a boss speed of 2.5 rounds to 2 and takes the
            // slow 2 units/s branch. At velcity.x = -6.3 it rounds to 6, and the arm follows at
            // 0.9 × 6.3 = 5.67 units/s.
            if (Mathf.Abs(Mathf.Round(Boss.GetComponent<BossSkeletron>().velcity.x)) <= 2)
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector2(Boss.GetComponent<Transform>().position.x - 5, Boss.GetComponent<Transform>().position.y - 3), 2 * Time.deltaTime);
            }
            else
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector2(Boss.GetComponent<Transform>().position.x - 5, Boss.GetComponent<Transform>().position.y - 3), Mathf.Abs(Boss.GetComponent<BossSkeletron>().velcity.x * 0.9f) * Time.deltaTime);
            }
        }


        // spellPhase steps 0, 1, 2 and back to 0, so the three attacks only start in that order and
        // each starts only once per cycle, even while its boss flag stays set.
        if (bossScript.atack1 && bossScript.leftArm && spellPhase == 0)
        {
            StartCoroutine(Spell1());
            spellPhase = 1;
        }

        if (bossScript.atack2 && bossScript.leftArm && spellPhase == 1)
        {
            StartCoroutine(Spell2());
            spellPhase = 2;
        }

        if (bossScript.atack3 && bossScript.leftArm && spellPhase == 2)
        {
            StartCoroutine(Spell3());
            spellPhase = 0;
            Debug.Log(11);
        }

        // descending makes sure the fall only starts once. It waits for cast to be false so it does
        // not start in the middle of an attack.
        if (bossScript.hp <= bossScript.maxHp / 2 && bossScript.cast == false && descending == false)
        {
            StartCoroutine(Down());
            descending = true;
        }
    }

    /// <summary>
    /// Sinks straight down at 5 units/s. MoveTowards lands exactly on y = -8, so the exact
    /// inequality does end the loop; the arm then waits 2 s before it is destroyed.
    /// </summary>
    IEnumerator Down()
    {
        FindObjectOfType<AudioManager>().Play("Broke");

        while (transform.position.y != -8)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector2(transform.position.x, -8), 5 * Time.deltaTime);
            yield return null;
        }

        yield return new WaitForSeconds(2f);

        Destroy(gameObject);
    }

    /// <summary>
    /// Step 0 rises toward (-15.5, 2.5) and turns solid as soon as y reaches 2.5, even if x has not
    /// arrived. Step 1 waits 1 s, then sweeps right to x = 5.3 at 25 units/s. Step 2 flies back to
    /// the follow offset and resets to 0.
    /// </summary>
    IEnumerator Spell1()
    {
        while (LAtack1 == 0)
        {
            // Each loop yields before moving, so the first step of every stage happens one frame
            // after the stage starts.
            yield return null;

            transform.position = Vector3.MoveTowards(transform.position, new Vector2(-15.5f, 2.5f), 7 * Time.deltaTime);

            if (transform.position.y == 2.5f)
            {
                rb2d.simulated = true;
                col2d.isTrigger = false;
                LAtack1 = 1;
            }
        }

        yield return new WaitUntil(() => LAtack1 == 1);
        yield return new WaitForSeconds(1f);

        while (LAtack1 == 1)
        {
            yield return null;

            transform.position = Vector3.MoveTowards(transform.position, new Vector2(5.3f, transform.position.y), 25 * Time.deltaTime);

            if (transform.position.x == 5.3f)
            {
                // Turning physics off and making the collider a trigger lets MoveTowards carry the
                // arm back without collisions or contact damage.
                rb2d.simulated = false;
                col2d.isTrigger = true;
                LAtack1 = 2;
            }
        }

        yield return new WaitUntil(() => LAtack1 == 2);

        while (LAtack1 == 2)
        {
            yield return null;

            transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x - 5, Boss.GetComponent<Transform>().position.y - 3), 10 * Time.deltaTime);

            // The target keeps the arm's own z, so only x and y must match; MoveTowards snaps onto
            // the target once within one step.
            if (transform.position == new Vector3(Boss.GetComponent<Transform>().position.x - 5, Boss.GetComponent<Transform>().position.y - 3, transform.position.z))
            {
                LAtack1 = 0;
            }
        }
    }

    /// <summary>
    /// Rises toward (-16.1, 2.5) and turns solid, then waits until the right arm reaches its own
    /// step 1 so both strike together. After 1 s it slides to x = -8.92 at 25 units/s and resets to
    /// 0 there, leaving the return to Update's follow step.
    /// </summary>
    IEnumerator Spell2()
    {
        while (LAtack2 == 0)
        {
            yield return null;

            transform.position = Vector3.MoveTowards(transform.position, new Vector2(-16.1f, 2.5f), 7 * Time.deltaTime);

            if (transform.position.y == 2.5f)
            {
                rb2d.simulated = true;
                col2d.isTrigger = false;
                LAtack2 = 1;
            }
        }

        yield return new WaitUntil(() => LAtack2 == 1);

        yield return new WaitUntil(() => bossScript.RightScr.RAtack2 == 1);
        yield return new WaitForSeconds(1f);

        while (LAtack2 == 1)
        {
            yield return null;

            transform.position = Vector3.MoveTowards(transform.position, new Vector2(-8.92f, transform.position.y), 25 * Time.deltaTime);

            if (transform.position.x == -8.92f)
            {
                rb2d.simulated = false;
                col2d.isTrigger = true;
                LAtack2 = 0;
            }
        }
    }

    /// <summary>
    /// Three slams above the boss (x - 1.1, y 6.15). Each round turns solid at the top, waits for a
    /// ground hit (boomOnce) plus 0.8 s, becomes a trigger, and rises again at 10 units/s. Counter
    /// values 1, 2 and 3 mark the rounds, and after the third the arm returns to the follow offset.
    /// </summary>
    IEnumerator Spell3()
    {
        while (LAtack3 == 0)
        {
            yield return null;

            // The target x tracks the boss each frame, but the loop exits on y alone.
            transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x - 1.1f, 6.15f), 7 * Time.deltaTime);

            if (transform.position.y == 6.15f)
            {
                rb2d.simulated = true;
                col2d.isTrigger = false;
                LAtack3 = 1;
            }
        }

        yield return new WaitUntil(() => LAtack3 == 1);
        // If no ground hit ever happens, the coroutine waits here indefinitely.
        yield return new WaitUntil(() => boomOnce);
        yield return new WaitForSeconds(0.8f);

        rb2d.simulated = false;
        col2d.isTrigger = true;

        while (LAtack3 == 1)
        {
            yield return null;

            transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x - 1.1f, 6.15f), 10 * Time.deltaTime);

            if (transform.position.y == 6.15f)
            {
                rb2d.simulated = true;
                col2d.isTrigger = false;
                LAtack3 = 2;
            }
        }

        yield return new WaitUntil(() => LAtack3 == 2);
        yield return new WaitUntil(() => boomOnce);
        yield return new WaitForSeconds(0.8f);

        rb2d.simulated = false;
        col2d.isTrigger = true;

        while (LAtack3 == 2)
        {
            yield return null;

            transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x - 1.1f, 6.15f), 10 * Time.deltaTime);

            if (transform.position.y == 6.15f)
            {
                rb2d.simulated = true;
                col2d.isTrigger = false;
                LAtack3 = 3;
            }
        }

        yield return new WaitUntil(() => LAtack3 == 3);
        yield return new WaitUntil(() => boomOnce);
        yield return new WaitForSeconds(0.8f);

        rb2d.simulated = false;
        col2d.isTrigger = true;

        while (LAtack3 == 3)
        {
            yield return null;
            transform.position = Vector3.MoveTowards(transform.position, new Vector2(Boss.GetComponent<Transform>().position.x - 5, Boss.GetComponent<Transform>().position.y - 3), 10 * Time.deltaTime);

            if (transform.position == new Vector3(Boss.GetComponent<Transform>().position.x - 5, Boss.GetComponent<Transform>().position.y - 3, transform.position.z))
            {
                LAtack3 = 0;
            }
        }
    }

    /// <summary>
    /// Collision callbacks only arrive while the collider is solid and the body is simulated, so
    /// they come only from the solid phases of the attacks.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Ground") && boomOnce == false)
        {
            FindObjectOfType<AudioManager>().Play("Ground");
            StartCoroutine(Booms());
            // Splash appears only while a Spell3 round is under way, since LAtack3 is above 0 only
            // during Spell3.
            if (LAtack3 > 0)
            {
                Instantiate(Splash, new Vector2(transform.position.x, transform.position.y - 1), Quaternion.identity);
            }
            boomOnce = true;
        }

        // Player damage ignores boomOnce and applies on every contact.
        if (coll.gameObject.CompareTag("Player"))
        {
            player.Damage(4);
        }
    }

    /// <summary>
    /// Particles spawn 1.1 units below the arm; clearing boomOnce after 1.5 s re-arms the ground
    /// check and releases any waiting Spell3 round.
    /// </summary>
    IEnumerator Booms()
    {
        Instantiate(Particle, new Vector2(transform.position.x, transform.position.y - 1.1f), Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        boomOnce = false;
    }
}
