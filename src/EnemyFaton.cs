/*
 * Spawns Faton half a unit above itself while the player is within wakeRange and less than 1 unit
 * away vertically, limited by a cooldown.
 */
using UnityEngine;

public class EnemyFaton : MonoBehaviour
{
    Transform target;
    float distance, distanceY, reload;
    public float wakeRange;
    public GameObject Faton;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }
    void Update()
    {
        distance = Vector3.Distance(transform.position, target.transform.position);
        distanceY = transform.position.y - target.transform.position.y;
        reload -= Time.deltaTime;
        // reload starts at 0, so the first shot is immediate. After the reset to 3 it must fall to
        // 1, which gives one shot every 2 s.
        if(distance < wakeRange && Mathf.Abs(distanceY) < 1 && reload <= 1)
        {
            Instantiate(Faton, new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), Quaternion.identity);
            reload = 3;
        }
    }
}
