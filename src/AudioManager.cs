using UnityEngine;

/// <summary>
/// Plays the game's sounds by name; each clip in sounds is named after the sound it is.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioClip[] sounds;
    AudioSource source;

    void Start()
    {
        source = gameObject.AddComponent<AudioSource>();
    }

    public void Play(string name)
    {
        foreach (AudioClip clip in sounds)
        {
            if (clip.name == name)
            {
                source.PlayOneShot(clip);
            }
        }
    }
}
