/*
 * Activates the panel, loads the sprite at Resources path name into the "artef" child image, and
 * sets the "artef_name" text to the localized string for name + "_name".
 */
using UnityEngine;
using UnityEngine.UI;

namespace game {
    public class CInGameArtef : MonoBehaviour
    {
        public void show(string name)
        {
            gameObject.SetActive (true);
            CommonIncludes.getChildGameObject (gameObject, "artef").GetComponent<Image>().sprite = Resources.Load<Sprite> (name);
            CommonIncludes.getChildGameObject (gameObject, "artef_name").GetComponent<Text> ().text = TextReplaceController.instance.getTextByKey(name+"_name");
        }
    }
}
