// Stand-in for the Unity engine's animation, sprite, audio, UI and scene loading: the members that
// the game's scripts call, written from those calls. It is not Unity and draws nothing; a sound is
// played by printing its name, and no scene is on disk, so a load only records which is loaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    // There are no clips to play.
    public class Animation : Component
    {
        public void Play() { }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static int loaded;

        public static void LoadScene(int sceneBuildIndex) => loaded = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = loaded };
    }
}
