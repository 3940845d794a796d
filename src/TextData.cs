using UnityEngine;

/// <summary>
/// One localized text, as LanguageManager reads it from the text files.
/// </summary>
public class TextData {
	public TextData(int id, string text, Vector2 scale) {
		Text = text;
	}

	public string Text { get; private set; }
}
