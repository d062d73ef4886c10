/*
 * Tests the artefact chooser on level 3: after the opening dialog it offers artefacts, and the
 * picks fill the artefact slots and change cooldowns, incomes, costs and the worker count. A
 * separate test covers the collector-only puzzle piece, which is stored in the profile. The
 * Level3Test helpers drive the scene through clicks, hovers and simulated time, and the checks
 * read only what the UI shows or what the configs hold.
 */
using System;
using game;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class ArtefactTests : Level3Test
	{
		/// <summary>
		/// Reads through the opening dialog, toggles each listed artefact, then confirms with ok.
		/// It relies on the chooser being the next thing on screen after the dialog, as the first
		/// test checks.
		/// </summary>
		void choose(params int[] artefacts)
		{
			readDialog();
			foreach (int i in artefacts) {
				click("level_ui/artefact_chooser/artef" + i);
			}
			click("level_ui/artefact_chooser/ok_button");
		}

		/// <summary>
		/// Counts only the workers whose child "image" renderer is enabled, so workers that exist
		/// but are not drawn are left out.
		/// </summary>
		static int workersOut()
		{
			return Array.FindAll(Object.FindObjectsOfType<CWorker>(),
				w => CommonIncludes.getChildGameObject(w.gameObject, "image").GetComponent<SpriteRenderer>().enabled).Length;
		}

		[Fact]
		public void ChosenArtefactsShowInTheirSlotsAndApply()
		{
			open();
			readDialog();
			Assert.True(shown("level_ui/artefact_chooser"));
			Assert.False(shown("level_ui/artefacts"));
			click("crystal_rock");
			// While the chooser is open, a click on the rock sends no worker, so the V marker
			// stays off.
			Assert.False(marker("crystal_rock", "marker_V"));

			// Three at most: then the others can't be picked.
			foreach (int i in new int[] { 3, 4, 9 }) {
				click("level_ui/artefact_chooser/artef" + i);
			}
			// Once three are picked, an unpicked toggle such as artef5 can no longer be used.
			Assert.False(find("level_ui/artefact_chooser/artef5").GetComponent<UnityEngine.UI.Toggle>().interactable);
			click("level_ui/artefact_chooser/ok_button");
			Assert.False(shown("level_ui/artefact_chooser"));
			Assert.True(shown("level_ui/artefacts/Borders/border1/artef3"));
			Assert.True(shown("level_ui/artefacts/Borders/border2/artef4"));
			Assert.True(shown("level_ui/artefacts/Borders/border3/artef9"));
			// Hovering the second slot shows the tip for the artefact in it, artef4.
			Engine.PointerOver(find("level_ui/artefacts/Borders/border2"));
			Assert.Equal("Golden coin", text("level_ui/artefacts/Tip/name"));
			Assert.Equal("20% more gold.", text("level_ui/artefacts/Tip/text"));

			// Skills ready in half their time, 20% more gold, a third worker.
			Engine.Run(5.1f);
			Assert.True(button("level_ui/skills/BUTTON_E_SKILL_FAST_SPEED").interactable);
			// The workshop's base gold income is 10, as BuildingScriptTests shows after the
			// thief's second visit; 10 plus 20% gives 12.
			Assert.Equal("12", bubble("workshop", "income/count0"));
			click("crystal_rock");
			click("altar");
			click("storage");
			Engine.Run(1);
			// Three workers drawn at once means the artefact added a third.
			Assert.Equal(3, workersOut());
		}

		// Gold and food incomes grow by a fifth (rounded down), costs other than stone drop by 5, not below 0.
		[Fact]
		public void ArtefactsLowerCostsAndRaiseIncomes()
		{
			open();
			// Keeps a reference to the live cost object, so the artefact's change to it can be
			// seen in place. Setting wood to 3 shows the drop of 5 stopping at 0 rather than going
			// to -2.
			CResource flowers_cost = find("flowers").GetComponent<CUniversalObject>().config.arr_stage[0].need.need_res;
			flowers_cost.wood = 3;
			choose(4, 6, 8);
			Assert.Equal(0, flowers_cost.wood);
			Assert.Equal("5", bubble("workshop", "need/count0"));
			Assert.Equal("12", text("level_ui/bubble/income/count0"));
			CStage flowers = find("flowers").GetComponent<CUniversalObject>().config.arr_stage[0];
			// Food income is raised by a fifth, rounded down, the same as gold.
			Assert.Equal(12, flowers.income.income_res.food);
			hover("house/Canvas/upgrade_button");
			// The house's first step costs 30 without artefacts; the drop of 5 gives 25.
			Assert.Equal("25", text("level_ui/bubble/need/count0"));
			click("house/Canvas/upgrade_button");
			// After the first step is paid, hovering again shows the costs of the next step.
			hover("house/Canvas/upgrade_button");
			Assert.Equal("35", text("level_ui/bubble/need/count0"));
			Assert.Equal("20", text("level_ui/bubble/need/count1"));
			Assert.Equal("12", text("level_ui/bubble/income/count0"));
		}

		// Only the collector build shows the piece; once taken it is saved and stays hidden.
		[Fact]
		public void PuzzlePieceIsSavedAndStaysHidden()
		{
			open();
			Assert.False(shown("puzzle_part"));
			// Collector mode has to be set before the level is loaded again, because the piece
			// only shows in a level loaded in that mode.
			CGameController.Instance.COLLECTOR_MODE = true;
			load("level3");
			start();
			click("puzzle_part");
			Assert.True(shown("level_ui/new_puzzle_panel"));
			Engine.Run(4.1f);
			Assert.False(shown("level_ui/new_puzzle_panel"));
			// Reloads the tester profile, so the check reads what was stored.
			CProfileManager.Instance.loadProfile("tester", 0);
			Assert.Equal(1, profile.getProperty("puzzle_part3"));
			// A third load, still in collector mode, shows that a piece already taken stays
			// hidden.
			load("level3");
			Assert.False(shown("puzzle_part"));
		}
	}
}
