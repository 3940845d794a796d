/*
 * Scenes are built in code: Register pairs each scene name with a builder, and BuildFlatEndless
 * creates the game's objects in a fixed order. Services come first, then the camera, floor and
 * hero, then the prefabs and areas, the two generators, Logic and the menus. Each component gets
 * its references as plain fields, so an object must exist before anything that points at it is
 * wired. Every piece goes through the same few helpers: Obj places it, Art gives it a sprite, Box
 * gives it a collider, and Blank makes the sprite. Heights are written as offsets from Floor, so
 * obstacles, thresholds and layers stay consistent with each other.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes as the editor saved them, built in code: "boot", which only loads the next
/// scene, and "flatEndless", the game. Art is blank sprites of each piece's size.
///
/// Layout in world units: the floor's top is at y = -5 (Logic keeps its collider under the camera);
/// the hero (1 × 2) stands on it at x = 0; the camera (orthographic size 7, so 14 high and 24.9 wide
/// at 16:9) keeps 5 units ahead of the hero. Sections start at x = 24 and are 18 long with their
/// hazard near x = 12. The hero runs from 6 to 10 units a second; a jump (force 13, gravity scale 3)
/// rises 2.9 and lasts 0.9 s, enough to clear every low obstacle. Each area lasts 20 s.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// World y of the floor's top, which every height below is measured from. For example, a box
	/// 0.8 high centred at Floor + 0.4 spans -5 to -4.2, so it rests on the floor.
	/// </summary>
	const float Floor = -5f;
	/// <summary>
	/// The default distance from a section's start marker to its end marker. Section also centres
	/// its ground strip at half of it, so x = 9 for 18.
	/// </summary>
	const float SectionLength = 18f;

	/// <summary>
	/// Must run before any scene is loaded by name; Host.Start calls it just before
	/// LoadScene("boot"). The boot builder makes only the object that carries LoadNext.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("boot", () => new GameObject("LoadNext").AddComponent<LoadNext>());
		Engine.RegisterScene("flatEndless", BuildFlatEndless);
	}

	/// <summary>
	/// Builds every object of the game scene in one pass, and the order of creation is the order in
	/// which Awake and Start run.
	/// </summary>
	static void BuildFlatEndless()
	{
		// Services first: their Awake and Start come before those of the menus that read them.
		GameObject soundObj = Obj("SoundManager");
		SoundManager sound = soundObj.AddComponent<SoundManager>();
		// The music AudioSource sits on the SoundManager's own object; both sound and music start
		// enabled.
		sound.music = soundObj.AddComponent<AudioSource>();
		sound.soundEnabled = true;
		sound.musicEnabled = true;

		Obj("LanguageManager").AddComponent<LanguageManager>().font = new Font("Arial");

		GameObject clickerObj = Obj("ButtonClicker");
		clickerObj.AddComponent<ButtonClicker>().buttonClickSrc = clickerObj.AddComponent<AudioSource>();

		LeaderboardsManager leaderboards = Obj("LeaderboardsManager").AddComponent<LeaderboardsManager>();
		// Each of these arrays holds one entry, so index 0 names the same board in all three.
		leaderboards.leaderboardsIds = new string[] { "bestDistance" };
		leaderboards.iOSIds = new string[] { "ios_bestDistance" };
		leaderboards.androidIds = new string[] { "android_bestDistance" };

		AchievementsInfo achievements = Obj("AchievementsInfo").AddComponent<AchievementsInfo>();
		achievements.achievementsIds = new string[] { "score_30", "score_50", "score_75", "score_100", "score_150" };
		// Platform ids are derived by prefixing, so "score_30" becomes "ios_score_30" and
		// "android_score_30". The three arrays therefore keep the same length and order.
		achievements.iOSIds = achievements.achievementsIds.Select(id => "ios_" + id).ToArray();
		achievements.androidIds = achievements.achievementsIds.Select(id => "android_" + id).ToArray();

		ShareManager share = Obj("ShareManager").AddComponent<ShareManager>();
		share.iOSURL = "https://apps.apple.com/app/id0000000000";
		share.googlePlayURL = "https://play.google.com/store/apps/details?id=com.example.runner";
		share.twitterTemplateMsg = "I scored {0}! Can you beat it?";

		Obj("MixPanel").AddComponent<MixPanelPushNotifications>();

		// Camera, with what moves with it: warning sign, falling leaves, the three sky overlays.
		GameObject camObj = Obj("Main Camera");
		// The camera starts at the hero's x (0) plus the follow offset (5), so the first frame has
		// nothing to catch up. A z of -10 keeps it in front of the sprites at z = 0.
		camObj.transform.position = new Vector3(5f, 0f, -10f);
		camObj.tag = "MainCamera";
		// Orthographic size is half the view height, so the view is 14 units high; at 16:9 it is
		// 14 × 16 / 9 ≈ 24.9 wide.
		camObj.AddComponent<Camera>().orthographicSize = 7f;
		camObj.AddComponent<CameraInfo>();
		camObj.AddComponent<CameraUtils>().is2D = true;
		FollowPlayer follow = camObj.AddComponent<FollowPlayer>();
		follow.offset = new Vector3(5f, 0f, 0f);
		// With followY off the camera y stays at 0 while the hero jumps.
		follow.followY = false;
		follow.dampTime = 0.3f;
		follow.evolveToDampSpeed = 2f;

		// In camera-local units this sits 11.32 right of centre, inside the 12.45 half-width, and
		// 2 below centre. It starts inactive and is handed to Logic as warningSign.
		GameObject warningSign = Obj("WarningSign", camObj, 11.32f, -2f);
		Art(warningSign, 1f, 1f, 60);
		warningSign.SetActive(false);
		// At y = 7 this is the view's top edge. There are two separate systems: this one goes to
		// SectionGenerator and the tutorial one to TutorialSectionGenerator.
		GameObject leaves = Obj("FallingLeaves", camObj, 0f, 7f);
		leaves.AddComponent<ParticleSystem>();
		GameObject tutorialLeaves = Obj("TutorialFallingLeaves", camObj, 0f, 7f);
		tutorialLeaves.AddComponent<ParticleSystem>();

		// The overlays are children of the camera, so they stay in view; 26 × 14 covers the 24.9 ×
		// 14 view. Sorting orders -100, -99 and -98 stack night over afternoon over morning.
		// Afternoon and night start at alpha 0, so only morning shows at first.
		GameObject backgroundObj = Obj("Background", camObj);
		Background background = backgroundObj.AddComponent<Background>();
		background.periodLength = 20f;
		background.maxAlpha = 0.8f;
		background.backgroundMorning = Art(Obj("Morning", backgroundObj), 26f, 14f, -100);
		background.backgroundAfternoon = Art(Obj("Afternoon", backgroundObj), 26f, 14f, -99);
		background.backgroundAfternoon.color = new Color(1f, 0.8f, 0.6f, 0f);
		background.backgroundNight = Art(Obj("Night", backgroundObj), 26f, 14f, -98);
		background.backgroundNight.color = new Color(0.1f, 0.1f, 0.3f, 0f);

		// The hero runs on the floor collider, which Logic keeps under the camera.
		GameObject floorCollider = Obj("FloorCollider", null, 0f, Floor - 1f);
		// Centred at Floor - 1 with height 2, the collider's top is exactly Floor. It is 80 wide,
		// more than three view widths.
		floorCollider.tag = "Ground";
		Box(floorCollider, 80f, 2f);

		// Centred at Floor + 1 with height 2, the hero's feet touch Floor exactly, so he starts
		// standing, not falling.
		GameObject heroObj = Obj("Telletix", null, 0f, Floor + 1f);
		heroObj.tag = "Player";
		Art(heroObj, 1f, 2f, 10);
		Box(heroObj, 1f, 2f);
		Rigidbody2D heroBody = heroObj.AddComponent<Rigidbody2D>();
		heroBody.gravityScale = 3f;
		// Freezing rotation keeps the hero's box upright when he strikes an obstacle's corner.
		heroBody.constraints = RigidbodyConstraints2D.FreezeRotation;
		heroObj.AddComponent<Animator>();
		Hero hero = heroObj.AddComponent<Hero>();
		hero.jumpForce = 13f;
		hero.speed = 6f;
		hero.maxSpeed = 10f;
		hero.speedIncrement = 0.5f;
		hero.animIncrement = 0.05f;
		// Contact heights: feet up to 0.7 above the floor, belly up to 1.5, head above.
		hero.feetThreshold = Floor - 0.1f;
		hero.bellyThreshold = Floor + 0.7f;
		hero.headThreshold = Floor + 1.5f;
		hero.deathSpeedThreshold = 1f;
		// Each AudioSource lives on its own child named for it, and the array keeps this order.
		hero.audioSources = new string[] { "RunSound", "JumpSound", "SlideSound", "LandSound", "TrampolineSound", "HitSound" }
			.Select(n => Obj(n, heroObj).AddComponent<AudioSource>()).ToArray();
		// Set only now because the hero's transform did not exist when FollowPlayer was added.
		follow.target = heroObj.transform;

		GameObject canvas = Obj("Canvas");

		GameObject dayObj = Obj("DayNightCycle");
		// Both cycle objects play the same Animator state and share the 0.02 ratio. Only the debug
		// copy gets a label, placed under the canvas.
		dayObj.AddComponent<Animator>().Play("DayNightCycle");
		DayNightCycle day = dayObj.AddComponent<DayNightCycle>();
		day.ratio = 0.02f;
		GameObject dayDebugObj = Obj("DayNightCycleDebug");
		dayDebugObj.AddComponent<Animator>().Play("DayNightCycle");
		DayNightCycleDebug dayDebug = dayDebugObj.AddComponent<DayNightCycleDebug>();
		dayDebug.ratio = 0.02f;
		dayDebug.sliderRatio = Label("DayNightSliderText", canvas);

		// Prefabs: thrown objects, sections, foreground pieces, the score row.
		GameObject balloon = Thrown<Ballon>("balloon", HeroDeath.DIE_BALLOON);
		GameObject pie = Thrown<Pie>("pie", HeroDeath.DIE_PIE);
		pie.AddComponent<AudioSource>();
		pie.AddComponent<TrailRenderer>();
		GameObject[] thrown = { balloon, pie };

		GameObject startSection = Section("start_section");
		startSection.GetComponent<SetPainter>().color = new Color(0.95f, 0.9f, 0.8f);

		// The first three slots are slide sections and the last is the jump section. This order
		// becomes mandatorySections.
		GameObject[] tutorialSections = new GameObject[4];
		for (int i = 0; i < 3; i++) {
			// A bar above the head: slide (or run) under it, a jump hits it.
			tutorialSections[i] = Section("tutorial_slide_" + (i + 1));
			// The bar spans -2.8 to -2.2, while a standing hero's head is at -3, leaving 0.2 of
			// clearance. A 2.9 jump lifts the head to -0.1, through the bar.
			AddObstacle(tutorialSections[i], "bar", HeroDeath.DIE_SLIDE, 9f, Floor + 2.5f, 3f, 0.6f);
		}
		// This section is 24 long instead of 18, with its box at 14.
		tutorialSections[3] = Section("tutorial_jump", 24f);
		AddObstacle(tutorialSections[3], "box", HeroDeath.DIE_BOX, 14f, Floor + 0.4f, 1f, 0.8f);

		// Only HQ passes first = true, so it alone starts active and not stopped; it has no
		// entrance. layers[2] is the Trees layer, since Area builds the array as sky, walls,
		// trees.
		DudeHQ hq = Area<DudeHQ>("DudeHQ", AreaType.AREA_HQ, true, false, GenerationMode.MODE_BUILDING, HQPool(thrown),
			Section("hq_exit", 10f, -1f, true), null);
		hq.trees = hq.layers[2];
		Forest forest = Area<Forest>("Forest", AreaType.AREA_FOREST, false, true, GenerationMode.MODE_FOREST, ForestPool(thrown),
			DoorExit("forest_exit_to_hq"), null);
		// Forest has two exits: the door back to HQ as exitPrefab, and this one towards the
		// football field.
		forest.exitForFootball = Section("forest_exit_to_football", 10f, -1f, true);
		forest.trees = forest.layers[2];
		FootballField football = Area<FootballField>("FootballField", AreaType.AREA_FOOTBALL, false, true, GenerationMode.MODE_BUILDING,
			FootballPool(), Section("football_exit", 10f, -1f, true), BannerEntrance("football_entrance"));
		// Football keeps two entrances and two exits, one pair for the HQ route and one as its
		// default.
		football.entranceFromHQ = BannerEntrance("football_entrance_from_hq");
		football.exitForHQ = DoorExit("football_exit_to_hq");
		football.trees = football.layers[2];
		Area[] areas = { hq, forest, football };

		// Both generators get the same areas and start section. They differ only in their leaves
		// system and in the tutorial's mandatory sections.
		SectionGenerator generator = Generator<SectionGenerator>("SectionGenerator", areas, startSection, leaves);
		TutorialSectionGenerator tutorial = Generator<TutorialSectionGenerator>("TutorialSectionGenerator", areas, startSection, tutorialLeaves);
		tutorial.mandatorySections = tutorialSections;

		ForegroundGenerator foreground = Obj("ForegroundGenerator").AddComponent<ForegroundGenerator>();
		// Each foreground kind is a one-element array built by ForegroundPiece.
		foreground.pillars = new GameObject[] { ForegroundPiece("pillar", 1.5f, 6f) };
		foreground.trees = new GameObject[] { ForegroundPiece("tree", 2f, 5f) };
		foreground.nightTrees = new GameObject[] { ForegroundPiece("nightTree", 2f, 5f) };
		foreground.timeInterval = 2f;
		foreground.intervalRandomness = 1f;

		// One ScoreEntry row is built and given to both LeaderboardMenu and EndMenu as
		// scoreEntryPanel.
		GameObject scoreEntry = Engine.Prefab("ScoreEntry");
		scoreEntry.AddComponent<Image>();
		ScoreEntry row = scoreEntry.AddComponent<ScoreEntry>();
		row.nameLabel = Label("Name", scoreEntry);
		row.placeLabel = Label("Place", scoreEntry);
		row.scoreLabel = Label("Score", scoreEntry);
		row.avatar = UiImage("Avatar", scoreEntry);
		row.ownColor = new Color(1f, 0.85f, 0.3f);

		// Logic, its inputs and buttons.
		GameObject logicObj = Obj("Logic");
		logicObj.AddComponent<AudioSource>();
		Logic logic = logicObj.AddComponent<Logic>();
		// Both controllers sit on Logic's object; activeInputIndex 0 selects sideBySide, the first
		// entry of inputs.
		InputController sideBySide = logicObj.AddComponent<SideBySideInputController>();
		InputController swipe = logicObj.AddComponent<SwipeInputController>();
		sideBySide.threshold = 10f;
		swipe.threshold = 10f;
		logic.inputs = new InputController[] { sideBySide, swipe };
		logic.activeInputIndex = 0;
		// Must match the name given to RegisterScene above.
		logic.sceneName = "flatEndless";
		logic.warningSign = warningSign;
		logic.sectionGenerator = generator;
		logic.tutorialSectionGenerator = tutorial;
		logic.dayNightCycle = day;
		logic.hero = hero;
		logic.leaderboards = leaderboards;
		logic.floorCollider = floorCollider;
		logic.achievementsInfo = achievements;
		logic.tutorialDuration = 3f;
		logic.timeBetweenTutorials = 1f;
		logic.jumpButton = UiButton("JumpButton", canvas).gameObject;
		logic.slideButton = UiButton("SlideButton", canvas).gameObject;

		// The menus: MenuManager plays "<Name>Show" and "<Name>Hide" on each menu's Animator.
		MenuManager menus = Obj("MenuManager").AddComponent<MenuManager>();
		logic.menuManager = menus;

		// Menu creates each panel inactive and with an Animator. Host.Show lists these same eight
		// MenuManager fields.
		menus.MainMenu = Menu("MainMenu", canvas);
		MainMenu main = menus.MainMenu.AddComponent<MainMenu>();
		main.googlePlayServices = Blank("googlePlayServices", 1f, 1f);
		main.gameCenter = Blank("gameCenter", 1f, 1f);
		main.gameServicesButton = UiButton("GameServicesButton", menus.MainMenu);
		main.btnFacebook = UiButton("FacebookButton", menus.MainMenu).gameObject;
		// loginText is a child of the Facebook button rather than of the menu.
		main.loginText = Label("LoginText", main.btnFacebook);
		main.playText = Label("PlayText", UiButton("PlayButton", menus.MainMenu).gameObject);
		main.optionsText = Label("OptionsText", UiButton("OptionsButton", menus.MainMenu).gameObject);
		main.moreDudeText = Label("MoreText", UiButton("BriteTraButton", menus.MainMenu).gameObject);
		main.briteTraText = Label("BriteTraText", menus.MainMenu, "BriteTra");
		main.bestScoreLabel = Label("BestScoreLabel", menus.MainMenu, "Best");
		main.bestScoreText = Label("BestScoreText", menus.MainMenu, "0");

		menus.OptionsMenu = Menu("OptionsMenu", canvas);
		OptionsMenu options = menus.OptionsMenu.AddComponent<OptionsMenu>();
		// The same on and off sprites are reused by the pause menu below.
		options.onSymbol = Blank("on", 1f, 1f);
		options.offSymbol = Blank("off", 1f, 1f);
		options.soundSymbol = UiImage("OptionsSoundSymbol", UiButton("SoundButton", menus.OptionsMenu).gameObject);
		options.musicSymbol = UiImage("OptionsMusicSymbol", UiButton("MusicButton", menus.OptionsMenu).gameObject);
		options.facebookButton = UiButton("FacebookButton", menus.OptionsMenu);
		options.facebookButtonText = Label("FacebookButtonText", options.facebookButton.gameObject);
		options.gameServicesButton = UiButton("GameServicesButton", menus.OptionsMenu);
		options.gameServicesButtonText = Label("GameServicesButtonText", options.gameServicesButton.gameObject);
		options.languageText = Label("LanguageText", menus.OptionsMenu);
		options.languageNameText = Label("LanguageNameText", menus.OptionsMenu);
		options.optionsText = Label("OptionsTitleText", menus.OptionsMenu);
		options.loginText = Label("FacebookLoginText", menus.OptionsMenu);

		// The BriteTra screen: MenuManager names its animator states "Leaderboard…".
		menus.BriteTraMenu = Menu("BriteTraMenu", canvas);
		// One Text object serves as titleText for both components on the BriteTra object.
		Text title = Label("TitleText", menus.BriteTraMenu);
		menus.BriteTraMenu.AddComponent<BriteTraMenu>().titleText = title;
		LeaderboardMenu board = menus.BriteTraMenu.AddComponent<LeaderboardMenu>();
		board.titleText = title;
		board.scoreEntryPanel = scoreEntry;
		board.scrollLists = Obj("FriendsList", menus.BriteTraMenu);
		board.notLoggedInText = Label("LoginToCompareText", menus.BriteTraMenu);
		// The second field is just the label's own GameObject.
		board.notLoggedInTextObj = board.notLoggedInText.gameObject;

		menus.EndMenu = Menu("EndMenu", canvas);
		EndMenu end = menus.EndMenu.AddComponent<EndMenu>();
		// The end score labels are kept on MenuManager, not on EndMenu; pauseScoreText below is
		// kept there too.
		menus.scoreText = Label("EndScoreText", menus.EndMenu);
		menus.bestScoreText = Label("EndBestScoreText", menus.EndMenu);
		end.scoreEntryPanel = scoreEntry;
		end.scrollLists = Obj("ScoresList", menus.EndMenu);
		end.notLoggedInText = Label("NotLoggedInText", menus.EndMenu, "Log in to see your friends' scores").gameObject;
		end.stamp = UiImage("Stamp", menus.EndMenu).gameObject;
		end.stamp.AddComponent<Animator>();
		end.timeToShowStamp = 1f;
		end.gameCenterSprite = Blank("gameCenter", 1f, 1f);
		end.googlePlaySprite = Blank("googlePlay", 1f, 1f);
		end.btnGameServices = UiButton("GameServicesButton", menus.EndMenu);

		menus.HudMenu = Menu("HudMenu", canvas);
		Hud hud = menus.HudMenu.AddComponent<Hud>();
		hud.scoreAnimText = Label("ScoreAnimText", menus.HudMenu);
		logic.hud = hud;
		logic.scoreText = Label("ScoreText", menus.HudMenu, "0");
		logic.speedText = Label("SpeedText", menus.HudMenu, "0.00");
		logic.bestScoreText = Label("BestText", menus.HudMenu, "0");

		menus.PauseMenu = Menu("PauseMenu", canvas);
		PauseMenu pause = menus.PauseMenu.AddComponent<PauseMenu>();
		pause.onSymbol = options.onSymbol;
		pause.offSymbol = options.offSymbol;
		pause.soundSymbol = UiImage("PauseSoundSymbol", UiButton("SoundButton", menus.PauseMenu).gameObject);
		pause.musicSymbol = UiImage("PauseMusicSymbol", UiButton("MusicButton", menus.PauseMenu).gameObject);
		pause.pausedText = Label("PausedText", menus.PauseMenu);
		pause.playText = Label("ResumeText", UiButton("ResumeButton", menus.PauseMenu).gameObject);
		menus.pauseScoreText = Label("PauseScoreText", menus.PauseMenu);

		menus.TutorialSlideMenu = Menu("TutorialSlideMenu", canvas);
		// The hint labels are held by no field, so they are reached only through the hierarchy,
		// for example by Host.Show listing enabled Texts.
		Label("SlideHintText", menus.TutorialSlideMenu, "Tap the left side to slide");
		menus.TutorialJumpMenu = Menu("TutorialJumpMenu", canvas);
		Label("JumpHintText", menus.TutorialJumpMenu, "Tap the right side to jump");
	}

	/// <summary>
	/// Returns seven sections, with the spawner built inline at index 4.
	/// </summary>
	static GameObject[] HQPool(GameObject[] thrown)
	{
		GameObject boxes = Section("hq_boxes");
		AddObstacle(boxes, "box", HeroDeath.DIE_BOX, 12f, Floor + 0.4f, 1f, 0.8f);

		// Two boxes in a row only while the hero is still slow.
		GameObject twoBoxes = Section("hq_two_boxes", SectionLength, 8f);
		AddObstacle(twoBoxes, "box", HeroDeath.DIE_BOX, 6f, Floor + 0.4f, 1f, 0.8f);
		AddObstacle(twoBoxes, "box2", HeroDeath.DIE_BOX, 14f, Floor + 0.4f, 1f, 0.8f);

		GameObject hole = Section("hq_hole");
		// The hole spans -5.2 to -4.8, straddling the floor's top. As a trigger it registers an
		// overlap but never blocks the hero.
		AddObstacle(hole, "hole", HeroDeath.DIE_HOLE, 12f, Floor, 1.4f, 0.4f, true);

		// The drone bobs above the running hero's head: only a jump meets it.
		GameObject droneSection = Section("hq_drone");
		// The drone spans -1.8 to -1.2, well above a running hero's head at -3. Its bob markers
		// sit at -0.5 and -2.2. The markers are children of the section, not of the drone, so they
		// stay fixed while it moves.
		GameObject droneObj = Block("drone", droneSection, 12f, Floor + 3.5f, 1.2f, 0.6f, false, "Obstacle");
		droneObj.AddComponent<Obstacle>().cause = HeroDeath.DIE_DRONE;
		droneObj.AddComponent<Animator>();
		Drone drone = droneObj.AddComponent<Drone>();
		drone.topHeight = Obj("droneTop", droneSection, 12f, Floor + 4.5f).transform;
		drone.bottomHeight = Obj("droneBottom", droneSection, 12f, Floor + 2.8f).transform;
		drone.speed = 0.5f;
		drone.audioSources = new AudioSource[] { Obj("hum", droneObj).AddComponent<AudioSource>(), Obj("crash", droneObj).AddComponent<AudioSource>() };

		// The car drives off when the hero comes within 5 units (its trigger), faster than he runs.
		GameObject carSection = Section("hq_rccar");
		// The root carries the art and a 5 × 1 trigger offset by -2.5, covering local x -5 to 0 on
		// the side the hero comes from. The solid, Obstacle-tagged box is on the chassis child. At
		// speed 20 the car outruns the hero's 10 at most.
		GameObject car = Obj("rccar", carSection, 12f, Floor + 0.3f);
		Art(car, 1.2f, 0.6f);
		Box(car, 5f, 1f, true).offset = new Vector2(-2.5f, 0f);
		car.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		car.AddComponent<AudioSource>();
		car.AddComponent<Obstacle>().cause = HeroDeath.DIE_RC_CAR;
		car.AddComponent<RCCar>().speed = 20f;
		GameObject chassis = Obj("chassis", car);
		chassis.tag = "Obstacle";
		Box(chassis, 1.2f, 0.6f);

		// An exit door that shows its irradiation by day, and bowling pins.
		GameObject doorSection = Section("hq_door");
		// The door has only art, no collider; the pins at x = 12 are this section's obstacle. Its
		// glow, at sorting order -4, draws over the door at -5.
		GameObject door = Obj("exitDoor", doorSection, 5f, Floor + 1.5f);
		Art(door, 2f, 3f, -5);
		GameObject irradiation = Obj("irradiation", door);
		irradiation.AddComponent<Animator>();
		Art(Obj("glow", irradiation), 2.6f, 3.6f, -4);
		door.AddComponent<ExitDoor>().irradiation = irradiation;
		AddObstacle(doorSection, "pins", HeroDeath.DIE_BOWLING, 12f, Floor + 0.5f, 0.6f, 1f);

		return new GameObject[] { boxes, twoBoxes, hole, droneSection, Spawner("hq_spawner", thrown), carSection, doorSection };
	}

	static GameObject[] ForestPool(GameObject[] thrown)
	{
		GameObject log = Section("forest_log");
		AddObstacle(log, "log", HeroDeath.DIE_LOG, 12f, Floor + 0.3f, 1.6f, 0.6f);

		GameObject ball = Section("forest_basketball");
		AddObstacle(ball, "basketball", HeroDeath.DIE_BASKETBALL, 12f, Floor + 1.2f, 0.8f, 0.8f);

		// A pad 0.3 high: a hero jumping onto it bounces high (and scores on landing); one running
		// into its side bounces straight up.
		GameObject trampolineSection = Section("forest_trampoline");
		// The pad is centred at Floor + 0.15 with height 0.3, so it rests on the floor. It is
		// solid and untagged, and its 18 upward force exceeds the hero's jump force of 13.
		GameObject pad = Block("trampoline", trampolineSection, 10f, Floor + 0.15f, 4f, 0.3f);
		Trampoline trampoline = pad.AddComponent<Trampoline>();
		trampoline.anim = pad.AddComponent<Animator>();
		trampoline.jumpForce = new Vector2(0f, 18f);

		return new GameObject[] { log, Mud("forest_mud"), trampolineSection, ball, Spawner("forest_spawner", thrown) };
	}

	static GameObject[] FootballPool()
	{
		// Two plain players stand at 10 and 15; only the attacker section passes attack = true.
		GameObject players = Section("football_players");
		FootballPlayer(players, "player", 10f, false);
		FootballPlayer(players, "player2", 15f, false);

		GameObject attacker = Section("football_attacker");
		FootballPlayer(attacker, "attacker", 14f, true);

		GameObject pogo = Section("football_pogo");
		// The panda is centred at Floor + 0.7 with height 1.4, so it stands on the floor. Its
		// dynamic body lets gravity bring it down after each hop of force 6, which comes every 1
		// to 1.5 s.
		GameObject panda = Block("pogoPanda", pogo, 12f, Floor + 0.7f, 1f, 1.4f, false, "Obstacle");
		panda.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		panda.AddComponent<Animator>();
		panda.AddComponent<AudioSource>();
		panda.AddComponent<Obstacle>().cause = HeroDeath.DIE_BELLY_OBSTACLE;
		PogoPanda pogoPanda = panda.AddComponent<PogoPanda>();
		pogoPanda.force = 6f;
		pogoPanda.intervalMin = 1f;
		pogoPanda.intervalMax = 1.5f;
		pogoPanda.horizontalForce = 1.5f;

		GameObject soccer = Section("football_soccer");
		AddObstacle(soccer, "soccerBall", HeroDeath.DIE_SOCCER, 12f, Floor + 0.3f, 0.6f, 0.6f);

		return new GameObject[] { players, attacker, pogo, Mud("football_mud"), soccer };
	}

	/// <summary>An area with its parallax layers (sky, windowed walls, trees) and floor layer, laid out from x = -10.</summary>
	static T Area<T>(string name, AreaType type, bool first, bool leaves, GenerationMode mode, GameObject[] pool, GameObject exit,
		GameObject entrance) where T : Area, new()
	{
		GameObject obj = Obj(name);
		T area = obj.AddComponent<T>();
		area.areaType = type;
		// Every area gets the same 20 s duration.
		area.duration = 20f;
		area.allowFallingLeaves = leaves;
		area.generationMode = mode;
		area.sectionPool = pool;
		area.exitPrefab = exit;
		area.entrancePrefab = entrance;
		// The Layer arguments are rate, y, tile width, height, tile count and sorting order.
		// Orders -50, -40, -30 and -20 put sky behind walls behind trees behind floor, all behind
		// the sections' ground at -10. Tile rows span 42, 40, 40 and 40 units, each wider than the
		// 24.9 view.
		ParallaxLayer sky = Layer<ParallaxLayer>(obj, "Sky", -0.8f, 4f, 14f, 4f, 3, -50);
		WindowsParallaxLayer walls = Layer<WindowsParallaxLayer>(obj, "Walls", -0.4f, 0f, 10f, 6f, 4, -40);
		walls.noWindowWall = Blank("wall_noWindow", 10f, 6f);
		// Trees are centred at Floor + 1.5 and are 3 high, so their bottoms touch the floor.
		ParallaxLayer trees = Layer<ParallaxLayer>(obj, "Trees", 0.2f, Floor + 1.5f, 8f, 3f, 5, -30);
		trees.shouldHideWhenStopped = true;
		area.layers = new ParallaxLayer[] { sky, walls, trees };
		// The floor layer is kept apart from layers. At Floor - 1 and 2 high, its top lines up
		// with the floor collider's.
		area.floor = Layer<ParallaxLayer>(obj, "Floor", 0f, Floor - 1f, 10f, 2f, 4, -20);
		// An area not yet shown makes no sections until the generator resets it behind its entrance.
		area.isStopped = !first;
		// Areas other than the first are both stopped and inactive from the start.
		obj.SetActive(first);
		return area;
	}

	/// <summary>
	/// The layer root starts at x = -10, and resetPosX uses the same -10.
	/// </summary>
	static T Layer<T>(GameObject area, string name, float rate, float y, float width, float height, int tiles, int order)
		where T : ParallaxLayer, new()
	{
		GameObject obj = Obj(name, area, -10f, y);
		T layer = obj.AddComponent<T>();
		layer.rate = rate;
		layer.numberRepeatingElements = tiles;
		layer.resetPosX = -10f;
		for (int i = 0; i < tiles; i++) {
			// For Walls, tiles Walls0 to Walls3 sit at local x 0, 10, 20 and 30. With centred
			// sprites they cover world x -15 to 35.
			Art(Obj(name + i, obj, i * width, 0f), width, height, order);
		}
		return layer;
	}

	static T Generator<T>(string name, Area[] areas, GameObject startSection, GameObject leaves) where T : SectionGenerator, new()
	{
		// firstArea is areas[0], HQ, the only area built active. Sections start at x = 24, and
		// leaves use a 5 s duration with probability 0.01.
		T generator = Obj(name).AddComponent<T>();
		generator.firstArea = areas[0];
		generator.areas = areas;
		generator.startingX = 24f;
		generator.startSection = startSection;
		generator.fallingLeaves = leaves;
		generator.leavesDuration = 5f;
		generator.leavesProbability = 0.01f;
		return generator;
	}

	/// <summary>A section prefab: Section with its start and end markers, SetPainter over it all, and a strip of ground.</summary>
	static GameObject Section(string name, float length = SectionLength, float maxSpeed = -1f, bool connection = false)
	{
		// Section roots come from Engine.Prefab rather than Obj, like the other templates here
		// that are handed to components instead of placed directly.
		GameObject root = Engine.Prefab(name);
		Section section = root.AddComponent<Section>();
		section.start = Obj("start", root);
		// The start marker sits at local x 0 and the end marker at length, so the marker gap
		// equals the length.
		section.end = Obj("end", root, length, 0f);
		section.maxSpeeed = maxSpeed;
		section.isConnection = connection;
		SetPainter painter = root.AddComponent<SetPainter>();
		painter.color = Color.white;
		painter.rootNode = root;
		painter.blacklist = new GameObject[0];
		// The ground strip is centred at length / 2 and Floor - 0.5, so it spans x 0 to length and
		// y Floor - 1 to Floor. For an 18-long section that is x 0 to 18.
		Art(Obj("ground", root, length / 2f, Floor - 0.5f), length, 1f, -10);
		return root;
	}

	/// <summary>An obstacle of a cause: Obstacle on the parent, its part tagged "Obstacle" (solid, or a trigger such as a hole).</summary>
	static GameObject AddObstacle(GameObject section, string name, HeroDeath cause, float x, float y, float width, float height,
		bool trigger = false)
	{
		// The Obstacle component sits on a parent at (x, 0). The tagged part sits at local (0, y),
		// so its world height is y when the section stands at y = 0.
		GameObject parent = Obj(name, section, x, 0f);
		parent.AddComponent<Obstacle>().cause = cause;
		Block(name + "Part", parent, 0f, y, width, height, trigger, "Obstacle");
		return parent;
	}

	static GameObject Mud(string name)
	{
		GameObject section = Section(name);
		// The mud is an untagged trigger spanning -5.1 to -4.8, just around the floor's top.
		Block("mud", section, 10f, Floor + 0.05f, 3f, 0.3f, true).AddComponent<Mud>();
		return section;
	}

	/// <summary>A spawner whose trigger, crossed by the hero, throws a balloon or a pie from the right.</summary>
	static GameObject Spawner(string name, GameObject[] thrown)
	{
		GameObject section = Section(name);
		// The trigger is 14 high, the full view height, so even a jumping hero crosses it at x =
		// 8.
		GameObject obj = Obj("spawner", section, 8f, 0f);
		Box(obj, 1f, 14f, true);
		DynamicObstacleSpawner spawner = obj.AddComponent<DynamicObstacleSpawner>();
		spawner.dynamicObstacles = thrown;
		spawner.minRange = -4;
		spawner.maxRange = -2;
		return section;
	}

	static GameObject Thrown<T>(string name, HeroDeath cause) where T : MonoBehaviour, new()
	{
		GameObject obj = Engine.Prefab(name);
		obj.tag = "Obstacle";
		Art(obj, 0.6f, 0.6f, 20);
		Box(obj, 0.6f, 0.6f);
		// Gravity scale 0 keeps a thrown object at its height; the type-specific script T is added
		// last.
		obj.AddComponent<Rigidbody2D>().gravityScale = 0f;
		obj.AddComponent<Animator>();
		obj.AddComponent<Obstacle>().cause = cause;
		obj.AddComponent<DynamicObstacle>().speed = 6f;
		obj.AddComponent<T>();
		return obj;
	}

	/// <summary>A player running left at the hero; an attacker also has a trigger ahead of it and jumps when the hero enters it.</summary>
	static void FootballPlayer(GameObject section, string name, float x, bool attack)
	{
		// The root stands on the floor and gets a collider only as an attacker. The body child
		// carries the solid, Obstacle-tagged box, and a speed of -4 heads left.
		GameObject obj = Obj(name, section, x, Floor + 1f);
		Art(obj, 1f, 2f);
		obj.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		obj.AddComponent<Animator>();
		obj.AddComponent<Obstacle>().cause = HeroDeath.DIE_PLAYER;
		FootballPlayer player = obj.AddComponent<FootballPlayer>();
		player.speed = -4f;
		player.speedMultiplier = 1.5f;
		player.attack = attack;
		player.jumpForce = new Vector2(-2f, 7f);
		GameObject body = Obj("body", obj);
		body.tag = "Obstacle";
		Box(body, 1f, 2f);
		if (attack) {
			// The 4 × 2 trigger with offset -2.5 covers local x -4.5 to -0.5, ahead of the player
			// on the hero's side.
			Box(obj, 4f, 2f, true).offset = new Vector2(-2.5f, 0f);
		}
	}

	/// <summary>An exit into the HQ: a door (Animator, trigger tagged "Exit") that DudeHQ opens.</summary>
	static GameObject DoorExit(string name)
	{
		// A 10-long connection section whose door trigger is 3 high and centred at Floor + 1.5, so
		// it reaches down to the floor.
		GameObject section = Section(name, 10f, -1f, true);
		Block("door", section, 5f, Floor + 1.5f, 2f, 3f, true, "Exit").AddComponent<Animator>();
		return section;
	}

	/// <summary>A football field entrance: a banner (Animator, AudioSource, confetti, trigger tagged "Entrance").</summary>
	static GameObject BannerEntrance(string name)
	{
		GameObject section = Section(name, 10f, -1f, true);
		// The banner is 4 high and centred at Floor + 2, so its bottom is at the floor.
		GameObject banner = Block("banner", section, 5f, Floor + 2f, 1f, 4f, true, "Entrance");
		banner.AddComponent<Animator>();
		banner.AddComponent<AudioSource>();
		Obj("confetti", banner).AddComponent<ParticleSystem>();
		return section;
	}

	/// <summary>A foreground piece: a trigger with a kinematic body that removes itself if it would hide an obstacle.</summary>
	static GameObject ForegroundPiece(string name, float width, float height)
	{
		GameObject obj = Engine.Prefab(name);
		// Centring at Floor + height / 2 puts every piece's bottom on the floor: the pillar (6) at
		// -2 and the tree (5) at -2.5. Sorting order 50 draws it over the hero (10) and thrown
		// objects (20).
		obj.transform.localPosition = new Vector3(0f, Floor + height / 2f, 0f);
		Art(obj, width, height, 50);
		Box(obj, width, height, true);
		// In Unity a trigger reports contacts only when one of the pair has a Rigidbody2D; making
		// it kinematic keeps gravity from moving it.
		obj.AddComponent<Rigidbody2D>().isKinematic = true;
		ObstacleOcclusionChecker checker = obj.AddComponent<ObstacleOcclusionChecker>();
		checker.tagToCompare = "Obstacle";
		checker.checkDuration = 2f;
		return obj;
	}

	static GameObject Menu(string name, GameObject canvas)
	{
		// Every menu starts inactive.
		GameObject menu = Obj(name, canvas);
		menu.AddComponent<Animator>();
		menu.SetActive(false);
		return menu;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image UiImage(string name, GameObject parent)
	{
		Image image = Obj(name, parent).AddComponent<Image>();
		// The sprite takes the image's name and is 1 × 1 unit, which is 10 × 10 pixels.
		image.sprite = Blank(name, 1f, 1f);
		return image;
	}

	static Button UiButton(string name, GameObject parent)
	{
		Image image = UiImage(name, parent);
		Button button = image.gameObject.AddComponent<Button>();
		// Pointing image at the button's own Image makes it the target of the button's colour
		// transitions.
		button.image = image;
		return button;
	}

	/// <summary>An object with a blank sprite and a box collider of the same size.</summary>
	static GameObject Block(string name, GameObject parent, float x, float y, float width, float height, bool trigger = false,
		string tag = "Untagged")
	{
		// The tag defaults to "Untagged", Unity's built-in empty tag.
		GameObject obj = Obj(name, parent, x, y);
		obj.tag = tag;
		Art(obj, width, height);
		Box(obj, width, height, trigger);
		return obj;
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject obj = new GameObject(name);
		if (parent != null) {
			// Passing false to SetParent makes the next line's position relative to the parent.
			// For a root object, local and world positions coincide.
			obj.transform.SetParent(parent.transform, false);
		}
		obj.transform.localPosition = new Vector3(x, y, 0f);
		return obj;
	}

	static SpriteRenderer Art(GameObject obj, float width, float height, int order = 0)
	{
		SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
		// The sprite is named after its object and is exactly width × height world units.
		renderer.sprite = Blank(obj.name, width, height);
		renderer.sortingOrder = order;
		return renderer;
	}

	static BoxCollider2D Box(GameObject obj, float width, float height, bool trigger = false)
	{
		BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A blank placeholder sprite of the given size in world units (10 pixels a unit).</summary>
	static Sprite Blank(string name, float width, float height)
	{
		// Sizes are rounded to whole pixels and clamped to at least one. For example, 1.2 units
		// gives 12.5 and truncates to 12 pixels, while 0.04 gives 0.9, truncates to 0 and clamps
		// to 1.
		int w = System.Math.Max(1, (int)(width * 10f + 0.5f)), h = System.Math.Max(1, (int)(height * 10f + 0.5f));
		// The centre pivot centres each sprite on its object's position, which the Floor-relative
		// offsets above rely on.
		Sprite sprite = Sprite.Create(new Texture2D(w, h), new Rect(0f, 0f, w, h), new Vector2(0.5f, 0.5f), 10f);
		sprite.name = name;
		return sprite;
	}
}
