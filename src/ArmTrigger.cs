/*
 * Sets "Awake" on two animators to true while a Player-tagged collider enters or stays in this
 * trigger, and to false when it leaves.
 */
using UnityEngine;

public class ArmTrigger : MonoBehaviour
{
    public Animator anim;
    public Animator anim1;
    void Start()
    {
        // Overwrites any Inspector value with the first Animator on this object or a parent; anim1
        // is not looked up, so it must be assigned elsewhere.
        anim = gameObject.GetComponentInParent<Animator>();
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            anim.SetBool("Awake", true);
            anim1.SetBool("Awake", true);
        }
    }
    private void OnTriggerStay2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            anim.SetBool("Awake", true);
            anim1.SetBool("Awake", true);
        }
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            anim.SetBool("Awake", false);
            anim1.SetBool("Awake", false);
        }
    }
}
