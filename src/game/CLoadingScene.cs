/*
 * Runs the loading screen. Start may show a random picture when the pending scene name contains
 * "level", then resets the bar and asks the scene manager to start loading. Update fills the bar
 * at a rate based on the reported load progress. When the bar is full, it stops and tells the
 * scene manager to activate the scene.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections; // For IEnumerator

namespace game
{
	public class CLoadingScene : MonoBehaviour {
		bool loading_active;
		public Image progress;
		public GameObject[] pictures;

		private float startTime;
		public float max_timer = 3.0f;
		private float amountSpeed = 1.0f;

		// Use this for initialization
		void Start () {
            if (CSceneManager.Instance.next_scene.Contains("level"))
            {
                ChooseCurentImage();
            }

			loading_active = true;
			progress.fillAmount = 0;
			Time.timeScale = 1;

			// Backdating by 0.2 s keeps the rate divisor above zero on the first frames.
			startTime = Time.time - 0.2f;
			CSceneManager.Instance.StartLoading();
		}
		
		// Update is called once per frame
		void Update () {
			if(!loading_active)
			{ return; }

			// Rate is progress divided by elapsed time. For example, progress 0.5 after 1 s fills
			// 0.5 per second.
			amountSpeed = CSceneManager.Instance.getLoadProgress() / (Time.time - startTime);
			progress.fillAmount += amountSpeed * (Time.deltaTime);

			if(progress.fillAmount >= 1)
			{ 
				loading_active = false;
				CSceneManager.Instance.ActivateScene();
			}
		}

        void ChooseCurentImage()
        {
            if(pictures.Length < 1)
            { return; }

            pictures[0].SetActive(false);
            pictures[Random.Range(0, pictures.Length)].SetActive(true);
        }
	}
}
