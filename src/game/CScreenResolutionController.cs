using UnityEngine;

namespace game
{
	/// <summary>
	/// The screen's full-screen mode; a window needs a display larger than window_width x
	/// window_height.
	/// </summary>
	public class CScreenResolutionController : MonoBehaviour
	{
		public static CScreenResolutionController Instance;

		public int window_width = 1280;
		public int window_height = 720;

		void Awake ()
		{
			if (Instance == null) {
				DontDestroyOnLoad (this.gameObject);
				Instance = this;
			} else if (Instance != this) {
				Destroy (this.gameObject);
			}
		}

		public bool IsFullScreen {
			get { return Screen.fullScreen; }
			set { Screen.fullScreen = value; }
		}

		/// <summary>
		/// The window would not fit on a display no larger than it.
		/// </summary>
		public bool IsFailWindowed {
			get { return Screen.currentResolution.width <= window_width || Screen.currentResolution.height <= window_height; }
		}
	}
}
