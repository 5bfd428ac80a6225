/*
 * A jumping enemy whose physics stays off until the player first comes within wakeRange and less
 * than 1.4 units vertically; after that it hops toward the player with a velocity of (±3, 3). The
 * kd cooldown counts down every frame. Each ground landing resets it to 1 and clears Jumping, so
 * RangeCheck may start the next hop. Touching the player deals damage and knockback; Zero then
 * makes contact harmless for 0.5 s, and if the slime is grounded, Reload freezes physics for 1 s.
 * Bullets lower health and swap the health-bar sprite, and at zero health it plays Die, adds to
 * Kills, spawns a soul and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySlime : MonoBehaviour
{
    public Sprite[] HPbar;
    public SpriteRenderer SPR;
    public GameObject HP;
    public int curHealth;
    public int maxHealth;
    private float distance, distanceY;
    public float wakeRange;
    private Transform target;
    private Vector3 targetPos;
    private bool slimeGround;
    private bool Jumping;
    private bool Woken;
    /// <summary>
    /// Seconds left on the jump cooldown; it keeps falling below 0 while the slime is in the air or
    /// idle.
    /// </summary>
    private float kd;
    bool kbFromR;
    int dmg;
    private float force;
    private Player player;
    private Rigidbody2D rb2d;
    private Collider2D Colide2D;
    private Animator anim;
    public GameObject soul;
    public float xMinBorder, xMaxBorder;
    bool Death = false;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        rb2d = gameObject.GetComponent<Rigidbody2D>();
        Colide2D = gameObject.GetComponent<Collider2D>();
        anim = gameObject.GetComponent<Animator>();
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        dmg = 1;
        curHealth = maxHealth;
        rb2d.simulated = false;
    }
    void Update()
    {
        kd -= Time.deltaTime;
        if(curHealth < 0)
        {
            curHealth = 0;
        }
        if(curHealth == 0)
        {
            rb2d.simulated = false;
            Colide2D.isTrigger = true;
            rb2d.gravityScale = 0;
            Death = true;
        }
        if(Death == true)
        {
            StartCoroutine(DieAnim());
        }
        // Assigning a Vector2 sets z to 0 every frame, so z is 2 only on frames where RangeCheck
        // finds the player in range. x is clamped to the borders.
        transform.position = new Vector2(Mathf.Clamp(rb2d.position.x, xMinBorder, xMaxBorder), rb2d.position.y);
        if (target.transform.position.x > transform.position.x)
        {
            // Here a scale of -1 means the player is to the right, the reverse of the bat and the
            // mummy.
            transform.localScale = new Vector3(-1f, 1f, 1f);
            kbFromR = false;
        }
        if (target.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            kbFromR = true;
        }
        RangeCheck();
    }
    void RangeCheck()
    {
        distance = Vector3.Distance(transform.position, target.transform.position);
        distanceY = transform.position.y - target.transform.position.y;
        if (distance < wakeRange && Mathf.Abs(distanceY) < 1.4)
        {
            // Physics is only turned on at the first wake, so Reload's pause and the death freeze
            // keep it off while the player stays in range.
            if(!Woken)
            {
                rb2d.simulated = true;
                Woken = true;
            }
            transform.position = new Vector3(transform.position.x, transform.position.y, 2f);
            // Jumps in the last 0.3 s of the cooldown, or at any time after it while grounded; &&
            // binds tighter than ||. Jumping holds off another jump until this one lands.
            if(!Jumping && (kd <= 0.3 && kd > 0 || kd < 0 && slimeGround))
            {
                // Clamp returns the border value exactly, so the equality tests work. At a border,
                // the slime jumps only if the player is on the inner side and under 4 units away:
                // with xMinBorder 0 and the player at x 2.5, dis is 2.5 and it jumps; at x 5 it
                // waits.
                float dis = target.position.x - transform.position.x;
                if(transform.position.x != xMinBorder && transform.position.x != xMaxBorder)
                {
                    StartCoroutine(Jump());
                }
                else if(transform.position.x == xMinBorder && dis < 4 && dis > 0)
                {
                    StartCoroutine(Jump());
                }
                else if(transform.position.x == xMaxBorder && dis > -4 && dis < 0)
                {
                    StartCoroutine(Jump());
                }
            }
        }
        else if(distance > wakeRange && Mathf.Abs(distanceY) > 2)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
    }
    IEnumerator Jump()
    {
        // Jumping stays true until a Ground collision clears it, so a hop that never lands blocks
        // any further jumps.
        Jumping = true;
        anim.SetBool("Jump", true);
        yield return new WaitForSeconds(0.2f);
        // Velocity is applied 0.2 s after the Jump animation starts. kbFromR false means the
        // player is to the right, so the slime leaps right.
        if(!kbFromR)
        {
            rb2d.velocity = new Vector2(3, 3);
        }
        if(kbFromR)
        {
            rb2d.velocity = new Vector2(-3, 3);
        }
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Ground")
        {
            slimeGround = true;
            Jumping = false;
            // Each landing restarts the 1 s cooldown, so the next hop can start 0.7 s later, once
            // kd drops to 0.3.
            kd = 1;
            anim.SetBool("Jump", false);
        }
        if(coll.gameObject.tag == "Player")
        {
            player.Knockback(kbFromR, 3, 5);
            player.kbCount = 0.2f;
            player.Damage(dmg);
            // Zero runs on every hit, so collisions within the next 0.5 s pass dmg 0 to
            // Player.Damage; it also moves the slime to layer 13 for that time.
            StartCoroutine(Zero());
            if(slimeGround)
            {
                // Physics is frozen for 1 s only when the hit happens on the ground, not mid-jump.
                StartCoroutine(Reload());
            }
        }
    }
    IEnumerator Zero()
    {
        gameObject.layer = 13;
        dmg = 0;
        yield return new WaitForSeconds(0.5f);
        dmg = 1;
        gameObject.layer = 8;
    }
    IEnumerator Reload()
    {
        rb2d.simulated = false;
        yield return new WaitForSeconds(1);
        rb2d.simulated = true;
    }
    private void OnCollisionStay2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Ground")
        {
            slimeGround = true;
        }
        if(coll.gameObject.tag == "Player")
        {
            player.Knockback(kbFromR, 3, 5);
            player.kbCount = 0.2f;
            player.Damage(dmg);
            StartCoroutine(Zero());
            if(slimeGround)
            {
                StartCoroutine(Reload());
            }
        }
    }
    private void OnCollisionExit2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Ground")
        {
            slimeGround = false;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bullet"))
        {
            EDamage(1);
        }
        if (other.CompareTag("PowerBullet"))
        {
            EDamage(3);
        }
    }
    void EDamage(int dmg)
    {
        PlayerPrefs.SetInt("Given", PlayerPrefs.GetInt("Given") + dmg);
        // Unlike the bat and the mummy, the slime plays the hit sound here and does not pause
        // after a hit.
        FindObjectOfType<AudioManager>().Play("EnemyHit");
        curHealth -= dmg;
        if (curHealth <= 0)
        {
            curHealth = 0;
        }
        // Needs maxHealth + 1 sprites; after clamping, curHealth 0 picks HPbar[0].
        SPR.sprite = HPbar[curHealth];
    }
    IEnumerator DieAnim()
    {
       Destroy(HP);
       // Zeroing velocity stops any hop in progress during the 0.4 s Die animation.
       rb2d.velocity = new Vector2(0f, 0f);
       anim.SetBool("Die", true);
       yield return new WaitForSeconds(0.4f);
       Soul();
       Destroy(gameObject);
    }
    void Soul()
    {
        if(Death)
        {
            PlayerPrefs.SetInt("Kills", PlayerPrefs.GetInt("Kills") + 1);
            Instantiate(soul, gameObject.transform.position, Quaternion.identity);
            Death = false;
        }
    }
    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, wakeRange);
    }
}
