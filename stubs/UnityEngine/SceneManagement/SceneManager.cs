// Stand-in for Unity's SceneManager: loads a scene registered in Engine.Scenes, at once or over a few frames.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Between frames the scene loads at once; during a frame, at its end.
		public static void LoadScene(string sceneName)
		{
			Engine.loadScene(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Engine.loadSceneAsync(sceneName);
		}
	}
}
