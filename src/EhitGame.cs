/*
 * Quits the application 20 seconds after Start, using Invoke with the method name.
 */
using UnityEngine;

public class EhitGame : MonoBehaviour {

	void Start () {
        Invoke("Ending", 20);   
	}

    void Ending()
    {
        Application.Quit();
    }
}
