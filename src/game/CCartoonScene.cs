/*
 * Plays a captioned slideshow. Each string in the list is translated through the text lookup and
 * paired with a child object named "scene1", "scene2" and so on, and only one pair is shown at a
 * time. Update moves to the next slide after single_string_time seconds or when the left mouse
 * button is released. nextScene changes the picture, the caption and the soft-music flag together.
 * After the last slide the scene manager is asked to load next_scene, while the first Button found
 * in the scene skips to NextCartoon by activating it and deactivating this object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

namespace game
{
    public class CCartoonScene : MonoBehaviour
    {
        public List<string> strings;		// Set the array of strings in the inspector

        /// <summary>
        /// One flag per slide chooses soft music, and a slide with no entry here gets soft music
        /// (true).
        /// </summary>
        public List<bool> isSoftMusic = new List<bool>();

        //so we can skip it programatically too
        public CCartoonScene NextCartoon;

        /// <summary>
        /// Found in Start as the child named "Text" of the enclosing Canvas.
        /// </summary>
        private Text outText;
        /// <summary>
        /// Indexes both strings and scenes, which have the same count after Start.
        /// </summary>
        private int current_string;
        private float timer;

        /// <summary>
        /// Set on the first call to showNextScene, so later calls do not request the scene load
        /// again.
        /// </summary>
        private bool isNextSceneActive = false;

        private List<GameObject> scenes = new List<GameObject>();

        /// <summary>
        /// An empty string means no scene is loaded when the slides run out.
        /// </summary>
        public string next_scene = "level1";

        public float single_string_time = 10;

        // Use this for initialization
        void Start()
        {
            // Pressing the first Button found in the scene jumps straight to NextCartoon.
            GameObject.FindObjectOfType<Button>().onClick.AddListener(() => showNextCartoon());
            // Must run before the first caption is shown below, because it replaces each key in
            // the list with its text.
            translateStrings();

            // find the gui text component
            outText = CommonIncludes.getChildGameObject(gameObject.GetComponentInParent<Canvas>().gameObject, "Text").GetComponent<Text>();

            for (int i = 0; i < strings.Count; i++)
            { 
                // Slide i uses the child "scene" + (i + 1), so strings[0] pairs with "scene1".
                // Every slide starts hidden.
                scenes.Add(CommonIncludes.getChildGameObject(gameObject, "scene" + (i + 1)));
                scenes[i].SetActive(false);
            }

            // set the text component to show the first string in the array (array initialize to 0)
            if (strings.Count > 0)
            {
                current_string = 0;
                outText.text = strings[current_string];
                scenes[current_string].SetActive(true);
                timer = 0;

                Debug.Log("Start music");
                // Uses the first slide's flag, or soft music if the list is empty.
                CSoundManager.Instance.startCartuneSoftPlay(isSoftMusic.Count > 0 ? isSoftMusic[0] : true);

            }
        }

        private void translateStrings()
        {
            TextReplaceController inst = TextReplaceController.instance; 
            for (int i = 0; i < strings.Count; i++)
            { 
                strings[i] = inst.getTextByKey(strings[i]);
            }
        }

        void Update()
        {
            timer += Time.deltaTime;
            if (timer >= single_string_time || Input.GetMouseButtonUp(0))// each "single_string_time" sec the next line of the array is shown
            {
                nextScene();
            }
        }

        public void showNextScene()
        {
            outText.text = string.Empty;

            // The caption is cleared even when the object is inactive, but the scene load is
            // skipped.
            if (!(this.gameObject.activeSelf))
            {
                return;
            }
 
            if(isNextSceneActive)
            {
                return;
            }
            isNextSceneActive = true;
            if (next_scene != string.Empty)
            {
                CSceneManager.Instance.moveToScene(next_scene);
            }
        }
        void showNextCartoon()
        {
            // Without a NextCartoon the button does nothing.
            if (!NextCartoon)
            { return; }

            NextCartoon.gameObject.SetActive(true);
            gameObject.SetActive(false);
        }
        public void nextScene()
        {
            // This is reached only after the last slide has already ended the cartoon, so later
            // ticks hand over to NextCartoon.
            if (current_string >= scenes.Count)
            {
                showNextCartoon();
                return;

            }

            scenes[current_string].SetActive(false);

            bool isSoft = true;

            // Reads the flag of the slide about to appear. With two flags and current_string 1,
            // the check 2 < 2 fails and the music stays soft.
            if(current_string + 1 < isSoftMusic.Count)
            {
                isSoft = isSoftMusic[current_string + 1];
            }

            // Sets the music from the flag of the slide being shown next.
            CSoundManager.Instance.setCartuneSoftPlay(isSoft);

            current_string += 1;
            // With 3 strings, advancing from index 2 makes 3, which ends the slideshow.
            if (current_string >= strings.Count)
            {
                showNextScene();
                return;
            }

            scenes[current_string].SetActive(true);
            outText.text = strings[current_string];

            // Resets the timer so the new slide gets its full single_string_time.
            timer = 0;
        }
    }
}
