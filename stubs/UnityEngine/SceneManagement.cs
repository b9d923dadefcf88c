// Stand-in for UnityEngine.SceneManagement: a load ends the active scene's objects (but those kept
// with DontDestroyOnLoad) at the end of the frame and has the host's builder make the named scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);

        public static Scene GetActiveScene() => new Scene { name = EngineHost.ActiveScene };
    }
}
