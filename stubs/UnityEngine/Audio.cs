// Stand-in for the Unity 3.x engine's audio: an AudioSource plays a clip, stops and reports
// isPlaying; a clip that does not loop ends after its length. Started clips are recorded for the
// host.
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioSource : Behaviour {
		static readonly List<AudioSource> _all = new List<AudioSource>();
		/// <summary>The clips started since the host last cleared the list.</summary>
		public static readonly List<string> Started = new List<string>();

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;
		bool _playing;

		public AudioSource() { _all.Add(this); }
		public bool isPlaying { get { return _playing && !_destroyed; } }

		public void Play() {
			if (clip == null) return;
			_playing = true; time = 0;
			Started.Add(clip.name + (loop ? " (loop)" : ""));
		}
		public void Stop() { _playing = false; time = 0; }
		public void Pause() { _playing = false; }
		public void PlayOneShot(AudioClip c) { if (c != null) Started.Add(c.name); }

		internal static void Advance(float dt) {
			foreach (AudioSource s in _all.ToArray()) {
				if (s._destroyed) { _all.Remove(s); continue; }
				if (!s._playing) continue;
				s.time += dt * s.pitch;
				if (s.clip != null && s.time >= s.clip.length) {
					if (s.loop) s.time -= s.clip.length; else { s._playing = false; s.time = 0; }
				}
			}
		}
		internal static void ResetState() { _all.Clear(); Started.Clear(); }
	}

	public class AudioListener : Behaviour {}
}
