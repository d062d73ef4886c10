/*
 * Coroutine that pops up a "+count" label with a resource icon at a given position. The label
 * grows from scale 0 to 1 at 3 per second, rises 70 units at 150 per second, then destroys its own
 * game object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace game {
    public class CIncomeText : MonoBehaviour
    {
        public IEnumerator show(int count, RESOURCE_TYPE res, Vector3 pos)
        {
            gameObject.SetActive(true);
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 1);
            gameObject.GetComponent<Text>().text = "+"+count;
        
            // Drops the first two characters of the enum name and lowercases the rest, for example
            // E_FOOD becomes "food", which is used as the Resources sprite path.
            string res_name = res.ToString ().Remove (0, 2).ToLower ();
        
            CommonIncludes.getChildGameObject (gameObject, "icon").GetComponent<Image>().sprite = Resources.Load<Sprite> (res_name); 
        
            gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
        
            float _scale = 0;
            // Grows for about a third of a second; the last scale applied is the last step not
            // above 1.
            while (_scale<=1) {
                gameObject.GetComponent<RectTransform>().localScale = new Vector3(_scale, _scale, 1);
                yield return null;
                _scale += 3*Time.deltaTime;
            }

            float y_start_pos =  gameObject.GetComponent<RectTransform>().anchoredPosition.y;
            float y_pos =   y_start_pos;
            // Rises 70 units in about 0.47 s before the object is destroyed.
            while (y_pos <= (y_start_pos+70)) {
                Vector3 obj_pos = gameObject.GetComponent<RectTransform>().anchoredPosition;
                obj_pos.y = y_pos;
                gameObject.GetComponent<RectTransform>().anchoredPosition = obj_pos;
                yield return null;
                y_pos+=150 * Time.deltaTime;
            }
            // Destroys the whole label object, so each instance shows only once.
            Destroy (gameObject);
        }
    
        // Use this for initialization
        void Start()
        {
        
        }
    
        // Update is called once per frame
        void Update()
        {
        
        }
    }
}
