/*
 * Shows one info bubble over objects and buttons, containing a title, up to three need items and
 * up to three income items, or a weather icon. The show methods choose a source: an object's
 * current stage in hit_object, an upgrade price in hit_button_price (with optional income), or a
 * title alone in bubble_title. They then move the bubble to the target. Update rebuilds the
 * contents every frame from whichever source is set, in that priority order, so counts and colors
 * follow the player's resources as they change. hideBubble clears the sources, and an object
 * bubble appears only after a half-second delay in the show coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

namespace game
{

    public class CBubble : MonoBehaviour
    {
        public GameObject bubble = null;
        private CUniversalObject hit_object = null;
        private CUniversalObject hit_button = null;
        private string bubble_title = null;
        private CStageUpgrade hit_button_price = null;
        private CStageIncome hit_button_income = null;
        public Text title = null;
        public GameObject need;
        public GameObject income;
        public Image weather;
        private List<Text> incomeTexts = new List<Text>();
        private List<Text> needTexts = new List<Text>();
        private List<Image> incomeImage = new List<Image>();
        private List<Image> needImage = new List<Image>();
        /// <summary>
        /// Holds one sprite per entry of CResource.AllResources, in the same order, so index i in
        /// fillBubbleLine picks the matching icon.
        /// </summary>
        private List<Sprite> spritesForBaseResourses = new List<Sprite>();
        private Vector3 pos_top;
        private Vector3 pos_bottom;


        /// <summary>
        /// Tracks time spent in the show coroutine's delay. hideBubble resets it, which restarts a
        /// pending wait.
        /// </summary>
        private float show_elapsed_time;

        /// <summary>
        /// These colors are read from the first income and need texts in Start. fillBubbleLine
        /// paints a need count defaultColor when the player has enough and brightColor when short.
        /// </summary>
        private Color defaultColor;
        private Color brightColor;

        // Use this for initialization
        void Start()
        {
            bubble.SetActive(true);
            // The first Text under each row is dropped from the slot list, so the remaining Texts
            // serve as count slots. The Image lists are kept whole.
            incomeTexts.AddRange(income.GetComponentsInChildren<Text>());
            incomeTexts.RemoveAt(0);
            needTexts.AddRange(need.GetComponentsInChildren<Text>());
            needTexts.RemoveAt(0);

            incomeImage.AddRange(income.GetComponentsInChildren<Image>());
            needImage.AddRange(need.GetComponentsInChildren<Image>());

            for (int i = 0; i < CResource.AllResources.Length; i++)
            {
                // The sprite name is the enum value's text with its first two characters removed
                // and then lowercased; for example, E_ABC loads "abc".
                String preresName = CResource.AllResources[i].ToString().Remove(0, 2).ToLower();
                spritesForBaseResourses.Add(Resources.Load<Sprite>(preresName));
            }

            brightColor = needTexts[0].color;
            defaultColor = incomeTexts[0].color;
        }

        public void showObjectBubble(CUniversalObject _object)
        {
            // Objects with no stage (-1) or an empty title get no bubble.
            if ((_object.config.current_stage == -1) || (_object.config.name_title == string.Empty))
                return;

            hideBubble();
            // StartCoroutine runs show only up to its first yield, so hit_object, which is set on
            // the following lines, is in place when show checks the sources after the delay.
            StartCoroutine(show());

            hit_object = _object;
            hit_button = null;

            Vector3 bubble_offset = _object.config.bubble_offset;

            // esli offset ne ravnyetsa 0 to znachit eto dlya novoi stadii a ne standartnii
            if (!_object.config.getCurrentStage().bubble_offset.Equals(new Vector3(0, 0, 0)))
            {
                bubble_offset = _object.config.getCurrentStage().bubble_offset;
            }

            changeBubblePosition(_object.transform.position + bubble_offset);
        }

        /// <summary>
        /// Shows a title-only bubble at once, with no delay. hit_button_income is left as it was,
        /// but Update ignores it while hit_button_price is null.
        /// </summary>
        public void showSimpleBubble(string _title, Vector3 _position)
        {
            hit_object = null;
            hit_button_price = null;
            bubble_title = _title;
            bubble.SetActive(true);
            changeBubblePosition(_position);
        }

        public void showButtonBubble(CStageUpgrade _price, String _title, Vector3 _position)
        {
            // With hit_button_income null, the price's own income field fills the income row.
            hideBubble();
            bubble.SetActive(true);
            hit_button_price = _price;
            bubble_title = _title;
            hit_button_income = null;
            changeBubblePosition(_position);
        }

        private void changeBubblePosition(Vector3 _position)
        {
            Vector3 new_position = _position;
            // Only x and y follow the target, so the bubble keeps its own depth.
            new_position.z = bubble.transform.position.z;
            bubble.transform.position = new_position;
        }

        private IEnumerator show()
        {
            // The loop waits about half a second of frame time before filling and showing the
            // bubble.
            float max_timer = 0.5f;
            show_elapsed_time = 0;
            while (show_elapsed_time < max_timer)
            {
                show_elapsed_time += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            // If hideBubble ran during the wait and nothing was set since, the bubble stays
            // hidden.
            if (hit_object == null && hit_button_price == null && bubble_title == string.Empty)
            {
                bubble.SetActive(false);
                yield break;
            }

            if (hit_object && hit_object.config.current_stage > 0)
            {
                CStage stage = hit_object.config.getCurrentStage();
                fillBubble(stage);
            }

            bubble.SetActive(true);
        }

        /// <summary>
        /// Builds a temporary price from the craft's needs and an income whose only entry is one of
        /// the crafted object, so the bubble shows the cost and the product. With isShowIncom
        /// false, the income lists no object.
        /// </summary>
        internal void showButtonBubble(CCraftConfig craft, Vector3 _position, bool isShowIncom = true)
        {
            hideBubble();
            bubble.SetActive(true);
            hit_button_price = new CStageUpgrade();
            hit_button_price.need.need_res = craft.need_res;
            hit_button_price.need.need_object = craft.need_object;
            hit_button_income = new CStageIncome();
            hit_button_income.income_res = new CResource();

            if (isShowIncom)
            {
                hit_button_income.income_object.Add(new CObjectCount(craft.income_object_name, 1));
            }

            bubble_title = craft.name;
            changeBubblePosition(_position);
        }

        /// <summary>
        /// Clears the sources that Update reads, so the bubble stays empty and hidden until a show
        /// method sets one again.
        /// </summary>
        public void hideBubble()
        {
            bubble.SetActive(false);
            hit_object = null;
            hit_button_price = null;
            bubble_title = string.Empty;
            show_elapsed_time = 0;
        }

        public bool isBubbleVisible()
        {
            return bubble.activeSelf;
        }

        // Update is called once per frame
        void Update()
        {
            // Sources are checked in order: object, then price, then title alone. An object whose
            // stage drops to -1 or whose title becomes empty closes the bubble.
            if (bubble.activeSelf)
            {
                if (hit_object != null)
                {
                    if ((hit_object.config.current_stage == -1) || (hit_object.config.name_title == string.Empty))
                    {
                        hideBubble();
                        return;
                    }

                    CStage stage = hit_object.config.getCurrentStage();
                    fillBubble(stage);
                }
                else
                if (hit_button_price != null)
                {
                    fillBubble(hit_button_price, hit_button_income);
                }
                else
                if (bubble_title != string.Empty)
                {
                    // Title-only mode hides both rows and the weather icon. It shows the localized
                    // title, or nothing when there is no TextReplaceController.
                    income.gameObject.SetActive(false);
                    need.gameObject.SetActive(false);
                    weather.gameObject.SetActive(false);
                    if (TextReplaceController.instance)
                        title.text = TextReplaceController.instance.getTextByKey(bubble_title);
                    else title.text = String.Empty;
                }
            }
        }

        /// <summary>
        /// Fills one row of at most three slots: first each resource with a positive amount in
        /// AllResources order, then the listed objects until the slots run out. For example, two
        /// resources and three objects put the resources in slots 0 and 1 and the first object in
        /// slot 2, and the rest are not shown. With isChangeColor set, each count gets defaultColor
        /// when the level holds at least that much, else brightColor. Unused slots are hidden, and
        /// the whole row hides when nothing was written.
        /// </summary>
        private void fillBubbleLine(CResource res, List<CObjectCount> objects, List<Image> images, List<Text> texts, GameObject curentLine, bool isChangeColor)
        {
            var count = 0;
            for (var i = 0; i < CResource.AllResources.Length && count < 3; i++)
            {
                var useResCount = res.get(CResource.AllResources[i]);
                if (useResCount <= 0)
                    continue;
                images[count].sprite = spritesForBaseResourses[i];
                texts[count].text = useResCount.ToString();
                if (isChangeColor)
                {
                    var haveResCount = CLevelController.Instance.getResourceByType(CResource.AllResources[i]);
                    texts[count].color = haveResCount >= useResCount ? defaultColor : brightColor;
                }
                count++;
            }
            // count advances in the loop header together with i because every object takes one
            // slot.
            for (var i = 0; i < objects.Count && count < 3; ++count, ++i)
            {
                images[count].sprite = Resources.Load<Sprite>(objects[i].object_name);
                texts[count].text = objects[i].count.ToString();
                if (isChangeColor)
                {
                    var haveResCount = CLevelController.Instance.getInventoryObjectCount(objects[i].object_name);
                    texts[count].color = haveResCount >= objects[i].count ? defaultColor : brightColor;
                }
            }
            for (var i = 0; i < 3; ++i)
            {
                var hasCount = i < count;
                images[i].gameObject.SetActive(hasCount);
                texts[i].gameObject.SetActive(hasCount);
            }

            curentLine.SetActive(0 != count);
        }

        /// <summary>
        /// The title prefers the stage title unless it is "-" or empty, and falls back to the
        /// object's name_title.
        /// </summary>
        private void fillBubble(CStage stage)
        {
            if (TextReplaceController.instance)
            {
                if (stage.stage_title != "-" && stage.stage_title != String.Empty)
                {
                    title.text = TextReplaceController.instance.getTextByKey(stage.stage_title);
                }
                else
                {
                    title.text = TextReplaceController.instance.getTextByKey(hit_object.config.name_title);
                }
            }
            else
                        title.text = String.Empty;

            // Without a hero of the stage's worker_type, only the dragon_egg icon shows in place
            // of both rows.
            var heroExist = CUnitController.Instance.heroExist(stage.worker_type);
            if (!heroExist)
            {
                weather.sprite = Resources.Load<Sprite>("dragon_egg");
                weather.gameObject.SetActive(true);
                need.gameObject.SetActive(false);
                this.income.gameObject.SetActive(false);
                return;
            }

            // Needs are copied into a new list, so the dragon_small added for dragon stages never
            // enters the stage's own need_object list.
            var needObjects = new List<CObjectCount>();
            needObjects.AddRange(stage.need.need_object);
            if (E_PEOPLE_TYPE.E_DRAGON == stage.worker_type)
                needObjects.Add(new CObjectCount("dragon_small",1));
            fillBubbleLine(stage.need.need_res, needObjects, needImage, needTexts, need, true);


            var stageIncome = stage.getIncome();
            fillBubbleLine(stageIncome.income_res, stageIncome.income_object, incomeImage, incomeTexts, this.income, false);

            // A stage bound to a specific weather shows the weather icon and hides both rows
            // filled above. When the stage weather's simple form is a gold weather for
            // CWeatherController, that simple form's sprite is used instead.
            if (stage.weather != E_WEATHER_STATES.E_ANY_WEATHER && stage.weather != E_WEATHER_STATES.E_NULL_WEATHER)
            {
                string weatherSpriteName = CommonIncludes.weatherAsString(stage.weather);
                E_WEATHER_STATES simpleWeather = CommonIncludes.getSimpleWeather(stage.weather);
                if (simpleWeather != E_WEATHER_STATES.E_NULL_WEATHER && CWeatherController.Instance.isGoldWeather(simpleWeather))
                {
                    weatherSpriteName = CommonIncludes.weatherAsString(simpleWeather);
                }
                weather.sprite = Resources.Load<Sprite>(weatherSpriteName);
                weather.gameObject.SetActive(true);
                need.gameObject.SetActive(false);
                this.income.gameObject.SetActive(false);
            }
            else
            {
                this.weather.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A price bubble never shows the weather icon. Only the need row is colored by
        /// affordability. Without a separate income, the income row shows only stage.income
        /// resources and no objects.
        /// </summary>
        private void fillBubble(CStageUpgrade stage, CStageIncome stage_income)
        {
            if (TextReplaceController.instance)
            {
                title.text = TextReplaceController.instance.getTextByKey(bubble_title);
            }
            else
                title.text = String.Empty;

            weather.gameObject.SetActive(false);
            fillBubbleLine(stage.need.need_res, stage.need.need_object, needImage, needTexts, need, true);
            if (stage_income == null)
            {
                fillBubbleLine(stage.income, new List<CObjectCount>(), incomeImage, incomeTexts, income, false);
            }
            else
            {
                fillBubbleLine(stage_income.income_res, stage_income.income_object, incomeImage, incomeTexts, income, false);
            }
        }
    }
}
