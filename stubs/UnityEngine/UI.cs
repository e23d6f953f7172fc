// Stand-in for the game engine's API (the engine is not rebuilt): the UI widgets the game writes to
// and the scene loader. There is no screen; the host reads the widgets.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Slider : Component
    {
        public float value { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is replaced after this frame, by the builder the host registered for the name.
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
