/*
 * Throws an obstacle leftward with an impulse and keeps pushing it left each physics step; once it
 * hits the player, it is pushed down and slightly left instead. While paused it holds its
 * horizontal speed near zero, and it destroys itself once CameraInfo.IsXToTheLeft reports true for
 * its x.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Rigidbody2D))]
public class DynamicObstacle : MonoBehaviour {

	public float speed;
	public bool rotate = true;
	private Rigidbody2D _body;
	private TrailRenderer _trail;
	private bool hitPlayer;
	// Use this for initialization
	void Start () {
		_body = GetComponent<Rigidbody2D>();
        _body.AddForce(new Vector2(-speed, 0), ForceMode2D.Impulse);
		_trail = GetComponent<TrailRenderer>();
		if (rotate) {
			_body.angularVelocity = 500;
		}
		if(_trail) {
			_trail.sortingOrder = 100;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Logic.GetInstance().isPaused)
		{
			if (_trail)
			{
				_trail.autodestruct = false;
			}
			// Keeps the vertical speed, so the obstacle can still fall while paused.
			_body.velocity = new Vector2(0.0001f, _body.velocity.y);
			return;
		}
		
		if (CameraInfo.IsXToTheLeft(_body.transform.position.x)) {
			Destroy(gameObject);	
		}
	}

	void FixedUpdate () {
		if(Logic.GetInstance().isPaused)
		{
			return;	
		}
		
		if (!hitPlayer) {
			_body.AddForce (new Vector2(-speed, 0));
		}
		else {
			_body.AddForce(new Vector2(-1, -10));
		}
	}

	void OnCollisionEnter2D (Collision2D coll) {
		if (coll.gameObject.tag == "Player") {
			if (_trail) {
				_trail.autodestruct = true;
			}
			hitPlayer = true;
		}
	}
}
