// Stand-in for Unity's Time, Screen and Application (the host's data folder is persistentDataPath).
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size here, while Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = ".";
        public static bool isPlaying { get { return true; } }
        public static void Quit() { Engine.Quit(); }
        /// <summary>
        /// Only logs here, while Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
