/*
 * Applies the nine skill percentages stored in the profile shortly after the level starts. Three
 * are kept in read-only properties for other code to read, along with the bonus-time percentage.
 * One speeds up workers through CUnitController, and four raise income of one resource type on
 * every level object. Instance is set in Awake so it is available before any Start runs.
 */
using UnityEngine;
using System.Collections;

namespace game {
    public class CInGameHeroSkills : MonoBehaviour
    {

        const float allPercent = 100f;
    
        /// <summary>
        /// These stay 0 when the matching skill percentage is missing or 0.
        /// </summary>
        public int rain_shtorm_timer_percent { get; private set; }
        public int sun_rainbow_timer_percent { get; private set; }
        public int wind_moon_timer_percent { get; private set; }
        public int skill_bonus_time_percent { get; private set; }
        public static CInGameHeroSkills Instance{ get; private set; }
    
    
        void Awake()
        {
            Instance = this;
        }
    
        void Start()
        {
            StartCoroutine (enableSkills ());
        }
    
        IEnumerator enableSkills()
        {
            // Waits 0.1 s before reading the profile, so it runs after the first frame instead of
            // inside Start.
            yield return new WaitForSeconds (0.1f);
            for (int i = 1; i <= 9; i++) {
                // Without a profile manager every percentage reads as 0, and no skill is applied.
                int skill_percent = CProfileManager.Instance ? CProfileManager.Instance.current_profile.getProperty ("skill" + i + "_percent") : 0;
            
                if (skill_percent > 0) {

                
                    switch (i) {
                        case 1://rain or storm
                            rain_shtorm_timer_percent = skill_percent;
                            break;
                        case 2://swiftly worker
                            workerFastSpeed (skill_percent);
                            break;
                        case 3://food productions
                            moreResources (skill_percent, RESOURCE_TYPE.E_FOOD);
                            break;
                        case 4://bonus time
                            skill_bonus_time_percent = skill_percent;
                            break;
                        case 5://wind or moon
                            wind_moon_timer_percent = skill_percent;
                            break;
                        case 6://stone productions
                            moreResources (skill_percent, RESOURCE_TYPE.E_STONE);
                            break;
                        case 7://sun or rainbow
                            sun_rainbow_timer_percent = skill_percent;
                            break;
                        case 8://wood productions
                            moreResources (skill_percent, RESOURCE_TYPE.E_WOOD);
                            break;
                        case 9://golden productions
                            moreResources (skill_percent, RESOURCE_TYPE.E_GOLD);
                            break;
                    }
                }
            }
        }
    
        void workerFastSpeed(int skill_percent)
        {
            CUnitController.Instance.speedUpByPercent (skill_percent);
        }
    
        void moreResources(int skill_percent, RESOURCE_TYPE type)
        {
            foreach (CUniversalObject cur in CLevelController.Instance.objects_list) {
            
                foreach (CStage stage in cur.config.arr_stage) {
                    // Adds the given percentage of each stage's current income, truncated: 7 food
                    // at 20% gives 1.4, so +1. Dividing by a float keeps the fraction from
                    // becoming 0.
                    stage.income.income_res.add (type, (int)(stage.income.income_res.get (type) * (skill_percent / allPercent)));
                }
            }
            // Also reports the bonus percentage to the level controller after raising every
            // stage's income.
            CLevelController.Instance.addBonusIncomeResourcePercent (skill_percent, type);
        }
    }
}
