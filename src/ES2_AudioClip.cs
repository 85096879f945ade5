/*
 * Writes an AudioClip as a count byte, then its name, sample count, channels, frequency and
 * interleaved float samples. On read it builds a new clip from those values.
 */
using System;
using System.ComponentModel;
using UnityEngine;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
	public ES2_AudioClip() : base(typeof(AudioClip))
	{
		key = 25;
	}

	public override void Write(object data, ES2Writer writer)
	{
		AudioClip audioClip = (AudioClip)data;
		// The leading 5 is the number of values that follow. Read loops that many times and takes
		// one value per index.
		writer.writer.Write((byte)5);
		// One float per sample per channel, e.g. 44100 samples in stereo gives 88200 floats.
		float[] dataArray = new float[audioClip.samples * audioClip.channels];
		audioClip.GetData(dataArray, 0);
		writer.writer.Write(audioClip.name);
		writer.writer.Write(audioClip.samples);
		writer.writer.Write(audioClip.channels);
		writer.writer.Write(audioClip.frequency);
		writer.Write(dataArray);
	}

	public override object Read(ES2Reader reader)
	{
		AudioClip audioClip = null;
		string name = String.Empty;
		int lengthSamples = 0;
		int channels = 0;
		int frequency = 0;
		byte numValues = reader.reader.ReadByte();
		for(byte i = 0; i < numValues; i++)
		{
			switch(i)
			{
				case 0: name = reader.reader.ReadString(); break;
				case 1: lengthSamples = reader.reader.ReadInt32(); break;
				case 2: channels = reader.reader.ReadInt32(); break;
				case 3: frequency = reader.reader.ReadInt32(); break;
				case 4: 
					// The clip is created only at index 4, so a stream holding fewer than five
					// values returns null.
					audioClip = AudioClip.Create(name, lengthSamples, channels, frequency, false);
					audioClip.SetData(reader.ReadArray<float>(new ES2_float()), 0);
					break;
				default: return audioClip; // For newer versions of the class.
			}
		}
		return audioClip;
	}
}
