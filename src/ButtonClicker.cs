using UnityEngine;

public class ButtonClicker : MonoBehaviour {

	public AudioSource buttonClickSrc;

	/// <summary>
	/// Static so PlayClickSound needs no reference; it holds the source of the last started
	/// instance and is null before that.
	/// </summary>
	static AudioSource _buttonClick;

	public static void PlayClickSound(){
		SoundManager.GetInstance ().PlayAudioSource (_buttonClick);
	}

	// Use this for initialization
	void Start () {
		_buttonClick = buttonClickSrc;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
