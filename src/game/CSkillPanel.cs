/*
 * Drives the skill map panel. Awake adds up the experience saved in the profile for three ranges
 * of level ids and places the total against the ascending thresholds in exp_levels. If a passed
 * threshold still has no skill chosen, it runs showChoiceButtons; otherwise it animates the bar
 * from the last saved total. showChoiceButtons animates up to the current threshold and fills two
 * buttons with the next level of the skills at left_skill_index and right_skill_index.
 * choiceButtonPress raises the chosen skill, picks new indices, and then either loops back for a
 * further passed threshold or saves the final state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace game
{
	public class CSkillPanel : MonoBehaviour
	{
        /// <summary>
        /// Hover popup filled by showTip. Its setText expects three strings.
        /// </summary>
        public Tip tip;
        /// <summary>
        /// Experience thresholds in ascending order. Index i is the total needed to earn the i-th
        /// skill choice. Awake reads the last element, so the array must not be empty.
        /// </summary>
        public int[] exp_levels;
        /// <summary>
        /// Sum of every saved "levelN_exp" property, computed once in Awake.
        /// </summary>
        private int current_exp_count;
        private int next_level_exp_count;
        /// <summary>
        /// Index into exp_levels of the threshold whose choice is pending or next. The profile may
        /// store exp_levels.Length once the last choice is made, and Awake clamps that value back
        /// to the last index.
        /// </summary>
        private int last_exp_level_index;
        /// <summary>
        /// Lower bound of the current bar segment: the threshold just below last_exp_level_index,
        /// or 0 at index 0.
        /// </summary>
        private int last_exp_count;
        private Text current_exp;
        /// <summary>
        /// Total that was shown when the panel was last closed. The count-up animation starts from
        /// here, so only newly earned experience is animated.
        /// </summary>
        private float last_save_exp_count;
        private Image exp_bar;
        private GameObject choice_buttons_panel;
        /// <summary>
        /// Skill numbers, 1 to 9, offered on the two choice buttons. They default to skill1 and
        /// skill2 and are persisted as profile properties.
        /// </summary>
        private int left_skill_index = 1, right_skill_index = 2;
        /// <summary>
        /// Set while increaseExpAnim is counting. showChoiceButtons polls it to wait for the
        /// animation before showing the buttons.
        /// </summary>
        private bool exp_anim_is_running;

        /// <summary>
        /// Builds the panel state from the profile. The hint shows only on the first visit, and
        /// again once after level1 has a medal. The experience total is summed, the threshold
        /// position is found, and skill buttons are styled by level. If no choice is pending, the
        /// new total is saved right away.
        /// </summary>
        void Awake()
        {
            Debug.Log("Skill panel awake");
            CUserProfile current_profile = CProfileManager.Instance.current_profile;
            bool show_hint = current_profile.getProperty("isFirstMapHint") <= 0;
            current_profile.setProperty("isFirstMapHint", 1);
            CommonIncludes.getChildGameObject(gameObject, "hint").SetActive(show_hint);
            if (!show_hint)
            {
                Debug.Log("isFirstMapHint == false");
                Debug.Log("level1_medal " + current_profile.getProperty("level1_medal"));
                Debug.Log("isFirstMapHint_level1 " + current_profile.getProperty("isFirstMapHint_level1"));
                if (current_profile.getProperty("level1_medal") > 0)
                {
                    bool show_hint_level1 =
                                       current_profile.getProperty("isFirstMapHint_level1") <= 0;
            current_profile.setProperty("isFirstMapHint_level1", 1);
                CommonIncludes.getChildGameObject(gameObject, "hint").SetActive(show_hint_level1);
                Debug.Log("BOOL = " + show_hint_level1);
                }
            }

            current_exp = CommonIncludes.getChildGameObject(gameObject, "current_exp").GetComponent<Text>();
            exp_bar = CommonIncludes.getChildGameObject(gameObject, "exp_bar").GetComponent<Image>();
            choice_buttons_panel = CommonIncludes.getChildGameObject(gameObject, "choice_buttons_panel");

            // Level ids come in three ranges: 1..debug_levels_count, 101..100+extra_levels_count
            // and 1001..1000+collections_levels_count. Each level's experience is read from
            // "level<id>_exp".
            int debug_levels_count = transform.parent.GetComponent<CMapScene>().debug_levels_count;
            int extra_levels_count = transform.parent.GetComponent<CMapScene>().extra_levels_count;
            int collections_levels_count = transform.parent.GetComponent<CMapScene>().collections_levels_count;
            current_exp_count = 0;
            for (int i = 1; i <= debug_levels_count; i++)
            {
                current_exp_count += current_profile.getProperty("level" + i + "_exp");
            }
            for (int i = 101; i <= (100 + extra_levels_count); i++)
            {
                current_exp_count += current_profile.getProperty("level" + i + "_exp");
            }
            for (int i = 1001; i <= (1000 + collections_levels_count); i++)
            {
                current_exp_count += current_profile.getProperty("level" + i + "_exp");
            }
            bool new_skills_available = false;

            // Both values persist between visits, so a choice left unmade when the panel closed is
            // offered again next time.
            last_save_exp_count = current_profile.getProperty("last_save_exp_count");
            last_exp_level_index = current_profile.getProperty("last_exp_level_index");
            // Every threshold has been passed. A stored index past the last threshold means its
            // choice is made; the index is clamped to the last threshold so that array accesses
            // stay in range.
            if (exp_levels[exp_levels.Length - 1] <= current_exp_count)
            {
                // With exp_levels {100,250,500} and 600 experience, a stored index of 2 gives a
                // pending choice. A stored index of 3 means all three choices are done, and it is
                // clamped to 2.
                new_skills_available = last_exp_level_index < exp_levels.Length;
                if (last_exp_level_index >= exp_levels.Length)
                {
                    last_exp_level_index = exp_levels.Length - 1;
                }
            }
            else
            {
                // Finds the first threshold not yet reached. Every index below it has been passed,
                // so a stored index smaller than it means a passed threshold has no choice yet.
                // Example: {100,250,500}, 300 experience, stored index 0 → i=2 > 0 → choice
                // pending.
                for (int i = 0; i < exp_levels.Length; i++)
                {
                    if (exp_levels[i] > current_exp_count)
                    {
                        next_level_exp_count = exp_levels[i];
                        if (i > last_exp_level_index)
                        {
                            new_skills_available = true;
                        }
                        break;
                    }
                }
            }
            last_exp_count = 0;
            if (last_exp_level_index > 0)
            {
                last_exp_count = exp_levels[last_exp_level_index - 1];
            }
            // Bar fill is (current - lower) / (upper - lower). At index 1 with {100,250,500} and
            // 180 experience, that is (180-100)/(250-100) ≈ 0.53. The guard skips the division
            // when both bounds are equal.
            current_exp.text = current_exp_count + " / " + exp_levels[last_exp_level_index];
            if (exp_levels[last_exp_level_index] - last_exp_count > 0)
            {
                exp_bar.fillAmount = (float)(current_exp_count - last_exp_count) / (float)(exp_levels[last_exp_level_index] - last_exp_count);
            }
            GameObject skills = CommonIncludes.getChildGameObject(gameObject, "skills");
            // Also visits inactive children and the "skills" object itself; only objects with a
            // Button are styled.
            var skill_buttons = skills.transform.GetComponentsInChildren<Transform>(true);
            foreach (Transform child in skill_buttons)
            {
                if (child.GetComponent<Button>())
                {
                    string child_name = child.name;
                    int skill_level = current_profile.getProperty(child_name + "_level");
                    ColorBlock cb = child.GetComponent<Button>().colors;
                    // Level 0 means not learned. Its button gets the colours built from
                    // 255,255,255,0 and 255,255,255,50. choiceButtonPress replaces these with
                    // all-255 colours once a level is taken. Level 1 keeps the bronze image
                    // already set up.
                    if (skill_level == 0)
                    {
                        cb.normalColor = CommonIncludes.ConvertColor(255, 255, 255, 0);
                        cb.highlightedColor = CommonIncludes.ConvertColor(255, 255, 255, 50);
                        cb.pressedColor = CommonIncludes.ConvertColor(255, 255, 255, 50);
                        child.GetComponent<Button>().colors = cb;
                    }
                    else if (skill_level == 2)
                    {
                        // Swapping targetGraphic makes the button's colour tint act on the visible
                        // medal image rather than on the hidden bronze one.
                        CommonIncludes.getChildGameObject(child.gameObject, "image_silver").SetActive(true);
                        child.GetComponent<Button>().targetGraphic =
                            CommonIncludes.getChildGameObject(child.gameObject, "image_silver").GetComponent<Image>();
                        CommonIncludes.getChildGameObject(child.gameObject, "image_bronze").SetActive(false);
                    }
                    else if (skill_level >= 3)
                    {
                        CommonIncludes.getChildGameObject(child.gameObject, "image_gold").SetActive(true);
                        child.GetComponent<Button>().targetGraphic =
                            CommonIncludes.getChildGameObject(child.gameObject, "image_gold").GetComponent<Image>();
                        CommonIncludes.getChildGameObject(child.gameObject, "image_bronze").SetActive(false);
                    }
                }
            }
            if (new_skills_available)
            {
                StartCoroutine(showChoiceButtons());
            }
            else
            {
                // The animation starts before the save, but it only reads fields, so saving
                // current_exp_count as the new baseline does not change what is shown now.
                StartCoroutine(increaseExpAnim(last_save_exp_count, current_exp_count));
                current_profile.setProperty("last_save_exp_count", current_exp_count);
                current_profile.setProperty("show_skill_panel", 0);
                CProfileManager.Instance.saveProfile();
            }
            
            
        }

        #region Increase exp animation script

        /// <summary>
        /// Counts the label and bar from `from` to `to` over 2 seconds, once per frame. Mathf.Lerp
        /// clamps its factor, so the last frame shows exactly (int)to. When from &gt;= to, the flag
        /// is cleared at once so that waiters do not block.
        /// </summary>
        private IEnumerator increaseExpAnim(float from, float to)
        {
            if (from >= to)
            {
                exp_anim_is_running = false;
                yield break;
            }
            exp_anim_is_running = true;

            
            float elapsed_time = 0, _timer = 2.0f;
            while (elapsed_time < _timer)
            {
                elapsed_time += Time.deltaTime;
                int shown_count = (int)Mathf.Lerp(from, to, (elapsed_time / _timer));
                // Uses the same fill formula as Awake, measured against the fixed segment bounds
                // of last_exp_level_index.
                current_exp.text = shown_count + " / " + exp_levels[last_exp_level_index];
                if (exp_levels[last_exp_level_index] - last_exp_count > 0)
                {
                    exp_bar.fillAmount = (float)(shown_count - last_exp_count) / (float)(exp_levels[last_exp_level_index] - last_exp_count);
                }
                yield return new WaitForEndOfFrame();
            }
            exp_anim_is_running = false;
            yield break;
        }
        #endregion

        public void skillPress(Button _button)
        {            
        }

        public void showTip(Button _button)
        {
            // Texts come from keys "<button name>_name" and "<button name>_text". The "#p"
            // placeholder in the latter is filled with the skill's percent.
            string cbut_name = _button.name;
            string but_name = TextReplaceController.instance.getTextByKey(cbut_name + "_name");
            int but_skill_level = CProfileManager.Instance.current_profile.getProperty(cbut_name + "_level");
            int but_skill_percent = CProfileManager.Instance.current_profile.getProperty(cbut_name + "_percent");
            // A stored percent of 0 means no level has been taken through choiceButtonPress yet.
            // The value for the current level is then read from CSkillLevels.
            if (but_skill_percent == 0)
            {
                but_skill_percent = _button.GetComponent<CSkillLevels>().getLevelCount(but_skill_level);
            }
            string but_text = TextReplaceController.instance.getTextWithParameter<int>(cbut_name + "_text", but_skill_percent);
            // The third line, "Result", is left empty for skill tips.
            tip.setText(new string[] { but_name, but_text, string.Empty });
            tip.gameObject.transform.position = _button.transform.position;
            tip.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the popup opened by showTip.
        /// </summary>
        public void hideTip()
        {
            tip.gameObject.SetActive(false);
        }

        //Показ кнопок выборов
        private IEnumerator showChoiceButtons()
        {
            // Offers a choice between two skills. The saved indices take priority over the 1/2
            // defaults. Both indices end up equal only after choiceButtonPress has run out of
            // other skills. If that one skill is already at level 3, there is nothing left to
            // offer: the state is saved and the panel is closed instead.
            left_skill_index = 1; right_skill_index = 2;
            if (CProfileManager.Instance.current_profile.getProperty("left_skill_index") > 0)
            {
                left_skill_index = CProfileManager.Instance.current_profile.getProperty("left_skill_index");
            }
            if (CProfileManager.Instance.current_profile.getProperty("right_skill_index") > 0)
            {
                right_skill_index = CProfileManager.Instance.current_profile.getProperty("right_skill_index");
            }
            if (left_skill_index == right_skill_index)
            {
                int left_skill_level = CProfileManager.Instance.current_profile.getProperty("skill" + left_skill_index + "_level");
                if (left_skill_level >= 3)
                {
                    CProfileManager.Instance.current_profile.setProperty("last_exp_level_index", last_exp_level_index);
                    CProfileManager.Instance.current_profile.setProperty("last_save_exp_count", current_exp_count);
                    CProfileManager.Instance.current_profile.setProperty("show_skill_panel", 0);
                    CProfileManager.Instance.saveProfile();
                    choice_buttons_panel.SetActive(false);
                    CommonIncludes.getChildGameObject(gameObject, "back_button").GetComponent<Button>()
                                                                                .interactable = true;
                    yield break;
                }
            }
            // The back button stays disabled until a choice finishes in choiceButtonPress, so the
            // panel cannot be left with a threshold unclaimed.
            CommonIncludes.getChildGameObject(gameObject, "back_button").GetComponent<Button>()
                                                                        .interactable = false;
            // The flag is raised before StartCoroutine so the wait loop below is entered.
            // increaseExpAnim lowers it when it finishes, or at once if there is nothing to count.
            exp_anim_is_running = true;
            StartCoroutine(increaseExpAnim(last_save_exp_count, exp_levels[last_exp_level_index]));
            while (exp_anim_is_running)
            {
                yield return new WaitForEndOfFrame();
            }

            GameObject left_button = CommonIncludes.getChildGameObject(choice_buttons_panel, "left_choice_button");
            GameObject right_button = CommonIncludes.getChildGameObject(choice_buttons_panel, "right_choice_button");
            choice_buttons_panel.SetActive(true);
            GameObject left_skill = getSkill("skill" + left_skill_index);
            GameObject right_skill = getSkill("skill" + right_skill_index);
            CommonIncludes.getChildGameObject(left_button, "title").GetComponent<Text>().text = TextReplaceController.instance.getTextByKey(left_skill.name + "_name");
            int skill_level = CProfileManager.Instance.current_profile.getProperty(left_skill.name + "_level");
            // Shows the level the skill would reach if chosen. A skill at level 1 offers level 2,
            // giving CSkillLevels.level2 and the "image_silver" sprite.
            int skill_percent = left_skill.GetComponent<CSkillLevels>().getLevelCount(skill_level + 1);
            string medal_postfix = left_skill.GetComponent<CSkillLevels>().getMedalPostfix(skill_level + 1);
            CommonIncludes.getChildGameObject(left_button, "text").GetComponent<Text>().text = TextReplaceController.instance.getTextWithParameter<int>(left_skill.name + "_text", skill_percent);
            GameObject skill_image = CommonIncludes.getChildGameObject(left_button, "skill_image");
            skill_image.GetComponent<Image>().sprite = CommonIncludes.getChildGameObject(left_skill, "image_" + medal_postfix).GetComponent<Image>().sprite;

            CommonIncludes.getChildGameObject(right_button, "title").GetComponent<Text>().text = TextReplaceController.instance.getTextByKey(right_skill.name + "_name");
            skill_level = CProfileManager.Instance.current_profile.getProperty(right_skill.name + "_level");
            skill_percent = right_skill.GetComponent<CSkillLevels>().getLevelCount(skill_level + 1);
            medal_postfix = right_skill.GetComponent<CSkillLevels>().getMedalPostfix(skill_level + 1);
            CommonIncludes.getChildGameObject(right_button, "text").GetComponent<Text>().text = TextReplaceController.instance.getTextWithParameter<int>(right_skill.name + "_text", skill_percent);
            skill_image = CommonIncludes.getChildGameObject(right_button, "skill_image");
            skill_image.GetComponent<Image>().sprite = CommonIncludes.getChildGameObject(right_skill, "image_" + medal_postfix).GetComponent<Image>().sprite;
            yield break;
        }

        /// <summary>
        /// Finds a skill button by object name among all descendants of "skills", inactive ones
        /// included. If no name matches, it falls back to "skill1".
        /// </summary>
        private GameObject getSkill(string _name)
        {
            GameObject skills = CommonIncludes.getChildGameObject(gameObject, "skills");
            Transform[] skill_buttons = skills.transform.GetComponentsInChildren<Transform>(true);
            foreach (Transform skill in skill_buttons)
            {
                if (skill.name == _name)
                {
                    return skill.gameObject;
                }
            }
            return CommonIncludes.getChildGameObject(skills, "skill1");
        }

        /// <summary>
        /// Applies the chosen skill. It raises that skill's level by one and stores its new
        /// percent, then refills the chosen side with another skill. The medal is updated, the
        /// threshold index advances, and the method either repeats the choice for a further passed
        /// threshold or saves the final state.
        /// </summary>
        public void choiceButtonPress(bool is_left)
        {
            GameObject left_button = CommonIncludes.getChildGameObject(gameObject, "left_choice_button");
            GameObject right_button = CommonIncludes.getChildGameObject(gameObject, "right_choice_button");
            int new_skill_index = -1, skill_level = 3;
            // Picks the skill, 1 to 9, not currently offered, with the lowest level below 3. With
            // strict <, ties go to the lower number. If every other skill is at level 3, the
            // result stays -1.
            for (int i = 1; i <= 9; i++)
            {
                int tmp_level = CProfileManager.Instance.current_profile.getProperty("skill" + i + "_level");
                if (i != left_skill_index && i != right_skill_index && tmp_level < skill_level)
                {
                    new_skill_index = i;
                    skill_level = tmp_level;
                }
            }
            GameObject skill;
            int medal_level = 0;
            if (is_left)
            {
                int left_skill_level = medal_level = CProfileManager.Instance.current_profile.getProperty("skill" + left_skill_index + "_level");
                CProfileManager.Instance.current_profile.setProperty("skill" + left_skill_index +"_level", left_skill_level + 1);
                skill = getSkill("skill" + left_skill_index);
                int left_skill_percent = skill.GetComponent<CSkillLevels>().getLevelCount(left_skill_level + 1);
                CProfileManager.Instance.current_profile.setProperty("skill" + left_skill_index + "_percent", left_skill_percent);
                // If no other skill remains, a chosen skill that has just reached 3 (old level 2)
                // is pointed at the other side's skill. Both buttons then show the same skill,
                // which showChoiceButtons treats as the end once that skill is maxed. A skill
                // below 3 stays on offer.
                if (new_skill_index != -1)
                {
                    left_skill_index = new_skill_index;
                }
                else if (left_skill_level == 2)
                {
                    left_skill_index = right_skill_index;
                }
            }
            else
            {
                int right_skill_level = medal_level = CProfileManager.Instance.current_profile.getProperty("skill" + right_skill_index + "_level");
                CProfileManager.Instance.current_profile.setProperty("skill" + right_skill_index + "_level", right_skill_level + 1);
                skill = getSkill("skill" + right_skill_index);
                int right_skill_percent = skill.GetComponent<CSkillLevels>().getLevelCount(right_skill_level + 1);
                CProfileManager.Instance.current_profile.setProperty("skill" + right_skill_index + "_percent", right_skill_percent);
                if (new_skill_index != -1)
                {
                    right_skill_index = new_skill_index;
                }
                else if (right_skill_level == 2)
                {
                    right_skill_index = left_skill_index;
                }
            }
            // A level has now been learned, so the button leaves the unlearned look set in Awake
            // and uses the all-255 colours.
            ColorBlock cb = skill.GetComponent<Button>().colors;
            cb.normalColor = CommonIncludes.ConvertColor(255, 255, 255, 255);
            cb.highlightedColor = CommonIncludes.ConvertColor(255, 255, 255, 255);
            cb.pressedColor = CommonIncludes.ConvertColor(255, 255, 255, 255);
            skill.GetComponent<Button>().colors = cb;
            // medal_level becomes the new level, so old level 1 → 2 shows silver and 2 → 3 shows
            // gold.
            medal_level++;
            if (medal_level == 2)
            {
                CommonIncludes.getChildGameObject(skill.gameObject, "image_silver").SetActive(true);
                skill.GetComponent<Button>().targetGraphic =
                    CommonIncludes.getChildGameObject(skill.gameObject, "image_silver").GetComponent<Image>();
                CommonIncludes.getChildGameObject(skill.gameObject, "image_bronze").SetActive(false);
            }
            else if (medal_level >= 3)
            {
                CommonIncludes.getChildGameObject(skill.gameObject, "image_gold").SetActive(true);
                skill.GetComponent<Button>().targetGraphic =
                    CommonIncludes.getChildGameObject(skill.gameObject, "image_gold").GetComponent<Image>();
                CommonIncludes.getChildGameObject(skill.gameObject, "image_bronze").SetActive(false);
            }
            CProfileManager.Instance.current_profile.setProperty("left_skill_index", left_skill_index);
            CProfileManager.Instance.current_profile.setProperty("right_skill_index", right_skill_index);

            // The index advances only up to the last threshold. Past that point, the finished
            // state is recorded below by storing exp_levels.Length.
            bool has_next_level = last_exp_level_index < (exp_levels.Length - 1);
            if (has_next_level)
            {
                last_exp_level_index++;
            }

            last_exp_count = 0;
            if (last_exp_level_index > 0)
            {
                last_exp_count = exp_levels[last_exp_level_index - 1];
            }
            current_exp.text = current_exp_count + " / " + exp_levels[last_exp_level_index];
            if (exp_levels[last_exp_level_index] - last_exp_count > 0)
            {
                exp_bar.fillAmount = (float)(current_exp_count - last_exp_count) / (float)(exp_levels[last_exp_level_index] - last_exp_count);
            }

            // The next threshold is already covered as well. Example: {100,250,500} with 300
            // experience, index 0 → 1 and 250 ≤ 300, so another choice follows. The animation
            // restarts from the previous threshold (100). Progress is stored before recursing, so
            // a choice in progress survives if the panel is closed.
            if (has_next_level && exp_levels[last_exp_level_index] <= current_exp_count)
            {
                last_save_exp_count = exp_levels[last_exp_level_index - 1];
                choice_buttons_panel.SetActive(false);
                CProfileManager.Instance.current_profile.setProperty("last_exp_level_index", last_exp_level_index);
                CProfileManager.Instance.current_profile.setProperty("last_save_exp_count", (int)last_save_exp_count);
                StartCoroutine(showChoiceButtons());
                return;
            }
            // After the last threshold's choice the stored index goes past the end.
            CProfileManager.Instance.current_profile.setProperty("last_exp_level_index", has_next_level ? last_exp_level_index : exp_levels.Length);
            CProfileManager.Instance.current_profile.setProperty("last_save_exp_count", current_exp_count);
            // Clearing show_skill_panel and saving marks this visit's choices as complete.
            CProfileManager.Instance.current_profile.setProperty("show_skill_panel", 0);
            CProfileManager.Instance.saveProfile();
            choice_buttons_panel.SetActive(false);
            CommonIncludes.getChildGameObject(gameObject, "back_button").GetComponent<Button>()
                                                            .interactable = true;
        }
    }
}
