// A stand-in for the Unity engine: scenes are built by loaders that the host registers by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // Empties the scene and runs the loader registered under that name.
        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out var load))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded: no loader is registered under that name.");
                return;
            }
            Engine.Clear();
            load();
        }
    }
}
