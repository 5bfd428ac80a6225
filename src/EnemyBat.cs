/*
 * A flying enemy that, while the player is within wakeRange and less than 3 units above or below,
 * flies toward a point half a unit above the player and hurts it on contact. Bullet triggers lower
 * curHealth and swap the health-bar sprite. A hit or a landed attack sets speed to 0 for a while,
 * and the collision handlers attack only while speed equals the value saved in Start (sp). At zero
 * health, Update starts the death sequence, which adds to Kills, spawns a soul and destroys the
 * bat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBat : MonoBehaviour
{
    /// <summary>
    /// Indexed by curHealth after clamping, so it needs maxHealth + 1 entries, with index 0 for an
    /// empty bar.
    /// </summary>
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
    /// <summary>
    /// True when the player is to the left, and passed straight to Player.Knockback; when both x
    /// positions are equal, the last value is kept.
    /// </summary>
    bool kbFromR;
    int dmg;
    public float force;
    private Player player;
    private Collider2D Colide;
    private Animator anim;
    public GameObject soul;
    bool Death = false;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        Colide = gameObject.GetComponent<Collider2D>();
        anim = gameObject.GetComponent<Animator>();
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        dmg = 1;
        curHealth = maxHealth;
        sp = speed;
    }
    void Update()
    {
        if(curHealth <= 0)
        {
            speed = 0;
            Death = true;
        }
        if(Death == true)
        {
            // This runs every frame after death, so several DieAnim coroutines overlap. Soul's
            // Death check lets only the first one to finish count the kill and spawn a soul.
            StartCoroutine(DieAnim());
        }
        if(!Death)
        {
            targetPos = new Vector3(target.transform.position.x, target.transform.position.y + 0.5f, transform.position.z);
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
       Colide.isTrigger = true;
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
        // Adds the full damage to Given even past the remaining health: 3 damage at 1 health adds
        // 3, then health clamps to 0.
        PlayerPrefs.SetInt("Given", PlayerPrefs.GetInt("Given") + dmg);
        curHealth -= dmg;
        if (curHealth <= 0)
        {
            curHealth = 0;
        }
        StartCoroutine(Damaged());
        SPR.sprite = HPbar[curHealth];
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        // speed equals sp only when no Damaged or Reload pause is running, so each landed hit
        // holds off further attacks for 1 s.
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
        // Same as the enter handler, so a player pressed against the bat is hit again each time
        // Reload ends.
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
        // For 1 s the collider is a trigger, so the player can pass through and no collision
        // callbacks fire.
        Colide.isTrigger = true;
        yield return new WaitForSeconds(1);
        Colide.isTrigger = false;
        speed = sp;
    }
    void RangeCheck()
    {
        distance = Vector3.Distance(transform.position, target.transform.position);
        distanceY = transform.position.y - target.transform.position.y;
        if (distance < wakeRange && Mathf.Abs(distanceY) < 3)
        {
            // speed is in units per second; at speed 2 and 60 fps, the bat moves about 0.033 units
            // a frame.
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
