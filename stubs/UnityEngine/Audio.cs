// Stand-in for Unity's audio: a clip knows its length; a source traces Play and Stop and plays for the clip's length in game time.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float seconds;
		int rate;

		public float length
		{
			get { return seconds; }
		}

		public int frequency
		{
			get { return rate; }
		}

		public int samples
		{
			get { return (int)(seconds * rate); }
		}

		internal static AudioClip FromWav(string name, byte[] data)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			// Length from the RIFF header: data size over bytes a second.
			int byteRate = data.Length >= 44 ? BitConverter.ToInt32(data, 28) : 0;
			clip.rate = data.Length >= 44 ? BitConverter.ToInt32(data, 24) : 0;
			int size = data.Length >= 44 ? BitConverter.ToInt32(data, 40) : 0;
			clip.seconds = byteRate > 0 ? (float)size / byteRate : 0f;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool mute;
		float startTime = -1f;

		public bool isPlaying
		{
			get { return startTime >= 0f && clip != null && (loop || Time.time < startTime + clip.length); }
		}

		public float time
		{
			get { return isPlaying ? Time.time - startTime : 0f; }
		}

		public void Play()
		{
			Play(0);
		}

		// The delay is in samples at 44.1 kHz, as Unity counts it.
		public void Play(ulong delay)
		{
			startTime = Time.time;
			Engine.Trace("sound play " + (clip != null ? clip.name : "(none)") + (loop ? " loop" : string.Empty) + (delay > 0 ? " after " + (delay / 44100f).ToString("0.00") + "s" : string.Empty));
			startTime += delay / 44100f;
		}

		public void Stop()
		{
			if (startTime >= 0f)
			{
				Engine.Trace("sound stop " + (clip != null ? clip.name : "(none)"));
			}
			startTime = -1f;
		}
	}
}
