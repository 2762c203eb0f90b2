// Stand-in for the engine's scene loading: scenes are built by the builders that the host
// registers with Engine.RegisterScene; a Single load replaces every object that
// DontDestroyOnLoad didn't keep, at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        private readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name { get { return _name; } }
    }

    public static class SceneManager
    {
        internal static Scene _activeScene = new Scene("");

        public static Scene GetActiveScene() { return _activeScene; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine._pendingLoad = new AsyncOperation(sceneName);
        }

        /// <summary>The scene switches at the end of the first frame in which allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation(sceneName);
            Engine._pendingLoad = op;
            return op;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal readonly string _sceneName;
        public bool allowSceneActivation = true;

        internal AsyncOperation(string sceneName) { _sceneName = sceneName; }
    }
}
