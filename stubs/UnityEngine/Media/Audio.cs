// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): nothing sounds; play state and time are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float m_Length;

		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; m_Length = length; }

		public float length { get { return m_Length; } }
	}

	public sealed class AudioListener : Behaviour
	{
	}

	public sealed class AudioSource : Behaviour
	{
		float m_Time;
		bool m_Playing;
		List<float> m_OneShots = new List<float>();

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;

		public bool isPlaying { get { return (m_Playing || m_OneShots.Count > 0) && enabled && gameObject.activeInHierarchy; } }

		public float time
		{
			get { return m_Time; }
			set { m_Time = clip != null ? Mathf.Clamp(value, 0f, clip.length) : Mathf.Max(0f, value); }
		}

		// As in Unity, a disabled or inactive source and a missing clip play nothing.
		public void Play()
		{
			if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
			if (m_Playing) m_Time = 0f;
			m_Playing = true;
			Host.Played.Add(clip);
		}

		public void Stop()
		{
			m_Playing = false;
			m_Time = 0f;
			m_OneShots.Clear();
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
			m_OneShots.Add(clip.length);
			Host.Played.Add(clip);
		}

		// Advances playback by dt seconds: stops at the clip's end, or wraps when looping.
		internal void Tick(float dt)
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			float step = dt * pitch;
			for (int i = m_OneShots.Count - 1; i >= 0; i--)
			{
				m_OneShots[i] -= step;
				if (m_OneShots[i] <= 0f) m_OneShots.RemoveAt(i);
			}
			if (!m_Playing || clip == null) return;
			m_Time += step;
			if (m_Time < clip.length) return;
			if (loop && clip.length > 0f) m_Time = Mathf.Repeat(m_Time, clip.length);
			else if (loop) m_Time = 0f;
			else { m_Playing = false; m_Time = 0f; }
		}
	}
}
