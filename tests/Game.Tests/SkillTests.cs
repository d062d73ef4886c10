/*
 * Uses level 3 to check each skill's effect, how long it lasts and its reload before it can be
 * pressed again. It also checks how the hero skill percents stored in the profile scale speed,
 * income, skill length and the rain's regrowth. stock sums the four top-bar resource counters but
 * not repute, and starWorker tells whether any worker has its star on.
 */
using System;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class SkillTests : Level3Test
	{
		static Button skill(string name)
		{
			return button("level_ui/skills/BUTTON_E_SKILL_" + name);
		}

		static int stock()
		{
			int sum = 0;
			foreach (string kind in new string[] { "food", "wood", "gold", "stone" }) {
				sum += int.Parse(text("level_ui/top/" + kind + "_text"));
			}
			return sum;
		}

		static bool starWorker()
		{
			return Array.Exists(Object.FindObjectsOfType<CWorker>(), w => w.starActive);
		}

		static float speed => CUnitController.Instance.default_speed;

		[Fact]
		public void SkillsRunTheirEffectForTheirTimeThenCoolDown()
		{
			play();
			Engine.PointerOver(find("level_ui/skills"));
			Assert.Equal("Workers walk faster for a while.", text("level_ui/skills/Tip/name"));
			Assert.False(skill("FAST_SPEED").interactable);
			// Skills are not ready at the start; ten seconds in, they can be pressed.
			Engine.Run(10);
			Image bar = find("level_ui/timing/gold_bar").GetComponent<Image>();

			Engine.Click(skill("FAST_SPEED").gameObject);
			// 0.07 here, against the normal 0.04 read once the effect has ended.
			Assert.Equal(0.07f, speed, 3);
			Assert.False(skill("FAST_SPEED").interactable);
			Engine.Click(skill("FREEZE").gameObject);
			float fill = bar.fillAmount;
			int before = stock();
			Engine.Click(skill("RANDOM_RES").gameObject);
			Assert.InRange(stock() - before, 20, 45);
			Engine.Click(skill("PLUS_WORKER").gameObject);
			Assert.True(starWorker());
			Engine.Click(skill("MORE_RES_GOLD").gameObject);
			Assert.Equal("20", bubble("workshop", "income/count0"));
			// FREEZE holds the gold bar's fill while it lasts. After 4.5 s, speed, income and the
			// bar's draining are back to normal.
			Assert.Equal(fill, bar.fillAmount);

			Engine.Run(4.5f);
			Assert.Equal(0.04f, speed, 3);
			Assert.Equal("10", bubble("workshop", "income/count0"));
			Assert.True(bar.fillAmount < fill);

			CInGameAwards.Instance.saveResults();
			// Five skills were used, so bonus_ready is 5.
			Assert.Equal(5, profile.getProperty("bonus_ready"));
		}

		// A press starts the button's reload time again; its fill shows what is left.
		[Fact]
		public void SkillCooldownLastsItsReloadTime()
		{
			play();
			Engine.Run(10);
			Button random = skill("RANDOM_RES");
			Assert.True(random.interactable);
			Engine.Click(random.gameObject);
			Engine.Run(5);
			// Halfway through the reload the fill is just under half. At 9.8 s the button is still
			// locked, and it unlocks by 10 s.
			Assert.InRange(find("level_ui/skills/BUTTON_E_SKILL_RANDOM_RES/InactivImage").GetComponent<Image>().fillAmount, 0.45f, 0.5f);
			Engine.Run(4.8f);
			Assert.False(random.interactable);
			Engine.Run(0.2f);
			Assert.True(random.interactable);
		}

		// The map's skill percents: workers 50% faster, 50% more gold, skills 100% longer, rain regrows 50% sooner.
		[Fact]
		public void HeroSkillsOfTheMapChangeTheLevel()
		{
			open();
			profile.setProperty("skill2_percent", 50);
			profile.setProperty("skill9_percent", 50);
			profile.setProperty("skill4_percent", 100);
			profile.setProperty("skill1_percent", 50);
			start();
			Engine.Run(0.2f);
			// 0.04 raised by 50% is 0.06, and the workshop's 10 gold raised by 50% is 15.
			Assert.Equal(0.06f, speed, 3);
			Assert.Equal("15", bubble("workshop", "income/count0"));

			Engine.Run(10);
			Engine.Click(skill("FAST_SPEED").gameObject);
			Engine.Run(9);
			// The skill is still in effect 9 s after the press and has ended by 10.2 s, against
			// 4.5 s without the skill.
			Assert.Equal(0.09f, speed, 3);
			Engine.Run(1.2f);
			Assert.Equal(0.06f, speed, 3);

			CWeather rain = Object.FindObjectOfType<CWeather>();
			Engine.Drag(rain.gameObject, find("flowers").transform.position);
			waitFor(() => !rain.work_state);
			Engine.Run(2.8f);
			Assert.InRange(rain.transform.localScale.x, 0.95f, 1);
		}
	}
}
