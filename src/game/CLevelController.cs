/*
 * Runs one level's running state: a resource store, an inventory of named objects, a list of
 * placed buildings, and counters for elapsed time, resources collected and buildings built. Other
 * objects call the add, remove and ConsiderPrice methods, which change the stored CResource,
 * refresh the five resource labels, and spawn flying IncomeText prefabs with a sound. OnEnable
 * creates the containers and sets the static Instance. Start then may swap in the level config's
 * start resource, and it computes the maximum repute that is shown after the repute value. Update
 * accumulates time, reads Escape and the cheat keys, and after three seconds of fireworks calls
 * showLevelResultPanel, which hands off to CLevelResult.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game{
	public class CLevelController : MonoBehaviour{
		/// <summary>
		/// Upgrade limits per building type; Start overwrites all five from CLevelConfig when a
		/// config exists, so these defaults only matter without one.
		/// </summary>
		public int mill_upgrade_count = 2;
		public int mine_upgrade_count = 2;
		public int lumbercamp_upgrade_count = 2;
		
		public int fairy_upgrade_count;
		public int atelier_upgrade_count;

		public Text food_text;
		public Text wood_text;
		public Text gold_text;
		public Text stone_text;
		public Text repute_text;
		/// <summary>
		/// Suffix for the repute label, set by instanttiateMaxRepute to "/" plus the summed repute;
		/// it stays empty until Start runs, so the label reads e.g. "120/300" only afterwards.
		/// </summary>
		string maxRepute = "";

		public Image build_panel;
		/// <summary>
		/// Parent transform for every spawned IncomeText object.
		/// </summary>
		public Transform incomParent;

		//хранение ресурсов
		CResource resource;
		List<CInventoryObject> inventory_list;
		//для определения когда мыша с погодой, отрицаем все нажатия в этот момент
		public bool mouse_with_weather;		
		//при показе панели стройки хранитм какой объект в текущий момент возможно строить
		CUniversalObject current_press_object;	
		//во время нажатия показываем баббл, по его завершении hit_behind в одну сторону не срабатывает, так как мы его убираем
		CUniversalObject current_hit_object;		
		/// <summary>
		/// Negative means idle; setLevelComplete sets it to 0 to start counting, and Update resets
		/// it to -1 once it passes 3 seconds.
		/// </summary>
		float firework_timer = -1f;
		/// <summary>
		/// Set in OnEnable, so the most recently enabled controller is the one other classes reach.
		/// </summary>
		public static CLevelController Instance {get; private set;}
		public int max_level_repute {get; private set;}
		/// <summary>
		/// This and bonus_income_resource_percent are only accumulated, by addBonusIncomeResource
		/// and addBonusIncomeResourcePercent; this class never reads them back.
		/// </summary>
		public CResource bonus_income_resource {get; private set;}
		public CResource bonus_income_resource_percent {get; private set;}
		/// <summary>
		/// Running total of everything added through addResourceByType and addResource;
		/// removeResource does not subtract from it, so it only grows.
		/// </summary>
		public CResource all_level_resource {get; private set;}
		/// <summary>
		/// Filled by addObject; the lookup, count and danger methods scan it linearly in insertion
		/// order.
		/// </summary>
		public List<CUniversalObject> objects_list {get; private set;}

		public Button tmp_go_to_map;					//временаная кнопка возврата в меню

		public float time_taken { get; private set;}	//время уровня
		public int resource_collected { get; private set;}	//собрано всего ресусов
		public int buildings_built { get; private set;}	//построено зданий	
		GameObject level_results_panel;					//панелька показывающая результаты уровня
		GameObject in_game_menu_panel;					//панель меню
		Animator fireworks;								//фейверк который должен сработать по завершению уровня
		/// <summary>
		/// Turns on the debug keys in Update; Start replaces it with CGameController's
		/// GAME_PLAY_CHEATS when that controller exists.
		/// </summary>
		bool CHEATS = true;
		bool is_level_complete;							//уровень завершен	
		public AudioClip	add_resource_clip;			//звук добавления ресурса
		public AudioClip	add_inventory_clip;			//звук добавления волшебного объекта
		public AudioClip	end_level_clip;				//звук завершения уровня
		public AudioClip	repute_collect_clip;			//звук полкчения удачи

		
		
		/// <summary>
		/// OnEnable runs before Start, so Instance and the containers exist before Start may
		/// replace resource; enabling the object again recreates them and drops all held resources,
		/// objects and inventory.
		/// </summary>
		void OnEnable(){
				gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
	        	Instance = this;
	        	resource = new CResource();
	        	bonus_income_resource = new CResource();
	        	bonus_income_resource_percent = new CResource();
	        	all_level_resource = new CResource();
	        	objects_list = new List<CUniversalObject>();
	        	inventory_list = new List<CInventoryObject>();
        }

        //функция возвращает количесво указанного ресурса 
		public int getResourceByType(RESOURCE_TYPE type)
		{
            return resource.get(type);
		}

        public CResource getResource()
        {
            return resource;
        }
        
        //функция добавляет какой то ресурс
		public void addResourceByType(RESOURCE_TYPE type, int count)
		{	
			// A zero count skips the label refresh, animation and sound; negative counts are not
			// filtered and pass straight through.
			if (count == 0)
				return;
			
			resource.add(type, count);
			all_level_resource.add(type, count);
			updateResourceStrings();
			// Repute is stored and totalled but kept out of resource_collected, the figure the
			// results panel shows.
			if (type != RESOURCE_TYPE.E_REPUTE)
				resource_collected += count;
			
			showIncomeText(type, count);
			// Relies on the AudioSource that Start adds, so this must not run before Start.
			AudioSource source = gameObject.GetComponent<AudioSource>();
			source.volume = CSoundManager.Instance ? CSoundManager.Instance.sound_volume : 1f;
			source.clip = add_resource_clip;
			source.Play();
		}
        
        //функция добавляет ресурсы сразу все какие есть
 		public void addResource(CResource res, bool need_show = true)
        {
			// An all-empty CResource is ignored entirely, with no sound.
			if (res.isNull())
				return;
			resource.add(res);
			all_level_resource.add(res);
			updateResourceStrings();
			// Only the four material types are summed, so repute stays out of resource_collected
			// just as in addResourceByType.
			resource_collected += (res.food + res.wood + res.gold + res.stone);
			if (need_show)
			{
				// showIncomeText returns on zero, so only the nonzero types spawn a flying label.
				showIncomeText(RESOURCE_TYPE.E_FOOD, res.food);
				showIncomeText(RESOURCE_TYPE.E_WOOD, res.wood);
				showIncomeText(RESOURCE_TYPE.E_GOLD, res.gold);
				showIncomeText(RESOURCE_TYPE.E_REPUTE, res.repute);
				showIncomeText(RESOURCE_TYPE.E_STONE, res.stone);
			}
			AudioSource source = gameObject.GetComponent<AudioSource>();
			source.volume = CSoundManager.Instance ? CSoundManager.Instance.sound_volume : 1f;
			source.clip = add_resource_clip;
			source.Play();
        }
		
		//анимация добавления определеннного ресурса
		void showIncomeText(RESOURCE_TYPE type, int count)
		{
			if (count == 0)
				return;
			// Each call instantiates a fresh prefab; its coroutine runs on this controller, so it
			// stops if this object is deactivated.
			GameObject income_prefab = (GameObject)Instantiate(Resources.Load("IncomeText"));
			income_prefab.transform.SetParent(incomParent);
			// The label flies toward the unit controller's door position, converted into this
			// canvas's local coordinates by interfacePosition.
			Vector3 fly_awaypos = interfacePosition(CUnitController.Instance.door_position);
			StartCoroutine(income_prefab.GetComponent<CIncomeText>().show(count, type, fly_awaypos));
		}
		
		//функция добавляет рандомный ресурс
	    public void addRandomRes(Vector3 pos)
		{
			RESOURCE_TYPE[] rt = new RESOURCE_TYPE[] { RESOURCE_TYPE.E_FOOD, RESOURCE_TYPE.E_GOLD, RESOURCE_TYPE.E_STONE, RESOURCE_TYPE.E_WOOD };
			int type_id = UnityEngine.Random.Range(0, rt.Length);
			RESOURCE_TYPE type = rt[type_id];
			// Range with int bounds excludes the maximum, so the multiplier is 0 to 5 and the
			// count is 20, 25, up to 45; e.g. 3 gives 35.
			int count = UnityEngine.Random.Range(0, 6) * 5 + 20;
			// addResourceByType already spawns one label flying to the door; the prefab below adds
			// a second one flying to pos.
			addResourceByType(type, count);
			GameObject income_prefab = (GameObject)Instantiate(Resources.Load("IncomeText"));
			income_prefab.transform.SetParent(incomParent);
			StartCoroutine(income_prefab.GetComponent<CIncomeText>().show(count, type, pos));
		}


		public void addReputeRes(int count, Vector3 worldPosition)
		{
			RESOURCE_TYPE type = RESOURCE_TYPE.E_REPUTE;
			addResourceByType(type, count);
			// Converts the world point into this transform's local space directly, unlike the
			// viewport mapping used by interfacePosition.
			Vector3 fly_awaypos = transform.InverseTransformPoint(worldPosition);
			// Replaces the clip that addResourceByType just started, so the repute sound cuts off
			// the add-resource sound; the volume is left as the source already has it.
			AudioSource source = gameObject.GetComponent<AudioSource>();
			source.clip = repute_collect_clip;
			source.Play();
			GameObject income_prefab = (GameObject)Instantiate(Resources.Load("IncomeText"));
			income_prefab.transform.SetParent(incomParent);
			StartCoroutine(income_prefab.GetComponent<CIncomeText>().show(count, type, fly_awaypos));
		}
        
        //функция убирает ресурс
		public void removeResource(CResource res)
		{
			// No sufficiency check is made here; enoughResources is the matching test.
			resource.remove(res);
			updateResourceStrings();
		}
		
		void Start () 
		{
			if (CLevelConfig.Instance)
			{
				// Replaces the resource made in OnEnable; all_level_resource does not receive the
				// starting amount.
				resource = CLevelConfig.Instance.start_resorce;
				
				mill_upgrade_count = CLevelConfig.Instance.mill_upgrade_count;
				mine_upgrade_count = CLevelConfig.Instance.mine_upgrade_count;
				lumbercamp_upgrade_count = CLevelConfig.Instance.lumbercamp_upgrade_count;	
				
				fairy_upgrade_count = CLevelConfig.Instance.fairy_upgrade_count;	
				atelier_upgrade_count = CLevelConfig.Instance.atelier_upgrade_count;
			}
			
			// Profile property "difficulty" equal to 1 selects the no-timer top bar; any other
			// value, or no profile manager, keeps the timer bar.
			bool difficulty = false;
			if (CProfileManager.Instance)
				if (CProfileManager.Instance.current_profile.getProperty("difficulty") == 1)
					difficulty = true;

			// GameObject.Find only returns active objects, so both bars must be active in the
			// scene when Start runs.
			GameObject.Find("bg_top_timer").SetActive(!difficulty);
			GameObject.Find("bg_top_no_timer").SetActive(difficulty);

			// The add and sound methods fetch this source with GetComponent, which is why they
			// depend on Start having run.
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.loop = false;

			// Must come before updateResourceStrings so the first label already carries the max
			// repute suffix.
			instanttiateMaxRepute();
			
			updateResourceStrings();
			if (CommonIncludes.getChildGameObject(gameObject, "fireworks"))
			{
				fireworks = CommonIncludes.getChildGameObject(gameObject, "fireworks").GetComponent<Animator>();
				fireworks.gameObject.SetActive(false);
			}
			if (CommonIncludes.getChildGameObject(gameObject, "level_number_text") && TextReplaceController.instance && CGameController.Instance)
			{
				string level_text = string.Empty;
                int current_level = 0;
                if (CGameController.Instance)
                {
                    current_level = CGameController.Instance.current_level;
                }

				// Shown number is the level modulo 100, with a suffix above 100: 105 gives "5(A)",
				// 1012 gives "12(B)", and 42 stays "42".
				string current_real_level = (current_level % 100).ToString();
				if (current_level > 100)
					current_real_level += (current_level > 1000)?"(B)":"(A)";				
				
				level_text = TextReplaceController.instance.getTextWithParameter<string>("Level", current_real_level);
				CommonIncludes.getChildGameObject(gameObject, "level_number_text").GetComponent<Text>().text = level_text;
			}
			level_results_panel = CommonIncludes.getChildGameObject(gameObject, "level_result_panel");
			in_game_menu_panel = CommonIncludes.getChildGameObject(gameObject, "in_game_menu");


			if (CGameController.Instance)
			{
				CHEATS = CGameController.Instance.GAME_PLAY_CHEATS;
				// Outside collector mode the guide button is hidden and the remaining buttons are
				// moved to y = -53.
				if (!CGameController.Instance.COLLECTOR_MODE)
				{
					CommonIncludes.getChildGameObject(in_game_menu_panel, "guide_button").SetActive(false);
					RectTransform buttons = CommonIncludes.getChildGameObject(in_game_menu_panel, "buttons").GetComponent<RectTransform>();
					buttons.anchoredPosition = new Vector2(0f, -53f);
				}
			}
			// Applies the profile volume to scene sources before play continues.
			setAllSoundVolume();
		}

		/// <summary>
		/// Sums the repute income of every stage of every CUniversalObject in the scene to get
		/// max_level_repute. For upgrade-like facilities, only as many empty-worker stages as the
		/// level config allows for that type are counted, and scanning of that object stops at the
		/// next one. Objects without the component get int.MaxValue and never stop. Example with a
		/// limit of 2 and stages [empty, empty, empty]: the first two count, and the third breaks
		/// the loop.
		/// </summary>
		void instanttiateMaxRepute()
		{
			int reputeSumm = 0;
			foreach(CUniversalObject uO in FindObjectsOfType<CUniversalObject>())
			{
				CObjectBuildLikeUpgrade facility = uO.GetComponent<CObjectBuildLikeUpgrade>();
				int upgradeCount = facility? CLevelConfig.Instance.GetUprgadeCountByType(facility.upgradeType) : int.MaxValue;
				int vacantCount = 0;
				for(int i = 0; i < uO.config.arr_stage.Length; i++)
				{
					CStage stage= uO.config.arr_stage[i];
					
					// The empty stage that passes the limit check is itself added to the sum,
					// since it falls through to the lines below.
					if (stage.worker_type == E_PEOPLE_TYPE.E_EMPTY)
					{
						if (vacantCount >= upgradeCount)
							break;
						vacantCount++;
					}

					// Dragon stages with zero work time are left out of the sum.
					if (stage.worker_type == E_PEOPLE_TYPE.E_DRAGON && stage.work_time == 0)
						continue;

					if (stage.income.income_res.repute > 0)
						Debug.Log(stage.income.income_res.repute + "; " + stage.stage_name + "; " + uO.config.name);
					reputeSumm += stage.income.income_res.repute;
				}
			}
			
			Debug.Log("reputeSumm =" + reputeSumm);
			max_level_repute = reputeSumm;
			maxRepute = "/" + reputeSumm;
		}

		void Update () 
		{
			time_taken += Time.deltaTime;	//засекаем время прохождения ровна
			//если уровень завершен - запускаем фейрверк и показываем панельку результаты
			if (firework_timer >= 0)
			{
				// Time.deltaTime is 0 while the menu sets timeScale to 0, so both time_taken and
				// the firework wait pause with it.
				firework_timer += Time.deltaTime;
				if (firework_timer > 3f)
				{
					firework_timer = -1f;
					showLevelResultPanel();
				}
			}
			// Escape only opens the menu; closing goes through showInGameMenu(false) elsewhere.
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				showInGameMenu(true);
			}

			// Debug keys: 1 to 4 add 50 of one material, 5 to 7 add inventory objects, Q and A add
			// repute, C wipes and saves the profile properties, and keypad Enter completes the
			// level.
			if (CHEATS)
			{
				if (Input.GetKeyUp(KeyCode.Alpha1))
					addResourceByType(RESOURCE_TYPE.E_FOOD, 50);
				if (Input.GetKeyUp(KeyCode.Alpha2))
					addResourceByType(RESOURCE_TYPE.E_WOOD, 50);
				if (Input.GetKeyUp(KeyCode.Alpha3))
					addResourceByType(RESOURCE_TYPE.E_GOLD, 50);
				if (Input.GetKeyUp(KeyCode.Alpha4))
					addResourceByType(RESOURCE_TYPE.E_STONE, 50);
				
				if (Input.GetKeyUp(KeyCode.Alpha5))
					addInventoryObject("crystals", 1, true);
				if (Input.GetKeyUp(KeyCode.Alpha6))
					addInventoryObject("rag", 1, true);
				if (Input.GetKeyUp(KeyCode.Alpha7))
					addInventoryObject("fairy", 1, true);
				
				if (Input.GetKeyUp(KeyCode.Q))
					addResourceByType(RESOURCE_TYPE.E_REPUTE, 50);
				if (Input.GetKeyUp(KeyCode.A))
					addResourceByType(RESOURCE_TYPE.E_REPUTE, 1000);
				
				if (Input.GetKeyUp(KeyCode.C))
				{
					CProfileManager.Instance.current_profile.removeAllProperty();
					CProfileManager.Instance.saveProfile();	
				}
				
				if (Input.GetKeyUp(KeyCode.KeypadEnter))
					setLevelComplete();
			}
		}
		
		void updateResourceStrings()
		{
			// Called after every resource change so the labels never lag the stored values.
			food_text.text = resource.food.ToString();
			wood_text.text = resource.wood.ToString();
			gold_text.text = resource.gold.ToString();
			stone_text.text = resource.stone.ToString();
			repute_text.text = resource.repute.ToString()+maxRepute;
		}

		//добавляем объект в список всех объектов дабы можно было проверить все наличие бадугов одного вида
		public void addObject(CUniversalObject _obj)
		{
			// A dangerous object marks the waypoint at its place position as soon as it is
			// registered.
			if (_obj.config.danger)
				CWaypoins.Instance.getPoint(_obj.place_pos).setDanger(true);
			objects_list.Add(_obj);
		}
		
		/// <summary>
		/// Recomputes the waypoint flag: it stays dangerous if any listed object at that position
		/// has a dangerous config, and is cleared otherwise.
		/// </summary>
		public void updatePointDanger(int _place_pos)
		{
			foreach (CUniversalObject _obj in objects_list)
			{
				if (_obj.place_pos == _place_pos)
				{
					if (_obj.config.danger)
					{
						CWaypoins.Instance.getPoint(_place_pos).setDanger(true);
						return;
					}
				}
			}
			CWaypoins.Instance.getPoint(_place_pos).setDanger(false);
		}
		
		//функция возвращает указанный объект
		public CUniversalObject getObjectByName(string _name)
		{
			// Returns the first match in insertion order, or null when no object has that config
			// name.
			foreach (CUniversalObject _obj in objects_list)
			{
				if (_obj.config.name == _name)
					return _obj;
			}
			return null;
		}
		
		//функция возвращает количество данных объектов, как строящихся так и нет
		public int getObjectCount(string _name)
		{
			int _count = 0;
			foreach (CUniversalObject _obj in objects_list)
			{
				if (_obj.config.name == _name)
					_count++;
			}
			return _count;
		}

		/// <summary>
		/// Same count, limited to objects whose config is at the given stage.
		/// </summary>
		public int getObjectCount(string _name, int _stage)
		{
			int _count = 0;
			foreach (CUniversalObject _obj in objects_list)
			{
				if (_obj.config.name == _name && _obj.config.current_stage == _stage)
					_count++;
			}
			return _count;
		}
		
		//добавляем волшебный объект, если нужно с вылетающей надписью
		public void addInventoryObject (string _name, int _count, bool _need_show = false)
		{	
			// Only the shown path notifies the UI inventory and plays the sound; award progress
			// and the list update happen either way.
			if (_need_show)
			{
				CUIinventory.Instance.addInventoryObject(_name, _count);
				AudioSource source = gameObject.GetComponent<AudioSource>();
				source.volume = CSoundManager.Instance ? CSoundManager.Instance.sound_volume : 1f;
				source.clip = add_inventory_clip;
				source.Play();
			}
			
			// Progress key is the object name plus "_ready", raised by the added count.
			CInGameAwards.Instance.addProgress(_name + "_ready", _count);
			
			// Merges into an existing entry by name; otherwise a new entry is appended.
			foreach (CInventoryObject io in inventory_list)
			{
				if (io.name == _name)
				{
					io.count += _count;
					return;
				}
			}
			CInventoryObject new_io = new CInventoryObject(_name, _count, _need_show);
			inventory_list.Add(new_io);
		}
		
		//удаляем волшебный объект
		public void removeInventoryObject (string _name, int _count)
		{
			// The UI is told before the list is searched, even when no entry has that name.
			CUIinventory.Instance.removeInventoryObject(_name, _count);
			foreach (CInventoryObject io in inventory_list)
			{
				if (io.name == _name)
				{
					io.count -= _count;
					// The entry is dropped at zero or below; the return right after Remove keeps
					// the foreach from stepping through the changed list.
					if (io.count <= 0)
						inventory_list.Remove(io);

					return;
				}
			}
		}
		
		//функция возвращает количество воьшебного объекта
		public int getInventoryObjectCount (string _name)
		{
			// Names that are not held count as 0.
			foreach (CInventoryObject io in inventory_list)
			{
				if (io.name == _name)
					return io.count;
			}
			return 0;
		}
		
		//************************БАББЛ************************
		//показываем инфо по объекту
		public void showBubble(CUniversalObject _object)
		{
			// Remembered so other code can tell which object the bubble belongs to.
			current_hit_object = _object;
			GetComponent<CBubble>().showObjectBubble(_object);
		}
		
		//прячем инфо
		public void hideBubble()
		{
			current_hit_object = null;
			GetComponent<CBubble>().hideBubble();
		}
		//**********************БАББЛ_END**********************


		//*********************UI_PANEL**********************
		//есть ли панели ui которые все блокируют, пока игрок не решит сначала с диалогом
		public bool isUIPanelVisible()
		{
			// True when any blocking panel is open or the level is complete; dialog, craft and
			// artefact panels are checked only when their components exist.
			bool dialog = false;
			bool craft = false;
			bool inventory = false;
			if (GetComponent<CDialog>())
				dialog = GetComponent<CDialog>().dialog_panel.activeSelf;
			if (CCraftController.Instance)
				craft = CCraftController.Instance.panel_visible;
			if (FindObjectOfType<СUseArtefactsController>())
				inventory = FindObjectOfType<СUseArtefactsController>().gameObject.activeSelf;

			return build_panel.GetComponent<CBuildPanel>().isVisible() || level_results_panel.activeSelf || dialog || craft || is_level_complete || in_game_menu_panel.activeSelf || inventory;

		}
		
		//показываем панельку стройки
		public void showBuildPanel(CUniversalObject _obj, BUILD_PANEL_TYPE _panel_type)
		{
			// Kept until buildButtonPress or hideBuildPanel, so buildButtonPress needs a preceding
			// showBuildPanel.
			current_press_object = _obj;
			build_panel.GetComponent<CBuildPanel>().setVisible(true, _panel_type);
		}
		
		//прячем панельку стройки
		public void hideBuildPanel()
		{
			build_panel.GetComponent<CBuildPanel>().setVisible(false);
			current_press_object = null;
		}
		
		//вызывается когда нажали на кнопку стройки, активирует соответствующую кнопку в панельке стройки у нужного объекта
		public void buildButtonPress()
		{
			// The button name is read before hiding, while the panel still holds its selection.
			string _name = build_panel.GetComponent<CBuildPanel>().getCurrentButtonName();
			build_panel.GetComponent<CBuildPanel>().setVisible(false);
			current_press_object.gameObject.GetComponent<SpecificFunctions>().buildButtonPress(_name);
			current_press_object = null;
		}
		
		//*********************UI_PANEL_END********************

        //функция вызывается по нажатию кнопки (Back or Continue)	
		public void moveToScene(Button _button)
		{
			// Continue routes levels 13 and 103 to NagScreen in demo builds; otherwise, and for
			// all other levels, it goes to the config's next_cartoon scene if set, else MapScene.
			// Other button names do nothing.
			if (_button.gameObject.name == "continue_button")
			{
				if (CGameController.Instance.current_level == 13 || CGameController.Instance.current_level == 103)
				{
					if (CGameController.Instance.DEMO_BUILD)
						CSceneManager.Instance.moveToScene("NagScreen", false);
					else
					{
						if (CLevelConfig.Instance.next_cartoon != string.Empty)
							CSceneManager.Instance.moveToScene(CLevelConfig.Instance.next_cartoon);
						else
							CSceneManager.Instance.moveToScene("MapScene");
					}
				}
				else
				{
					if (CLevelConfig.Instance.next_cartoon != string.Empty)
						CSceneManager.Instance.moveToScene(CLevelConfig.Instance.next_cartoon);
					else
						CSceneManager.Instance.moveToScene("MapScene");				
				}
				
			}
			else if (_button.gameObject.name == "restart_button")
			{
				// Reloads the scene currently loaded.
				CSceneManager.Instance.moveToScene(Application.loadedLevelName);
			}
		}

		public void moveToScene(string scene_name)
		{
			CSceneManager.Instance.moveToScene(scene_name);
		}

		public void showInGameMenu(bool b)
		{
			// While open, time is frozen and all sources except the sound manager's are paused.
			in_game_menu_panel.SetActive(b);
			setAllSoundPause(b);
			Time.timeScale = b?0:1;
			CSoundManager.Instance.buttonClick();
		}

		public void showSimplePanel(string title)
		{
			GameObject yes_no_panel = CommonIncludes.getChildGameObject(in_game_menu_panel, "simple_panel");
			CommonIncludes.getChildGameObject(yes_no_panel, "title").GetComponent<Text>().text = TextReplaceController.instance.getTextByKey(title);
			yes_no_panel.SetActive(true);
			CSoundManager.Instance.buttonClick();
		}
		
		public void setSinglePanelDelegate(string scene_name)
		{
			// "currentLevel" stands for the scene loaded now.
			if (scene_name == "currentLevel")
				scene_name = Application.loadedLevelName;

			GameObject yes_no_panel = CommonIncludes.getChildGameObject(in_game_menu_panel, "simple_panel");
			// Clearing listeners first keeps repeated calls from stacking several scene changes on
			// one click.
			CommonIncludes.getChildGameObject(yes_no_panel, "yes_button").GetComponent<Button>().onClick.RemoveAllListeners();
			CommonIncludes.getChildGameObject(yes_no_panel, "yes_button").GetComponent<Button>().onClick.AddListener(() => 
			{
				moveToScene(scene_name);
			});
		}
		
		public void addBuildingsCount()
		{
			buildings_built++;
		}

        //вызывается из объекта которое  я должен был построить!, когда зал завершен
		public void setLevelComplete()
		{
	        // Guard makes repeat calls, such as the cheat key, no-ops.
	        if (!is_level_complete)
	        {
	        	is_level_complete = true; 
				CUnitController.Instance.endLevelDance();
				AudioSource source = gameObject.GetComponent<AudioSource>();
				source.volume = CSoundManager.Instance ? CSoundManager.Instance.sound_volume : 1f;
				source.clip = end_level_clip;
				source.Play();
				// Fireworks is found in Start; with it, Update opens the results panel 3 seconds
				// later.
				if (fireworks)	//если есть фейррверк, то запускаем 
				{
					firework_timer = 0f;
					fireworks.gameObject.SetActive(true);
					fireworks.Play("start", -1, 0);
				}
				else			//если нет то сразу показываем панельку результаты
				{
					showLevelResultPanel();
				}				
			}
		}
		
		//функция показывает панель результатов уровня
		void showLevelResultPanel()
		{	
			// Includes inactive children, since the results panel starts hidden.
			gameObject.GetComponentsInChildren<CLevelResult>(true)[0].show();
		}
		
		/// <summary>
		/// Maps a world point to coordinates centred on this canvas: the viewport point (0 to 1) is
		/// scaled by the canvas size and shifted by half, and x is scaled by the camera aspect
		/// relative to 16:9. Example: a 1920x1080 canvas, viewport (0.75, 0.5) and a 16:9 camera
		/// give (480, 0).
		/// </summary>
		public Vector3 interfacePosition(Vector3 pos)
		{
			RectTransform ui_rect = GetComponent<RectTransform>();
			Vector2 ViewPortPoint = Camera.main.WorldToViewportPoint(pos);
			float aspect = Camera.main.aspect/(16f/9f);
			Vector2 fly = new Vector2(
				(ViewPortPoint.x * ui_rect.sizeDelta.x - ui_rect.sizeDelta.x * .5f) * aspect, 
				ViewPortPoint.y * ui_rect.sizeDelta.y - ui_rect.sizeDelta.y * .5f);
			return fly;
		}
		
		public void setAllSoundVolume()
		{
			// Profile volume when a profile manager exists, else full volume.
			float vol = CProfileManager.Instance?CProfileManager.Instance.current_profile.sound_volume:1.0f;
			AudioSource[] _audios_list = FindObjectsOfType<AudioSource>();
			foreach (AudioSource _source in  _audios_list)
			{	
				// Sources on the sound manager's object keep their own volume.
				if (_source.gameObject.GetComponent<CSoundManager>() == null)
				{
					_source.volume = vol;
				}
			}
		}
		
		//delay or not delay
		public void setAllSoundPause(bool b)
		{
			AudioSource[] _audios_list = FindObjectsOfType<AudioSource>();
			foreach (AudioSource _source in  _audios_list)
			{	
				if (_source.gameObject.GetComponent<CSoundManager>() == null)
				{
					if(b)
						_source.Pause();
					else
						_source.UnPause();
				}
			}
		}
		
		//есть ли достаточно ли ресурсов для постройки - используется на кнопке
		public bool enoughResources(CStageNeed need)
		{
			// Resources are checked first, then each required inventory object; an empty object
			// list leaves only the resource test.
			if (!resource.isLargerThan(need.need_res))
				return false;
			foreach (CObjectCount _inventory in need.need_object)
			{
				if (getInventoryObjectCount(_inventory.object_name) < _inventory.count)
					return false;
			}
			return true;
		}
		
		//есть ли достаточно ли ресурсов для постройки - используется на кнопке
		public bool enoughResources(CStageUpgrade need)
		{
			return enoughResources(need.need);
		}

		/// <summary>
		/// Same test as enoughResources, taking the resource and object requirements separately.
		/// </summary>
		public bool EnoughtResourses(CResource need_res, List<CObjectCount> need_object)
		{
			if (!getResource().isLargerThan(need_res))
				return false;
			foreach (CObjectCount _inventory in need_object)
			{
				if (getInventoryObjectCount(_inventory.object_name) < _inventory.count)
					return false;
			}
			return true;
		}
		
		//вычитаем ресурсы за постройку объекта
		public void ConsiderPrice(CStageNeed need)
		{
			// Deducts without checking, so it is paired with a prior enoughResources call.
			removeResource(need.need_res);
			foreach (CObjectCount _inventory in need.need_object)
				removeInventoryObject(_inventory.object_name, _inventory.count);
		}
		
		//вычитаем ресурсы за постройку объекта
		public void ConsiderPrice(CStageUpgrade need)
		{
			ConsiderPrice(need.need);
		}
		
		/// <summary>
		/// Raises by count every income of the given type that is already above zero, both in each
		/// listed object's upgrade price and in every stage; zero incomes stay zero. Example: a
		/// stage with 10 food and count 5 becomes 15. The config data itself is changed.
		/// </summary>
		public void addExistResourcesIncome(int count, RESOURCE_TYPE type)
		{
			foreach (CUniversalObject u in objects_list)
			{
				if (u.config.upgrade_price.income.get(type) > 0)
					u.config.upgrade_price.income.add(type, count);
				
				foreach (CStage s in u.config.arr_stage)
				{
					if (s.income.income_res.get(type) > 0)
					{
						Debug.Log("name = "+u.name+"  stage = "+s.stage_name+"  count = "+s.income.income_res.get(type));
						s.income.income_res.add(type, count);
					}
				}
			}
		}
		
		public void addBonusIncomeResource(int count, RESOURCE_TYPE type)
		{
			bonus_income_resource.add(type, count);
		}
		
		public void addBonusIncomeResourcePercent(int count, RESOURCE_TYPE type)
		{
			bonus_income_resource_percent.add(type, count);
		}
	}

}
