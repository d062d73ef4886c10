/*
 * Fills and shows the end-of-level results panel: award medal images, the level title, time,
 * resources collected, buildings built and the medal flag. It also writes medal progress to the
 * profile. CLevelController calls show. The award images call showAwardTip and hideTip to toggle a
 * Tip child.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
	public class CLevelResult : MonoBehaviour 
	{
		Tip tip;

		void Awake()
		{
			// Includes inactive children, since the tip starts hidden.
			tip = gameObject.GetComponentsInChildren<Tip>(true)[0];
		}

		public void show()
		{
            gameObject.SetActive(true);
			CInGameAwards.Instance.saveResults();
			GameObject awards = CommonIncludes.getChildGameObject(gameObject, "awards");
			// Slots are named award1, award2 and so on; the loop stops once every child of
			// "awards" is filled, so afterwards award_count minus 1 is the number filled.
			int award_count = 1;
			foreach (string s in CInGameAwards.Instance.award_medal_image)
			{
				CommonIncludes.getChildGameObject(awards, "award" + award_count).GetComponent<Image>().sprite = Resources.Load<Sprite>(s);
				CommonIncludes.getChildGameObject(awards, "award" + award_count).GetComponent<Image>().enabled = true;
				award_count++;
				if (award_count > awards.transform.childCount)
					break;
			}
			Vector3 tempPosition = awards.GetComponent<RectTransform>().anchoredPosition;
			// The row shifts left as more awards are shown, e.g. 3 awards put it at x = 133; 0 or
			// more than 5 leaves its position unchanged.
			switch(award_count-1)
			{
			case 1:
				tempPosition.x = 271f;
				break;
			case 2:
				tempPosition.x = 205;
				break;
			case 3:
				tempPosition.x = 133;
				break;
			case 4:
				tempPosition.x = 68f;
				break;
			case 5:
				tempPosition.x = 0f;
				break;
			}
			awards.GetComponent<RectTransform>().anchoredPosition = tempPosition;
            TextReplaceController Loctext = TextReplaceController.instance;

			if (CGameController.Instance)
			{
                string level_text = string.Empty;
                int current_level = 0;
                if (CGameController.Instance)
                {
                    current_level = CGameController.Instance.current_level;
                }

                // Title uses the level modulo 100 with a spaced suffix: 105 gives "5 (A)", 1012
                // gives "12 (B)".
                string current_real_level = (current_level % 100).ToString();
                if (current_level > 100)
                    current_real_level += (current_level < 1000)?" (A)":" (B)";

				level_text = TextReplaceController.instance.getTextWithParameter<string>("Level", current_real_level);
				CommonIncludes.getChildGameObject(gameObject, "title").GetComponent<Text>().text = level_text;
			}
			// Time comes from CLevelTiming's main timer as minutes and zero-padded seconds, e.g.
			// 125.7 gives "2:05".
			string time_text = string.Format("{0}:{1:00}", ((int)CLevelTiming.Instance.game_main_timer/60), (int)(CLevelTiming.Instance.game_main_timer%60));
			CommonIncludes.getChildGameObject(gameObject, "time_text").GetComponent<Text>().text = Loctext.getTextWithParameter<string>("Time", time_text);
			CommonIncludes.getChildGameObject(gameObject, "resource_text").GetComponent<Text>().text = Loctext.getTextWithParameter<int>("Resources_Collected", CLevelController.Instance.resource_collected);
			CommonIncludes.getChildGameObject(gameObject, "buildings_text").GetComponent<Text>().text = Loctext.getTextWithParameter<int>("Buildings_Constructed", CLevelController.Instance.buildings_built);
			// Medal values 3, 2 and 1 pick gold, silver and bronze; any other value leaves the
			// flag and text as they are.
			switch (CLevelTiming.Instance.medal)
			{
			case 3:
				CommonIncludes.getChildGameObject(gameObject, "medal").GetComponent<Image>().sprite = Resources.Load<Sprite>("level_flag_gold");
				CommonIncludes.getChildGameObject(gameObject, "congrats_text").GetComponent<Text>().text = Loctext.getTextByKey("Congrats_gold");
				break;
			case 2:
				CommonIncludes.getChildGameObject(gameObject, "medal").GetComponent<Image>().sprite = Resources.Load<Sprite>("level_flag_silver");
				CommonIncludes.getChildGameObject(gameObject, "congrats_text").GetComponent<Text>().text = Loctext.getTextByKey("Congrats_silver");
				break;
			case 1:
				CommonIncludes.getChildGameObject(gameObject, "medal").GetComponent<Image>().sprite =Resources.Load<Sprite>("level_flag_bronze");
				CommonIncludes.getChildGameObject(gameObject, "congrats_text").GetComponent<Text>().text = Loctext.getTextByKey("Congrats_bronze");
				break;

			}

			if (CGameController.Instance)
			{	
				//открываем уровень
				int saved_medal = CProfileManager.Instance.current_profile.getProperty("level"+CGameController.Instance.current_level+"_medal");
				// The stored medal is only ever raised, never lowered.
				if (CLevelTiming.Instance.medal > saved_medal)
				{
					CProfileManager.Instance.current_profile.setProperty("level"+CGameController.Instance.current_level+"_medal", CLevelTiming.Instance.medal);
				}
				int next_level_medal = CProfileManager.Instance.current_profile.getProperty("level"+(CGameController.Instance.current_level+1)+"_medal");
				// A next-level value of 0 is set to -1; any other stored value is kept.
				if (next_level_medal == 0)
					CProfileManager.Instance.current_profile.setProperty("level"+(CGameController.Instance.current_level+1)+"_medal", -1);

				CProfileManager.Instance.saveProfile();
			}
		}

		void Update()
		{
		}

		public void showAwardTip(GameObject _award)
		{
			// Empty slots left disabled by show produce no tip.
			if (!_award.GetComponent<Image>().enabled)
				return;
			string award_key = _award.GetComponent<Image>().sprite.name;
			// Strips the part after the last underscore from medal sprite names, e.g. "foo_gold"
			// becomes "foo", which then forms the keys "foo_name" and "foo_text".
			if (award_key.Contains("_gold") || award_key.Contains("_silver") ||award_key.Contains("_bronze"))
				award_key = award_key.Substring(0, award_key.LastIndexOf('_'));
			Debug.Log("name: "+award_key);
            tip.setText(new string[] { TextReplaceController.instance.getTextByKey(award_key + "_name"), TextReplaceController.instance.getTextByKey(award_key + "_text"), string.Empty});
			tip.gameObject.transform.position = _award.transform.position;
			tip.gameObject.SetActive(true);
		}

		public void hideTip()
		{
			tip.gameObject.SetActive(false);
		}
	}

}
