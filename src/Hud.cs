/*
 * Writes a given score into a text label and replays a HUD animation to show it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hud : MonoBehaviour
{
	public Text scoreAnimText;

	Animator _anim;

	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator>();
	}

	public void PlayScoreAnimForScore(int score)
	{
		scoreAnimText.text = score.ToString();
		// Normalized time 0 restarts the state from its beginning, even while it is already
		// playing.
		_anim.Play("HudIncrementScore", -1, 0f);
	}

}
