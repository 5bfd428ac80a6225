using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player as the enemies and the dialogue use him: his health, his walking speed, the freeze
/// during a dialogue, and the knockback that pushes him away from an attacker.
/// </summary>
public class Player : MonoBehaviour
{
    public int curHealth = 20;
    public float speed = 50;
    public bool Dial;
    // Knockback time left; while it counts down the push carries the player.
    public float kbCount;
    private Rigidbody2D rb2d;

    void Start()
    {
        rb2d = gameObject.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (kbCount > 0)
        {
            kbCount -= Time.deltaTime;
            // When the knockback runs out the sideways push stops.
            if (kbCount <= 0)
            {
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
            }
        }
    }

    public void Damage(int dmg)
    {
        curHealth -= dmg;
    }

    /// <summary>
    /// kbFromR is true when the attacker is right of the player, so the push goes to the left;
    /// kbX and kbY are the horizontal and vertical push.
    /// </summary>
    public void Knockback(bool kbFromR, float kbX, float kbY)
    {
        if (kbFromR)
        {
            rb2d.velocity = new Vector2(-kbX, kbY);
        }
        else
        {
            rb2d.velocity = new Vector2(kbX, kbY);
        }
    }
}
