/*
 * Drives the game through scripted commands and checks menus, saved settings, social calls and
 * sharing through live UI state and the lines the engine prints. Each test starts with Launch, or
 * LaunchSeen when the tutorial must be skipped, then feeds Do commands such as clicks, frame runs,
 * taps and pauses, and reads objects back through Logic, Menus and Live. Outside calls like ads,
 * opened links and platform reports show up only as printed lines, so Count and Printed are how
 * the tests see whether and how often they happened. LogIn and PostScore seed the Facebook scores
 * before a menu reads them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	// Tutorial seen: play, jump once (score 1), die on the first obstacle and wait for the end menu's scores.
	static readonly string[] PlayAndDie = { "click MainMenu.PlayButtonClicked", "run 60", "tap 1500 300", "run 400" };

	static MenuManager Menus { get { return Logic.menuManager; } }

	/// <summary>
	/// The tutorial flag is set after Launch, so the first Play click goes straight into a run, not
	/// the tutorial slides that DebugOptions brings back with ClearTutorial.
	/// </summary>
	void LaunchSeen()
	{
		Launch();
		EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
	}

	/// <summary>
	/// Matches anywhere in a line, so "Loaded scene flatEndless" counts every such load line, and a
	/// text found inside a longer line counts too.
	/// </summary>
	static int Count(string text)
	{
		return Engine.Printed.Count(l => l.Contains(text));
	}

	/// <summary>
	/// The user name is read from an environment variable during Login, so it is set only around
	/// that call and then put back; an old value of null removes the variable again.
	/// </summary>
	static void LogIn(string user)
	{
		string old = System.Environment.GetEnvironmentVariable(FB.UserVariable);
		System.Environment.SetEnvironmentVariable(FB.UserVariable, user);
		TelletixFacebook.Login(null);
		System.Environment.SetEnvironmentVariable(FB.UserVariable, old);
	}

	/// <summary>
	/// Place and score are compared as the label strings, the row tint is ownColor only for the
	/// logged-in user and white otherwise, and the avatar must no longer be the sprite named
	/// "Avatar".
	/// </summary>
	static void AssertRow(ScoreEntry row, string name, int place, int score, bool own)
	{
		Assert.Equal(name, row.nameLabel.text);
		Assert.Equal(place.ToString(), row.placeLabel.text);
		Assert.Equal(score.ToString(), row.scoreLabel.text);
		Assert.Equal(own ? row.ownColor : Color.white, row.GetComponent<Image>().color);
		Assert.NotEqual("Avatar", row.avatar.sprite.name);
	}

	[Fact]
	public void LaunchShowsMainMenuInSavedLanguageWithBestScoreAndOneInterstitial()
	{
		Launch();
		Do("run 40");
		// Exactly two loads: the boot scene, then the game scene.
		Assert.Equal(new[] { "Loaded scene boot", "Loaded scene flatEndless" }, Engine.Printed.Where(l => l.StartsWith("Loaded")));
		Assert.True(Menus.MainMenu.activeSelf);
		Assert.Equal(1, Count("Chartboost: interstitial"));
		// Restart and Reload in the same session must not bring up a second interstitial.
		Do("click Logic.Restart", "run 40", "click Logic.Reload", "run 40");
		Assert.Equal(1, Count("Chartboost: interstitial"));
		EncryptedPlayerPrefs.SetInt(GameConstants.BEST_SCORE_KEY, 7);
		EncryptedPlayerPrefs.SetInt(GameConstants.LANGUAGE, (int)ELANGUAGE.GERMAN);
		Do("quit");
		// Quitting must drop the once-per-session interstitial flag, while the best score and
		// language set just above are kept for the next launch.
		Assert.False(PlayerPrefs.HasKey(GameConstants.SHOWED_INTERSTITIAL));

		Launch();
		Do("run 40");
		MainMenu menu = Live<MainMenu>();
		// The saved GERMAN language gives the play button "Spielen", and the saved best score of 7
		// is shown as "7".
		Assert.Equal("Spielen", menu.playText.text);
		Assert.Equal("7", menu.bestScoreText.text);
		Assert.Equal(1, Count("Chartboost: interstitial"));
	}

	// Not logged in, the end menu says so; logged in, the posted scores in rank order.
	[Fact]
	public void EndMenuListsPostedScoresInRankOrderOnceLoggedIn()
	{
		LaunchSeen();
		Do(PlayAndDie);
		EndMenu end = Live<EndMenu>();
		Assert.True(end.notLoggedInText.activeSelf);
		Assert.Equal(0, end.scrollLists.transform.childCount);

		// Bea posts 9 and Ann is left as the logged-in user, so Ann's run below adds her score of
		// 1 under Bea's.
		LogIn("Bea");
		TelletixFacebook.PostScore(9, null);
		LogIn("Ann");
		Do("click Logic.Restart", "run 32");
		// Restart starts the run by itself, so the Play click is dropped from the script.
		Do(PlayAndDie.Skip(1).ToArray());
		end = Live<EndMenu>();
		Assert.False(end.notLoggedInText.activeSelf);
		ScoreEntry[] rows = end.GetComponentsInChildren<ScoreEntry>();
		Assert.Equal(2, rows.Length);
		AssertRow(rows[0], "Bea", 1, 9, false);
		AssertRow(rows[1], "Ann", 2, 1, true);
	}

	[Fact]
	public void RestartReloadsAndRunsAtOnceWithoutTheMainMenuHide()
	{
		LaunchSeen();
		Do(PlayAndDie);
		float time = Logic.dayNightCycle.GetNormalizedTime();
		// Two frames after Restart the day-night cycle must have moved by less than 0.001, and the
		// best-score text stays hidden.
		Do("click Logic.Restart", "run 2");
		MainMenu main = Menus.MainMenu.GetComponent<MainMenu>();
		Assert.False(main.bestScoreText.enabled || main.bestScoreLabel.enabled);
		Assert.InRange(Logic.dayNightCycle.GetNormalizedTime(), time, time + 0.001f);
		// After 31 more frames the main menu is off, the HUD is showing, the restart flag is
		// consumed and the hero is running.
		Do("run 31");
		Assert.False(Menus.MainMenu.activeSelf);
		Assert.True(Menus.HudMenu.activeSelf);
		Assert.Equal("HudShow", Menus.HudMenu.GetComponent<Animator>().stateName);
		Assert.Equal(Logic.GameState.STATE_GAME, Logic.GetGameState());
		Assert.False(PlayerPrefs.HasKey(GameConstants.RESTART_GAME));
		Assert.Equal("Telletix_Run", HeroState);
	}

	// The three ways home.
	[Fact]
	public void HomeReloadsToTheMainMenuKeepingOneSoundManager()
	{
		LaunchSeen();
		SoundManager sound = SoundManager.GetInstance();
		Do(PlayAndDie);
		Assert.True(Menus.EndMenu.activeSelf);
		// Reload, then home from the BriteTra menu, then home from the leaderboard: with the
		// launch, that is four loads of the game scene.
		Do("click Logic.Reload", "run 2", "click MainMenu.BriteTraButtonClicked", "click BriteTraMenu.GoToMainMenu", "run 2",
			"click MainMenu.BriteTraButtonClicked", "click LeaderboardMenu.GoToMainMenu", "run 40");
		Assert.Equal(4, Count("Loaded scene flatEndless"));
		Assert.True(Menus.MainMenu.activeSelf);
		Assert.Equal(Logic.GameState.STATE_MENU, Logic.GetGameState());
		// Across every one of these loads there is still one SoundManager, the same instance as
		// before the first run, with its music still playing.
		Assert.Single(Object.FindObjectsOfType(typeof(SoundManager)));
		Assert.Same(sound, SoundManager.GetInstance());
		Assert.True(sound.music.isPlaying);
	}

	[Fact]
	public void PauseFreezesPlayAndLeavingResumesThreeSecondsLater()
	{
		LaunchSeen();
		Do("click MainMenu.PlayButtonClicked", "run 60", "pause");
		Vector3 cam = Camera.main.transform.position;
		Do("run 60");
		Assert.True(Menus.PauseMenu.activeSelf);
		// No jump was made before the pause, so the pause menu shows a score of 0.
		Assert.Equal("Score:0", Menus.pauseScoreText.text);
		Assert.False(Logic.jumpButton.activeSelf || Logic.slideButton.activeSelf);
		Vector3 hero = Logic.hero.transform.position;
		// Sixty more frames while paused must leave the hero and the camera exactly where they
		// were.
		Do("run 60");
		Assert.Equal(hero, Logic.hero.transform.position);
		Assert.Equal(cam, Camera.main.transform.position);

		// 170 frames is short of the three-second delay, so the HUD is back but the hero has not
		// moved; the 20 frames after it get past the delay and the hero moves on.
		Do("click Logic.LeavePauseMenu", "run 170");
		Assert.Equal("HudShow", Menus.HudMenu.GetComponent<Animator>().stateName);
		Assert.True(Menus.HudMenu.activeSelf && Logic.jumpButton.activeSelf && Logic.slideButton.activeSelf);
		Assert.Equal(hero, Logic.hero.transform.position);
		Do("run 20");
		Assert.True(Logic.hero.transform.position.x > hero.x);
		// A focus change during play pauses the game again and brings the pause menu back.
		Do("focus");
		Assert.True(Logic.isPaused && Menus.PauseMenu.activeSelf);

		// A pause within the three seconds shows the menu again, and play stays frozen under it.
		Do("click Logic.LeavePauseMenu", "run 60", "pause", "run 60");
		// The hero's place is taken after the second pause has settled, and 110 more frames must
		// not move it.
		hero = Logic.hero.transform.position;
		Do("run 110");
		Assert.True(Logic.isPaused);
		Assert.Equal("PauseMenuShow", Menus.PauseMenu.GetComponent<Animator>().stateName);
		Assert.Equal(hero, Logic.hero.transform.position);
		// Only a second leave, with 190 frames to pass the delay, unpauses the game.
		Do("click Logic.LeavePauseMenu", "run 190");
		Assert.False(Logic.isPaused);
	}

	// Options switches kept after a host restart, then switched back on the pause menu.
	[Fact]
	public void SoundAndMusicSwitchesFlipAreSavedAndShown()
	{
		Launch();
		// Both switches are turned off on a fresh launch; the relaunch below must read them back
		// from the saved settings.
		Do("click MainMenu.OptionsButtonClicked", "click OptionsMenu.ToggleSound", "click OptionsMenu.ToggleMusic");
		OptionsMenu options = Live<OptionsMenu>();
		Assert.Same(options.offSymbol, options.soundSymbol.sprite);
		Assert.Same(options.offSymbol, options.musicSymbol.sprite);
		Assert.False(SoundManager.GetInstance().music.isPlaying);

		LaunchSeen();
		SoundManager sound = SoundManager.GetInstance();
		Assert.False(sound.soundEnabled || sound.musicEnabled || sound.music.isPlaying);
		Do("click MainMenu.PlayButtonClicked", "run 30", "pause");
		// With sound off, the hero's first audio source is silent even in play.
		Assert.False(Logic.hero.audioSources[0].isPlaying);
		PauseMenu pause = Live<PauseMenu>();
		Assert.Same(pause.offSymbol, pause.musicSymbol.sprite);
		Do("click PauseMenu.ToggleSound", "click PauseMenu.ToggleMusic");
		Assert.True(sound.soundEnabled && sound.music.isPlaying);
		Assert.Same(pause.onSymbol, pause.soundSymbol.sprite);
		Assert.Same(pause.onSymbol, pause.musicSymbol.sprite);
		// Switching both back on saves 1 for each.
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt(GameConstants.MUSIC_ENABLED));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt(GameConstants.SOUND_ENABLED));
	}

	// Device language first, then both ways round, wrapping at each end.
	[Fact]
	public void LanguagesCycleBothWaysReloadTextsAndAreSaved()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		// The UI culture is switched only around Launch and restored in finally, so the
		// device-language pick is made from Japanese without changing later tests.
		CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
		try {
			Launch();
		} finally {
			CultureInfo.CurrentUICulture = culture;
		}
		LanguageManager language = LanguageManager.Instance;
		Assert.Equal("JP", language.CurrentLanguageCode());
		Do("click MainMenu.OptionsButtonClicked");
		OptionsMenu options = Live<OptionsMenu>();
		string[] names = { "English", "日本語", "Deutsche" }, titles = { "Options", "オプション", "Optionen" }, codes = { "EN", "JP", "DE" };
		// Each step is a button and the index expected after it. From JP (1), Next goes to 2, and
		// Next again wraps to 0; Previous from 0 wraps to 2, then goes down to 1 and 0; Next
		// returns to 1. Each index must show the matching name and title and be the saved LANGUAGE
		// value.
		foreach (var step in new[] { ("Next", 2), ("Next", 0), ("Previous", 2), ("Previous", 1), ("Previous", 0), ("Next", 1) }) {
			Do("click OptionsMenu." + step.Item1 + "Language");
			Assert.Equal(names[step.Item2], options.languageNameText.text);
			Assert.Equal(titles[step.Item2], options.optionsText.text);
			Assert.Equal(codes[step.Item2], language.CurrentLanguageCode());
			Assert.Equal(step.Item2, EncryptedPlayerPrefs.GetInt(GameConstants.LANGUAGE));
		}
		// The country code follows the system region, not the chosen language.
		Assert.Equal(RegionInfo.CurrentRegion.TwoLetterISORegionName, LanguageManager.CountryCode());
	}

	[Fact]
	public void FacebookLogInHidesTheMainButtonSavesTheIdAndOptionsButtonToggles()
	{
		Launch();
		Do("click MainMenu.FacebookButtonClicked");
		Assert.False(Live<MainMenu>().btnFacebook.activeSelf);
		// The logged-in user's id is saved under FACEBOOK_ID.
		Assert.Equal(AccessToken.CurrentAccessToken.UserId, EncryptedPlayerPrefs.GetString(GameConstants.FACEBOOK_ID));
		Do("click MainMenu.OptionsButtonClicked");
		Text label = Live<OptionsMenu>().facebookButtonText;
		Assert.Equal("Logout", label.text);
		// The same options button logs out and in, and its label always names the next action.
		Do("click OptionsMenu.FacebookButton");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("Login", label.text);
		Do("click OptionsMenu.FacebookButton");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("Logout", label.text);
	}

	[Fact]
	public void GameServicesSignInAtStartShowTheLeaderboardAndSignOut()
	{
		PlayGamesPlatform games = PlayGamesPlatform.Instance;
		// Resetting the platform and clearing Social.Active makes the launch do the sign-in
		// itself; afterwards Play Games must be the active platform.
		games.Reset();
		Social.Active = null;
		LaunchSeen();
		Assert.True(games.IsAuthenticated());
		Assert.Same(games, Social.Active);
		Do(PlayAndDie);
		Do("click Logic.Reload", "run 2", "click MainMenu.OnGameServiceClicked");
		// The run scored 1, and that score is what the game-service button shows under the Android
		// board id.
		Assert.True(Printed("Play Games: leaderboard android_bestDistance: 1"));
		Do("click MainMenu.OptionsButtonClicked", "click OptionsMenu.GameServiceButton");
		Assert.False(games.IsAuthenticated());
		// After the sign-out from options, signing in and out again leaves the user signed out,
		// with two sign-out lines in all.
		Do("click LeaderboardsManager.SignIn", "click LeaderboardsManager.SignOut");
		Assert.False(games.IsAuthenticated());
		Assert.Equal(2, Count("Play Games: signed out"));
	}

	// Not logged in (the logged-in rows: ScoresListRanksByOrderColoursOwnRowAndRebuilds).
	[Fact]
	public void BriteTraScreenShowsTitleLoginTextAndOpensItsLinks()
	{
		Launch();
		// Fifty-five frames after the Facebook button only the app link has opened; the web page
		// follows within the next six.
		Do("click MainMenu.BriteTraButtonClicked", "click BriteTraMenu.OpenFacebook", "run 55");
		Assert.Equal("Hang out with us", Live<BriteTraMenu>().titleText.text);
		Assert.True(Live<LeaderboardMenu>().notLoggedInTextObj.activeSelf);
		Assert.False(Printed("https://www.facebook.com"));
		// Twitter's wait is run with the game paused, and its web link does not show in the list
		// below, while Instagram's wait is run unpaused and is followed by its web link.
		Do("run 6", "click BriteTraMenu.OpenTwitter", "pause", "run 61", "click BriteTraMenu.OpenInstagram", "run 61",
			"click BriteTraMenu.OpenYoutube", "click BriteTraMenu.OpenSnapchat");
		Assert.Equal(new[] { "fb://page?id=000000000000000", "https://www.facebook.com/BriteTra/", "twitter:///user?screen_name=britetra",
			"instagram://user?username=britetra", "http://www.instagram.com/britetra", "https://www.youtube.com/user/examplechannel",
			"https://www.snapchat.com/add/britetra" }, Engine.Printed.Where(l => l.StartsWith("OpenURL ")).Select(l => l.Substring(8)));
	}

	[Fact]
	public void ShareTweetsTheEscapedScoreMessageAndSharesTheGooglePlayLink()
	{
		LaunchSeen();
		Do(PlayAndDie);
		Do("click ShareManager.ShareToTwitterPressed", "click ShareManager.ShareToFacebook");
		// The tweet text is form-encoded: spaces become "+", "?" becomes "%3F", and the whole
		// store link is escaped inside it; the url and related fields each carry a tab (%09).
		Assert.True(Printed("OpenURL http://twitter.com/intent/tweet?text=I+scored+1!+Can+you+beat+it%3F+-+"
			+ "https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.example.runner&url=%09&related=%09&lang=en"));
		Assert.True(Printed("Facebook: share link https://play.google.com/store/apps/details?id=com.example.runner"));
	}

	[Fact]
	public void DebugOptionsChangeWhatTheyNameAndReadBack()
	{
		LaunchSeen();
		EncryptedPlayerPrefs.SetInt(GameConstants.BEST_SCORE_KEY, 5);
		// Each option is set by name and value; read back with its name alone, it prints "Name =
		// value", with a bool as "True".
		Do("option DayNightRatio 0.2", "option GodMode true", "option JumpForce 12", "option InputMode 1", "option InputThreshold 8");
		Assert.Equal(0.2f, Logic.dayNightCycle.ratio);
		Assert.True(Logic.hero.godMode);
		Assert.Equal(12f, Logic.hero.jumpForce);
		// InputMode 1 makes the second input the active one and switches the first off, and
		// InputThreshold goes to that second input.
		Assert.Same(Logic.inputs[1], Logic.ActiveInput());
		Assert.False(Logic.inputs[0].enabled);
		Assert.Equal(8f, Logic.inputs[1].threshold);
		foreach (string read in new[] { "DayNightRatio = 0.2", "GodMode = True", "JumpForce = 12", "InputMode = 1", "InputThreshold = 8" }) {
			Do("option " + read.Split(' ')[0]);
			Assert.True(Printed(read), read);
		}
		// ClearTutorial brings the tutorial back, so Play now opens the tutorial slides.
		Do("option ClearTutorial", "click MainMenu.PlayButtonClicked");
		Assert.True(Menus.TutorialSlideMenu.activeSelf);
		Do("option ClearPlayerPrefs");
		// ClearPlayerPrefs also removes the best score of 5 set above, which then reads back as 0.
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt(GameConstants.BEST_SCORE_KEY));
	}

	[Fact]
	public void ScreenshotWritesAScreenSizedPngAndWarnsWhenOverriding()
	{
		Launch();
		File.Delete("shot.png");
		// Clearing any held screenshot data means the first shot must not warn.
		SRDebugger.Internal.BugReportScreenshotUtil.ScreenshotData = null;
		Do("screenshot shot.png");
		byte[] png = File.ReadAllBytes("shot.png");
		// The file must start with the PNG signature; the IHDR width is then read big-endian from
		// bytes 16 to 19 and the height from bytes 20 to 23, and both must equal the screen size.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		Assert.Equal(Screen.width, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
		Assert.Equal(Screen.height, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
		Assert.False(Printed("overriding"));
		// A second shot while data is still held prints the overriding warning.
		Do("screenshot shot.png");
		Assert.True(Printed("overriding existing screenshot data"));
	}

	// MenuManager: "<Old>Hide" and "<New>Show"; the old menu off once its hide ends, unless shown again; skip-hide at once.
	[Fact]
	public void MenuChangesPlayHideAndShowAndSwitchTheOldMenuOffAfterItsHide()
	{
		Launch();
		Animator main = Menus.MainMenu.GetComponent<Animator>(), options = Menus.OptionsMenu.GetComponent<Animator>();
		Assert.Equal("MainMenuShow", main.stateName);
		// Fifty-five frames in, the main menu is still active, playing its hide while options play
		// their show; ten frames later the main menu has been switched off.
		Do("click MainMenu.OptionsButtonClicked", "run 55");
		Assert.Equal("MainMenuHide", main.stateName);
		Assert.Equal("OptionsShow", options.stateName);
		Assert.True(Menus.MainMenu.activeSelf && Menus.OptionsMenu.activeSelf);
		Do("run 10");
		Assert.False(Menus.MainMenu.activeSelf);

		// Showing the menu that is already shown keeps it on and still in its show state.
		Do("click MenuManager.ShowOptionsMenu", "run 70");
		Assert.Equal("OptionsShow", options.stateName);
		Assert.True(Menus.OptionsMenu.activeSelf);

		// The skip-hide change switches the options menu off at once, with no frames run.
		Do("click MenuManager.ShowGameHudSkipHide");
		Assert.False(Menus.OptionsMenu.activeSelf);
		Assert.Equal("HudShow", Menus.HudMenu.GetComponent<Animator>().stateName);
	}

	// ScoreEntry and LeaderboardMenu.ProcessScores: places follow the list, own row in ownColor, reopening rebuilds the rows.
	[Fact]
	public void ScoresListRanksByOrderColoursOwnRowAndRebuilds()
	{
		Launch();
		LogIn("Bea");
		TelletixFacebook.PostScore(9, null);
		LogIn("Cid");
		TelletixFacebook.PostScore(3, null);
		LogIn("Ann");
		TelletixFacebook.PostScore(5, null);
		// The board is opened, left and opened again, so the three rows below prove that a rebuild
		// replaces the old rows rather than adding more.
		Do("click MainMenu.BriteTraButtonClicked", "run 1", "click MenuManager.ShowMainMenu", "run 70",
			"click MainMenu.BriteTraButtonClicked", "run 1");
		LeaderboardMenu board = Live<LeaderboardMenu>();
		Assert.False(board.notLoggedInTextObj.activeSelf);
		ScoreEntry[] rows = board.scrollLists.GetComponentsInChildren<ScoreEntry>();
		Assert.Equal(3, rows.Length);
		// Posted as 9, 3 and 5, the rows come back by score as Bea, Ann, Cid with places 1 to 3,
		// and only Ann, the logged-in user, has her own colour.
		AssertRow(rows[0], "Bea", 1, 9, false);
		AssertRow(rows[1], "Ann", 2, 5, true);
		AssertRow(rows[2], "Cid", 3, 3, false);
	}

	// LeaderboardsManager and AchievementsInfo report under the platform's id paired by index; Facebook posts without a board id.
	[Fact]
	public void ScoresAndAchievementsAreReportedUnderTheirPlatformIds()
	{
		PlayGamesPlatform games = PlayGamesPlatform.Instance;
		games.Reset();
		Launch();
		LogIn("Ann");
		// On the default platform, "bestDistance" is reported as "android_bestDistance", and
		// "score_50" as "android_score_50" at 100 percent progress; other boards and achievements
		// stay unreported.
		Logic.leaderboards.PostScoreWithLeaderboardId(7, "bestDistance", null);
		Logic.achievementsInfo.UnlockAchievementWithId("score_50");
		Assert.Equal(7L, games.GetBestScore("android_bestDistance"));
		Assert.Null(games.GetBestScore("ios_bestDistance"));
		Assert.Equal(100.0, games.GetAchievementProgress("android_score_50"));
		Assert.Null(games.GetAchievementProgress("android_score_30"));
		Assert.Null(games.GetAchievementProgress("ios_score_50"));

		// An empty board id goes only to Facebook, so Play Games still has just one score line.
		Logic.leaderboards.PostScoreWithLeaderboardId(9, string.Empty, null);
		Assert.True(Printed("Facebook: score 9 posted for Ann"));
		Assert.Equal(1, Count("Play Games: score"));
		// A name with no id in the table throws KeyNotFoundException.
		Assert.Throws<KeyNotFoundException>(() => Logic.leaderboards.PostScoreWithLeaderboardId(1, "unknown", null));

		// On an iOS device the iOS ids are reported.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Logic.leaderboards.PostScoreWithLeaderboardId(8, "bestDistance", null);
		Logic.achievementsInfo.UnlockAchievementWithId("score_30");
		Assert.Equal(8L, games.GetBestScore("ios_bestDistance"));
		Assert.Equal(100.0, games.GetAchievementProgress("ios_score_30"));
	}
}
