using game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace game
{
    /// <summary>
    /// One tutorial step: wait start_timer, then show when the start object condition holds, then
    /// hide on the finish condition or after duration.
    /// </summary>
    [System.Serializable]
    public class TutorialHint
    {
        public string start_object_name;        // name object for waiting
        public int start_object_count;             // count object for waiting
        /// <summary>
        /// -1 presumably means any stage; that depends on getObjectCount.
        /// </summary>
        public int start_object_stage = -1;        // stage need to be object for waiting
        public float start_timer = 1.0f;            // time for waiting
        public CUniversalObject hint_object;        // object for hint image
        public RectTransform hint_transform;        // rect transform for hint image
        public string hint_text;                    // text in hint
        public Vector3 hint_offset = new Vector3(0, 0, 0);  // offset for hint image
        public float duration = 1.0f;               // how long will be hint image visible
        public string finish_object_name;       // name object to finish hint image show
        public int finish_object_count;            // count object to finish hint image show
        public int finish_object_stage = -1;       // is stage of finish object necessary
        public TutorialArrowType arrow_type;        // arrow type near hint image
    }

    /// <summary>
    /// Runs hints strictly in list order; each hide, for any reason, moves to the next one.
    /// </summary>
    public class CTutorial : MonoBehaviour
    {
        public GameObject hint_image;
        public List<TutorialHint> hints;

        int current_hint_index;
        bool hint_visible;
        float timer;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // disable tips inside menus
            if (CLevelController.Instance.isUIPanelVisible())
                return;

            // hide in click on it
            if (Input.GetMouseButtonDown(0) && hint_image.activeSelf &&
                RectTransformUtility.RectangleContainsScreenPoint(hint_image.GetComponent<RectTransform>(), Input.mousePosition, Camera.main))
            {
                hint_image.SetActive(false);
            }

            // disable hints
            if (CProfileManager.Instance && !CProfileManager.Instance.current_profile.isShowHint)
            {
                hint_image.SetActive(false);
            }

            // After the last hint current_hint_index equals hints.Count and nothing more happens.
            if (current_hint_index < hints.Count)
            {
                // get current step of tutorial
                TutorialHint hint = hints[current_hint_index];

                // if hint not visible yet
                if (!hint_visible)
                {
                    // wait timer
                    if (timer < hint.start_timer)
                    {
                        timer += Time.deltaTime;
                    }
                    else
                    {
                        // if we have some object for waiting
                        if (hints[current_hint_index].start_object_name != string.Empty)
                        {
                            // show hint when count of current object on the map equal to the expected object
                            if (hint.start_object_count <= CLevelController.Instance.getObjectCount(hint.start_object_name, hint.start_object_stage))
                            {
                                showHint();
                            }
                            // show hint when we have necessary count of resources in inventory
                            else if (hint.start_object_count <= CLevelController.Instance.getInventoryObjectCount(hint.start_object_name))
                            {
                                showHint();
                            }
                        }
                        else
                        {
                            showHint();
                        }
                    }
                }
                else 
                {
                    // if this hint depends on object and this object was destroyed - close hint 
                    if(hints[current_hint_index].hint_object != null &&
                        hints[current_hint_index].hint_object.config.current_stage == -1)
                    {
                        hideHint();
                        return;
                    }

                    // need to wait until we reach some count of object for close hint
                    if (hints[current_hint_index].finish_object_name != string.Empty)
                    {
                        // hide hint when count of current object on the map equal to the expected object
                        if (hint.finish_object_count <= CLevelController.Instance.getObjectCount(hint.finish_object_name, hint.finish_object_stage))
                        {
                            hideHint();
                        }
                        // hide hint when we have necessary count of resources in inventory
                        else if (hint.finish_object_count <= CLevelController.Instance.getInventoryObjectCount(hint.finish_object_name))
                        {
                            hideHint();
                        }
                    }
                    else
                    {
                        // wait for duration of hint and close hint
                        if (timer < hint.duration)
                        {
                            timer += Time.deltaTime;
                        }
                        else
                        {
                            hideHint();
                        }
                    }
                }
            }
        }

        void showHint()
        {
            hint_visible = true;
            // The timer is reused: first as a start delay, now as the visible duration.
            timer = 0.0f;

            // deactivate if object not found
            if(hints[current_hint_index].hint_object == null && hints[current_hint_index].hint_transform == null)
            {
                hideHint();
                return;
            }

            if (hints[current_hint_index].hint_object && hints[current_hint_index].hint_object.config.current_stage == -1)
            {
                hideHint();
                return;
            }

            // show hint image
            if (hint_image)
            {
                // enable and disable all hints over preferences
                if (CProfileManager.Instance)
                {
                    if (CProfileManager.Instance.current_profile.isShowHint)
                    {
                        hint_image.SetActive(true);
                    }
                    else
                    {
                        hint_image.SetActive(false);
                    }
                }
                else
                {
                    hint_image.SetActive(true);
                }

                // set hint text
                if (TextReplaceController.instance)
                {
                    CommonIncludes.getChildGameObject(hint_image, "text").GetComponent<Text>().text = TextReplaceController.instance.getTextByKey(hints[current_hint_index].hint_text);
                }


                // set arrow
                switch (hints[current_hint_index].arrow_type)
                {
                    case TutorialArrowType.arrow_top:
                        hint_image.GetComponent<Animator>().Play("arrow_top", -1, 0.0f);
                        break;
                    case TutorialArrowType.arrow_bottom:
                        hint_image.GetComponent<Animator>().Play("arrow_bottom", -1, 0.0f);
                        break;
                    case TutorialArrowType.arrow_right:
                        hint_image.GetComponent<Animator>().Play("arrow_right", -1, 0.0f);
                        break;
                    case TutorialArrowType.arrow_left:
                        hint_image.GetComponent<Animator>().Play("arrow_left", -1, 0.0f);
                        break;
                    case TutorialArrowType.no_arrow:
                        hint_image.GetComponent<Animator>().Play("no_arrow", -1, 0.0f);
                        break;
                }

                // calculate position for hint image
                if (hints[current_hint_index].hint_object)
                {
                    // get object screen position
                    Vector3 target = hints[current_hint_index].hint_object.transform.position;
                    RectTransform mainCanvasRect = CLevelController.Instance.GetComponent<RectTransform>();
                    Vector2 pos = Camera.main.WorldToViewportPoint(target);
                    // Positions are scaled relative to a 16:9 reference, so on wider screens x is
                    // stretched; e.g. at 21:9 the factor is about 1.31.
                    float aspectXKoeff = Camera.main.aspect / (16.0f / 9.0f);
                    // Viewport 0..1 is mapped to canvas units centered at zero, e.g. 0.75 on a
                    // 1920-wide canvas gives 480 before aspect scaling.
                    Vector2 WorldObject_ScreenPosition = new Vector2(((pos.x * mainCanvasRect.sizeDelta.x) - (mainCanvasRect.sizeDelta.x * 0.5f)) * aspectXKoeff,
                                                        ((pos.y * mainCanvasRect.sizeDelta.y) - (mainCanvasRect.sizeDelta.y * 0.5f)));

                    // move hint image
                    hint_image.GetComponent<RectTransform>().anchoredPosition = WorldObject_ScreenPosition;
                }
                else
                {
                    // get object screen position
                    Vector3 world_position = hints[current_hint_index].hint_transform.position;
                    // Keeps the image's own depth so only x and y follow the target transform.
                    world_position.z = hint_image.GetComponent<RectTransform>().position.z;
                    hint_image.GetComponent<RectTransform>().position = world_position;
                }
            }
        }

        void hideHint()
        {
            hint_visible = false;
            timer = 0.0f;

            // hide hint
            if (hint_image)
            {
                hint_image.SetActive(false);
            }

            current_hint_index++;
        }
    }
}
