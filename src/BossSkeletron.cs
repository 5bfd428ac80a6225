using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skeleton boss. It drifts toward the player's x and casts its three attacks in turn, which
/// its two arms carry out; its arms fall at half hp and it is destroyed at 0.
/// </summary>
public class BossSkeletron : MonoBehaviour
{
    public Vector2 velcity;
    public float speed = 6;

    public bool cast;
    public bool atack1;
    public bool atack2;
    public bool atack3;

    public bool leftArm;
    public bool rightArm;
    public BossLeftArm LeftScr;
    public BossRightArm RightScr;

    public int hp;
    public int maxHp = 20;

    Transform target;
    int spell = 1;
    bool leftRan, rightRan;

    void Start()
    {
        hp = maxHp;
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        StartCoroutine(Casting());
    }

    void Update()
    {
        // An arm is there until it destroys itself at half hp.
        leftArm = LeftScr != null;
        rightArm = RightScr != null;

        // Standing still while casting; otherwise heading for the player's x at up to speed units/s,
        // slowing down as the gap closes.
        if (cast)
        {
            velcity = new Vector2(0, 0);
        }
        else
        {
            velcity = new Vector2(Mathf.Clamp(target.position.x - transform.position.x, -speed, speed), 0);
        }
        transform.position = new Vector3(transform.position.x + velcity.x * Time.deltaTime, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Casts attack 1, 2, 3 and again, with a 2 s pause before each, while hp is above half. The
    /// flags stay set until both arms have run the attack to its end.
    /// </summary>
    IEnumerator Casting()
    {
        yield return new WaitForSeconds(2f);
        while (hp > maxHp / 2)
        {
            leftRan = false;
            rightRan = false;
            atack1 = spell == 1;
            atack2 = spell == 2;
            atack3 = spell == 3;
            cast = true;
            yield return new WaitUntil(SpellEnded);
            atack1 = false;
            atack2 = false;
            atack3 = false;
            cast = false;
            spell = spell % 3 + 1;
            yield return new WaitForSeconds(2f);
        }
    }

    // An arm has run the attack once its counter has left 0 and come back to it.
    bool SpellEnded()
    {
        int left = spell == 1 ? LeftScr.LAtack1 : spell == 2 ? LeftScr.LAtack2 : LeftScr.LAtack3;
        int right = spell == 1 ? RightScr.RAtack1 : spell == 2 ? RightScr.RAtack2 : RightScr.RAtack3;
        leftRan = leftRan || left != 0;
        rightRan = rightRan || right != 0;
        return leftRan && rightRan && left == 0 && right == 0;
    }

    void EDamage(int dmg)
    {
        FindObjectOfType<AudioManager>().Play("EnemyHit");
        hp -= dmg;
        if (hp <= 0)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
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
}
