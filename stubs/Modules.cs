// Stand-ins for Unity's UI and scene modules (Text, Slider, SceneManager), with only the members that
// src/ and example/ call, and empty namespaces for what src/ names but does not use: Unity's Networking
// and Serialization modules, and the Facebook SDK (Facebook.Unity), which is not rebuilt.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        private float current;
        public float minValue;
        public float maxValue = 1f;

        // Kept inside the range.
        public float value
        {
            get => current;
            set => current = Math.Max(minValue, Math.Min(maxValue, value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // A load asked for during a frame happens at its end.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}

namespace UnityEngine.Networking
{
}

namespace UnityEngine.Serialization
{
}

namespace Facebook.Unity
{
}
