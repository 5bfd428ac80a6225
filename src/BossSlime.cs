/*
 * Runs a slime boss that hops toward the player and attacks on the landing after every third
 * takeoff. Update counts down the hop timer kd, fills the health bar, sets the facing and decides
 * when to hop, attack or die. The collision callbacks set BossGround on landing and count takeoffs
 * in cyrcle. The atack coroutine holds Atacking for two seconds, spawns an AtackCone on the
 * player's side and then sets kd so the next hop follows soon. Bullet hits lower curHealth, and
 * death waits until the boss is grounded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossSlime : MonoBehaviour
{
    Rigidbody2D rb2d;
    Transform target;
    Player player;
    Animator anim;

    public GameObject AtackCone;
    public bool BossGround;
    bool Atacking;

    public float kd;
    public float delay;
    public float distanceX;
    public float velocity;
    /// <summary>
    /// Counts takeoffs since the last attack; it goes up when leaving Ground and atack resets it to
    /// 0.
    /// </summary>
    int cyrcle;
    /// <summary>
    /// True when the player is left of the boss; it picks the knockback direction and the side the
    /// cone spawns on.
    /// </summary>
    bool kbFromR;

    public GameObject Splash1;
    public GameObject Splash2;

    public Image HP;
    /// <summary>
    /// Max health is 50, matching the divisor in Update: 35 health fills the bar to 0.7.
    /// </summary>
    float curHealth = 50;

    public bool Die;
    
    void Start()
    {
        rb2d = gameObject.GetComponent<Rigidbody2D>();
        anim = gameObject.GetComponent<Animator>();
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    void Update()
    {
        HP.fillAmount = curHealth / 50;
        kd -= Time.deltaTime;
        delay -= Time.deltaTime;

        // Death waits for grounding; DieAnim sets Die before its first yield, so it starts only
        // once.
        if(curHealth <= 0 && BossGround && !Die)
        {
            StartCoroutine(DieAnim());
        }

        // Starts the jump animation once kd drops to 0.4, so the animation leads the hop by 0.4 s.
        if(kd <= 0.4f && !Atacking)
        {
            anim.SetBool("Jump", true);
        }

        // After the third takeoff, the next grounded frame starts an attack instead of waiting for
        // another hop.
        if(BossGround && cyrcle == 3 && !Atacking)
        {
            StartCoroutine(atack());
        }

        if(BossGround && kd <= 0 && !Atacking && !Die)
        {
            // Hop speed is the gap in x times 1.5: player at x=6, boss at x=2 gives 6.
            // The sign is set below from which side the player is on.
            velocity = (target.transform.position.x - transform.position.x) * 1.5f;
            // If both x positions are equal, neither branch sets a velocity, so there is no hop
            // and the check repeats next frame.
            if(target.transform.position.x > transform.position.x)
            {
                rb2d.velocity = new Vector2(Mathf.Abs(velocity), 15);
            }
              
             if(target.transform.position.x < transform.position.x)
            {
                rb2d.velocity = new Vector2(-Mathf.Abs(velocity), 15);
            }
        }

        // A scale x of -1 mirrors the sprite when the player is to the right; equal x keeps the
        // last facing and kbFromR.
        if(target.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            kbFromR = false;
        }
        if(target.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
            kbFromR = true;
        }
    }

    IEnumerator atack()
    {
        cyrcle = 0;
        Atacking = true;
        anim.SetBool("Atack", true);
        // The cone appears 1.5 s after the attack starts, and the attack ends 0.5 s after that.
        yield return new WaitForSeconds(1);
        FindObjectOfType<AudioManager>().Play("AtackSlime");
        yield return new WaitForSeconds(0.5f);
        if(kbFromR)
        Instantiate(AtackCone, new Vector2(transform.position.x - 2, transform.position.y + 2), Quaternion.identity);

        if(!kbFromR)
        Instantiate(AtackCone, new Vector2(transform.position.x + 2, transform.position.y + 2), Quaternion.identity);

        yield return new WaitForSeconds(0.5f);
        anim.SetBool("Atack", false);
        Atacking = false;
        // With half a second of cooldown, the jump animation starts after 0.1 s and the hop after
        // 0.5 s.
        kd = 0.5f;
    }

    void EDamage(int dmg)
    {
        FindObjectOfType<AudioManager>().Play("EnemyHit");
        gameObject.GetComponent<Animation>().Play();
        curHealth -= dmg;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
           if(other.CompareTag("Player"))
        {
            // delay limits trigger contact damage to once per half-second, but the bounce below
            // happens on every contact and pushes the boss away from the player.
            if(delay <= 0)
            {
                player.Damage(1);
                delay = 0.5f;
            }
            if(target.transform.position.x > transform.position.x)
            rb2d.velocity = new Vector2(-4, 8);

            if(target.transform.position.x < transform.position.x)
            rb2d.velocity = new Vector2(4, 8);
        }

         if (other.CompareTag("Bullet"))
        {
            // With 50 health, it takes 50 bullets or 17 power bullets (51 damage) to reach zero.
            EDamage(1);
        }
         if (other.CompareTag("PowerBullet"))
        {
            EDamage(3);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Ground")
        {
            FindObjectOfType<AudioManager>().Play("Splash");
            anim.SetBool("Jump", false);
            BossGround = true;
            // Each landing restarts the 2 s hop timer.
            kd = 2f;
            Instantiate(Splash1, new Vector2(transform.position.x, transform.position.y + 0.2f), Quaternion.identity);
            Instantiate(Splash2, new Vector2(transform.position.x, transform.position.y + 0.2f), Quaternion.identity);
        }

        if(coll.gameObject.tag == "Player")
        {
            player.Knockback(kbFromR, 5, 8);
            player.kbCount = 0.2f;
            player.Damage(1);

            // Hitting the player also counts as grounded, so the boss can hop or attack from on
            // top of the player.
            BossGround = true;
        }
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Ground")
        {
            BossGround = true;
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Ground")
        {
            BossGround = false;
            // Only ground takeoffs count toward the attack; leaving the player does not.
            cyrcle ++;
        }

        if(coll.gameObject.tag == "Player")
        {
            BossGround = false;
        }
    }

    IEnumerator DieAnim()
    {
        FindObjectOfType<AudioManager>().Play("PlayerDeath");
        Die = true;
        // Turning off simulation stops further physics and collisions while the death animation
        // plays for 2 s.
        rb2d.simulated = false;
        anim.SetBool("Die", true);
        yield return new WaitForSeconds(2f);
        Destroy(this.gameObject);
    }
}
