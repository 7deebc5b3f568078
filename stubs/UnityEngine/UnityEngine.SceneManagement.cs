// Stands in for the Unity engine's scene manager; the host registers how each scene is built.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();

        /// <summary>Replaces the whole scene with a fresh build of it at the next step.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = scenes[sceneName];
    }
}
