/*
 * A runner that adds a force along x each unpaused frame while in the run state. An attacking
 * runner uses a run-jump animation, ignores speedMultiplier and jumps when the player enters its
 * trigger while running.
 */
using UnityEngine;

public class FootballPlayer : MonoBehaviour {

	public float speed;
    public float speedMultiplier = 1f;
	public Vector2 jumpForce;
	private Rigidbody2D _body;
	private Animator _anim;
	public bool attack;
	private EnemyState _state;

	// Use this for initialization
	void Start () {
		_body = GetComponent<Rigidbody2D>();
		_anim = GetComponent<Animator>();
		Run();
	}

	void ChangeState(EnemyState state) {
		_state = state;	
	}

	void Run() {
		if (attack) {
			_anim.Play("FootballPlayer_RunJump");
		}else {
			_anim.Play("FootballPlayer_Run");	
		}
		ChangeState(EnemyState.ENEMY_RUN);
	}

	void Jump() {
		_body.AddForce(jumpForce, ForceMode2D.Impulse);
		_anim.Play("FootballPlayer_Jump");
		ChangeState(EnemyState.ENEMY_JUMP);
	}
	
	// Update is called once per frame
	void Update () {
		if (Logic.GetInstance().isPaused)
		{
			return;
		}
		
		if (_state == EnemyState.ENEMY_RUN) {
			// With speed 5 and speedMultiplier 1.5, a non-attacking runner gets 7.5 and an
			// attacking one 5. Only Start calls Run, so after a jump the state stays ENEMY_JUMP
			// and no more force is added.
			_body.AddForce(new Vector2((attack?1f:speedMultiplier)*speed, 0));
		}
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (attack && col.gameObject.tag == "Player") {
			if (_state == EnemyState.ENEMY_RUN) {
				Jump();
			}
		}
	}
}
