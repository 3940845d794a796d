using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests : SceneTest
{
	static SectionGenerator Gen { get { return Logic.sectionGenerator; } }

	static float CamX { get { return Camera.main.transform.position.x; } }

	static IEnumerable<T> All<T>() where T : Object
	{
		return Object.FindObjectsOfType(typeof(T)).Cast<T>();
	}

	static Section Named(string name)
	{
		return All<Section>().FirstOrDefault(s => s.name == name + "(Clone)");
	}

	/// <summary>Places a copy of a section prefab from the areas' pools with its start at x.</summary>
	static Section Place(string name, float x)
	{
		Section s = Object.Instantiate(Gen.areas.SelectMany(a => a.sectionPool).First(p => p.name == name)).GetComponent<Section>();
		s.SetPosition(x);
		return s;
	}

	void Play(float hqDuration = 20f)
	{
		Launch();
		EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
		Gen.areas[0].duration = hqDuration;
		Do("click MainMenu.PlayButtonClicked");
	}

	/// <summary>Runs up to n frames, tapping a jump just before whatever low comes at the hero, until done holds.</summary>
	void Fly(int n, Func<bool> done = null)
	{
		for (int i = 0; i < n && (done == null || !done()); i++) {
			Do(JumpDue() ? "tap 1500 300" : "run 1");
		}
	}

	static bool JumpDue()
	{
		Hero h = Logic.hero;
		Bounds hb = h.GetComponent<BoxCollider2D>().bounds;
		float v = h.GetComponent<Rigidbody2D>().velocity.x;
		return h.IsGrounded() && !h.IsDead() && All<BoxCollider2D>().Any(c => {
			Rigidbody2D b = c.attachedRigidbody;
			float ov = b == null ? 0f : b.velocity.x, gap = c.bounds.min.x - hb.max.x;
			return c.tag == "Obstacle" && c.bounds.min.y < hb.max.y && gap > -0.2f && gap < (v - ov) * (ov < -1f ? 0.4f : 0.28f);
		});
	}

	void MoveCamera(int frames, Func<bool> until = null)
	{
		for (int i = 0; i < frames && (until == null || !until()); i++) {
			Camera.main.transform.position += new Vector3(0.3f, 0f, 0f);
			Do("run 1");
		}
	}

	static float[] Gaps(List<float> times)
	{
		return times.Skip(1).Select((t, i) => t - times[i]).ToArray();
	}

	static void Near(float expected, float actual)
	{
		Assert.InRange(actual, expected - 0.01f, expected + 0.01f);
	}

	// Past its duration the HQ stops, its exit and the field's entrance from the HQ follow, the field takes over and the HQ goes off.
	[Fact]
	public void AreaHandsOverThroughItsExitAndTheNextEntrance()
	{
		Play();
		Area hq = Gen.areas[0];
		FootballField field = (FootballField)Gen.areas[2];
		Color paint = new Color(0f, 1f, 0f);
		field.entranceFromHQ.GetComponent<SetPainter>().color = paint;
		Fly(1300, () => hq.isStopped);
		Section last = Gen.GetLastGeneratedSection();
		Fly(60, () => Named("hq_exit") != null);
		Section exit = Named("hq_exit"), entrance = Named("football_entrance_from_hq");
		float exitX = exit.start.transform.position.x;
		Assert.Same(field, Gen.GetActiveArea());
		Assert.False(hq.floor.isScrolling);
		Assert.Equal(hq.floor.GetLastX(), exitX);
		Assert.True(exitX > last.GetEndPos());
		Assert.DoesNotContain(All<Section>(), s => s.start.transform.position.x >= last.GetEndPos() && s.start.transform.position.x < exitX);
		Assert.Equal(exit.GetEndPos(), entrance.start.transform.position.x);
		Assert.Equal(paint, exit.GetComponent<SetPainter>().color);

		Fly(300, () => field.gameObject.activeSelf);
		Assert.True(CameraInfo.IsXVisible(exit.GetEndPos()));
		Assert.Equal(exit.GetEndPos(), field.transform.position.x);
		Assert.False(field.isStopped);
		Fly(300, () => !hq.gameObject.activeSelf);
		Assert.True(CameraInfo.IsXToTheLeft(exitX));
		Assert.False(hq.layers[1].isScrolling);

		Fly(120, () => Gen.GetLastGeneratedSection() != entrance);
		Section first = Gen.GetLastGeneratedSection();
		Assert.Contains(field.sectionPool, p => p.name + "(Clone)" == first.name);
		Assert.Equal(paint, first.GetComponent<SetPainter>().color);
		Animator banner = entrance.GetComponentInChildren<Animator>();
		Fly(60, () => banner.stateName != "");
		Assert.Equal("BannerTear", banner.stateName);
		Assert.True(banner.GetComponent<AudioSource>().isPlaying);
		Assert.True(banner.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.False(Logic.hero.IsDead());
	}

	// An entrance without a SetPainter leaves the exit its own colour; the hand-over goes on.
	[Fact]
	public void ExitKeepsItsColourWhenTheEntranceHasNoPainter()
	{
		Play();
		Area hq = Gen.areas[0];
		FootballField field = (FootballField)Gen.areas[2];
		Object.Destroy(field.entranceFromHQ.GetComponent<SetPainter>());
		Color own = hq.exitPrefab.GetComponent<SetPainter>().color;
		Fly(1300, () => hq.isStopped);
		Fly(360, () => field.gameObject.activeSelf);
		Assert.True(field.gameObject.activeSelf);
		Assert.Equal(own, Named("hq_exit").GetComponent<SetPainter>().color);
		Assert.Single(All<Section>(), s => s.name == "hq_exit(Clone)");
	}

	// Without the tutorial key the first area lasts two tutorials and the gap between them longer (7 s here).
	[Fact]
	public void FirstAreaRunsLongerByTheTutorialTimes()
	{
		Launch();
		Area hq = Gen.areas[0];
		hq.duration = 1f;
		Do("click MainMenu.PlayButtonClicked", "run 470");
		Assert.False(hq.isStopped);
		Do("run 20");
		Assert.True(hq.isStopped);
	}

	// The exit is the old area's one for the new area's type, the entrance the new area's one for the old area's type.
	[Fact]
	public void AreaSwitchTakesTheExitByTheNewAreaAndTheEntranceByTheOld()
	{
		Play();
		Do("run 80");
		var expected = new Dictionary<string, string> {
			{ "DudeHQ>Forest", "hq_exit" }, { "DudeHQ>FootballField", "hq_exit football_entrance_from_hq" },
			{ "Forest>DudeHQ", "forest_exit_to_hq" }, { "Forest>FootballField", "forest_exit_to_football football_entrance" },
			{ "FootballField>DudeHQ", "football_exit_to_hq" }, { "FootballField>Forest", "football_exit" } };
		var seen = new HashSet<string>();
		for (int i = 1; i <= 30; i++) {
			string from = Gen.GetActiveArea().name;
			Section exit = Gen.CreateExitSection(1000f * i).GetComponent<Section>();
			Section entrance = All<Section>().FirstOrDefault(s => s.start.transform.position.x == exit.GetEndPos());
			string pair = from + ">" + Gen.GetActiveArea().name;
			Assert.Equal(expected[pair], (exit.name + " " + (entrance ? entrance.name : "")).Replace("(Clone)", "").Trim());
			seen.Add(pair);
		}
		Assert.Equal(6, seen.Count);
	}

	// The field's banner tears, sounds and throws confetti once a visit, again after a reset; the HQ opens its doors once.
	[Fact]
	public void BannerAndDoorsPlayOnce()
	{
		Launch();
		DudeHQ hq = (DudeHQ)Gen.areas[0];
		FootballField field = (FootballField)Gen.areas[2];
		Func<GameObject, Animator> part = p => Object.Instantiate(p).GetComponentInChildren<Animator>();
		Animator first = part(field.entrancePrefab), second = part(field.entrancePrefab);
		field.HeroHitEntrance(first.gameObject);
		field.HeroHitEntrance(second.gameObject);
		Assert.Equal("BannerTear", first.stateName);
		Assert.True(first.GetComponent<AudioSource>().isPlaying);
		Assert.True(first.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.Equal("", second.stateName);
		Assert.False(second.GetComponent<AudioSource>().isPlaying);
		field.Reset(500f);
		field.HeroHitEntrance(second.gameObject);
		Assert.Equal("BannerTear", second.stateName);

		Animator door = part(field.exitForHQ), other = part(field.exitForHQ);
		hq.HeroHitExit(door.gameObject);
		hq.HeroHitExit(other.gameObject);
		Assert.Equal("Doors_Open", door.stateName);
		Assert.Equal("", other.stateName);
	}

	// Moving the camera moves each layer at its rate; a child leaving the view jumps ahead by tiles × width.
	[Fact]
	public void LayersFollowTheCameraAtTheirRate()
	{
		Launch();
		Area hq = Gen.areas[0];
		ParallaxLayer[] layers = hq.layers.Concat(new[] { hq.floor }).ToArray();
		float[] x0 = layers.Select(l => l.transform.position.x).ToArray();
		MoveCamera(100);
		for (int i = 0; i < layers.Length; i++) {
			Assert.Equal(x0[i] - layers[i].rate * 30f, layers[i].transform.position.x, 2);
		}
		Assert.Equal(42f, hq.layers[0].transform.GetChild(0).localPosition.x, 2);
		Assert.Equal(40f, hq.floor.transform.GetChild(0).localPosition.x, 2);
	}

	// Tiles with no renderer or collider of their own are measured by the colliders below them.
	[Fact]
	public void LayerTilesAreMeasuredByTheirChildColliders()
	{
		Launch();
		ParallaxLayer layer = new GameObject("Boards").AddComponent<ParallaxLayer>();
		layer.transform.position = Gen.areas[0].floor.transform.position;
		layer.resetPosX = layer.transform.position.x;
		layer.numberRepeatingElements = 4;
		for (int i = 0; i < 4; i++) {
			GameObject tile = new GameObject("Board" + i), box = new GameObject("Box");
			tile.transform.SetParent(layer.transform, false);
			box.transform.SetParent(tile.transform, false);
			box.AddComponent<BoxCollider2D>().size = new Vector2(10f, 2f);
		}
		Do("run 1");
		layer.Reset();
		Assert.Equal(30f, layer.transform.GetChild(3).localPosition.x);
		MoveCamera(100);
		Assert.Equal(40f, layer.transform.GetChild(0).localPosition.x, 2);
	}

	// customWidth replaces the measured jump; a stop x ends recycling and hides children past it only where asked; walls end on windowless tiles.
	[Fact]
	public void LayersStopAtTheirStopX()
	{
		Launch();
		Area hq = Gen.areas[0];
		ParallaxLayer sky = hq.layers[0], trees = hq.layers[2];
		WindowsParallaxLayer walls = (WindowsParallaxLayer)hq.layers[1];
		hq.floor.customWidth = 12f;
		sky.StopAtX(20f);
		trees.StopAtX(20f);
		walls.StopAtX(58f);
		Func<int, bool> windowless = i => walls.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite == walls.noWindowWall;
		MoveCamera(35);
		Assert.Equal(2f, hq.floor.transform.GetChild(0).position.x, 2);
		Assert.False(trees.isScrolling);
		Assert.False(trees.transform.GetChild(4).gameObject.activeSelf);
		Assert.True(walls.transform.GetChild(0).position.x > 30f);
		Assert.False(windowless(0));
		MoveCamera(60);
		Assert.True(walls.transform.GetChild(1).position.x > 45f);
		Assert.True(windowless(1));
		Assert.True(walls.isScrolling);
		Assert.False(sky.isScrolling);
		Assert.True(sky.transform.GetChild(2).position.x > 20f);
		Assert.True(sky.transform.GetChild(2).gameObject.activeSelf);
		MoveCamera(100, () => !walls.isScrolling);
		Assert.Equal(53f, walls.transform.GetChild(2).position.x, 2);
		Assert.True(windowless(2));
	}

	// In an area that allows them the leaves start by chance, stop after leavesDuration and rest as long; never in the HQ.
	[Fact]
	public void LeavesFallForAWhileWhereTheAreaAllowsThem()
	{
		Play(1.5f);
		ParticleSystem leaves = Gen.fallingLeaves.GetComponent<ParticleSystem>();
		bool early = false;
		Fly(600, () => (early |= leaves.isPlaying) || !Gen.areas[0].gameObject.activeSelf);
		Assert.False(early);
		Assert.True(Gen.GetActiveArea().allowFallingLeaves);
		Do("option GodMode true");
		Fly(600, () => leaves.isPlaying);
		float start = Time.time;
		Fly(400, () => !leaves.isPlaying);
		Assert.Equal(5f, Time.time - start, 1);
		Fly(600, () => leaves.isPlaying || Time.time > start + 10f);
		Assert.False(leaves.isPlaying);
		Fly(600, () => leaves.isPlaying);
		Assert.True(leaves.isPlaying);
	}

	// After SwitchToForest trees come in past the right edge at random intervals and go once past the left edge.
	[Fact]
	public void TreesPassByAfterTheSwitchToForest()
	{
		Play();
		Fly(120);
		Assert.Empty(All<ObstacleOcclusionChecker>());
		Do("click ForegroundGenerator.SwitchToForest");
		var times = new List<float>();
		var seen = new Dictionary<GameObject, float>();
		int leftEdge = 0;
		Fly(720, () => {
			foreach (var p in seen.Where(p => !p.Key && p.Value < CamX - 12f).ToList()) {
				seen.Remove(p.Key);
				leftEdge++;
			}
			foreach (ObstacleOcclusionChecker t in All<ObstacleOcclusionChecker>()) {
				float x = t.transform.position.x;
				if (!seen.ContainsKey(t.gameObject)) {
					times.Add(Time.time);
					Assert.Equal("tree(Clone)", t.name);
					Assert.False(CameraInfo.IsXVisible(x - 1f));
				}
				Assert.False(CameraInfo.IsXToTheLeft(x + 2.3f));
				seen[t.gameObject] = x + 2f;
			}
			return false;
		});
		float[] gaps = Gaps(times);
		Assert.True(gaps.Length >= 3);
		Assert.All(gaps, g => Assert.InRange(g, 1f, 3.05f));
		Assert.True(gaps.Max() - gaps.Min() > 0.2f);
		Assert.True(leftEdge > 0);
	}

	// At night the trees are night trees; in the menu nothing comes, switched or not.
	[Fact]
	public void NightTreesAtNightAndNoneInTheMenu()
	{
		Launch();
		EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
		Do("click ForegroundGenerator.SwitchToForest", "run 240");
		Assert.Empty(All<ObstacleOcclusionChecker>());
		Logic.dayNightCycle.ResumeDayNightCycle(0.45f);
		Do("click MainMenu.PlayButtonClicked", "run 200");
		Assert.NotEmpty(All<ObstacleOcclusionChecker>());
		Assert.All(All<ObstacleOcclusionChecker>(), t => Assert.Equal("nightTree(Clone)", t.name));
	}

	// Crossing a spawner shows the warning sign, then one balloon or pie flies in from the right, spinning, and goes past the left edge.
	[Fact]
	public void SpawnerThrowsOneObjectFromTheRight()
	{
		Play();
		Place("hq_spawner", 0f);
		Do("run 1");
		Assert.True(Logic.warningSign.activeSelf);
		Fly(200, () => All<DynamicObstacle>().Any());
		Assert.False(Logic.warningSign.activeSelf);
		DynamicObstacle thrown = All<DynamicObstacle>().Single();
		Assert.Contains(thrown.name, new[] { "balloon(Clone)", "pie(Clone)" });
		Assert.False(CameraInfo.IsXVisible(thrown.transform.position.x - 0.3f));
		Assert.InRange(thrown.transform.position.y, -4f, -3f);
		Fly(20);
		Rigidbody2D body = thrown.GetComponent<Rigidbody2D>();
		Assert.Single(All<DynamicObstacle>());
		Assert.True(body.velocity.x < -6f);
		Assert.Equal(500f, body.angularVelocity);
		float lastX = 0f;
		Fly(200, () => { if (thrown) { lastX = thrown.transform.position.x; } return !thrown; });
		Assert.True(!thrown);
		Assert.True(lastX < CamX - 12f);
		Assert.False(Logic.hero.IsDead());
	}

	// Whatever is thrown drops after hitting the hero; the balloon splashes and stops, the pie crashes with its sound.
	[Fact]
	public void ThrownObjectsSplashOrCrashOnTheHero()
	{
		Play();
		GameObject[] kinds = Place("hq_spawner", 200f).GetComponentInChildren<DynamicObstacleSpawner>().dynamicObstacles;
		GameObject balloon = Object.Instantiate(kinds[0]), pie = Object.Instantiate(kinds[1]);
		balloon.transform.position = new Vector3(8f, -4f, 0f);
		pie.transform.position = new Vector3(12f, -3.5f, 0f);
		Do("run 100");
		Assert.Equal("Ballon_Splash", balloon.GetComponent<Animator>().stateName);
		Assert.Equal(0f, balloon.GetComponent<DynamicObstacle>().speed);
		Assert.Equal("Pie_Crash", pie.GetComponent<Animator>().stateName);
		Assert.True(pie.GetComponent<AudioSource>().isPlaying);
		Assert.True(pie.GetComponent<TrailRenderer>().autodestruct);
		Assert.True(balloon.transform.position.y < -4.5f);
		Assert.True(pie.transform.position.y < -4f);
	}

	// The drone bobs between its heights, its hum growing while it is ahead and fading once passed; hit, it crashes and falls.
	[Fact]
	public void DroneBobsHumsAndCrashesWhenHit()
	{
		Play();
		Drone passed = Place("hq_drone", 0f).GetComponentInChildren<Drone>(), hit = Place("hq_drone", 18f).GetComponentInChildren<Drone>();
		AudioSource hum = passed.audioSources[0];
		Do("run 120");
		Assert.Equal(passed.bottomHeight.position.y, passed.transform.position.y, 1);
		float loud = hum.volume;
		Assert.True(loud > 0.3f);
		Do("run 110", "tap 1500 300", "run 9");
		Assert.Equal(passed.topHeight.position.y, passed.transform.position.y, 1);
		Assert.True(hum.isPlaying);
		Assert.True(hum.volume < loud);
		Do("run 20");
		Assert.Equal("Drone_Crash", hit.GetComponent<Animator>().stateName);
		Assert.True(hit.audioSources[1].isPlaying);
		Assert.False(hit.audioSources[0].isPlaying);
		float y = hit.transform.position.y;
		Do("run 20");
		Assert.True(hit.transform.position.y < y - 0.5f);
	}

	// The car waits for the hero to enter its trigger, then drives off, its engine louder while he is behind, quieter once passed, silent when he dies.
	[Fact]
	public void CarDrivesOffWhenTheHeroComes()
	{
		Play();
		RCCar car = Place("hq_rccar", 0f).GetComponentInChildren<RCCar>();
		Place("hq_boxes", 18f);
		Place("hq_hole", 22f);
		AudioSource engine = car.GetComponent<AudioSource>();
		Do("run 60");
		Assert.Equal(12f, car.transform.position.x);
		Assert.False(engine.isPlaying);
		Do("run 60");
		Assert.True(car.GetComponent<Rigidbody2D>().velocity.x > Logic.hero.GetSpeed());
		Assert.True(engine.isPlaying);
		Assert.True(engine.volume > 0.6f);
		Fly(300, () => Logic.hero.transform.position.x > car.transform.position.x);
		float loud = engine.volume;
		Do("run 10");
		Assert.True(engine.volume < loud);
		Assert.True(engine.isPlaying);
		Do("run 120");
		Assert.True(Logic.hero.IsDead());
		Assert.False(engine.isPlaying);
	}

	// The pogo panda hops at one interval between intervalMin and intervalMax, pushed to alternate sides.
	[Fact]
	public void PogoPandaHopsToAlternateSides()
	{
		Launch();
		PogoPanda panda = Place("football_pogo", 0f).GetComponentInChildren<PogoPanda>();
		Rigidbody2D body = panda.GetComponent<Rigidbody2D>();
		Animator anim = panda.GetComponent<Animator>();
		var times = new List<float>();
		var pushes = new List<float>();
		for (int i = 0; i < 330; i++) {
			float vx = body.velocity.x, t = anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
			Do("run 1");
			if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < t) {
				times.Add(Time.time);
				pushes.Add(body.velocity.x - vx);
			}
		}
		Assert.Equal("PogoPandaIdle", anim.stateName);
		Assert.Equal(new[] { -1, 1, -1, 1 }, pushes.Take(4).Select(p => Math.Sign(p)));
		Assert.All(pushes, p => Assert.InRange(Math.Abs(p), 1.4f, 1.6f));
		float[] gaps = Gaps(times);
		Assert.InRange(gaps[0], 1f, 1.5f);
		Assert.All(gaps, g => Assert.InRange(g, gaps[0] - 0.02f, gaps[0] + 0.02f));
	}

	// Football players run at the hero, the plain ones pushed harder by speedMultiplier; the attacker jumps at him once he comes near.
	[Fact]
	public void AttackerJumpsAtTheHeroOnce()
	{
		Play();
		FootballPlayer attacker = Place("football_attacker", 0f).GetComponentInChildren<FootballPlayer>();
		FootballPlayer runner = Place("football_players", 18f).GetComponentInChildren<FootballPlayer>();
		Rigidbody2D a = attacker.GetComponent<Rigidbody2D>(), r = runner.GetComponent<Rigidbody2D>();
		Do("run 60");
		Assert.Equal("FootballPlayer_RunJump", attacker.GetComponent<Animator>().stateName);
		Assert.Equal("FootballPlayer_Run", runner.GetComponent<Animator>().stateName);
		Assert.True(a.velocity.x < 0f);
		Assert.True(r.velocity.x < a.velocity.x);
		Do("run 40");
		Assert.Equal("FootballPlayer_Jump", attacker.GetComponent<Animator>().stateName);
		Assert.True(a.velocity.y > 0f);
		Do("run 150");
		Assert.Equal("FootballPlayer_Jump", attacker.GetComponent<Animator>().stateName);
		Assert.Equal(0f, a.velocity.x);
	}

	// A foreground piece overlapping a static obstacle within checkDuration of its creation removes itself; a thrown object or a later overlap does not.
	[Fact]
	public void PieceOverAnObstacleRemovesItself()
	{
		Launch();
		Place("hq_boxes", 0f);
		GameObject tree = Live<ForegroundGenerator>().trees[0];
		GameObject over = Object.Instantiate(tree), late = Object.Instantiate(tree), thrownOver = Object.Instantiate(tree);
		GameObject balloon = Object.Instantiate(Place("hq_spawner", 200f).GetComponentInChildren<DynamicObstacleSpawner>().dynamicObstacles[0]);
		over.transform.position = new Vector3(12f, -2.5f, 0f);
		late.transform.position = new Vector3(4f, -2.5f, 0f);
		thrownOver.transform.position = balloon.transform.position = new Vector3(-4f, -2.5f, 0f);
		Do("run 2");
		Assert.True(!over);
		Assert.True(thrownOver);
		Do("run 130");
		late.transform.position = new Vector3(12f, -2.5f, 0f);
		Do("run 2");
		Assert.True(late);
	}

	// The exit door's irradiation plays once the door is on screen by day, not off screen nor by night.
	[Fact]
	public void ExitDoorIrradiatesOnScreenByDay()
	{
		Launch();
		Func<float, Animator> door = x => Place("hq_door", x).GetComponentInChildren<ExitDoor>().irradiation.GetComponent<Animator>();
		Animator seen = door(0f), away = door(40f);
		Do("run 2");
		Assert.Equal("Irradiation", seen.stateName);
		Assert.Equal("", away.stateName);
		Logic.dayNightCycle.ResumeDayNightCycle(0.45f);
		Animator night = door(0f);
		Do("run 2");
		Assert.Equal("", night.stateName);
	}

	// The cycle advances at its ratio and resumes after a reload; the debug slider freezes its animator at the value it shows.
	[Fact]
	public void DayNightCycleAdvancesAndResumesAfterReload()
	{
		Launch();
		Do("run 600");
		DayNightCycle cycle = Logic.dayNightCycle;
		float time = cycle.GetNormalizedTime();
		Assert.Equal(0.2f, time, 2);
		Assert.True(cycle.IsDay());
		Assert.False(cycle.IsNight());
		Do("click Logic.Reload", "run 2");
		Assert.NotSame(cycle, Logic.dayNightCycle);
		Assert.Equal(time, Logic.dayNightCycle.GetNormalizedTime(), 2);
		Do("click DayNightCycleDebug.OnSliderChanged 0.45", "run 60");
		DayNightCycleDebug debug = Live<DayNightCycleDebug>();
		Assert.Equal(0.45f, debug.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
		Assert.Equal(0.45f.ToString(), debug.sliderRatio.text);
	}

	// Dawn and dusk lie inside the day, night is (0.3, 0.6], exactly 0 (a whole cycle) is neither.
	[Fact]
	public void DayNightPhasesFollowTheCycleBoundaries()
	{
		Launch();
		DayNightCycle c = Logic.dayNightCycle;
		Func<float, string> at = v => {
			c.ResumeDayNightCycle(v);
			return (c.IsDay() ? "day" : "") + (c.IsNight() ? "night" : "") + (c.IsDawn() ? " dawn" : "") + (c.IsDusk() ? " dusk" : "");
		};
		Assert.Equal("", at(0f));
		Assert.Equal("day", at(0.015f));
		Assert.Equal("day dawn", at(0.02f));
		Assert.Equal("day dawn", at(0.04f));
		Assert.Equal("day", at(0.05f));
		Assert.Equal("day", at(0.23f));
		Assert.Equal("day dusk", at(0.25f));
		Assert.Equal("day dusk", at(0.3f));
		Assert.Equal("night", at(0.31f));
		Assert.Equal("night", at(0.6f));
		Assert.Equal("day", at(0.61f));
		Assert.Equal("", at(1f));
		Assert.Equal("night", at(1.35f));
	}

	// Morning fades the afternoon overlay in, afternoon hands it over to the night one, night fades out; each alpha capped at maxAlpha.
	[Fact]
	public void BackgroundFadesItsOverlaysCappedAtMaxAlpha()
	{
		Launch();
		Background bg = Live<Background>();
		Action<float> at = t => Do("run " + (int)Math.Round((t - Time.time) * 60f));
		at(10f);
		Near(0.5f, bg.backgroundAfternoon.color.a);
		at(19f);
		Near(0.8f, bg.backgroundAfternoon.color.a);
		at(22f);
		Near(0.8f, bg.backgroundAfternoon.color.a);
		Near(0.1f, bg.backgroundNight.color.a);
		at(35f);
		Near(0.25f, bg.backgroundAfternoon.color.a);
		Near(0.75f, bg.backgroundNight.color.a);
		at(39f);
		Near(0.8f, bg.backgroundNight.color.a);
		at(42f);
		Near(0.8f, bg.backgroundNight.color.a);
		at(55f);
		Near(0.25f, bg.backgroundNight.color.a);
	}
}
