// Stand-in for Unity's AudioSource: played clips are written down by name instead of heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        // Host-facing (not Unity API): names of the clips played since the host cleared it.
        public static readonly List<string> Played = new List<string>();

        public float volume = 1f;
        public bool loop;
        public AudioClip clip;

        public void Play()
        {
            if (CanPlay(clip)) Played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            if (CanPlay(clip)) Played.Add(clip.name);
        }

        bool CanPlay(AudioClip c)
        {
            if (c == null) return false;
            if (!enabled || !gameObject.activeInHierarchy) { Debug.LogWarning("Can not play a disabled audio source"); return false; }
            return true;
        }
    }
}
