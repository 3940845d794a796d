using UnityEngine;

/// <summary>
/// LanguageManager wraps next and previous on ENGLISH and COUNT, and loads Texts/Text_ with the name.
/// </summary>
public enum ELANGUAGE {
	ENGLISH,
	JAPANESE,
	GERMAN,
	COUNT
}
