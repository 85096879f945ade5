// Not Unity API: resets the static state of the UI, audio and social stand-ins; Engine.Reset calls it.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    internal static class PeripheralState
    {
        internal static void Reset()
        {
            GUI.Drawn.Clear();
            AudioSource.Played.Clear();
            AudioListener.pause = false;
            RenderSettings.skybox = null;
            Social.ResetState();
            EventSystem.current = new EventSystem();
        }
    }
}
