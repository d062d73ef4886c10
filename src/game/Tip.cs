/*
 * Hover popup with three text lines. Awake finds the child Text objects named "Name", "Text" and
 * "Result" (inactive ones included), stores them in that order and hides the popup. setText fills
 * them later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class Tip : MonoBehaviour {
        private Text[] texts;
        void Awake()
        {
            texts = new Text[3];
            var grText = gameObject.GetComponentsInChildren<Text>(true);
            foreach (Text t in grText)
            {
                if (t.name == "Name")
                {
                    texts[0] = t;
                }
                if (t.name == "Text")
                {
                    texts[1] = t;
                }
                if (t.name == "Result")
                {
                    texts[2] = t;
                }
            }
            // The popup starts hidden; CSkillPanel.showTip activates it.
            gameObject.SetActive(false);
        }

        void Start () {
	
        }

        /// <summary>
        /// Copies tipText[0..2] into the Name, Text and Result slots. The array needs at least
        /// three entries, and all three children must have been found.
        /// </summary>
        internal void setText(string[] tipText)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].text = tipText[i];
            }
        }
    }
}
