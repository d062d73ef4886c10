/*
 * Defines serializable data for configurable game objects, where each object has an ordered array
 * of stages and each stage holds its needs, income, worker, animation, dialog and sound settings.
 * CStageIncome adds and subtracts resource amounts and named object counts, and drops counts that
 * fall to zero or below. A stage's income is combined with the level controller's bonus income.
 * CObjectConfig keeps the current stage as an index counted from 1 and moves it by stage name,
 * with an optional percentage roll. CUserProfile stores player settings and a map of named integer
 * properties.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace game
{
		[System.Serializable]
		public class CObjectDialog
		{
				public string left;
				public string right;
				public string first_str;

				public CObjectDialog ()
				{
						left = string.Empty;
						right = string.Empty;
						first_str = string.Empty;
				}
		}

		[System.Serializable]
		public class CNodeState
		{
				public string node;
				public string state;

				public CNodeState ()
				{
						node = string.Empty;
						state = string.Empty;
				}
		}

		[System.Serializable]
		public class CStageAnimation
		{
				public List<string> common_anim_node;
				public List<CNodeState> start_anim;
				public List<CNodeState> finish_anim;

				public UnityEvent finish_events;

				public CStageAnimation ()
				{
						common_anim_node = new List<string> ();
						start_anim = new List<CNodeState> ();
						finish_anim = new List<CNodeState> ();
				}
		}

		[System.Serializable]
		public class CStageLinkedObject
		{
				public List<CUniversalObject> objects;
				public string go_to_stage;

				public CStageLinkedObject ()
				{
						go_to_stage = string.Empty;
						objects = new List<CUniversalObject> ();
				}
		}

		[System.Serializable]
		public class CObjectCount
		{
				public string object_name;
				public int count;

				public CObjectCount (string _name, int _count)
				{
						object_name = _name;
						count = _count;
				}
		}

		[System.Serializable]
		public class CStageIncome
		{
				public CResource income_res;
				public List<CObjectCount> income_object;
				public List<CObjectCount> income_object_hide;

				public CStageIncome ()
				{
						income_object = new List<CObjectCount> ();
						income_object_hide = new List<CObjectCount> ();
				}

				public CStageIncome (CResource res)
				{
						income_res = new CResource ();
						income_res.copy (res);
						income_object = new List<CObjectCount> ();
						income_object_hide = new List<CObjectCount> ();
				}

				public CStageIncome (CStageIncome inc)
				{
						income_res = new CResource ();
						income_res.copy (inc.income_res);
						// The new lists hold the same CObjectCount objects as inc, so a count
						// changed by add or remove on one income also shows in the other.
						income_object = new List<CObjectCount> (inc.income_object);
						income_object_hide = new List<CObjectCount> (inc.income_object_hide);
				}

				public void reset ()
				{
						income_res = new CResource ();
						income_object = new List<CObjectCount> ();
						income_object_hide = new List<CObjectCount> ();
				}

				public bool isNotEmpty ()
				{
						// Hidden object counts are not checked here.
						if (income_res.isNotNull () || income_object.Count != 0) {
								return true;
						}
						return false;
				}

				/// <summary>
				/// A sign of 1 adds moreIncome and -1 subtracts it. Resources go through CResource
				/// add or remove, and counts with matching object names are changed in place. A
				/// name found only in moreIncome is not added to this list.
				/// </summary>
				private void signAdd (CStageIncome moreIncome, int sign)
				{
						if (sign > 0) {
								income_res.add (moreIncome.income_res);
						} else {
								income_res.remove (moreIncome.income_res);
						}

						foreach (CObjectCount a in income_object) {
								foreach (CObjectCount b in moreIncome.income_object) {
										if (a.object_name == b.object_name) {
												a.count += b.count * sign;
										}
								}
						}
            // Drops entries at zero or below. The index moves on only when nothing is removed,
            // because RemoveAt shifts the next entry into slot i; for example, counts 2 and 1
            // minus 1 and 1 leave only the first entry, with count 1.
            for(int i=0;i < income_object.Count;){
              if(income_object[i].count <=0){
                income_object.RemoveAt(i);                
              } else{
                i++;
              }
            }

						foreach (CObjectCount a in income_object_hide) {
								foreach (CObjectCount b in moreIncome.income_object_hide) {
										if (a.object_name == b.object_name) {
												a.count += b.count * sign;
										}
								}
						}

            for(int i=0;i < income_object_hide.Count;){
              if(income_object_hide[i].count <=0){
                income_object_hide.RemoveAt(i);                
              } else{
                i++;
              }
            }

				}

				public void add (CStageIncome moreIncome)
				{
						signAdd (moreIncome, 1);

				}

				public void remove (CStageIncome moreIncome)
				{
						signAdd (moreIncome, -1);
				}

				/// <summary>
				/// Starts from a copy of inc1 and adds inc2's amount only to resources inc1 already
				/// has as non-zero; for example, inc1 food 5, wood 0 plus inc2 food 2, wood 3 gives
				/// food 7, wood 0. inc2's object counts are not merged.
				/// </summary>
				public static CStageIncome sum (CStageIncome inc1, CStageIncome inc2)
				{
						CStageIncome newIncome = new CStageIncome (inc1);
						if (inc1.income_res.food != 0) {
								newIncome.income_res.food = inc1.income_res.food + inc2.income_res.food;
						}
						if (inc1.income_res.wood != 0) {
								newIncome.income_res.wood = inc1.income_res.wood + inc2.income_res.wood;
						}
						if (inc1.income_res.gold != 0) {
								newIncome.income_res.gold = inc1.income_res.gold + inc2.income_res.gold;
						}
						if (inc1.income_res.stone != 0) {
								newIncome.income_res.stone = inc1.income_res.stone + inc2.income_res.stone;
						}
						return newIncome;
				}

        /// <summary>
        /// Raises each resource by the given percentage of itself, cut to an integer toward zero;
        /// for example, food 50 at 15 percent adds (int)7.5 = 7.
        /// </summary>
        public void addResourcePercent(CResource percent){
          income_res.add(RESOURCE_TYPE.E_FOOD,(int)(income_res.get(RESOURCE_TYPE.E_FOOD) * (percent.get(RESOURCE_TYPE.E_FOOD)/100.0f)));
          income_res.add(RESOURCE_TYPE.E_WOOD,(int)(income_res.get(RESOURCE_TYPE.E_WOOD) * (percent.get(RESOURCE_TYPE.E_WOOD)/100.0f)));
          income_res.add(RESOURCE_TYPE.E_GOLD,(int)(income_res.get(RESOURCE_TYPE.E_GOLD) * (percent.get(RESOURCE_TYPE.E_GOLD)/100.0f)));
          income_res.add(RESOURCE_TYPE.E_STONE,(int)(income_res.get(RESOURCE_TYPE.E_STONE) * (percent.get(RESOURCE_TYPE.E_STONE)/100.0f)));
        }

		}

		[System.Serializable]
		public class CStageNeed
		{
				public CResource need_res;
				public List<CObjectCount> need_object;

				public CStageNeed ()
				{
						need_object = new List<CObjectCount> ();
				}

				public bool isNotEmpty ()
				{
						if (need_res.isNotNull () || need_object.Count != 0) {
								return true;
						}
						return false;
				}
		}

		[System.Serializable]
		public class CStageUpgrade
		{
				public CStageNeed need;	//need resource for this upgrade
				public CResource income;

				public CStageUpgrade ()
				{
						need = new CStageNeed ();
						income = new CResource ();
				}
		}

		[System.Serializable]
		public class CStage
		{
				[Header("Name & Title")]
        public string stage_name;
        public string stage_title;

        [Header("Need & Income")]
        public CStageNeed need;
        public CStageIncome income;

				[Header("Worker")]
        public E_PEOPLE_TYPE worker_type;
        public int worker_count;
        public string worker_animation;
				public string worker_postfix_animation;
        public float work_time;

				[Header("Object animation")]
        public CStageAnimation animation;
				
				[Header("Weather & offset")]
        public E_WEATHER_STATES weather;
        public Vector3 weather_offset;
				
				[Header("Sound")]
        public AudioClip sound;
				public AudioClip end_stage_sound;
				
				[Header("Dialog")]
        public CObjectDialog start_dialog;
        public CObjectDialog finish_dialog;
				
				[Header("Objectives")]
        public List<string> add_objective;
        public string award_progress;

				[Header("Bubble")]
        public string bubble_text;
        public Vector3 bubble_offset;

				[Header("Specific function")]
        public string specific_function;

				[Header("Next / last stage")]
				public int next_stage;
				public string next_stage_name;
				public bool last_stage_visible;

				[Header("Other")]
				public float stage_time;
				public bool start_danger;
				public bool end_danger;
				public CStageLinkedObject linked_object;
				public bool clear_road;
				public bool independ_stage;
				public bool not_press;

				public CStage ()
				{
						weather = E_WEATHER_STATES.E_NULL_WEATHER;
						weather_offset = new Vector3 (0, 0, 0);
						bubble_offset = new Vector3 (0, 0, 0);
				        work_time = 0;
				        stage_time = -1;

						next_stage = -1;
	
				        stage_title = "-";
						specific_function = string.Empty;
						worker_type = E_PEOPLE_TYPE.E_WORKER;
				}

				/// <summary>
				/// A stage with any income gets the level controller's bonus income added, which
				/// only raises resources the stage already yields. Otherwise it gets an empty
				/// income with a new CResource, so callers receive a new object in both cases.
				/// </summary>
				public CStageIncome getIncome ()
				{
						if (income.income_res.isNotNull () || income.income_object.Count != 0) {
								return CStageIncome.sum (income, new CStageIncome (CLevelController.Instance.bonus_income_resource));
						} else {
								return new CStageIncome () {
										income_object = new List<CObjectCount> (),
										income_res = new CResource ()
								};
						}
				}
		}

		[System.Serializable]
		public class CObjectConfig
		{
				public string name;
				public string name_title;
				public int current_stage;
				public string default_sound;
				public bool danger; //for units, creatures, birds, etc
				public CStageUpgrade upgrade_price;
				public int tmp_value1;
				public int tmp_value2;
				public Vector3 bubble_offset;
				public CStage[] arr_stage = new CStage[1];

				private CObjectConfig ()
				{
						current_stage = 1;
				}
				// current_stage using by stage enumeration. if using mesh with 5 stages, it will be 1 - 5

				public CStage getStageByName (string _name)
				{
						for (int i = 0; i < arr_stage.Length; i++) {
								if (arr_stage [i].stage_name == _name) {
										return arr_stage [i];
								}
						}

						return null;
				}

				public void setStageByName (string _name)
				{
						//HACK for vulkan eruption
						if (name == "vulkan" && current_stage == -1) {
								return;
						}
          // The name "next" leaves the stage unchanged.
          if(_name == "next"){
            return;
          }

          // A name such as "%30build" carries a two-digit percentage. A roll of 0 to 99 that is 30
          // or higher (70 of 100 outcomes) just advances current_stage by one. Otherwise the first
          // three characters are removed and "build" is looked up.
          if(_name[0] == '%'){
            int probability = int.Parse(_name.Substring(1,2));
            if(Random.Range(0,100) >= probability){
              current_stage++;
              return;
            }
            _name = _name.Remove(0,3);                
          }
          Debug.Log("setStageByName " + _name);


					// The loop does not stop at a match, so with repeated names the last one wins,
					// and an unknown name leaves current_stage as it was.
					for (int i = 0; i < arr_stage.Length; i++) {
                        if (arr_stage[i].stage_name == _name) {
							current_stage = i + 1;
						}
					}
				}

				public CStage getCurrentStage ()
				{
						// Gives null when current_stage is outside 1 to the stage count, for
						// example 0 or -1.
						return (current_stage > 0) && (current_stage <= arr_stage.Length) ? arr_stage [current_stage - 1] : null;
				}
		}

		[System.Serializable]
		public class CUserProfile
		{
				public bool isSystemCursor;
				public string user_name = "player"; // user name by default
				public float sound_volume = 1.0f;
				public float music_volume = 1.0f;
				public int current_level = 1;
				public bool isShowHint = true;

				public XmlSerializableDictionary<string,int> propertyDictionary = new XmlSerializableDictionary<string,int>();

				public CUserProfile ()
				{
				}

				public int getProperty (string _name)
				{
						// A missing name reads as 0, so an unset property and a stored 0 look the
						// same to callers.
						if (!propertyDictionary.ContainsKey (_name)) {
								return 0;
						} else {
							int value;
							propertyDictionary.TryGetValue (_name, out value);
							return value;
						}
				}

				public void setProperty (string _name, int _value)
				{
						// Removing the name first means Add gets a key that is no longer present,
						// which replaces any earlier value.
						propertyDictionary.Remove (_name);
						propertyDictionary.Add (_name, _value); 
				}

				public void showValues ()
				{
						foreach (KeyValuePair<string ,int> entry in propertyDictionary) {
								Debug.Log (": " + entry.Key + "   " + entry.Value);
						}
				}

				public void removeAllProperty ()
				{
						propertyDictionary.Clear ();
				}

        public string getShortName(){
          // Returns the part of user_name before the first underscore, for example "player_2"
          // gives "player", or the whole name when it has no underscore.
          return user_name.Split('_')[0];
        }
				
		}
}
