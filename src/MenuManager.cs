/*
 * Shows one of eight menu panels at a time, animating between them with Animator states named
 * after the menu plus "Show" or "Hide". ChangeState saves the outgoing panel, its animator and its
 * state name, then selects the incoming pair. It keeps only the outgoing and incoming panels
 * active and plays the hide and show clips. Update later deactivates the outgoing panel once its
 * hide clip has finished. Start must run before any Show call, since it fetches every panel's
 * Animator, switches all panels off and opens the main menu; ShowEndMenu and ShowPauseMenu also
 * write localized score lines.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;
using StateName = System.String;

public class MenuManager : MonoBehaviour
{

    public GameObject MainMenu;
    public GameObject OptionsMenu;
    public GameObject BriteTraMenu;
    public GameObject EndMenu;
    public GameObject HudMenu;
    public GameObject PauseMenu;
    public GameObject TutorialSlideMenu;
    public GameObject TutorialJumpMenu;

    public Text pauseScoreText;
    public Text scoreText;
    public Text bestScoreText;


    Animator _mainMenuAnim;
    Animator _optionsAnim;
    Animator _briteTraAnim;
    Animator _endMenuAnim;
    Animator _hudMenuAnim;
    Animator _pauseMenuAnim;
    Animator _tutorialSlideMenuAnim;
    Animator _tutorialJumpMenuAnim;

    Animator _currentMenuAnim; // =null animator
    Animator _prevMenuAnim;     // =null animator

    /// <summary>
    /// Name of the state being left, used to build the "Hide" clip name that ChangeState plays and
    /// that Update waits for.
    /// </summary>
    StateName _previousStateName;
    /// <summary>
    /// Panel being hidden; it stays active until Update sees its hide clip end, or until
    /// ChangeState switches it off at once when the hide is skipped.
    /// </summary>
    GameObject _previousMenu;
    GameObject _activeMenu;

    /// <summary>
    /// Starts at COUNT, which StateToName maps to an empty string; on the first ChangeState the
    /// previous animator is still null, so no hide clip is played.
    /// </summary>
    MenuState _state = MenuState.COUNT;

    void Start()
    {
        bool status = true;

        MainMenu.SetActive(status);
        EndMenu.SetActive(status);
        HudMenu.SetActive(status);
        OptionsMenu.SetActive(status);
        BriteTraMenu.SetActive(status);

        _mainMenuAnim = MainMenu.GetComponent<Animator>();
        _optionsAnim = OptionsMenu.GetComponent<Animator>();
        _briteTraAnim = BriteTraMenu.GetComponent<Animator>();
        _endMenuAnim = EndMenu.GetComponent<Animator>();
        _pauseMenuAnim = PauseMenu.GetComponent<Animator>();
        _hudMenuAnim = HudMenu.GetComponent<Animator>();
        _tutorialSlideMenuAnim = TutorialSlideMenu.GetComponent<Animator>();
        _tutorialJumpMenuAnim = TutorialJumpMenu.GetComponent<Animator>();

        status = false;

        MainMenu.SetActive(status);
        EndMenu.SetActive(status);
        HudMenu.SetActive(status);
        OptionsMenu.SetActive(status);
        BriteTraMenu.SetActive(status);
        PauseMenu.SetActive(status);
        TutorialSlideMenu.SetActive(status);
        TutorialJumpMenu.SetActive(status);
        ShowMainMenu();
    }

    void Update()
    {
        //when the game is paused
        if (Logic.GetInstance().isPaused)
        {
            //don't do anything
            return;
        }

        // Only runs while a menu has been left; a clip past normalizedTime 1 that is not blending
        // has played through at least once.
        if (_prevMenuAnim)
        {
            if (_prevMenuAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !_prevMenuAnim.IsInTransition(0))
            {
                // Checking the state name keeps the panel active when its animator is in any state
                // other than its hide clip.
                if (_prevMenuAnim.GetCurrentAnimatorStateInfo(0).IsName(_previousStateName + "Hide"))
                {
                    _previousMenu.SetActive(false);
                    _previousMenu = null;
                }
            }
        }
    }

    /// <summary>
    /// Maps a state to the prefix of its Animator clip names; both tutorial states share
    /// "TutorialMenu", and COUNT or any unlisted state gives an empty string.
    /// </summary>
    StateName StateToName(MenuState state)
    {
        switch (state)
        {
            case MenuState.MENU_MAIN_MENU:
                return "MainMenu";
            case MenuState.MENU_OPTIONS:
                return "Options";
            case MenuState.MENU_BRITETRA:
                return "Leaderboard";
            case MenuState.MENU_GAME:
                return "Hud";
            case MenuState.MENU_END_GAME:
                return "EndMenu";
            case MenuState.MENU_PAUSE_GAME:
                return "PauseMenu";
            case MenuState.MENU_TUTORIAL_SLIDE_GAME:
                return "TutorialMenu";
            case MenuState.MENU_TUTORIAL_JUMP_GAME:
                return "TutorialMenu";
        }
        return string.Empty;
    }

    /// <summary>
    /// Activates only the given panel and deactivates the other seven; passing null deactivates all
    /// eight.
    /// </summary>
    void DisableAllMenusBut(GameObject menu)
    {
        MainMenu.SetActive(menu == MainMenu ? true : false);
        EndMenu.SetActive(menu == EndMenu ? true : false);
        HudMenu.SetActive(menu == HudMenu ? true : false);
        OptionsMenu.SetActive(menu == OptionsMenu ? true : false);
        BriteTraMenu.SetActive(menu == BriteTraMenu ? true : false);
        PauseMenu.SetActive(menu == PauseMenu ? true : false);
        TutorialSlideMenu.SetActive(menu == TutorialSlideMenu ? true : false);
        TutorialJumpMenu.SetActive(menu == TutorialJumpMenu ? true : false);
    }

    void ChangeState(MenuState state)
    {
        ChangeState(state, false);
    }
    void ChangeState(MenuState state, bool skipHideAnim)
    {
        // The outgoing animator, state name and panel must be captured before the switch below
        // overwrites them.
        _prevMenuAnim = _currentMenuAnim;
        _previousStateName = StateToName(_state);
        _previousMenu = _activeMenu;

        switch (state)
        {
            case MenuState.MENU_MAIN_MENU:
                _activeMenu = MainMenu;
                _currentMenuAnim = _mainMenuAnim;
                break;
            case MenuState.MENU_OPTIONS:
                _activeMenu = OptionsMenu;
                _currentMenuAnim = _optionsAnim;
                break;
            case MenuState.MENU_BRITETRA:
                _activeMenu = BriteTraMenu;
                _currentMenuAnim = _briteTraAnim;
                break;
            case MenuState.MENU_GAME:
                _activeMenu = HudMenu;
                _currentMenuAnim = _hudMenuAnim;
                break;
            case MenuState.MENU_END_GAME:
                _activeMenu = EndMenu;
                _currentMenuAnim = _endMenuAnim;
                break;
            case MenuState.MENU_PAUSE_GAME:
                _activeMenu = PauseMenu;
                _currentMenuAnim = _pauseMenuAnim;
                break;
            case MenuState.MENU_TUTORIAL_SLIDE_GAME:
                _activeMenu = TutorialSlideMenu;
                _currentMenuAnim = _tutorialSlideMenuAnim;
                break;
            case MenuState.MENU_TUTORIAL_JUMP_GAME:
                _activeMenu = TutorialJumpMenu;
                _currentMenuAnim = _tutorialJumpMenuAnim;
                break;

        }

        // Keeps the outgoing panel alive so its hide clip can run and switches every other panel
        // off; when the same menu is chosen again nothing is disabled.
        if (_previousMenu != _activeMenu)
        {
            DisableAllMenusBut(_previousMenu);
        }
        _activeMenu.SetActive(true);
        _state = state;

        if (_prevMenuAnim)
        {
            // Example: going from the main menu to Options plays "MainMenuHide" on the main menu
            // and then "OptionsShow"; with skipHideAnim the old panel is switched off at once and
            // Update has nothing to wait for.
            if (!skipHideAnim)
            {
                _prevMenuAnim.Play(_previousStateName + "Hide");
            }
            else
            {
                _previousMenu.SetActive(false);
                _previousMenu = null;
            }
        }


        // For MENU_GAME this builds "HudShow".
        StateName showState = StateToName(_state) + "Show";
        if (_currentMenuAnim)
        {
            _currentMenuAnim.Play(showState);
        }
    }

    public void ShowGameHud()
    {
        ChangeState(MenuState.MENU_GAME);
    }
    public void ShowGameHudSkipHide()
    {
        ChangeState(MenuState.MENU_GAME, true);
    }
    public void ShowMainMenu()
    {
        ChangeState(MenuState.MENU_MAIN_MENU);
    }
    public void ShowOptionsMenu()
    {
        ChangeState(MenuState.MENU_OPTIONS);
    }
    public void ShowBriteTraMenu()
    {
        ChangeState(MenuState.MENU_BRITETRA);
    }
    public void ShowEndMenu(int score, int bestScore)
    {
        ChangeState(MenuState.MENU_END_GAME);
        // Each line is the localized label, a colon and the number, so a score of 42 gives the
        // label followed by ":42".
        scoreText.text = LanguageManager.Instance.GetText((int)ETEXT_TAG.SCORE_HUD).Text + ":" + score.ToString();
        bestScoreText.text = LanguageManager.Instance.GetText((int)ETEXT_TAG.BEST_SCORE_END).Text + ":" + bestScore.ToString();
    }
    public void ShowTutorialSlideMenu()
    {
        ChangeState(MenuState.MENU_TUTORIAL_SLIDE_GAME);
    }
    public void ShowTutorialJumpMenu()
    {
        ChangeState(MenuState.MENU_TUTORIAL_JUMP_GAME);
    }
    /// <summary>
    /// Does nothing while the pause menu is already up, so a repeated pause cannot replace the
    /// previous menu with itself.
    /// </summary>
    public void ShowPauseMenu(int score)
    {
        if (_state == MenuState.MENU_PAUSE_GAME)
        {
            return;
        }
        // The score text is written before the panel is shown, so it is already filled in when the
        // show clip starts.
        pauseScoreText.text = LanguageManager.Instance.GetText((int)ETEXT_TAG.SCORE_HUD).Text + ":" + score.ToString();

        ChangeState(MenuState.MENU_PAUSE_GAME);
    }
}
