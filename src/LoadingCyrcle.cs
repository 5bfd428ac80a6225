using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on the loading screen and loads the scene of the given build index while it is shown.
/// </summary>
public class LoadingCyrcle : MonoBehaviour
{
    public void ChangeScene(int scene)
    {
        SceneManager.LoadScene(scene);
    }
}
