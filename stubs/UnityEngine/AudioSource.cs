// Stand-in for Unity's AudioSource: plays a clip in game time; isPlaying until the clip's length has passed unless looping.
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, whose playOnAwake defaults to true, a source here stays silent until Play is
	/// called.
	/// </summary>
	public class AudioSource : AudioBehaviour
	{
		public AudioClip clip;
		public bool loop;
		float volume_ = 1;
		bool playing;
		bool paused;
		float played;

		public float volume
		{
			get { return volume_; }
			set { volume_ = value < 0 ? 0 : value > 1 ? 1 : value; }
		}

		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		public void Play()
		{
			if (clip == null) {
				return;
			}
			playing = true;
			paused = false;
			played = 0;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			played = 0;
		}

		public void Pause()
		{
			paused = playing;
		}

		public void UnPause()
		{
			paused = false;
		}

		internal override void engineFrame()
		{
			if (!playing || paused) {
				return;
			}
			if (clip == null) {
				Stop();
				return;
			}
			played += Time.deltaTime;
			if (played >= clip.length) {
				if (loop && clip.length > 0) {
					played %= clip.length;
				} else {
					Stop();
				}
			}
		}
	}
}
