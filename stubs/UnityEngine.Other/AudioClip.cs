// Stand-in for Unity's AudioClip: name, sample count, channels, frequency and the sample data.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency,
                data = new float[lengthSamples * channels] };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length && start + i < this.data.Length; i++) data[i] = this.data[start + i];
            return true;
        }

        /// <summary>
        /// Samples past the clip's end are dropped here, while Unity's SetData wraps them round to
        /// the clip's start.
        /// </summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length && start + i < this.data.Length; i++) this.data[start + i] = data[i];
            return true;
        }
    }
}
