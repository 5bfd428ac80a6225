/*
 * A ground enemy that walks toward the player along x while the player is within wakeRange and
 * less than 1 unit above or below, held between xMinBorder and xMaxBorder. Whenever speed is 0,
 * Update turns off its Rigidbody2D and makes its collider a trigger. So the Damaged (0.1 s) and
 * Reload (1 s) pauses also freeze physics and let the player pass through. It compares positions
 * across frames to drive Follow, and at zero health it freezes, plays Die, adds to Kills, spawns a
 * soul and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMummy : MonoBehaviour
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
    public float speed;
    private float sp;
    bool kbFromR;
    int dmg;
    private float force;
    private Player player;
    private Rigidbody2D rb2d;
    private Collider2D Colide2D;
    private Animator anim;
    public GameObject soul;
    public float xMinBorder, xMaxBorder;
    /// <summary>
    /// lastPos starts at Vector3.zero, so the first frame's Follow value comes from a comparison
    /// with the origin.
    /// </summary>
    Vector3 curPos, lastPos;
    bool Death;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        rb2d = gameObject.GetComponent<Rigidbody2D>();
        Colide2D = gameObject.GetComponent<Collider2D>();
        anim = gameObject.GetComponent<Animator>();
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        dmg = 1;
        curHealth = maxHealth;
        sp = speed;
        // Physics starts off; the first Update turns it on if speed is not 0.
        rb2d.simulated = false;
    }
    void Update()
    {
        if(curHealth < 0)
        {
            curHealth = 0;
        }
        if(curHealth == 0)
        {
            rb2d.simulated = false;
            Colide2D.isTrigger = true;
            rb2d.gravityScale = 0;
            speed = 0;
            Death = true;
        }
        if(Death == true)
        {
            StartCoroutine(DieAnim());
        }
        // Because this check runs every frame, Reload only has to change speed to freeze the mummy
        // and make it passable.
        if(speed == 0)
        {
            rb2d.simulated = false;
            Colide2D.isTrigger = true;
        }
        else
        {
            Colide2D.isTrigger = false;
            rb2d.simulated = true;
        }
        // Assigning a Vector2 sets z to 0 every frame, and RangeCheck then sets it to 2 while the
        // player is in range. x comes from the Rigidbody2D, clamped to the borders.
        transform.position = new Vector2(Mathf.Clamp(rb2d.position.x, xMinBorder, xMaxBorder), rb2d.position.y);
        if(!Death)
        {
            curPos = transform.position;
        // Follow is true on any frame the position changed since the last one, including changes
        // caused by physics rather than the chase.
        if(curPos == lastPos)
        {
            anim.SetBool("Follow", false);
        }
        else
        {
            anim.SetBool("Follow", true);
        }
        lastPos = curPos;

            // The target keeps the mummy's own y, so the chase moves along x only.
            targetPos = new Vector3(target.transform.position.x, transform.position.y, transform.position.z);
            if (target.transform.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
                kbFromR = false;
            }
            if (target.transform.position.x < transform.position.x)
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
                kbFromR = true;
            }
            RangeCheck();
        }
    }
    IEnumerator DieAnim()
    {
       Destroy(HP);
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
    void EDamage(int dmg)
    {
        PlayerPrefs.SetInt("Given", PlayerPrefs.GetInt("Given") + dmg);
        curHealth -= dmg;
        if (curHealth <= 0)
        {
            curHealth = 0;
        }
        StartCoroutine(Damaged());
        // Needs maxHealth + 1 sprites; a PowerBullet at 2 health clamps curHealth to 0 and shows
        // HPbar[0].
        SPR.sprite = HPbar[curHealth];
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        // Attacks only when no pause is active. The Reload it starts stops the chase for 1 s
        // through Update's speed check.
        if(col.gameObject.tag == "Player" && speed == sp)
        {
            player.Knockback(kbFromR, 4, 6);
            player.kbCount = 0.2f;
            player.Damage(dmg);
            //Reload
            StartCoroutine(Reload());
        }
    }
    private void OnCollisionStay2D(Collision2D col)
    {
        if(col.gameObject.tag == "Player" && speed == sp)
        {
            player.Knockback(kbFromR, 4, 6);
            player.kbCount = 0.2f;
            player.Damage(dmg);
            //Reload
            StartCoroutine(Reload());
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Bullet"))
        {
            EDamage(1);
        }
        if (col.CompareTag("PowerBullet"))
        {
            EDamage(3);
        }
    }
    IEnumerator Damaged()
    {
        speed = 0;
        FindObjectOfType<AudioManager>().Play("EnemyHit");
        yield return new WaitForSeconds(0.1f);
        speed = sp;
    }
    IEnumerator Reload()
    {
        speed = 0;
        yield return new WaitForSeconds(1);
        speed = sp;
    }
    void RangeCheck()
    {
        distance = Vector3.Distance(transform.position, target.transform.position);
        distanceY = transform.position.y - target.transform.position.y;
        // Example: with wakeRange 5, a player 4 units away but 1.5 units higher is ignored.
        if (distance < wakeRange && Mathf.Abs(distanceY) < 1)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * speed);
            transform.position = new Vector3(transform.position.x, transform.position.y, 2f);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
    }
    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, wakeRange);
    }
}
