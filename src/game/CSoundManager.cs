using UnityEngine;

namespace game
{
	/// <summary>
	/// Plays the interface sounds and the cartoon music on its own sources. Soft cartoon music is
	/// the same tune at soft_music_part of the music volume.
	/// </summary>
	public class CSoundManager : MonoBehaviour
	{
		public static CSoundManager Instance;

		public float sound_volume = 1.0f;
		public float music_volume = 1.0f;
		public float soft_music_part = 0.4f;

		public AudioClip click_clip;
		public AudioClip cartoon_clip;

		AudioSource sound_source;
		AudioSource music_source;
		bool is_soft = true;

		void Awake ()
		{
			if (Instance == null) {
				DontDestroyOnLoad (this.gameObject);
				Instance = this;
				sound_source = gameObject.AddComponent<AudioSource> ();
				music_source = gameObject.AddComponent<AudioSource> ();
				music_source.loop = true;
			} else if (Instance != this) {
				Destroy (this.gameObject);
			}
		}

		// The cartoon music belongs to the cartoon scene; each cartoon starts it again.
		void OnLevelWasLoaded (int level)
		{
			if (Instance == this) {
				music_source.Stop ();
			}
		}

		public static void setVolume (float music, float sound)
		{
			if (Instance) {
				Instance.setMusicVolume (music);
				Instance.setSoundVolume (sound);
			}
		}

		public void setMusicVolume (float v)
		{
			music_volume = v;
			music_source.volume = is_soft ? music_volume * soft_music_part : music_volume;
		}

		public void setSoundVolume (float v)
		{
			sound_volume = v;
			sound_source.volume = v;
		}

		public void buttonClick ()
		{
			if (click_clip == null) {
				return;
			}
			sound_source.clip = click_clip;
			sound_source.volume = sound_volume;
			sound_source.Play ();
		}

		public void startCartuneSoftPlay (bool soft)
		{
			music_source.Stop ();
			music_source.clip = cartoon_clip;
			setCartuneSoftPlay (soft);
		}

		public void setCartuneSoftPlay (bool soft)
		{
			is_soft = soft;
			setMusicVolume (music_volume);
			if (music_source.clip != null && !music_source.isPlaying) {
				music_source.Play ();
			}
		}
	}
}
