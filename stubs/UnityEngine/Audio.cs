// Stand-in for the engine's audio: an AudioSource keeps its settings and play state, makes no sound.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void PlayDelayed(float delay) { Play(); }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}
}
