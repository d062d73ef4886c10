/*
 * Drives a building picker with two sets of three buttons, one for ground sites and one for water
 * sites. The two-argument setVisible shows only one set at a time. Start turns level settings into
 * per-building lock flags. OnGUI then repaints every visible button on each GUI event from those
 * flags and the player's current wood or food. A first press on a button marks it as the selection
 * and enables the shared BuildButton, while a second press on the same button calls
 * CLevelController.buildButtonPress; both setVisible overloads drop the selection so a reopened
 * panel starts with nothing marked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class CBuildPanel : MonoBehaviour
    {
        /// <summary>
        /// Ground buttons. OnGUI skips any that are left unassigned, but the two-argument
        /// setVisible calls SetActive on all six without a null check.
        /// </summary>
        public GameObject mill_button;
        public GameObject mine_button;
        public GameObject lumbercamp_button;

        /// <summary>
        /// Water buttons, checked in OnGUI against the water locks: water_food_button pairs with
        /// lock_water_mill, water_wood_button with lock_water_lumbercamp and water_gold_button with
        /// lock_water_mine.
        /// </summary>
        public GameObject water_food_button;
        public GameObject water_wood_button;
        public GameObject water_gold_button;

        /// <summary>
        /// The selected button, or null. Only its "marker" child is shown, and pressButton compares
        /// against it to tell a first press from a confirming second press.
        /// </summary>
        private GameObject current_button;

        /// <summary>
        /// Records the type passed to the two-argument setVisible.
        /// </summary>
        private BUILD_PANEL_TYPE current_panel_type;

        /// <summary>
        /// Ground lock flags, editable in the Inspector. Start can only switch them on, so a flag
        /// set true in the scene stays true whatever the level config says.
        /// </summary>
        public bool lock_mill;
        public bool lock_mine;
        public bool lock_lumbercamp;
        public bool lock_fairy;

        /// <summary>
        /// Water counterparts of the flags above, set by the same rules in Start.
        /// </summary>
        public bool lock_water_mill;
        public bool lock_water_mine;
        public bool lock_water_lumbercamp;
        public bool lock_water_fairy;


        /// <summary>
        /// Runs once before the first frame, so the locks are in place before OnGUI first draws.
        /// Without a CLevelConfig instance the Inspector values are kept untouched.
        /// </summary>
        void Start()
        {
            if (CLevelConfig.Instance)
            {
                // An upgrade count of -1 locks the building on both ground and water without
                // consulting the per-site flags; any other value defers to the ground and water
                // lock flags one by one. For example, mill_upgrade_count 2 with only
                // water_mill_lock set leaves lock_mill as it was and locks the water mill.
                if (CLevelConfig.Instance.mill_upgrade_count == -1)
                {
                    lock_mill = true;
                    lock_water_mill = true;
                }
                else
                {
                    if (CLevelConfig.Instance.ground_mill_lock) lock_mill = true;
                    if (CLevelConfig.Instance.water_mill_lock) lock_water_mill = true;
                }

                if (CLevelConfig.Instance.mine_upgrade_count == -1)
                {
                    lock_mine = true;
                    lock_water_mine = true;
                }
                else
                {
                    if (CLevelConfig.Instance.ground_mine_lock) lock_mine = true;
                    if (CLevelConfig.Instance.water_mine_lock) lock_water_mine = true;
                }

                if (CLevelConfig.Instance.lumbercamp_upgrade_count == -1)
                {
                    lock_lumbercamp = true;
                    lock_water_lumbercamp = true;
                }
                else
                {
                    if (CLevelConfig.Instance.ground_lumbercamp_lock) lock_lumbercamp = true;
                    if (CLevelConfig.Instance.water_lumbercamp_lock) lock_water_lumbercamp = true;
                }

                if (CLevelConfig.Instance.fairy_upgrade_count == -1)
                {
                    lock_fairy = true;
                    lock_water_fairy = true;
                }
                else
                {
                    if (CLevelConfig.Instance.ground_fairy_lock) lock_fairy = true;
                    if (CLevelConfig.Instance.water_fairy_lock) lock_water_fairy = true;
                }
            }

            // Nothing is selected yet, so the confirming BuildButton starts disabled until
            // pressButton enables it once a building is chosen.
            CommonIncludes.getChildGameObject(gameObject, "BuildButton").GetComponent<Button>().interactable = false;


        }

        /// <summary>
        /// Unity calls this once per GUI event, which can be several times per frame, so button
        /// states follow resource changes almost at once without any event wiring.
        /// </summary>
        void OnGUI()
        {
            // Keeps a deactivated panel from touching any of its buttons.
            if(!gameObject.activeSelf)
                return;

            // Each block below follows the same three-way pattern. Locked shows the dark icon,
            // disables the button and shows the lock image. Enough resources shows the bright
            // icon, enables the button and colors the need/count text black. Otherwise it shows
            // the dark icon, disables the button and turns the count red. The locked branch leaves
            // the count text color as it was.
            if ((mill_button != null) && mill_button.gameObject.activeSelf)
            {
                if (lock_mill)
                {
                    CommonIncludes.getChildGameObject(mill_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(mill_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    mill_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(mill_button, "lock").GetComponent<Image>().enabled = true;
                }
                else
                if (CLevelController.Instance.getResourceByType(RESOURCE_TYPE.E_WOOD) >= 40)
                {
                    CommonIncludes.getChildGameObject(mill_button, "icon").GetComponent<Canvas>().enabled = true;
                    CommonIncludes.getChildGameObject(mill_button, "icon_dark").GetComponent<Canvas>().enabled = false;

                    mill_button.GetComponent<Button>().interactable = true;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(mill_button, "need"), "count").GetComponent<Text>().color = Color.black;
                }
                else
                {
                    CommonIncludes.getChildGameObject(mill_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(mill_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    mill_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(mill_button, "need"), "count").GetComponent<Text>().color = Color.red;
                }
            }

            if ((lumbercamp_button != null) && lumbercamp_button.gameObject.activeSelf)
            {
                if (lock_lumbercamp)
                {
                    CommonIncludes.getChildGameObject(lumbercamp_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(lumbercamp_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    lumbercamp_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(lumbercamp_button, "lock").GetComponent<Image>().enabled = true;
                }
                else
                if (CLevelController.Instance.getResourceByType(RESOURCE_TYPE.E_FOOD) >= 60)
                {
                    CommonIncludes.getChildGameObject(lumbercamp_button, "icon").GetComponent<Canvas>().enabled = true;
                    CommonIncludes.getChildGameObject(lumbercamp_button, "icon_dark").GetComponent<Canvas>().enabled = false;

                    lumbercamp_button.GetComponent<Button>().interactable = true;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(lumbercamp_button, "need"), "count").GetComponent<Text>().color = Color.black;
                }
                else
                {
                    CommonIncludes.getChildGameObject(lumbercamp_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(lumbercamp_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    lumbercamp_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(lumbercamp_button, "need"), "count").GetComponent<Text>().color = Color.red;
                }
            }

            if ((mine_button != null) && mine_button.gameObject.activeSelf)
            {
                if (lock_mine)
                {
                    CommonIncludes.getChildGameObject(mine_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(mine_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    mine_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(mine_button, "lock").GetComponent<Image>().enabled = true;
                }
                else
                if (CLevelController.Instance.getResourceByType(RESOURCE_TYPE.E_WOOD) >= 60)
                {
                    CommonIncludes.getChildGameObject(mine_button, "icon").GetComponent<Canvas>().enabled = true;
                    CommonIncludes.getChildGameObject(mine_button, "icon_dark").GetComponent<Canvas>().enabled = false;

                    mine_button.GetComponent<Button>().interactable = true;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(mine_button, "need"), "count").GetComponent<Text>().color = Color.black;
                }
                else
                {
                    CommonIncludes.getChildGameObject(mine_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(mine_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    mine_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(mine_button, "need"), "count").GetComponent<Text>().color = Color.red;
                }
            }

            // The water blocks repeat the ground logic with the water lock flags. Only the set
            // made active by setVisible passes the activeSelf check and gets repainted.
            if ((water_food_button != null) && water_food_button.gameObject.activeSelf)
            {
                if (lock_water_mill)
                {
                    CommonIncludes.getChildGameObject(water_food_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(water_food_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    water_food_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(water_food_button, "lock").GetComponent<Image>().enabled = true;
                }
                else
                if (CLevelController.Instance.getResourceByType(RESOURCE_TYPE.E_WOOD) >= 40)
                {
                    CommonIncludes.getChildGameObject(water_food_button, "icon").GetComponent<Canvas>().enabled = true;
                    CommonIncludes.getChildGameObject(water_food_button, "icon_dark").GetComponent<Canvas>().enabled = false;

                    water_food_button.GetComponent<Button>().interactable = true;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(water_food_button, "need"), "count").GetComponent<Text>().color = Color.black;
                }
                else
                {
                    CommonIncludes.getChildGameObject(water_food_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(water_food_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    water_food_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(water_food_button, "need"), "count").GetComponent<Text>().color = Color.red;
                }
            }

            if ((water_wood_button != null) && water_wood_button.gameObject.activeSelf)
            {
                if (lock_water_lumbercamp)
                {
                    CommonIncludes.getChildGameObject(water_wood_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(water_wood_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    water_wood_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(water_wood_button, "lock").GetComponent<Image>().enabled = true;
                }
                else
                if (CLevelController.Instance.getResourceByType(RESOURCE_TYPE.E_FOOD) >= 60)
                {
                    CommonIncludes.getChildGameObject(water_wood_button, "icon").GetComponent<Canvas>().enabled = true;
                    CommonIncludes.getChildGameObject(water_wood_button, "icon_dark").GetComponent<Canvas>().enabled = false;

                    water_wood_button.GetComponent<Button>().interactable = true;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(water_wood_button, "need"), "count").GetComponent<Text>().color = Color.black;
                }
                else
                {
                    CommonIncludes.getChildGameObject(water_wood_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(water_wood_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    water_wood_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(water_wood_button, "need"), "count").GetComponent<Text>().color = Color.red;
                }
            }

            if ((water_gold_button != null) && water_gold_button.gameObject.activeSelf)
            {
                if (lock_water_mine)
                {
                    CommonIncludes.getChildGameObject(water_gold_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(water_gold_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    water_gold_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(water_gold_button, "lock").GetComponent<Image>().enabled = true;
                }
                else
                if (CLevelController.Instance.getResourceByType(RESOURCE_TYPE.E_WOOD) >= 60)
                {
                    CommonIncludes.getChildGameObject(water_gold_button, "icon").GetComponent<Canvas>().enabled = true;
                    CommonIncludes.getChildGameObject(water_gold_button, "icon_dark").GetComponent<Canvas>().enabled = false;

                    water_gold_button.GetComponent<Button>().interactable = true;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(water_gold_button, "need"), "count").GetComponent<Text>().color = Color.black;
                }
                else
                {
                    CommonIncludes.getChildGameObject(water_gold_button, "icon").GetComponent<Canvas>().enabled = false;
                    CommonIncludes.getChildGameObject(water_gold_button, "icon_dark").GetComponent<Canvas>().enabled = true;

                    water_gold_button.GetComponent<Button>().interactable = false;

                    CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(water_gold_button, "need"), "count").GetComponent<Text>().color = Color.red;
                }
            }
        }

        public void pressButton(Button _button)
        {
            // The old marker is hidden first on every path, including the confirming press, so
            // after a confirm no marker is visible even though current_button still holds that
            // button.
            if (current_button != null)
                CommonIncludes.getChildGameObject(current_button, "marker").GetComponent<Image>().enabled = false;

            // A second press on the already selected button confirms the build instead of
            // reselecting. Because current_button is kept, each further press on it calls
            // buildButtonPress again.
            if (current_button == _button.gameObject)
            {
                CLevelController.Instance.buildButtonPress();
                return;
            }

            current_button = _button.gameObject;

            CommonIncludes.getChildGameObject(current_button, "marker").GetComponent<Image>().enabled = true;

            // A building is now chosen, so the shared BuildButton becomes usable.
            CommonIncludes.getChildGameObject(gameObject, "BuildButton").GetComponent<Button>().interactable = true;
        }

        /// <summary>
        /// Reads activeSelf, the object's own flag, so it reports true even while a parent object
        /// is inactive.
        /// </summary>
        public bool isVisible()
        {
            if (gameObject.activeSelf)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Drops any selection and disables BuildButton before showing or hiding, so the next
        /// opening starts with nothing marked.
        /// </summary>
        public void setVisible(bool b)
        {
            if (current_button != null)
            {
                CommonIncludes.getChildGameObject(current_button, "marker").GetComponent<Image>().enabled = false;
                current_button = null;
            }

            CommonIncludes.getChildGameObject(gameObject, "BuildButton").GetComponent<Button>().interactable = false;

            gameObject.SetActive(b);
        }

        /// <summary>
        /// Any type other than BUILD_PANEL_GROUND shows the water set. Unlike the one-argument
        /// overload, this one clears the selection but leaves BuildButton's interactable state as
        /// it was.
        /// </summary>
        public void setVisible(bool b, BUILD_PANEL_TYPE _type)
        {
            if (current_button != null)
            {
                CommonIncludes.getChildGameObject(current_button, "marker").GetComponent<Image>().enabled = false;
                current_button = null;
            }

            if (_type == BUILD_PANEL_TYPE.BUILD_PANEL_GROUND)
            {
                mill_button.gameObject.SetActive(true);
                lumbercamp_button.gameObject.SetActive(true);
                mine_button.gameObject.SetActive(true);

                water_food_button.gameObject.SetActive(false);
                water_wood_button.gameObject.SetActive(false);
                water_gold_button.gameObject.SetActive(false);
            }
            else
            {
                mill_button.gameObject.SetActive(false);
                lumbercamp_button.gameObject.SetActive(false);
                mine_button.gameObject.SetActive(false);

                water_food_button.gameObject.SetActive(true);
                water_wood_button.gameObject.SetActive(true);
                water_gold_button.gameObject.SetActive(true);
            }

            current_panel_type = _type;

            // Activation comes last, so the right button set is already in place when the panel
            // becomes visible and OnGUI starts repainting.
            gameObject.SetActive(b);
        }

        /// <summary>
        /// Returns the selected button's GameObject name, or an empty string when nothing is
        /// selected, which is also the state after either setVisible call.
        /// </summary>
        public string getCurrentButtonName()
        {
            if (current_button != null)
                return current_button.name;
            else
                return string.Empty;
        }
    }
}
