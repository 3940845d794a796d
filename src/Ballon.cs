/*
 * When the Player-tagged object hits it, plays a splash animation and stops the attached
 * obstacle's movement.
 */
using UnityEngine;

public class Ballon : MonoBehaviour {
	private Animator _anim;

	private DynamicObstacle _obstacle;

	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator> ();
		_obstacle = GetComponent<DynamicObstacle> ();
	}

	void HitHero(){
		_anim.Play ("Ballon_Splash");
	}

	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "Player") {
			HitHero ();
			_obstacle.speed = 0;
		}
	}
}
