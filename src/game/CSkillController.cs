/*
 * Builds a row of skill buttons for the level and runs each skill as a coroutine when its button
 * is pressed. Start takes the skill list and reload times from CLevelConfig when one exists,
 * spawns one button per skill, then starts the timers of all buttons. A press hands back a name
 * that getFuncName produced, and skillPress starts the coroutine with that name, so those strings
 * must match the coroutine method names exactly. Timed skills switch an effect on, wait their
 * active time stretched by any hero bonus, then switch it off and play the stop sound.
 */
using game;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace game
{
    public class CSkillController : ItemsPanel
    {
        /// <summary>
        /// Buttons in creation order, parallel to skills.
        /// </summary>
        private List<CSkillButton> buttons = new List<CSkillButton>();   
        public List<E_SKILL_TYPE> skills;           
        public float distance;                      
        public GameObject startPosition;            
        public CSkillButton skillButtonPrefrab;       
        /// <summary>
        /// The sprite lists are indexed by the E_SKILL_TYPE value, not by position in skills, so
        /// they need an entry for every enum value in use.
        /// </summary>
        public List<Sprite> activeSkillSprites;     
        public List<Sprite> inactiveSkillSprites;  
        /// <summary>
        /// Indexed by position in skills; Start rebuilds it from the level config when one exists.
        /// </summary>
        public List<float> SkillReloadTime;          
        /// <summary>
        /// Indexed by E_SKILL_TYPE value and never rebuilt from the level config, so it keeps
        /// whatever the scene sets.
        /// </summary>
        public List<float> SkillActiveTime;              

        private Vector3 buttonPosition;              
        private Vector3 random_res_position;

        public AudioClip skill_stop_clip;

        // Use this for initialization
        void Start()
        {
            // Without a level config, the scene values of skills and SkillReloadTime are used as
            // they are.
            if (CLevelConfig.Instance)
            {
                skills = new List<E_SKILL_TYPE>();
                SkillReloadTime = new List<float>();

                foreach (var skill in CLevelConfig.Instance.skills)
                {
                    skills.Add(skill.skill);
                    SkillReloadTime.Add(skill.reloadTime);
                }
            }

            // The hidden start marker only supplies the position of the first button.
            buttonPosition = startPosition.transform.localPosition;
            startPosition.SetActive(false);
            List<Image> images = new List<Image>();
            for (int i = 0; i < skills.Count; i++)
            {
                int index = (int)skills[i];
                CSkillButton button = Instantiate(skillButtonPrefrab);
                button.name = "BUTTON_" + skills[i].ToString();
                button.transform.SetParent(transform, true);
                button.transform.localScale = new Vector3(1, 1, 1);
                button.transform.localPosition = buttonPosition;
                // Each next button sits distance units further left, e.g. with distance 80 and a
                // start x of 0 the buttons land at 0, -80 and -160.
                buttonPosition.x -= distance;
                button.setParametrs(activeSkillSprites[index], inactiveSkillSprites[index],
                    skillPress, getFuncName(skills[i]), SkillReloadTime[i]);

                if (getFuncName(skills[i]) == "SKILL_RANDOM_RES")
                {
                    // Panel local position plus the button's anchored position, so random
                    // resources appear where that button sits.
                    random_res_position = this.gameObject.GetComponent<RectTransform>().localPosition + button.GetComponent<RectTransform>().anchoredPosition3D;
                }

                buttons.Add(button);
                images.Add(button.GetComponent<Image>());
            }

            AddGroup("", images);
            PanelAwake();

            startAllTimers();

            // playStopSound looks this source up with GetComponent, so it only works after Start
            // has run.
            AudioSource audio = this.gameObject.AddComponent<AudioSource>();
            audio.loop = false;
            audio.clip = skill_stop_clip;
        }

        /// <summary>
        /// Any type not listed falls back to the speed-up coroutine.
        /// </summary>
        string getFuncName(E_SKILL_TYPE SKILL_TYPE)
        {
            switch (SKILL_TYPE)
            {
                case E_SKILL_TYPE.E_SKILL_FAST_SPEED:
                    return "SKILL_SPEED_UP";

                case E_SKILL_TYPE.E_SKILL_FREEZE:
                    return "SKILL_FREEZE";

                case E_SKILL_TYPE.E_SKILL_RANDOM_RES:
                    return "SKILL_RANDOM_RES";

                case E_SKILL_TYPE.E_SKILL_PLUS_WORKER:
                    return "SKILL_ADD_WORKER";

                case E_SKILL_TYPE.E_SKILL_MORE_RES_FOOD:
                    return "SKILL_MORE_RES_FOOD";

                case E_SKILL_TYPE.E_SKILL_MORE_RES_WOOD:
                    return "SKILL_MORE_RES_WOOD";

                case E_SKILL_TYPE.E_SKILL_MORE_RES_GOLD:
                    return "SKILL_MORE_RES_GOLD";

                case E_SKILL_TYPE.E_SKILL_MORE_RES_STONE:
                    return "SKILL_MORE_RES_STONE";
            }
            return "SKILL_SPEED_UP";
        }

        public void startAllTimers()
        {
            foreach (CSkillButton b in buttons)
            {
                b.isTimerActive = true;
            }
        }

        public void setAllTimers(float cd)
        {
            foreach (CSkillButton button in buttons)
            {
                button.setCooldown(cd);
            }
        }

        internal override void PanelOnMouseOver(int i)
        {
            // Turns the enum name into a text key: E_SKILL_FREEZE loses its first two characters
            // and is lowercased to skill_freeze. i must follow the order the images were added in,
            // which is the order of skills.
            string tip = skills[i].ToString("g").Remove(0, 2).ToLower();
            this.TipTexts[0].text = TextReplaceController.instance.getTextByKey(tip);
        }

        void skillPress(string f_name)
        {
            // StartCoroutine with a string starts the coroutine method of that name on this
            // component.
            StartCoroutine(f_name);
        }

        void playStopSound()
        {
            AudioSource audio = this.gameObject.GetComponent<AudioSource>();
            if (CSoundManager.Instance)
            {
                audio.volume = CSoundManager.Instance.sound_volume;
            }
            else
            {
                audio.volume = 1.0f;
            }
            audio.Play();
        }

        float activeTimeWithBonus(float _time)
        {
            if (!CInGameHeroSkills.Instance)
                return _time;
            // Adds the hero bonus as a percent of the base time, e.g. 10 s with a 20 percent bonus
            // gives 10 + 10 * 0.2 = 12 s.
            return _time + _time * (CInGameHeroSkills.Instance.skill_bonus_time_percent / 100.0f);
        }

        IEnumerator SKILL_SPEED_UP()
        {
            CUnitController.Instance.speedUp(true);
            yield return new WaitForSeconds(activeTimeWithBonus(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_FAST_SPEED]));
            CUnitController.Instance.speedUp(false);
            playStopSound();
            yield break;
        }

        IEnumerator SKILL_FREEZE()
        {
            // setFreezePause returns a coroutine, so it is started here rather than just called.
            StartCoroutine(CLevelTiming.Instance.setFreezePause(true));
            yield return new WaitForSeconds(activeTimeWithBonus(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_FREEZE]));
            StartCoroutine(CLevelTiming.Instance.setFreezePause(false));
            playStopSound();
            yield break;
        }

        IEnumerator SKILL_RANDOM_RES()
        {
            // Instant skill, with no active time and no stop sound.
            CLevelController.Instance.addRandomRes(random_res_position);
            Debug.Log("random_res_position " + random_res_position);
            yield break;
        }

        IEnumerator SKILL_ADD_WORKER()
        {
            CUnitController.Instance.addMagickWorker();
            yield return new WaitForSeconds(activeTimeWithBonus(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_PLUS_WORKER]));
            playStopSound();
            CUnitController.Instance.remMagickWorker();
        }

        IEnumerator SKILL_MORE_RES_FOOD()
        {
            // Each resource skill adds 10 bonus income of its type for the boosted active time.
            yield return SKILL_MORE_RES(10, RESOURCE_TYPE.E_FOOD, activeTimeWithBonus(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_MORE_RES_FOOD]));
        }

        IEnumerator SKILL_MORE_RES_WOOD()
        {
            yield return SKILL_MORE_RES(10, RESOURCE_TYPE.E_WOOD, activeTimeWithBonus(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_MORE_RES_WOOD]));
        }

        IEnumerator SKILL_MORE_RES_GOLD()
        {
            yield return SKILL_MORE_RES(10, RESOURCE_TYPE.E_GOLD, activeTimeWithBonus(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_MORE_RES_GOLD]));
        }

        IEnumerator SKILL_MORE_RES_STONE()
        {
            yield return SKILL_MORE_RES(10, RESOURCE_TYPE.E_STONE, activeTimeWithBonus(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_MORE_RES_STONE]));
        }

        IEnumerator SKILL_MORE_RES(int addCount, RESOURCE_TYPE type, float activeTime)
        {
            Debug.Log("ACTIVE TIME: " + activeTime);
            CLevelController.Instance.addBonusIncomeResource(addCount, type);
            yield return new WaitForSeconds(activeTime);
            playStopSound();
            // Subtracts the same amount added at the start, undoing this activation's boost.
            CLevelController.Instance.addBonusIncomeResource(-addCount, type);
            yield break;
        }
    }
}
