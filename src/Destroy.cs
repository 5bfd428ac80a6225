/*
 * Removes its own game object TimeToDestroy seconds after Start, using a single coroutine that
 * waits and then destroys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroy : MonoBehaviour
{

    public float TimeToDestroy;


    void Start()
    {
        StartCoroutine(DestroyOnce());
    }

    IEnumerator DestroyOnce()
    {
        yield return new WaitForSeconds(TimeToDestroy);
        Destroy(this.gameObject);
    }
}
