/*
 * Holds key strings for stored preferences; DayNightCycle checks DAY_CYCLE_KEY with
 * PlayerPrefs.HasKey and reads its value through EncryptedPlayerPrefs.
 */
using UnityEngine;

public class GameConstants {

	public static string BEST_SCORE_KEY = "bestScore";
	public static string DAY_CYCLE_KEY = "dayNightCycleNormalizedTime";
	public static string MUSIC_ENABLED = "musicEnabled";
	public static string SOUND_ENABLED = "soundEnabled";
	public static string SHOWED_TUTORIAL = "showedTutorial";
	public static string RESTART_GAME = "restart";
	public static string FACEBOOK_ID = "fbID";
	public static string LANGUAGE = "language";
	public static string SENT_PUSH_TOKEN = "sentToken";
	public static string SHOWED_INTERSTITIAL = "showedInterstitial";
    public static string SESSION_COUNT = "sessionCount";
}
