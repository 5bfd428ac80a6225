/*
 * A projectile that homes in on the player at 1 unit per second and turns to face it. When it
 * enters the player's trigger, it knocks the player back, deals 1 damage and destroys itself.
 */
using UnityEngine;

public class EnemyMeteor : MonoBehaviour
{
    private Transform target;
    private Player player;
    bool kbFromR;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, 1 * Time.deltaTime);
        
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
    }
     private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            // Destroy takes effect at the end of the frame, so the player calls below still run.
            Destroy(gameObject);
            player.Knockback(kbFromR, 4, 6);
            player.kbCount = 0.2f;
            player.Damage(1);
        }
    }
}
