/*
 * Collects award counters for the current level and adds them to the profile's running totals when
 * the level ends. OnEnable resets the counters and publishes Instance, and addProgress adds to
 * them during play. saveResults adds the level's resource totals, the extra award and a gold-medal
 * count, writes every counter into the profile, checks for medals, and records the level's best
 * experience before saving. considerAwardMedals compares the profile totals with thresholds from
 * CAwardLevelsHolder and lists each medal reached for the first time in award_medal_image.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game {
    public class CInGameAwards : MonoBehaviour
    {
        /// <summary>
        /// Only keys added in OnEnable are tracked; addProgress silently ignores any other name.
        /// </summary>
        Dictionary<string, int> level_awards;
        public static CInGameAwards Instance { get; private set; }
        public List<string> award_medal_image;

        void OnEnable()
        {
            // Each enable starts the counters from zero; calling saveResults twice within one
            // enable adds the same counts to the profile again.
            Instance = this;
            award_medal_image = new List<string> ();
            level_awards = new Dictionary<string, int> ();
            level_awards.Add ("food_ready", 0);
            level_awards.Add ("wood_ready", 0);
            level_awards.Add ("gold_ready", 0);
            level_awards.Add ("repute_ready", 0);
            level_awards.Add ("stone_ready", 0);
            level_awards.Add ("crystals_ready", 0);
            level_awards.Add ("rag_ready", 0);
            level_awards.Add ("sun_ready", 0);
            level_awards.Add ("rain_ready", 0);
            level_awards.Add ("wind_ready", 0);
            level_awards.Add ("rainbow_ready", 0);
            level_awards.Add ("lightning_ready", 0);
            level_awards.Add ("moon_ready", 0);
            level_awards.Add ("building_ready", 0);
            level_awards.Add ("dam_ready", 0);
            level_awards.Add ("craft_ready", 0);
            level_awards.Add ("npc_ready", 0);
            level_awards.Add ("enemy_kill", 0);
            level_awards.Add ("level_gold_medal", 0);
            level_awards.Add ("workers_ready", 0);
            level_awards.Add ("bonus_ready", 0);
            level_awards.Add ("extra_award1", 0);
            level_awards.Add ("extra_award2", 0);
            level_awards.Add ("extra_award3", 0);
			level_awards.Add ("extra_award4", 0);
			level_awards.Add ("extra_award5", 0);
			level_awards.Add ("extra_award6", 0);
        }

        public void saveResults()
        {
             if (CProfileManager.Instance == null) {
                return;
            }
            CResource resource = CLevelController.Instance.all_level_resource;
            // Adds the level's total earned food, wood, gold, repute and stone to the matching
            // counters.
            addProgress ("food_ready", CLevelController.Instance.all_level_resource.food);
            addProgress ("wood_ready", CLevelController.Instance.all_level_resource.wood);
            addProgress ("gold_ready", CLevelController.Instance.all_level_resource.gold);
            addProgress ("repute_ready", CLevelController.Instance.all_level_resource.repute);
            addProgress ("stone_ready", CLevelController.Instance.all_level_resource.stone);
            addExtraAwardProgress ();

            int cur_level = CGameController.Instance.current_level;
            // Counts a gold medal only when this run earned medal 3 and the stored medal for the
            // level is below 3, so replaying an already-gold level adds nothing.
            if (CLevelTiming.Instance.medal == 3 && CProfileManager.Instance.current_profile.getProperty ("level" + cur_level + "_medal") < 3) {
                addProgress ("level_gold_medal", 1);
            }

            foreach (KeyValuePair<string, int> pair in level_awards) {
                // The profile keeps running totals: for example, a stored 120 plus 30 from this
                // level becomes 150.
                CProfileManager.Instance.current_profile.setProperty (pair.Key, (CProfileManager.Instance.current_profile.getProperty (pair.Key) + pair.Value));
            }

            // Must run after the totals are written, because it reads the updated profile values.
            considerAwardMedals ();

            CProfileManager.Instance.current_profile.setProperty ("level" + cur_level + "_max_exp", CLevelController.Instance.max_level_repute);

            int current_exp = CProfileManager.Instance.current_profile.getProperty ("level" + cur_level + "_exp");

            // Level experience keeps the best result: a stored 40 with 55 repute this run becomes
            // 55 and sets show_skill_panel; 30 would leave it unchanged.
            if (current_exp < CLevelController.Instance.all_level_resource.repute) {
                current_exp = CLevelController.Instance.all_level_resource.repute;
                CProfileManager.Instance.current_profile.setProperty("level"+cur_level+"_exp", current_exp);
				CProfileManager.Instance.current_profile.setProperty("show_skill_panel", 1);
            }

            CProfileManager.Instance.saveProfile ();
        }

        void addExtraAwardProgress()
        {
            // Levels 3, 19, 37, 12, 25 and 32 each grant one extra award; other levels grant none.
            switch (CGameController.Instance.current_level) {
            case 3:
                addProgress ("extra_award1", 1);
                break;
            case 19:
                addProgress ("extra_award2", 1);
                break;
            case 37:
                addProgress ("extra_award3", 1);
                break;
	        case 12:
	                addProgress ("extra_award4", 1);
	                break;
	        case 25:
	                addProgress ("extra_award5", 1);
	                break;
	        case 32:
	                addProgress ("extra_award6", 1);
	                break;
            }
        }
   
        public void addProgress(string _name, int _count)
        {
            if (!level_awards.ContainsKey (_name)) {
                return;
            }
            level_awards [_name] += _count;
        }

        void considerAwardMedals()
        {
            if (CProfileManager.Instance == null) {
                return;
            }
            if (CAwardLevelsHolder.Instance == null) {
                return;
            }
            // The list is cleared before the collector-mode check, so outside that mode it stays
            // empty.
            award_medal_image.Clear ();
            if (!CGameController.Instance.COLLECTOR_MODE) {
                return;
            }

            foreach (KeyValuePair<string, int> pair in level_awards) {
                int value = CProfileManager.Instance.current_profile.getProperty (pair.Key);
               // Extra awards have no tiers: any positive total is listed once, and the _is_show
               // flag stops it from being listed again.
               if (pair.Key.Contains("extra"))
               {
                   if(value>0 && CProfileManager.Instance.current_profile.getProperty (pair.Key+ "_is_show")==0)
                   {
                        CProfileManager.Instance.current_profile.setProperty (pair.Key+ "_is_show", 1);
                        award_medal_image.Add(pair.Key);
                   }

               }
            else
                if (value >= CAwardLevelsHolder.Instance.getLevelByName (pair.Key + "_gold")) {
                    // Only the highest tier reached is considered. Reaching gold also marks silver
                    // and bronze as shown so they never pop up later. For example, a total of 50
                    // with thresholds 10, 30 and 50 lists only the gold medal, once.
                    if (CProfileManager.Instance.current_profile.getProperty (pair.Key + "_gold" + "_is_show") == 0) {
                        CProfileManager.Instance.current_profile.setProperty (pair.Key + "_gold" + "_is_show", 1);
                        CProfileManager.Instance.current_profile.setProperty (pair.Key + "_silver" + "_is_show", 1);
                        CProfileManager.Instance.current_profile.setProperty (pair.Key + "_bronze" + "_is_show", 1);
                        award_medal_image.Add (pair.Key + "_gold");
                    }
                } else if (value >= CAwardLevelsHolder.Instance.getLevelByName (pair.Key + "_silver")) {
                    if (CProfileManager.Instance.current_profile.getProperty (pair.Key + "_silver" + "_is_show") == 0) {
                        CProfileManager.Instance.current_profile.setProperty (pair.Key + "_silver" + "_is_show", 1);
                        CProfileManager.Instance.current_profile.setProperty (pair.Key + "_bronze" + "_is_show", 1);
                        award_medal_image.Add (pair.Key + "_silver");
                    }
                } else if (value >= CAwardLevelsHolder.Instance.getLevelByName (pair.Key + "_bronze")) {
                    if (CProfileManager.Instance.current_profile.getProperty (pair.Key + "_bronze" + "_is_show") == 0) {
                        CProfileManager.Instance.current_profile.setProperty (pair.Key + "_bronze" + "_is_show", 1);
                        award_medal_image.Add (pair.Key + "_bronze");
                    }
                }
            }
        }
    }
}
