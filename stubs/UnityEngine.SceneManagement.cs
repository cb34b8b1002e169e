// Stand-in for Unity's scene manager (namespace UnityEngine.SceneManagement). Scenes are engine
// assets: a load, applied at the end of the frame, destroys every object not kept by
// DontDestroyOnLoad, renames the active scene and raises sceneLoaded so the host lays it out.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        static Scene active;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex.ToString()); }

        internal static void Loaded(string sceneName)
        {
            active.name = sceneName;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
