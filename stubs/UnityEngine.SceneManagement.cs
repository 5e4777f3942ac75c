// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): one scene loaded at a time,
// built by the host when it is told that the scene was loaded.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static readonly List<GameObject> loaded = new List<GameObject>();
        static Scene active;

        // Stand-in only: the host's builder, told each scene that is loaded.
        public static System.Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        // Removes the loaded scene's objects, makes the named scene the active one and tells the host.
        public static void LoadScene(string sceneName)
        {
            loaded.Clear();
            Engine.Clear();
            active = new Scene { name = sceneName };
            if (sceneLoaded != null)
                sceneLoaded(active);
        }
    }
}
