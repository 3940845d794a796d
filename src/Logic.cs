/*
 * Central game controller and scene singleton. It switches between the menu and game states,
 * raises the static gameStateChangedCallback event, runs section generation and the HUD each
 * frame, keeps the current score and the saved best score, and routes input from the active
 * InputController to the hero. It also handles pausing, the slide and jump tutorials, end-of-run
 * achievements and score posting, and reloads the scene through CommonReload, using a restart flag
 * in player prefs so the new scene starts a run straight away.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Logic : MonoBehaviour
{
	public GameObject jumpButton;
	public GameObject slideButton;

	public string sceneName;
	public MenuManager menuManager;
	public GameObject warningSign;
	public SectionGenerator sectionGenerator;
	public TutorialSectionGenerator tutorialSectionGenerator;
	public DayNightCycle dayNightCycle;
	public Hero hero;
	public LeaderboardsManager leaderboards;
	public GameObject floorCollider;
	
	public Text scoreText;
	public Text speedText;
	public Text bestScoreText;
	
	public InputController[] inputs;
	public int activeInputIndex;
	
	public float tutorialDuration;
	public float timeBetweenTutorials;
	
	public bool isPaused = false;
	
	public AchievementsInfo achievementsInfo;
	public Hud hud;

	private int _score;
	private float _speed;
	private int _bestScore;
	
	private GameState _state;
	private FollowPlayer _camFollow;
	
	private InputController _activeInput;
	private AudioSource[] allAudioSources;
	
	private bool _didPostScore = false;

	public delegate void GameStateChanged(GameState state);
	public static event GameStateChanged gameStateChangedCallback;

	private static Logic _instance = null;
	
	private AudioSource _scoreSound;
	private SectionGenerator _sectionGenerator;
	
	private bool _showingJumpTutorial = false;
	private bool _showingSlideTutorial = false;
	
	public static Logic GetInstance()
	{
		return _instance;
	}
	
	/// <summary>
	/// _instance is set in Awake so that other objects can call GetInstance from their own Start
	/// methods.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = 60;

		_instance = this;
		
		_state = GameState.STATE_MENU;
		
		_camFollow = Camera.main.GetComponent<FollowPlayer>();
		_camFollow.enabled = false;

		_sectionGenerator = sectionGenerator;
		_scoreSound = GetComponent<AudioSource>();
		SetActiveInputForIndex(activeInputIndex);
	}

	void Start()
	{
		_score = 0;
		_bestScore = EncryptedPlayerPrefs.GetInt(GameConstants.BEST_SCORE_KEY);

		//Need that delay because in this frame some things are not initiated yet.
		_speed = 0.0f;
		Invoke("CheckRestart", 0.5f);
	}

	void OnApplicationQuit()
	{
		// Deleting the interstitial marker on quit lets ShowChartboost show the ad again in a
		// later session.
		PlayerPrefs.DeleteKey(GameConstants.SHOWED_INTERSTITIAL);
	}

	void OnApplicationPause(bool paused) 
	{
		if (paused && _state == GameState.STATE_GAME) {
			ShowPauseMenu();
		}
	}

	void OnApplicationFocus(bool focusStatus)
	{
		// Regaining focus during a run opens the pause menu, as suspending the app does.
		if (focusStatus && _state == GameState.STATE_GAME) {
			ShowPauseMenu();
		}
	}

	private void ShowChartboost()
	{
		if (!PlayerPrefs.HasKey(GameConstants.SHOWED_INTERSTITIAL)) {
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.MainMenu);
			EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_INTERSTITIAL, 1);
		}
	}

	/// <summary>
	/// StartGame reads the restart key itself to choose the HUD transition, so the key is deleted
	/// only after StartGame returns. Without the key, an interstitial is shown instead.
	/// </summary>
	void CheckRestart()
	{
		if (PlayerPrefs.HasKey(GameConstants.RESTART_GAME)) {
			StartGame();
			PlayerPrefs.DeleteKey (GameConstants.RESTART_GAME);
		} else {
			ShowChartboost();
		}
	}
	
	void Update()
	{
		if (isPaused) {
			return;
		}

		switch (_state) {
		case GameState.STATE_MENU:
			UpdateMenu();
			break;
		case GameState.STATE_GAME:
			UpdateGame();
			break;
		}
	}

	void LateUpdate()
	{
		// While a restart is pending, the main menu's best-score texts are hidden every frame.
		if (PlayerPrefs.HasKey (GameConstants.RESTART_GAME)) {
			MainMenu menu = menuManager.MainMenu.GetComponent<MainMenu> ();
			if (menu) {
				menu.bestScoreLabel.enabled = false;
				menu.bestScoreText.enabled = false;
			}
		}
	}
	
	private void UpdateMenu()
	{
		
	}
	
	private void UpdateGame() {
		if (isPaused) {
			return;
		}
		_sectionGenerator.GenerateSections();
		// The floor collider follows the camera horizontally and keeps its own y and z. Example: a
		// speed of 7.5 is shown as "7.50".
		floorCollider.transform.localPosition = new Vector3(CameraInfo.cam.transform.position.x, 
		                                                    floorCollider.transform.localPosition.y, 
		                                                    floorCollider.transform.localPosition.z);

		_speed = hero.GetSpeed();

		speedText.text = _speed.ToString("F2");
	}
	
	public void IncrementScore()
	{
		_score++;

		hud.PlayScoreAnimForScore(_score);
		
		_scoreSound.Play();
		
		// A new best score is saved on the point that sets it, so it is kept even if the run never
		// reaches HeroDied.
		if (_score > _bestScore) {
			_bestScore = _score;
			EncryptedPlayerPrefs.SetInt(GameConstants.BEST_SCORE_KEY, _bestScore);
		}
		
		scoreText.text = _score.ToString();
		bestScoreText.text = _bestScore.ToString();
	}
	
	private void ChangeState(GameState state)
	{
		_state = state;
		switch (_state) {
		case GameState.STATE_GAME:
			break;
		case GameState.STATE_MENU:
			break;
		}
		
		gameStateChangedCallback (state);
	}
	
	/// <summary>
	/// Both branches enter STATE_GAME, which also starts the hero through its event handler. A
	/// player who has not seen the tutorial also gets the slide tutorial and uses the tutorial
	/// section generator for the run.
	/// </summary>
	public void StartGame()
	{
		_didPostScore = false;
		_showingJumpTutorial = false;
		_showingSlideTutorial = false;
		
		if (PlayerPrefs.HasKey(GameConstants.SHOWED_TUTORIAL)) {
			if (!PlayerPrefs.HasKey(GameConstants.RESTART_GAME)) {
				LeaveMainMenu();
			} else {
				LeaveMainMenuFromRestart();	
			}

			_camFollow.enabled = true;
			_camFollow.EvolveDampTimeTo(0.05f);
			hero.StartRunning();
			_sectionGenerator = sectionGenerator;
		} else {
			if (!PlayerPrefs.HasKey(GameConstants.RESTART_GAME)) {
				LeaveMainMenu();
			} else {
				LeaveMainMenuFromRestart();	
			}

			ShowTutorialSlide();
			_sectionGenerator = tutorialSectionGenerator;
		}
	}
	
	private void ShowTutorialSlide()
	{
		_showingJumpTutorial = false;
		_showingSlideTutorial = true;
		
		menuManager.ShowTutorialSlideMenu();
		// The tutorial closes after tutorialDuration, or earlier when Slide is pressed. The early
		// path cancels this timer.
		Invoke("LeaveTutorialSlideMenu", tutorialDuration);
		_camFollow.enabled = true;
		_camFollow.EvolveDampTimeTo(0.05f);
	}

	public void LeaveTutorialSlideMenu()
	{
		_showingSlideTutorial = false;
		CancelInvoke("LeaveTutorialSlideMenu");
		menuManager.ShowGameHud();
		hero.StartRunning();
	}

	public void ShowTutorialJump()
	{
		// The hero is put back to idle while the jump tutorial is shown. A Jump press or the timer
		// resumes the run.
		_showingJumpTutorial = true;
		CancelInvoke("ShowTutorialJump");
		hero.EnterMainMenu ();
		menuManager.ShowTutorialJumpMenu();
		
		Invoke("LeaveTutorialJumpMenu", tutorialDuration);
	}

	public void LeaveTutorialJumpMenu()
	{
		_showingJumpTutorial = false;
		_showingSlideTutorial = false;
		CancelInvoke("LeaveTutorialJumpMenu");

		ChangeState(GameState.STATE_GAME);
		menuManager.ShowGameHud();
		hero.StartRunning();
		_camFollow.enabled = true;
		_camFollow.EvolveDampTimeTo(0.05f);
	}
	
	private void LeaveMainMenu()
	{
		ChangeState(GameState.STATE_GAME);
		menuManager.ShowGameHud();
	}

	private void LeaveMainMenuFromRestart()
	{
		ChangeState(GameState.STATE_GAME);
		menuManager.ShowGameHudSkipHide();
	}
	
	public void ShowPauseMenu()
	{
		ButtonClicker.PlayClickSound ();
		// Cancelling a pending Unpause stops the resume countdown from unpausing the game while
		// the pause menu is open.
		CancelInvoke("Unpause");
		menuManager.ShowPauseMenu(_score);
		
		isPaused = true;

		jumpButton.SetActive(false);
		slideButton.SetActive(false);
	}

	public void LeavePauseMenu()
	{
		ButtonClicker.PlayClickSound ();
		menuManager.ShowGameHud();

		jumpButton.SetActive(true);
		slideButton.SetActive(true);

		// Play stays frozen for three seconds after the pause menu closes, because Update and
		// input both check isPaused.
		Invoke("Unpause", 3.0f);
	}
	
	public void ReturnToMainMenu() {
		hero.EnterMainMenu();
		menuManager.ShowMainMenu();
	}
	
	public void HeroHitEntrance(GameObject obj)
	{
		_sectionGenerator.GetActiveArea().HeroHitEntrance(obj);
	}
	
	public void HeroHitExit(GameObject obj)
	{
		_sectionGenerator.GetActiveArea().HeroHitExit(obj);
	}

	public void ToggleGodMode()
	{
		hero.godMode = !hero.godMode;
	}

	private void PostScoreCallback(Facebook.Unity.IGraphResult r)
	{
		_didPostScore = true;
	}

	/// <summary>
	/// The thresholds add up and are read from _score: a score of 80 unlocks score_30, score_50 and
	/// score_75.
	/// </summary>
	private void ProcessScore(int score) {
		if (_score >= 30) {
			achievementsInfo.UnlockAchievementWithId("score_30");
		}
		
		if (_score >= 50) {
			achievementsInfo.UnlockAchievementWithId("score_50");
		}
		
		if (_score >= 75) {
			achievementsInfo.UnlockAchievementWithId("score_75");
		}
		
		if (_score >= 100) {
			achievementsInfo.UnlockAchievementWithId("score_100");
		}
		
		if (_score >= 150) {
			achievementsInfo.UnlockAchievementWithId("score_150");
		}
	}

	/// <summary>
	/// Called by Hero.Hit. It stops scheduled tutorial and section callbacks, then records
	/// achievements, posts the score and switches to the end menu.
	/// </summary>
	public void HeroDied()
	{
		isPaused = false;

		CancelInvoke("ShowTutorialJump");
		_sectionGenerator.CancelInvokes();
		
		ProcessScore(_score);
		PostScore(_score, PostScoreCallback);

		menuManager.ShowEndMenu(_score, _bestScore);
		ChangeState(GameState.STATE_MENU);
	}

	private void PostScore(int score, Facebook.Unity.FacebookDelegate<Facebook.Unity.IGraphResult> APICallback)
	{
		leaderboards.PostScoreWithLeaderboardId(score, "bestDistance", APICallback);
	}

	/// <summary>
	/// The day-night position is saved before the scene loads. The current controller is then
	/// deactivated and destroyed, and the loaded scene's controller takes over the singleton in its
	/// Awake.
	/// </summary>
	private void CommonReload() {
		EncryptedPlayerPrefs.SetFloat(GameConstants.DAY_CYCLE_KEY, dayNightCycle.GetNormalizedTime());
		SceneManager.LoadScene(sceneName);
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	public void Reload()
	{
		ButtonClicker.PlayClickSound ();
		CommonReload ();
	}
	
	public void Restart()
	{
		ButtonClicker.PlayClickSound ();
		// The new scene's CheckRestart sees this flag and starts a run without the main menu.
		EncryptedPlayerPrefs.SetInt (GameConstants.RESTART_GAME, 1);
		CommonReload ();
	}
	
	public InputController ActiveInput() {
		return _activeInput;
	}
	
	public void SetActiveInputForIndex(int index)
	{
		// Every input is disabled first. An index past the end leaves them all disabled and keeps
		// the previous _activeInput.
		for (int i = 0; i < inputs.Length; i++) {
			inputs[i].enabled = false;
		}
		
		if (index >= inputs.Length) {
			return;
		}
		
		activeInputIndex = index;
		_activeInput = inputs[index];
		_activeInput.enabled = true;
		
		_activeInput.jumpEvent = Jump;
		_activeInput.slideEvent = Slide;
	}
	
	public void Jump() {
		// Input is ignored in the menu or while paused. During a tutorial the press closes the
		// tutorial instead of moving the hero.
		if (_state == GameState.STATE_MENU || isPaused) {
			return;
		}

		if (_showingJumpTutorial) {
			LeaveTutorialJumpMenu();
			return;
		}
		
		hero.Jump();
	}
	
	public void Slide() {
		if (_state == GameState.STATE_MENU || isPaused) {
			return;
		}

		if (_showingSlideTutorial) {
			LeaveTutorialSlideMenu();
			return;
		}
		
		hero.Slide();
	}

	public int GetLatestScore()
	{
		return _score;
	}

	public GameState GetGameState()
	{
		return _state;
	}

	public void StopAllAudio() {
		allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource audioS in allAudioSources) {
			audioS.Stop();
		}
	}

	public void Pause()
	{
		isPaused = true;
	}

	public void Unpause()
	{
		isPaused = false;
	}

	/// <summary>
	/// Set only by the Facebook callback and reset in StartGame. It stays false when no Facebook
	/// post was made.
	/// </summary>
	public bool DidFinishPostingScore()
	{
		return _didPostScore;
	}

	public SectionGenerator GetSectionGenerator()
	{
		return _sectionGenerator;
	}

	public int GetScore()
	{
		return _score;
	}

	public int GetBestScore()
	{
		return _bestScore;
	}
	
	public void ShakeCamera()
	{
		_camFollow.StartShake();
	}

	public enum GameState
	{
		STATE_MENU = 0,
		STATE_GAME = 1
	}
}
