// Stand-in for Unity's SceneManagement (scenes are builders the host registers) and AsyncOperation.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress jumps from 0 straight to 1 here, while Unity reports values in between as a
        /// scene loads.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        public string name { get { return m_Name; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.QueueLoad(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueLoad(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.QueueLoad(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.QueueLoad(sceneName, mode); }
        public static Scene GetActiveScene() { return new Scene { m_Name = Engine.activeScene }; }
    }
}
