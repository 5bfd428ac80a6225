using UnityEngine;

/// <summary>
/// Homing projectile that drifts toward the player at 1 unit per second and damages on touch.
/// </summary>
public class EnemyMeteor : MonoBehaviour
{
    private Transform player;
    private Player pl;
    bool kbFromR;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        pl = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, player.position, 1 * Time.deltaTime);
        
        if (player.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            kbFromR = false;
        }
        if (player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
            kbFromR = true;
        }
    }
     /// <summary>
     /// Destroy only takes effect at the end of the frame, so the knockback and damage calls below
     /// still run after it.
     /// </summary>
     private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            Destroy(gameObject);
            // kbFromR is true when the projectile is right of the player, pushing the player away
            // from it.
            pl.Knockback(kbFromR, 4, 6);
            pl.kbCount = 0.2f;
            pl.Damage(1);
        }
    }
}
