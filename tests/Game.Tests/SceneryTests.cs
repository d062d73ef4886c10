/*
 * Loads the main menu or level1 and checks, frame by frame or over timed runs, how each piece
 * moves or animates. The pieces are the flying bird, scrolling textures, door, lamps, tree, idle
 * animators, dragon fire, castle sprites, sign font, and pictures reacting to hover and click. The
 * helpers read components by path and sample one whole bird flight.
 */
using System.Collections.Generic;
using System.Linq;
using game;
using Scenes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// The scenery of the main menu and of level1 (stubs/Scenes/Scenery.cs).
	public class SceneryTests : GameTest
	{
		static T get<T>(string path) where T : Component
		{
			return find(path).GetComponent<T>();
		}

		// Just past the screen (8.9 x 5 world units half-size) by the 1 unit of saveDistanse, within a frame's flight.
		static bool onEdge(Vector3 p, float step)
		{
			// Either coordinate may be the edge one: a bird leaving sideways has |x| near 9.89,
			// one leaving at top or bottom has |y| near 6, each within step.
			return Mathf.Abs(Mathf.Abs(p.x) - 9.89f) < step || Mathf.Abs(Mathf.Abs(p.y) - 6) < step;
		}

		// Frames until the object jumps (a new flight), with the positions it had on the way.
		static List<Vector3> flight(Transform t)
		{
			List<Vector3> path = new List<Vector3> { t.position };
			// Runs at most 600 frames. A move over 1 unit in one frame is the jump to the next
			// start and is not added, so the list ends at the flight's last point while the
			// transform already sits at the new start.
			for (int i = 0; i < 600; i++) {
				Engine.Frame();
				if ((t.position - path[path.Count - 1]).magnitude > 1) {
					break;
				}
				path.Add(t.position);
			}
			return path;
		}

		[Fact]
		public void BirdFliesAcrossFromAnEdgeAndComesBackAtAnother()
		{
			load("level1");
			Transform bird = find("scenery/bird").transform;
			Animator anim = bird.GetComponent<Animator>();
			Assert.Equal("seagull", anim.runtimeAnimatorController.name);
			Vector3 from = bird.position;
			Assert.True(onEdge(from, 0.25f));
			Engine.Frame();
			// One frame's movement is scaled by 30 and must be about 6 across and 3 vertically, a
			// 2 to 1 slope. The Fly bool's letters follow the signs: moving left and down means
			// FlyLB.
			Vector3 v = (bird.position - from) * 30;
			Assert.Equal(6, Mathf.Abs(v.x), 1);
			Assert.Equal(3, Mathf.Abs(v.y), 1);
			Assert.True(anim.GetBool("Fly" + (v.x < 0 ? "L" : "R") + (v.y < 0 ? "B" : "T")));
			flight(bird);
			Assert.True(onEdge(bird.position, 0.01f));
		}

		[Fact]
		public void Bird3DCurvesThroughTheBendNearerTheCentre()
		{
			load("MainMenuScene");
			Transform bird = find("scenery/bird").transform;
			List<Vector3> path = flight(bird);
			Vector3 a = path[0], b = path[path.Count - 1], middle = (a + b) * 0.5f;
			Assert.True(onEdge(a, 0.01f));
			Assert.Equal(5, a.z);
			Vector3 chord = b - a;
			Vector3 normal = new Vector3(-chord.y, chord.x).normalized;
			// Takes the signed distance from the chord of the point farthest from it; ordering by
			// absolute value and taking the last keeps the sign.
			float bend = path.Select(p => Vector3.Dot(p - a, normal)).OrderBy(Mathf.Abs).Last();
			Assert.True(Mathf.Abs(bend) > 0.5f);
			// A negative dot product means the bulge points against the midpoint's direction from
			// the origin, toward the screen centre. With middle at (3, 0), a bend toward -x gives
			// a negative value.
			Assert.True(Vector3.Dot(normal * bend, middle) < 0);
		}

		[Fact]
		public void DarkScrollsItsDetailTexture()
		{
			load("level1");
			Material m = get<SpriteRenderer>("scenery/dark").material;
			Assert.Equal(new Vector2(30, 40), m.GetTextureScale("_DetailAlbedoMap"));
			Vector2 start = m.GetTextureOffset("_DetailAlbedoMap");
			Engine.Run(10);
			Vector2 moved = m.GetTextureOffset("_DetailAlbedoMap") - start;
			// Over 10 s the offset shifts by 0.03 in x and 0.005 in y, compared to three decimal
			// places.
			Assert.Equal(0.03f, moved.x, 3);
			Assert.Equal(0.005f, moved.y, 3);
		}

		[Fact]
		public void DoorSwingsStopsContinuesAndStopsOpenOrClosed()
		{
			load("level1");
			CDoor door = get<CDoor>("scenery/door");
			Transform flap = find("scenery/door/flap").transform;
			Material shadow = flap.GetComponent<MeshRenderer>().material;
			System.Func<float> angle = () => {
				float y = flap.localRotation.eulerAngles.y;
				// Euler y comes back in 0 to 360. Mapping values above 180 to negative turns 359
				// into -1, so a door resting near 0 can be checked with a range below zero.
				return y > 180 ? y - 360 : y;
			};
			Engine.Run(1.2f);
			// The door has swung to 36 degrees after 1.2 s. Stopping holds 36 for a full second,
			// and continuing brings it to 27 within 0.2 s.
			Assert.Equal(36, angle(), 0);
			door.StopAnimation();
			Engine.Run(1);
			Assert.Equal(36, angle(), 0);
			door.ContinueAnimation();
			Engine.Run(0.2f);
			Assert.Equal(27, angle(), 0);
			door.OpenAndStop();
			Engine.Run(3);
			Assert.InRange(angle(), -1.6f, 0);
			// Fully open is near 0 degrees with the shadow's detail offset at maxOffset.x. Closed
			// is about 90 degrees with minOffset.x, and StartAnimation then sets the door swinging
			// again.
			Assert.Equal(door.maxOffset.x, shadow.GetTextureOffset("_DetailAlbedoMap").x, 2);
			door.ContinueAnimation();
			door.CloseAndStop();
			Engine.Run(3);
			Assert.InRange(angle(), 90, 91.6f);
			Assert.Equal(door.minOffset.x, shadow.GetTextureOffset("_DetailAlbedoMap").x, 2);
			door.StartAnimation();
			Engine.Run(1);
			Assert.InRange(angle(), 45, 48);
		}

		[Fact]
		public void LampsPulseAndTakeTheirHouseVisibility()
		{
			load("level1");
			SpriteRenderer aura = get<SpriteRenderer>("scenery/house/lamps/light"), lamp = get<SpriteRenderer>("scenery/house/lamps/light/lamp");
			Assert.True(aura.enabled && lamp.enabled);
			Assert.False(get<SpriteRenderer>("scenery/barn/lamps/light").enabled || get<SpriteRenderer>("scenery/barn/lamps/light/lamp").enabled);
			Engine.Run(1);
			List<float> alphas = new List<float>();
			for (int i = 0; i < 150; i++) {
				Engine.Frame();
				// Aura and lamp share one alpha every frame, and over 150 frames it ranges from
				// about 0.3 to about 1.
				Assert.Equal(aura.color.a, lamp.color.a);
				alphas.Add(aura.color.a);
			}
			Assert.InRange(alphas.Min(), 0.27f, 0.33f);
			Assert.InRange(alphas.Max(), 0.97f, 1.03f);
		}

		[Fact]
		public void TreeBendEasesBackToItsValue()
		{
			load("level1");
			treeControll oak = get<treeControll>("scenery/oak1");
			Animator crown = get<Animator>("scenery/oak1/crown");
			Assert.Equal(0.2f, crown.GetFloat("Blend"));
			oak.value = 0.8f;
			Engine.Run(1);
			// Blend starts at 0.2. After value is set to 0.8, it reads 0.7 one second later and is
			// back at 0.2 after six more.
			Assert.Equal(0.7f, crown.GetFloat("Blend"), 2);
			Engine.Run(6);
			Assert.Equal(0.2f, crown.GetFloat("Blend"));
		}

		[Fact]
		public void MenuIdlesStartOneByOneThenTheActivatorGoes()
		{
			load("MainMenuScene");
			Animator eye = get<Animator>("scenery/girl/eye"), leg = get<Animator>("scenery/dragon/leg");
			Assert.False(eye.GetCurrentAnimatorStateInfo(0).IsName("open"));
			Engine.Run(0.55f);
			// The eye opens by 0.55 s and the leg walks by about 1.05 s. By about 1.6 s the
			// AnimationActivator component is gone from scenery.
			Assert.True(eye.GetCurrentAnimatorStateInfo(0).IsName("open"));
			Assert.False(leg.GetCurrentAnimatorStateInfo(0).IsName("walk"));
			Engine.Run(0.5f);
			Assert.True(leg.GetCurrentAnimatorStateInfo(0).IsName("walk"));
			Assert.True(get<AnimationActivator>("scenery") != null);
			Engine.Run(0.55f);
			Assert.True(get<AnimationActivator>("scenery") == null);
		}

		[Fact]
		public void SheepPicksItsNextIdleByWeight()
		{
			load("level1");
			Animator sheep = get<Animator>("scenery/sheep");
			int[] seen = new int[4];
			seen[sheep.GetInteger("transitionIndex")]++;
			for (int i = 1; i < 200; i++) {
				sheep.Play("graze", 0, 0);
				seen[sheep.GetInteger("transitionIndex")]++;
			}
			// The index read after load is counted too, for 200 picks in all. Every pick is 1 or
			// 2, with 1 coming up 30 to 70 times.
			Assert.Equal(200, seen[1] + seen[2]);
			Assert.InRange(seen[1], 30, 70);
		}

		[Fact]
		public void SmokeKeepsOneRandomSpeedAndMovesOn()
		{
			load("level1");
			Animator smoke = get<Animator>("scenery/smoke");
			float speed = smoke.GetFloat("speed");
			// The speed is drawn once within 0.8 to 1.2, and replaying the puff state keeps it.
			Assert.InRange(speed, 0.8f, 1.2f);
			Assert.Equal(1, smoke.GetInteger("transitionIndex"));
			smoke.Play("puff", 0, 0);
			Assert.Equal(speed, smoke.GetFloat("speed"));
		}

		[Fact]
		public void DragonBreathesFireWhileHovered()
		{
			load("MainMenuScene");
			ParticleSystem fire = get<ParticleSystem>("scenery/dragon/fire");
			Assert.True(fire.isPlaying);
			Assert.Equal(0, fire.emissionRate);
			Engine.PointerOver(find("scenery/dragon"));
			// Emission is 0 while the fire plays and 60 while the pointer is over the dragon. It
			// drops to 0 again once the pointer moves to the logo.
			Assert.Equal(60, fire.emissionRate);
			Engine.PointerOver(find("Canvas/logo"));
			Assert.Equal(0, fire.emissionRate);
		}

		[Fact]
		public void CastleStepsThroughItsSprites()
		{
			load("level1");
			SpriteRenderer castle = get<SpriteRenderer>("unit_controller/castle");
			CImageHolder holder = castle.GetComponent<CImageHolder>();
			Assert.Equal("castle1", castle.sprite.name);
			Engine.Click(find("unit_controller/ControllerCanvas/upgrade_button"));
			Assert.Equal("castle2", castle.sprite.name);
			// With two sprites, NextSprite from castle2 wraps to castle1, PrivSprite from castle1
			// stays there, and index 2 is refused with false.
			holder.NextSprite();
			Assert.Equal("castle1", castle.sprite.name);
			holder.PrivSprite();
			Assert.Equal("castle1", castle.sprite.name);
			Assert.False(holder.SetSpriteByIndex(2));
			holder.SetSprite(1);
			Assert.Equal("castle2", castle.sprite.name);
			HashSet<string> random = new HashSet<string>();
			for (int i = 0; i < 20; i++) {
				holder.RandomSprite();
				random.Add(castle.sprite.name);
			}
			Assert.Equal(2, random.Count);
		}

		[Fact]
		public void SignFontGlyphsComeFromItsLayout()
		{
			load("MainMenuScene");
			CharacterInfo[] glyphs = get<TextMesh>("scenery/sign").font.characterInfo;
			Assert.Equal("Welcom&", new string(glyphs.Select(g => (char)g.index).ToArray()));
			CharacterInfo w = glyphs[0];
			// W's glyph takes its uv from (0, 0.375) to (0.1875, 1), with advance 28 and a box 22
			// wide reaching 20 below the baseline. The seventh glyph spans -22 to -2.
			Assert.Equal(new Vector2(0, 0.375f), w.uvBottomLeft);
			Assert.Equal(new Vector2(0.1875f, 1), w.uvTopRight);
			Assert.Equal(new int[] { 28, 0, 22, -20, 0 }, new int[] { w.advance, w.minX, w.maxX, w.minY, w.maxY });
			Assert.Equal(new int[] { -2, -22 }, new int[] { glyphs[6].maxY, glyphs[6].minY });
		}

		[Fact]
		public void MenuPicturesAnimateOnHoverAndClick()
		{
			load("MainMenuScene");
			Transform airship = find("scenery/airship").transform, feather = find("scenery/feather").transform;
			Transform tail = find("scenery/dragon/tail").transform;
			float ship_y = airship.position.y, feather_y = feather.position.y;
			Engine.PointerOver(airship.gameObject);
			Engine.Run(0.45f);
			// Hovering raises the airship 0.17 to 0.2 after 0.45 s. Moving the pointer to the
			// feather and back leaves the feather 0.1 to 0.15 lower 0.1 s later.
			Assert.InRange(airship.position.y - ship_y, 0.17f, 0.2f);
			Engine.PointerOver(feather.gameObject);
			Engine.PointerOver(airship.gameObject);
			Engine.Run(0.1f);
			Assert.InRange(feather.position.y - feather_y, -0.15f, -0.1f);
			Engine.PointerOver(tail.gameObject);
			Engine.Run(0.2f);
			Assert.InRange(tail.localScale.y, 0.8f, 0.9f);
			Engine.Run(1);
			// A second later, airship, feather and tail are back at their starting position and
			// scale.
			Assert.Equal(ship_y, airship.position.y, 4);
			Assert.Equal(feather_y, feather.position.y, 4);
			Assert.Equal(Vector3.one, tail.localScale);

			Animator leg = get<Animator>("scenery/dragon/leg");
			Engine.Click(leg.gameObject);
			Engine.Run(0.5f);
			// A click speeds the leg to about 2 for a while, and it is back to 1 by 1.1 s.
			// Clicking the girl puts her eye in "blinck".
			Assert.InRange(leg.speed, 1.9f, 2.6f);
			Engine.Run(0.6f);
			Assert.Equal(1, leg.speed);
			Engine.Click(find("scenery/girl"));
			Assert.True(get<Animator>("scenery/girl/eye").GetCurrentAnimatorStateInfo(0).IsName("blinck"));
		}

		[Fact]
		public void MenuLogoIsTheOneConfigNames()
		{
			load("MainMenuScene");
			Sprite logo = get<Image>("Canvas/logo").sprite;
			// Config.xml names logo.png, the only 3x1 logo; the logo scene's are 1x1 and 2x1.
			Assert.Equal(3, logo.texture.width);
			Assert.Equal(Vector2.zero, logo.pivot);
		}
	}
}
