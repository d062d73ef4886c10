/*
 * Keeps one instance across scenes and switches scenes either directly or through LoadingScene.
 * moveToScene sets next_scene and must come first. StartLoading then begins an async load held
 * back from activating, getLoadProgress reports it, and ActivateScene releases it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace game
{
	/// <summary>
	/// Moves between scenes, by default through LoadingScene: its CLoadingScene starts loading
	/// next_scene and activates it once its bar is full.
	/// </summary>
	public class CSceneManager : MonoBehaviour
	{
		public static CSceneManager Instance;

		public string next_scene = string.Empty;

		AsyncOperation load_operation;

		void Awake ()
		{
			if (Instance == null) {
				DontDestroyOnLoad (this.gameObject);
				Instance = this;
			} else if (Instance != this) {
				Destroy (this.gameObject);
			}
		}

		public void moveToScene (string name, bool withLoading = true)
		{
			next_scene = name;
			// Drops any operation from an earlier move, so progress reads 0 until StartLoading
			// runs again.
			load_operation = null;
			SceneManager.LoadScene (withLoading ? "LoadingScene" : name);
		}

		public void StartLoading ()
		{
			load_operation = SceneManager.LoadSceneAsync (next_scene);
			if (load_operation != null) {
				load_operation.allowSceneActivation = false;
			}
		}

		public float getLoadProgress ()
		{
			// While activation is held back, Unity's progress stops at 0.9 rather than reaching 1.
			return load_operation != null ? load_operation.progress : 0;
		}

		public void ActivateScene ()
		{
			if (load_operation != null) {
				load_operation.allowSceneActivation = true;
				load_operation = null;
			}
		}
	}
}
