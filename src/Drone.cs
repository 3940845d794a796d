/*
 * Moves a drone up and down between two marker heights, fading its hum out while the hero is to
 * its right and in otherwise. When the player collides with it, it stops the hum, plays a failure
 * sound, gains a Rigidbody2D and plays a crash animation. After that, or once the hero is dead,
 * Update only stops the hum.
 */
using UnityEngine;

public class Drone : MonoBehaviour {

	public Transform topHeight;
	public Transform bottomHeight;
	public float speed;
	/// <summary>
	/// Index 0 is the hum and index 1 the failure sound.
	/// </summary>
	public AudioSource[] audioSources = new AudioSource[2];
	private int direction;
	private Vector3 _topPos, _bottomPos, _startPos, _endPos;
	private float _factor;
	private Animator _anim;
	private bool _crashed;
	private AudioSource _droneSound;
	private AudioSource _failureSound;
	private Hero telletix;

	void Start () {
		_anim = GetComponent<Animator>();
		_droneSound = audioSources[0];
		_failureSound = audioSources[1];
		telletix = Logic.GetInstance().hero;
		_droneSound.volume = 0.06f;
		SoundManager.GetInstance().PlayAudioSource(_droneSound);
		_topPos = topHeight.position;
		_bottomPos = bottomHeight.position;
		GoDown();
	}
	
	void GoDown () {
		direction = -1;
		MoveTo(_bottomPos);
	}

	void GoUp () {
		direction = 1;
		MoveTo(_topPos);
	}

	void MoveTo(Vector3 to) {
		_factor = 0f;
		_startPos = transform.position;
		_endPos = to;
	}

	void Update () {
		if (Logic.GetInstance().isPaused)
		{
			return;
		}

		if (_crashed || telletix.IsDead()) {
			_droneSound.Stop();
			return;	
		}

		if (telletix.transform.position.x > transform.position.x) {
			fadeOut();
		}
		else {
			fadeIn();
		}

		// Each leg takes 1/speed seconds: with speed 0.5 the drone reaches its target after 2 s,
		// then heads the other way from where it stands.
		_factor += speed * Time.deltaTime;
		transform.position = Vector3.Lerp(_startPos, _endPos, Mathf.Clamp01(_factor));
		if (_factor >= 1f) {
			if (direction == 1) {
				GoDown();
			}
			else {
				GoUp();
			}
		}
	}

	void OnCollisionEnter2D (Collision2D coll) {
		if (coll.collider.tag == "Player") {
			_droneSound.Stop();
			SoundManager.GetInstance().PlayAudioSource(_failureSound);
			Destroy();
		}
	}

	void Destroy() {
		_crashed = true;
		gameObject.AddComponent<Rigidbody2D>();
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		body.constraints = RigidbodyConstraints2D.FreezeRotation;
		_anim.Play("Drone_Crash");
	}

	void fadeIn() {
		_droneSound.volume += 0.16f * Time.deltaTime;
	}

	void fadeOut() {
		_droneSound.volume -= 0.3f * Time.deltaTime;
	}
}
