/*
 * Builds one craft button per recipe in the scene's CLevelConfig, keeps each button lit and
 * clickable only while the level's resources and inventory cover that recipe, and performs the
 * craft on click. CCraftConfig turns a serialized craft_object_type into costs, a produced object
 * name and weather data when config runs, and Awake runs it once per recipe before anything reads
 * those values. The craft_objects and buttons lists are filled in the same loop, so index i in one
 * always matches index i in the other. Every click, hover and per-frame check goes through that
 * shared index. Weather recipes start a gold weather effect and an 8 second button cooldown
 * instead of adding an item to the inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace game
{

	[System.Serializable]
	public class CCraftConfig
	{
		public E_CRAFT_TYPE craft_type { get; private set; }

		public CResource need_res { get; private set; }
		public List<CObjectCount> need_object { get; private set; }
		public string income_object_name { get; private set; }
		public E_CRAFT_OBJECT_TYPE craft_object_type;
		public string name { get; private set; }
		public bool isWeather { get; private set; }
		public E_WEATHER_STATES weatherType { get; private set; }
		/// <summary>
		/// A value of 1 marks a one-shot recipe whose button hides itself after a click; 4096 is
		/// the default for repeatable recipes.
		/// </summary>
		public int maxCraftCount { get; private set; }
		public CCraftConfig ()
		{
			need_object = new List<CObjectCount> ();
			need_res = new CResource ();
			maxCraftCount = 4096;
		}

		public CCraftConfig (E_CRAFT_OBJECT_TYPE _craft_object_type)
		{
			need_object = new List<CObjectCount> ();
			need_res = new CResource ();
			craft_object_type = _craft_object_type;
			maxCraftCount = 4096;
		}

		/// <summary>
		/// Appends costs to need_res and need_object and sets the result fields for the current
		/// craft_object_type. A type with no case keeps the constructor values: no costs, no
		/// weather, null names and a limit of 4096.
		/// </summary>
		public void config ()
		{
			isWeather = false;
			weatherType = E_WEATHER_STATES.E_NULL_WEATHER;
			switch (craft_object_type) {
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_DRESS:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_RAG;
					need_res.food = 70;
					need_object.Add (new CObjectCount ("rag", 2));
					income_object_name = "dress";
					name = "dress";
				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_DECOR:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_COLUMN;
					need_res.stone = 50;
					need_res.food = 30;
					income_object_name = "decor";
					name = "decoration";

				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_TOOLS:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_COLUMN;
					need_res.wood = 80;
					need_object.Add (new CObjectCount ("battery", 1));
					income_object_name = "tools";
					name = "tools";

				}
				break;
			// SUPER_WIND and SUPER_RAIN only set the limit to 1 and then jump into their _INF
			// case, which fills in the same recipe without touching maxCraftCount, so the _INF
			// variants keep 4096.
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_WIND:
				maxCraftCount = 1;
				goto case E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_WIND_INF;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_WIND_INF:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_WEATHER;
					need_res.gold = 80;
					need_object.Add (new CObjectCount ("craft_wind", 1));
					income_object_name = "craft_wind";
					name = "super_wind";

					isWeather = true;
					weatherType = E_WEATHER_STATES.E_GOLD_WIND;
				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_FURNITURE:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_RAG;
					need_res.wood = 80;
					need_object.Add (new CObjectCount ("rag", 3));
					income_object_name = "furniture";
					name = "furniture";

				}
				break;
			// Weather recipes list their own income object among the ingredients, so crafting one
			// consumes it, and pressCreateObjectButton never adds it back; here income_object_name
			// serves the button's name and sprite.
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_WAVE:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_WEATHER;
					need_res.food = 90;
					need_object.Add (new CObjectCount ("crystals", 5));
					need_object.Add (new CObjectCount ("craft_wave", 1));
					income_object_name = "craft_wave";
					name = "super_wave";

					isWeather = true;
					weatherType = E_WEATHER_STATES.E_GOLD_WAVE;
					maxCraftCount = 1;
				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_RAINBOW:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_WEATHER;
					need_res.food = 160;
					need_object.Add (new CObjectCount ("crystals", 6));
					need_object.Add (new CObjectCount ("craft_rainbow", 1));
					income_object_name = "craft_rainbow";
					name = "super_rainbow";
					isWeather = true;
					weatherType = E_WEATHER_STATES.E_GOLD_RAINBOW;
					maxCraftCount = 1;
				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_RAIN:
				maxCraftCount = 1;
				goto case E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_RAIN_INF;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_RAIN_INF:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_WEATHER;
					need_res.gold = 60;
					need_object.Add (new CObjectCount ("craft_rain", 1));
					income_object_name = "craft_rain";
					name = "super_rain";

					isWeather = true;
					weatherType = E_WEATHER_STATES.E_GOLD_RAIN;
				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_SUN:
				{

					craft_type = E_CRAFT_TYPE.E_CRAFT_WEATHER;
					need_res.gold = 100;
					need_object.Add (new CObjectCount ("craft_sun", 1));
					income_object_name = "craft_sun";
					name = "super_sun";

					isWeather = true;
					weatherType = E_WEATHER_STATES.E_GOLD_SUN;
					maxCraftCount = 1;
				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_SUPER_MOON:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_WEATHER;
					need_res.gold = 180;
					need_object.Add (new CObjectCount ("craft_moon", 1));
					income_object_name = "craft_moon";
					name = "super_moon";

					isWeather = true;
					weatherType = E_WEATHER_STATES.E_GOLD_MOON;
					maxCraftCount = 1;
				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_LAMP:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_CRYSTAL;
					need_res.wood = 40;
					need_object.Add (new CObjectCount ("crystals", 2));
					income_object_name = "lamp";
					name = "lamp";

				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_SPHERE:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_CRYSTAL;
					need_res.stone = 80;
					need_object.Add (new CObjectCount ("crystals", 4));
					income_object_name = "spirit_sphere";
					name = "spirit_sphere";

				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_BALLOON:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_RAG;
					need_res.gold = 40;
					need_object.Add (new CObjectCount ("rag", 2));
					income_object_name = "balloon";
					name = "balloon";
				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_BATTERY:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_COLUMN;
					need_res.gold = 60;
					need_object.Add (new CObjectCount ("crystals", 3));
					income_object_name = "battery";
					name = "battery";

				}
				break;
			// This is the only recipe with no resource cost; it needs one spirit_sphere and one
			// battery, which the SPHERE and BATTERY recipes produce.
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_REDUCER:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_COLUMN;
					need_object.Add (new CObjectCount ("spirit_sphere", 1));
					need_object.Add (new CObjectCount ("battery", 1));
					income_object_name = "reducer";
					name = "reducer";

				}
				break;
			case E_CRAFT_OBJECT_TYPE.E_CRAFT_CANNONBALL:
				{
					craft_type = E_CRAFT_TYPE.E_CRAFT_COLUMN;
					need_res.stone = 80;
					need_res.wood = 60;
					income_object_name = "cannonball";
					name = "cannonball";

				}
				break;


			}
		}
	}

	public class CCraftController : MonoBehaviour
	{
		public CraftButton craft_button_prefrab;
		private List<CCraftConfig> craft_objects;
		private List<CraftButton> buttons;
		/// <summary>
		/// Added to a button's world position to place the hover bubble to its left and below it.
		/// </summary>
		private Vector3 offset = new Vector3 (-1.7f, -0.7f);

		public static CCraftController Instance { get; private set; }
		public bool panel_visible { get; private set; }

		void OnEnable ()
		{
			Instance = this;
		}

		/// <summary>
		/// Reads recipes from the first CLevelConfig found in the scene, so one must exist when
		/// this object wakes.
		/// </summary>
		void Awake ()
		{
			panel_visible = false;
			craft_objects = new List<CCraftConfig> ();
			craft_objects.AddRange (FindObjectOfType<CLevelConfig> ().craft_objects);
			buttons = new List<CraftButton> ();
			for (int i = 0; i < craft_objects.Count; ++i) {
				CCraftConfig _conf = craft_objects [i];
				// config must run here, before the button is named and given its sprite, because
				// both read income_object_name.
				_conf.config ();
				CraftButton button = Instantiate<CraftButton> (craft_button_prefrab);
				buttons.Add (button);
				button.name = "craft_button_" + _conf.income_object_name;
				button.transform.SetParent (this.gameObject.transform);
				button.transform.localScale = new Vector3 (1, 1, 1);
				// The sprite is loaded from Resources under the produced object's name, for
				// example "dress" for the DRESS recipe.
				button.CraftImage.sprite = Resources.Load<Sprite> (_conf.income_object_name);

				button.lights.Stop ();
				// This is a per-iteration copy, because a lambda that captured i would share the
				// loop variable and see its final value.
				int button_index = i;
				button.Self.onClick.AddListener (() => {
					pressCreateObjectButton(button_index);
				});

				// One-shot recipes get a second click listener that hides the button; it is added
				// after the craft listener, so the craft runs first. They also enable the image on
				// the button's last child. Repeatable recipes are moved to the front of their
				// siblings instead.
				if (_conf.maxCraftCount <= 1) {
					button.Self.onClick.AddListener (() => {
						button.gameObject.SetActive (false);
					});
					button.transform.GetChild (button.transform.childCount - 1).GetComponent<Image> ().enabled = true;
				} else {
					button.transform.SetAsFirstSibling ();
				}

				setEventTrigger (button, button_index, !_conf.isWeather);
			}
			calculateAllCraftObjects ();
		}

		/// <summary>
		/// The button prefab must carry an EventTrigger component; each call adds one PointerEnter
		/// and one PointerExit entry.
		/// </summary>
		void setEventTrigger (CraftButton button, int i, bool showIncome)
		{
			EventTrigger trigger = button.GetComponent<EventTrigger> ();
			EventTrigger.Entry entry = new EventTrigger.Entry ();
			entry.eventID = EventTriggerType.PointerEnter;
			entry.callback.AddListener ((eventData) => {
				PointerEnter (i, showIncome);
			});
			trigger.triggers.Add (entry);

			entry = new EventTrigger.Entry ();
			entry.eventID = EventTriggerType.PointerExit;
			entry.callback.AddListener ((eventData) => {
				PointerExit ();
			});
			trigger.triggers.Add (entry);
		}

		void Update ()
		{
			calculateAllCraftObjects ();
		}

		/// <summary>
		/// Runs every frame. A button should glow when it is not cooling down and its recipe is
		/// affordable. The lights are toggled only on a mismatch, so Play is not restarted each
		/// frame.
		/// </summary>
		void calculateAllCraftObjects ()
		{
            for (int i = 0; i < craft_objects.Count; ++i) {
                bool need_set_play = !buttons[i].isCooldown && calculateCraftObject(craft_objects[i]);
                if (need_set_play != buttons[i].lights.isPlaying) {
                    if (buttons[i].lights.isPlaying) {
                        buttons[i].lights.Stop();
                    } else {
                        buttons[i].lights.Play();
                    }
                }
			    // Clickability follows the lights, so a button can be pressed only while it is
			    // lit.
			    buttons[i].Self.interactable = buttons[i].lights.isPlaying;
			}
		}

		/// <summary>
		/// Returns true only when a level controller exists, its resources pass isLargerThan
		/// against need_res, and every listed object is in stock. For example, DRESS (food 70, 2
		/// rag) fails with 1 rag however much food there is.
		/// </summary>
		bool calculateCraftObject (CCraftConfig _conf)
		{
			if (!CLevelController.Instance)
				return false;
			if (!CLevelController.Instance.getResource ().isLargerThan (_conf.need_res)) {
				return false;
			}
			foreach (var _res_object in _conf.need_object) {
				if (CLevelController.Instance.getInventoryObjectCount (_res_object.object_name) < _res_object.count) {
					return false;
				}
			}
			return true;
		}


		public void PointerEnter (int index, bool showIncome)
		{
			if (index < 0 || index >= craft_objects.Count) {
				return;
			}
			Vector3 pos = buttons [index].transform.position + offset;
			CLevelController.Instance.gameObject.GetComponent<CBubble> ().showButtonBubble (craft_objects [index], pos, showIncome);
		}

		public void PointerExit ()
		{
			CLevelController.Instance.gameObject.GetComponent<CBubble> ().hideBubble ();
		}

		/// <summary>
		/// Rechecks affordability, because interactable reflects the last Update and not this
		/// moment. Only after that are resources and ingredients removed and progress recorded.
		/// </summary>
		public void pressCreateObjectButton (int index)
		{
			if (index < 0 || index >= craft_objects.Count) {
				return;
			}			
			CCraftConfig _conf = craft_objects [index];
			if (!calculateCraftObject (_conf)) {
				return;
			}
			CLevelController.Instance.removeResource (_conf.need_res);
			foreach (var _res_object in _conf.need_object) {
				CLevelController.Instance.removeInventoryObject (_res_object.object_name, _res_object.count);
			}
			CInGameAwards.Instance.addProgress ("craft_ready", 1);
			// Weather recipes give no item: they start the gold weather and put the button on
			// cooldown. Other recipes add one income_object_name to the inventory.
			if (_conf.isWeather) {
				CWeatherController.Instance.StartGoldWeather (_conf.weatherType);
				StartCoroutine (buttonCooldown(buttons[index]));
			} else {
				CLevelController.Instance.addInventoryObject (_conf.income_object_name, 1, true);
			}
		}

		/// <summary>
		/// WaitForSeconds counts scaled time, so the cooldown stalls while Time.timeScale is 0.
		/// While isCooldown is set, calculateAllCraftObjects keeps the button dark and disabled.
		/// </summary>
		private IEnumerator buttonCooldown(CraftButton button) {
			button.isCooldown = true;
			yield return new WaitForSeconds(8);
			button.isCooldown = false;
		}
	}
}
