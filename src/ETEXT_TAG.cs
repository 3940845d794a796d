using UnityEngine;

/// <summary>
/// Each value is the id of its text in Resources/Texts/Text_<LANGUAGE>.xml.
/// </summary>
public enum ETEXT_TAG {
	LOGIN = 0,
	LOGOUT = 1,
	PLAY = 2,
	OPTIONS = 3,
	MORE_BRITETRA = 4,
	SCORE_HUD = 5,
	BEST_SCORE_END = 6,
	PAUSE = 7,
	LANGUAGE = 8,
	HANG = 9,
	LOGIN_TO_COMPARE = 10
}
