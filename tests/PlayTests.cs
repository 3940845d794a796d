/*
 * Drives the game through the host's commands and checks a whole run: tutorials, speed, jumping,
 * sliding, swipes, trampolines, mud, deaths, camera, achievements and section generation. Each
 * test starts with Play or Launch, advances frames with "run", sends taps, swipes and clicks, then
 * asserts on menus, the hero's animator state, scores and saved prefs. Autoplay stands in for a
 * player and records each section it sees in placed, which later assertions read in order of x.
 * Place drops a chosen section prefab at an x, and RunUntil waits for a condition within a frame
 * limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : SceneTest
{
	/// <summary>
	/// Keyed by each section's start x and sorted ascending, so Values lists prefab names in the
	/// order they lie along the run; seeing the same section on later frames overwrites one entry
	/// instead of adding another.
	/// </summary>
	readonly SortedDictionary<float, string> placed = new SortedDictionary<float, string>();

	static MenuManager Menus { get { return Logic.menuManager; } }

	static Transform Hero { get { return Logic.hero.transform; } }

	static IEnumerable<T> All<T>() where T : Object
	{
		return Object.FindObjectsOfType(typeof(T)).Cast<T>();
	}

	/// <summary>
	/// The tutorial flag is set only after Launch, so the host has started before it is written;
	/// the extra commands run before Random is reseeded to 1, so whatever they draw does not shift
	/// the sequence the run starts with.
	/// </summary>
	void Play(bool tutorialSeen = true, params string[] first)
	{
		Launch();
		if (tutorialSeen) {
			EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
		}
		Do(first);
		UnityEngine.Random.InitState(1);
		Do("click MainMenu.PlayButtonClicked");
	}

	/// <summary>Plays as a player would: taps to jump 0.4 s before the hero meets an obstacle in his way; notes the sections placed.</summary>
	void Autoplay(int frames)
	{
		// Stops early once the hero is dead, so the remaining frames are not spent on a finished
		// run.
		for (int f = 0; f < frames && !Logic.hero.IsDead(); f++) {
			Bounds h = Logic.hero.GetComponent<BoxCollider2D>().bounds;
			float v = Logic.hero.GetComponent<Rigidbody2D>().velocity.x;
			// Jumps only when grounded and some obstacle is ahead (gap > 0), its bottom lies below
			// the hero's top less 0.05, and it will be reached within 0.4 s at the closing speed;
			// at 10 units/s against a still box that means a gap under 4, against one moving at -5
			// under 6.
			bool jump = Logic.hero.IsGrounded() && All<BoxCollider2D>().Any(c => {
				Rigidbody2D body = c.attachedRigidbody;
				float gap = c.bounds.min.x - h.max.x;
				return c.gameObject.tag == "Obstacle" && c.bounds.min.y < h.max.y - 0.05f && gap > 0f
					&& gap < (v - (body == null ? 0f : body.velocity.x)) * 0.4f;
			});
			Do(jump ? "tap 1500 300" : "run 1");
			foreach (Section s in All<Section>()) {
				// "(Clone)" is stripped so names compare directly with the prefab names in the
				// area pools.
				placed[s.start.transform.position.x] = s.name.Replace("(Clone)", "");
			}
		}
	}

	void RunUntil(Func<bool> done, int limit = 600)
	{
		// The condition is checked before each frame, so no frame is run once it holds; hitting
		// the limit fails the assertion below.
		for (int f = 0; f < limit && !done(); f++) {
			Do("run 1");
		}
		Assert.True(done());
	}

	/// <summary>Places a copy of a section prefab of the scene's areas with its start at x.</summary>
	static GameObject Place(string prefab, float x)
	{
		// Searches every area's pool and takes the first prefab of that name; First throws if none
		// matches.
		GameObject copy = Object.Instantiate(Logic.sectionGenerator.areas.SelectMany(a => a.sectionPool).First(p => p.name == prefab));
		copy.GetComponent<Section>().SetPosition(x);
		return copy;
	}

	[Fact]
	public void FirstRunShowsTheTutorialsWithTheirSectionsAndSavesThemSeen()
	{
		// Leaving the tutorial flag unset makes the slide tutorial appear first.
		Play(false);
		Assert.True(Menus.TutorialSlideMenu.activeSelf);
		// A tap at (300, 300) is the slide tap and dismisses the slide tutorial.
		Do("tap 300 300", "run 70");
		Assert.False(Menus.TutorialSlideMenu.activeSelf);
		Assert.True(Menus.HudMenu.activeSelf);
		Assert.Equal("Telletix_Run", HeroState);

		// Steps one frame at a time so the loop stops on the very frame the jump tutorial opens,
		// with at most 1200 frames.
		for (int f = 0; f < 1200 && !Menus.TutorialJumpMenu.activeSelf; f++) {
			Autoplay(1);
		}
		Assert.True(Menus.TutorialJumpMenu.activeSelf);
		Assert.Equal("Telletix_Idle", HeroState);
		// The lowest four x keys are the tutorial sections, so they must come first and in this
		// order.
		Assert.Equal(new[] { "tutorial_slide_1", "tutorial_slide_2", "tutorial_slide_3", "tutorial_jump" }, placed.Values.Take(4));
		// The flag is not yet saved while the jump tutorial is up; it only appears after the jump
		// is tapped and the run goes on.
		Assert.False(PlayerPrefs.HasKey(GameConstants.SHOWED_TUTORIAL));

		Do("tap 1500 300");
		Assert.Equal("Telletix_Run", HeroState);
		Autoplay(300);
		Assert.False(Logic.hero.IsDead());
		Assert.True(PlayerPrefs.HasKey(GameConstants.SHOWED_TUTORIAL));
	}

	[Fact]
	public void TutorialsCloseByThemselvesAfterTutorialDuration()
	{
		Play(false);
		// At 60 frames a second, 178 frames is about 2.97 s and 181 about 3.02 s, so the HUD must
		// return within that window around 3 s.
		Do("run 178");
		Assert.False(Menus.HudMenu.activeSelf);
		Do("run 3");
		Assert.True(Menus.HudMenu.activeSelf);

		for (int f = 0; f < 1200 && !Menus.TutorialJumpMenu.activeSelf; f++) {
			Autoplay(1);
		}
		Do("run 178");
		Assert.Equal("Telletix_Idle", HeroState);
		Do("run 3");
		Assert.Equal("Telletix_Run", HeroState);
	}

	[Fact]
	public void RunFollowsTheHeroAtRisingSpeedThroughSectionsOfTheArea()
	{
		Play();
		Autoplay(600);

		Assert.True(Menus.HudMenu.activeSelf);
		Assert.False(Menus.MainMenu.activeSelf);
		Assert.False(Logic.hero.IsDead());
		Assert.Equal("10.00", Logic.speedText.text);
		// The camera leads the hero by about five units.
		Assert.InRange(Camera.main.transform.position.x - Hero.position.x, 4.5f, 5.5f);

		string[] pool = Logic.sectionGenerator.firstArea.sectionPool.Select(p => p.name).ToArray();
		Assert.True(placed.Count >= 5);
		Assert.All(placed.Values, name => Assert.Contains(name, pool));
		// Consecutive starts are exactly 18 apart: every key after the first equals the previous
		// key plus 18, as in 24, 42, 60.
		Assert.Equal(placed.Keys.Skip(1), placed.Keys.Take(placed.Count - 1).Select(x => x + 18f));
		Assert.Equal(24f, placed.Keys.First());
		// The first section, at 24, must already be gone once the hero has run past it.
		Assert.DoesNotContain(All<Section>(), s => s.start.transform.position.x == 24f);
		float end = All<Section>().Max(s => s.GetEndPos());
		// The farthest section end lies ahead of the camera's centre but still off screen.
		Assert.True(end > Camera.main.transform.position.x && !CameraInfo.IsXVisible(end));
	}

	[Fact]
	public void JumpTapJumpsOnceAndTheLandingScores()
	{
		Play();
		// The second tap comes while airborne and must not start a second jump.
		Do("run 30", "tap 1500 300");
		Assert.Equal("Telletix_Jump", HeroState);
		float top = Hero.position.y;
		Do("run 10", "tap 1500 300");
		// Keeps the peak height until the landing state, for at most 120 frames.
		for (int f = 0; f < 120 && HeroState != "Telletix_Land"; f++) {
			Do("run 1");
			top = Math.Max(top, Hero.position.y);
		}

		Assert.Equal("Telletix_Land", HeroState);
		Assert.InRange(top, -1.5f, -1f);
		Assert.Equal("1", Logic.scoreText.text);
		Assert.Equal("1", Logic.hud.scoreAnimText.text);
		Assert.Equal("HudIncrementScore", Logic.hud.GetComponent<Animator>().stateName);
		Assert.True(Logic.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt(GameConstants.BEST_SCORE_KEY));
		Do("run 70");
		Assert.Equal("Telletix_Run", HeroState);
	}

	[Fact]
	public void SlideTapSlidesAndScoresWhenTheClipEnds()
	{
		Play();
		// Taps at y 1000 leave the hero running, unlike the same x at y 300.
		Do("run 30", "tap 300 1000", "tap 1500 1000");
		Assert.Equal("Telletix_Run", HeroState);

		Do("tap 300 300");
		Assert.Equal("Telletix_Slide", HeroState);
		// Still sliding and unscored after 50 frames, running and scored by 60: the point comes
		// when the slide ends.
		Do("run 50");
		Assert.Equal("Telletix_Slide", HeroState);
		Assert.Equal(0, Logic.GetScore());
		Do("run 10");
		Assert.Equal("Telletix_Run", HeroState);
		Assert.Equal("1", Logic.scoreText.text);
	}

	[Fact]
	public void SwipesJumpOrSlideByTheActiveInputsThreshold()
	{
		Play();
		// "option InputMode" with no value prints the current mode, checked by Printed; in mode 1
		// the jump tap no longer jumps.
		Do("run 30", "option InputMode 1", "option InputMode", "tap 1500 300");
		Assert.True(Printed("InputMode = 1"));
		Assert.Equal("Telletix_Run", HeroState);

		Do("swipe 40");
		Assert.Equal("Telletix_Jump", HeroState);
		Do("run 120", "swipe -40");
		Assert.Equal("Telletix_Slide", HeroState);
		Do("run 70", "swipe 2");
		Assert.Equal("Telletix_Slide", HeroState);
		// Raising the threshold to 50 makes a 40 swipe ignored, and only the active input's
		// threshold changes, as the two asserts below show.
		Do("option InputThreshold 50", "swipe 40");
		Assert.Equal("Telletix_Slide", HeroState);
		Assert.Equal(50f, Logic.inputs[1].threshold);
		Assert.Equal(10f, Logic.inputs[0].threshold);
	}

	[Fact]
	public void TrampolineThrowsTheHeroHighAndTheLandingScores()
	{
		Play();
		Transform pad = Place("forest_trampoline", 4f).GetComponentInChildren<Trampoline>().transform;
		// Waits until the pad, less two units, is under six units ahead of the hero, then taps the
		// jump onto it.
		RunUntil(() => pad.position.x - 2f - Hero.position.x < 6f);
		Do("tap 1500 300");

		RunUntil(() => HeroState == "Telletix_High_Jump", 120);
		Assert.Equal("Trampoline_Jump", pad.GetComponent<Animator>().stateName);
		RunUntil(() => HeroState == "Telletix_High_Fall", 120);
		Assert.True(Hero.position.y > 0f);
		// No point during the high fall; it is only given on landing.
		Assert.Equal(0, Logic.GetScore());
		RunUntil(() => HeroState == "Telletix_Land", 120);
		Assert.Equal(1, Logic.GetScore());

		// Running onto a pad, not jumping onto it, throws him as high, and that landing scores too.
		Place("forest_trampoline", Hero.position.x);
		RunUntil(() => HeroState == "Telletix_High_Fall", 240);
		RunUntil(() => HeroState == "Telletix_Land", 120);
		Assert.Equal(2, Logic.GetScore());
	}

	[Fact]
	public void SlidingInMudKills()
	{
		Play();
		// Mud at -4 and at 10: sliding 2.5 past the first one's x is harmless, sliding at the
		// second kills.
		Transform mud = Place("forest_mud", -4f).GetComponentInChildren<Mud>().transform;
		Transform mud2 = Place("forest_mud", 10f).GetComponentInChildren<Mud>().transform;
		RunUntil(() => Hero.position.x > mud.position.x);
		Assert.Equal("Telletix_Run", HeroState);
		RunUntil(() => Hero.position.x > mud.position.x + 2.5f);
		Do("tap 300 300", "run 1");
		Assert.Equal("Telletix_Slide", HeroState);

		RunUntil(() => Hero.position.x > mud2.position.x);
		Do("tap 300 300", "run 1");
		Assert.Equal("Telletix_Hit_Mud", HeroState);
	}

	[Fact]
	public void HittingAnObstacleEndsTheRunWithTheEndMenuAndReports()
	{
		// Reset before the run so the best score and achievement reads below reflect this test
		// alone.
		PlayGamesPlatform.Instance.Reset();
		Play(true, "click MainMenu.FacebookButtonClicked", "run 70");
		Do("run 30", "tap 1500 300");
		RunUntil(() => Logic.hero.IsDead());

		Assert.Equal("Telletix_Hit_Belly", HeroState);
		Assert.True(Menus.EndMenu.activeSelf);
		LanguageManager texts = LanguageManager.Instance;
		// The end menu shows the localized label, a colon and the score.
		Assert.Equal(texts.GetText((int)ETEXT_TAG.SCORE_HUD).Text + ":1", Menus.scoreText.text);
		Assert.Equal(texts.GetText((int)ETEXT_TAG.BEST_SCORE_END).Text + ":1", Menus.bestScoreText.text);
		Assert.Equal(1L, PlayGamesPlatform.Instance.GetBestScore("android_bestDistance"));
		// A score of 1 is below every achievement threshold, so none is reported.
		Assert.Null(PlayGamesPlatform.Instance.GetAchievementProgress("android_score_30"));
		Assert.True(Printed("Facebook: score 1 posted"));
		Do("run 61");
		Assert.Equal("NewStampShow", Live<EndMenu>().stamp.GetComponent<Animator>().stateName);
	}

	[Fact]
	public void CameraFollowsEasesItsDampingAndShakesBackToRest()
	{
		Play();
		FollowPlayer follow = Live<FollowPlayer>();
		Transform cam = Camera.main.transform;
		Do("run 15");
		// The damping starts higher and eases down to 0.05 within about 75 frames.
		Assert.InRange(follow.dampTime, 0.06f, 0.29f);
		Do("run 60");
		Assert.Equal(0.05f, follow.dampTime);
		Assert.InRange(cam.position.x - Hero.position.x, 4.5f, 5.5f);

		Vector3 rest = cam.position;
		// A shake moves and tilts the camera by less than 0.1 in x, then settles back to identity
		// rotation and the exact rest position within 20 frames.
		Do("click Hero.ShakeCamera", "run 1");
		Assert.NotEqual(Quaternion.identity, cam.rotation);
		Assert.NotEqual(rest, cam.position);
		Assert.InRange(cam.position.x - rest.x, -0.1f, 0.1f);
		RunUntil(() => cam.rotation.Equals(Quaternion.identity), 20);
		Assert.Equal(rest, cam.position);
		Do("run 30");
		Assert.InRange(cam.position.x - Hero.position.x, 4.5f, 5.5f);

		float x = cam.position.x;
		// The view is 14 high and 14 × 1920 / 1080 ≈ 24.9 wide, so about 12.4 on each side: x + 12
		// is visible, x + 12.6 is not.
		Assert.True(CameraInfo.IsXVisible(x + 12f) && !CameraInfo.IsXVisible(x + 12.6f));
		Assert.True(CameraInfo.IsXToTheLeft(x - 12.6f) && !CameraInfo.IsXToTheLeft(x - 12f));
		Bounds view = CameraUtils.OrthographicBounds();
		Assert.Equal(cam.position, view.center);
		Assert.Equal(new Vector3(14f * 1920f / 1080f, 14f, 0f), view.size);
		Assert.True(CameraUtils.IsVisible(Logic.hero.gameObject));
		GameObject box = new GameObject("box");
		// A 3D collider at the camera's x counts as not visible while is2D is set, visible once it
		// is cleared, and not at x + 30.
		box.AddComponent<Collider>();
		box.transform.position = new Vector3(x, 0f, 0f);
		Assert.False(CameraUtils.IsVisible(box));
		Live<CameraUtils>().is2D = false;
		Assert.True(CameraUtils.IsVisible(box));
		box.transform.position = new Vector3(x + 30f, 0f, 0f);
		Assert.False(CameraUtils.IsVisible(box));
	}

	[Fact]
	public void SpeedRisesToMaxSpeedAndTheAnimationQuickensOnlyUntilThen()
	{
		Play();
		Animator anim = Logic.hero.GetComponent<Animator>();
		Autoplay(120);
		// After 120 frames speed is near 7 and animation about 1.1; at the cap of 10 the animation
		// reaches about 1.4 and then stays put.
		Assert.InRange(Logic.hero.GetSpeed(), 6.95f, 7f);
		Assert.InRange(anim.speed, 1.09f, 1.11f);
		Autoplay(420);
		Assert.Equal(10f, Logic.hero.GetSpeed());
		float capped = anim.speed;
		Assert.InRange(capped, 1.395f, 1.405f);
		Autoplay(60);
		Assert.Equal(10f, Logic.hero.GetSpeed());
		Assert.Equal(capped, anim.speed);
	}

	[Fact]
	public void DeathAnimationFollowsTheCauseElseTheContactHeight()
	{
		Launch();
		Hero h = Logic.hero;
		// Thresholds are read once from the first hero; Die starts a new run each time and rebinds
		// h to the new hero.
		float feet = h.feetThreshold, belly = h.bellyThreshold, head = h.headThreshold;
		void Die(HeroDeath cause, float y, string anim)
		{
			Play();
			Do("run 10");
			h = Logic.hero;
			h.Hit(null, cause, new Vector2(0f, y));
			Assert.Equal(anim, HeroState);
		}
		Die(HeroDeath.DIE_PIE, feet, "Telletix_Hit_Feet");
		Die(HeroDeath.DIE_SOCCER, belly, "Telletix_Hit_Belly");
		Die(HeroDeath.DIE_FOOTBALL, head, "Telletix_Hit");
		// Just below the feet threshold gives the plain hit animation.
		Die(HeroDeath.DIE_PIE, feet - 0.01f, "Telletix_Hit");
		Die(HeroDeath.DIE_HEAD_OBSTACLE, feet, "Telletix_Hit");
		Die(HeroDeath.DIE_BELLY_OBSTACLE, feet, "Telletix_Hit_Belly");
		Die(HeroDeath.DIE_BALL_POOL, feet, "Telletix_Hit");
		Die(HeroDeath.DIE_BALLOON, feet, "Telletix_Hit_Water");
		Die(HeroDeath.DIE_PLAYER, feet, "Telletix_Hit");
		Die(HeroDeath.DIE_SLIDE, feet, "Telletix_Hit");
		Die(HeroDeath.DIE_RC_CAR, head, "Telletix_Hit_Feet");
		Die(HeroDeath.DIE_MUD, feet, "Telletix_Hit_Mud");
		// A second hit on an already dead hero leaves the mud animation as it was.
		h.Hit(null, HeroDeath.DIE_BOX, Vector2.zero);
		Assert.Equal("Telletix_Hit_Mud", HeroState);

		// Falling in a hole disables the collider, sorts the hero behind at -22, stops his x
		// speed, and within 30 frames he is below -6.
		Die(HeroDeath.DIE_HOLE, feet, "Telletix_Fall");
		Assert.False(h.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(-22, h.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(0f, h.GetComponent<Rigidbody2D>().velocity.x);
		Do("run 30");
		Assert.True(Hero.position.y < -6f);

		// With GodMode on a hit does nothing and the HUD stays.
		Play(true, "option GodMode true");
		Do("run 10");
		Logic.hero.Hit(null, HeroDeath.DIE_BOX, Vector2.zero);
		Assert.Equal("Telletix_Run", HeroState);
		Assert.True(Menus.HudMenu.activeSelf);
	}

	[Fact]
	public void AchievementsUpToTheScoreAreReportedAtDeath()
	{
		int[] thresholds = { 30, 50, 75, 100, 150 };
		// Tests each threshold and the score just under it: 29, 30, 49, 50 and so on; a score of
		// 49, for example, must report only the 30 achievement.
		foreach (int score in thresholds.SelectMany(t => new[] { t - 1, t })) {
			PlayGamesPlatform.Instance.Reset();
			Play();
			Do("run 1");
			for (int i = 0; i < score; i++) {
				// The score is raised directly instead of being earned by running.
				Logic.IncrementScore();
			}
			Logic.hero.Hit(null, HeroDeath.DIE_BOX, Vector2.zero);
			foreach (int t in thresholds) {
				Assert.Equal(score >= t, PlayGamesPlatform.Instance.GetAchievementProgress("android_score_" + t) == 100);
			}
		}
	}

	[Fact]
	public void SectionsWithAMaxSpeedUnderTheHerosAreRerolled()
	{
		Play();
		Autoplay(540);
		Assert.Equal(10f, Logic.hero.GetSpeed());
		Area hq = Logic.sectionGenerator.firstArea;
		Section twoBoxes = hq.sectionPool.First(p => p.name == "hq_two_boxes").GetComponent<Section>();
		// Counts how many of 100 GetSection calls return the two-box prefab.
		Func<int> picks = () => Enumerable.Range(0, 100).Count(i => hq.GetSection() == twoBoxes.gameObject);

		// A max speed of 8 below the hero's 10 is never picked; 10 and 0 are both picked again, so
		// 0 acts as no limit.
		Assert.Equal(8f, twoBoxes.maxSpeeed);
		Assert.Equal(0, picks());
		twoBoxes.maxSpeeed = 10f;
		Assert.True(picks() > 0);
		twoBoxes.maxSpeeed = 0f;
		Assert.True(picks() > 0);
	}

	[Fact]
	public void TheGeneratorNeverPlacesTheSamePrefabTwiceInARow()
	{
		Launch();
		Area hq = Logic.sectionGenerator.firstArea;
		// With only two prefabs left in the pool, any repeat in a row would show at once.
		hq.sectionPool = hq.sectionPool.Where(p => p.name == "hq_hole" || p.name == "hq_drone").ToArray();
		EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
		Do("click MainMenu.PlayButtonClicked");
		Autoplay(900);

		string[] names = placed.Values.ToArray();
		// At least six sections, so the alternation check covers several placements.
		Assert.True(names.Length >= 6);
		for (int i = 1; i < names.Length; i++) {
			Assert.NotEqual(names[i - 1], names[i]);
		}
	}
}
