// Stand-in for Unity's UI and scene modules (UnityEngine.UI Image, Text, Button and
// UnityEngine.SceneManagement SceneManager): only the members the game's scripts call. Nothing is
// drawn: the host reads these values to say what the screen shows.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1);
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active;

        /// <summary>Drops the scene's objects and builds the named scene (registered in Engine.scenes) again.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.Clear();
            active = sceneName;
            Engine.scenes[sceneName]();
        }

        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
