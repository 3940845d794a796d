/*
 * Runs the player character as a state machine over HeroState, choosing animator clips, sounds and
 * physics for idle, running, sliding, jumps, trampoline jumps, falls, landings and death. Logic
 * calls Jump and Slide from player input, and Unity collision and trigger callbacks report ground,
 * obstacles, entrances and exits. Update handles timed changes, such as returning to running when
 * the slide or land clip ends, and raises the running speed over time. Jump impulses are queued as
 * flags and applied in FixedUpdate. Every death goes through Hit, which tells Logic through
 * HeroDied; once the state is HERO_DIE, ChangeState refuses any further change.
 */
using UnityEngine;

public class Hero : MonoBehaviour
{
	private const string heroSlideAnimName = "Telletix_Slide";
	private const string heroJumpAnimName = "Telletix_Jump";
	private const string heroHitAnimName = "Telletix_Hit";
	private const string heroRunAnimName = "Telletix_Run";
	private const string heroLandAnimName = "Telletix_Land";
	private const string heroFallAnimName = "Telletix_Fall";
	private const string heroHighJumpAnimName = "Telletix_High_Jump";
	private const string heroHighFallAnimName = "Telletix_High_Fall";
	private const string heroHitBellyAnimName = "Telletix_Hit_Belly";
	private const string heroHitFeetAnimName = "Telletix_Hit_Feet";
	private const string heroHitWaterAnimName = "Telletix_Hit_Water";
	private const string heroHitMudAnimName = "Telletix_Hit_Mud";

	/// <summary>
	/// When true, Hit returns before doing anything, so obstacles never kill the hero.
	/// </summary>
	public bool godMode = false;

	public float jumpForce;
	public float speed;
	public float maxSpeed;
	public float speedIncrement;
	public float animIncrement;
	
	/// <summary>
	/// Compared against the world-space y of an obstacle contact point to choose a hit animation
	/// for causes without a fixed clip.
	/// </summary>
	public float headThreshold;
	public float bellyThreshold;
	public float feetThreshold;
	/// <summary>
	/// If the horizontal velocity is below this value when the hero touches ground after running
	/// has started, the hero dies instead of landing.
	/// </summary>
	public float deathSpeedThreshold;
	
	/// <summary>
	/// Multipliers applied per axis to the force passed to TrampolineJump.
	/// </summary>
	public float trampolineFixX = 1.0f;
	public float trampolineFixY = 1.0f;

	private Animator _anim;
	private Rigidbody2D _body;
	private bool _isGrounded = true;
	private bool _touchingMud = false;
	/// <summary>
	/// Target horizontal speed. It starts at speed, grows by speedIncrement per second and is
	/// capped at maxSpeed.
	/// </summary>
	private float _speedVal;

	/// <summary>
	/// Start reads six entries by fixed index (run, jump, slide, land, trampoline, generic hit), so
	/// the inspector must supply at least six in place of this one-element default.
	/// </summary>
	public AudioSource[] audioSources = new AudioSource[1];
	private AudioSource runSound;
	private AudioSource jumpSound;
	private AudioSource slideSound;
	private AudioSource landSound;
	private AudioSource trampolineSound;
	private AudioSource genericHitSound;
	
	private HeroState _state;
	
	/// <summary>
	/// Set only when Logic raises STATE_GAME, so ground contacts before the run begins never
	/// trigger the stall death.
	/// </summary>
	private bool _startedRunning;
	
	/// <summary>
	/// Requests set outside the physics step and consumed once by the next FixedUpdate.
	/// </summary>
	private bool _shouldTrampoline;
	private bool _shouldJump;
	private Vector2 _trampolineForce;

	void Start ()
	{
		_anim = GetComponent<Animator>();
		_body = GetComponent<Rigidbody2D>();

		runSound = audioSources[0];
		jumpSound = audioSources[1];
		slideSound = audioSources[2];
		landSound = audioSources[3];
		trampolineSound = audioSources[4];
		genericHitSound = audioSources[5];

		_speedVal = speed;
		
		// Logic's event is static, so OnDestroy must remove this handler or the event keeps a
		// reference to a destroyed hero after the scene reloads.
		Logic.gameStateChangedCallback += GameStateChanged;
		
		Idle();
	}
	
	void OnDestroy()
	{
		Logic.gameStateChangedCallback -= GameStateChanged;
	}

	void Update ()
	{
		if (Logic.GetInstance().isPaused) {
			return;
		}
		
		// Idle and dead heroes get no speed top-up, no fall detection and no speed ramp. This lets
		// the x velocity that a DIE_HOLE death sets to zero stay at zero.
		if (_state == HeroState.HERO_IDLE || _state == HeroState.HERO_DIE) {
			return;
		}
		
		if (_state == HeroState.HERO_SLIDE) {
			// A slide that starts on mud, or reaches it, ends in a mud death. TouchedMud covers
			// the case where the mud is touched first.
			if (_touchingMud) {
				Hit(null, HeroDeath.DIE_MUD, Vector2.zero);
			}
			
			// normalizedTime above 1 means the clip has played through once. The name check stops
			// a transition into another clip from ending the slide early. A finished slide scores
			// one point.
			if (_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !_anim.IsInTransition(0)) {
				if (_anim.GetCurrentAnimatorStateInfo(0).IsName(heroSlideAnimName)) {
					Run();
					Logic.GetInstance().IncrementScore();
				}
			}
		}

		if (_state == HeroState.HERO_LAND) {
			if (_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !_anim.IsInTransition(0)) {
				if (_anim.GetCurrentAnimatorStateInfo(0).IsName(heroLandAnimName)) {
					Run();
				}
			}
		}

		// Make sure we stay on the speed 
		if (_speedVal > _body.velocity.x && (_state != HeroState.HERO_JUMP && _state != HeroState.HERO_HIGH_JUMP)) {
			_body.velocity = new Vector2 (_speedVal, _body.velocity.y);
		}
		
		// A negative vertical velocity marks the top of the arc, which switches a jump to its
		// matching fall state so that Land accepts the next ground contact.
		if (_body.velocity.y < 0.0f && _state == HeroState.HERO_JUMP) {
			Fall ();
		}

		if (_body.velocity.y < 0.0f && _state == HeroState.HERO_HIGH_JUMP) {
			HighFall ();
		}

		// Example: with speedIncrement 0.5 and maxSpeed 10, a target of 9.8 reaches 10.3 after one
		// second and is clamped to 10. The animator keeps speeding up only on frames where the cap
		// has not been hit.
		_speedVal += speedIncrement * Time.deltaTime;

		if (_speedVal > maxSpeed) {
			_speedVal = maxSpeed;
		} else {
			_anim.speed += animIncrement * Time.deltaTime;
		}
	}
	
	void FixedUpdate()
	{
		// Impulses go through FixedUpdate so they are added during the physics step. Each flag is
		// cleared after use, so a request is applied only once.
		if (_shouldTrampoline) {
			_body.AddForce(_trampolineForce, ForceMode2D.Impulse);
			_shouldTrampoline = false;
		}
		
		if (_shouldJump) {
			_body.AddForce(new Vector2(0.0f, jumpForce), ForceMode2D.Impulse);
			_shouldJump = false;
		}
	}
	
	private void GameStateChanged(Logic.GameState state)
	{
		switch (state) {
		// Leaving the menu starts the run. This happens through every call to
		// Logic.ChangeState(STATE_GAME), including the calls made on the tutorial paths.
		case Logic.GameState.STATE_GAME:
			StartRunning ();
			_startedRunning = true;
			break;
		case Logic.GameState.STATE_MENU:
			break;
		}
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Obstacle") {
			ProcessObstacleInteraction(coll);
		} else if (coll.gameObject.tag == "Ground") {
			// A hero that hits ground while moving slower than the threshold is treated as having
			// been stopped head-on.
			if (_body.velocity.x < deathSpeedThreshold && _startedRunning) {
				DieWithCause(HeroDeath.DIE_HEAD_OBSTACLE, Vector2.zero);
			} else {
				Land ();
			}
		}
	}
	
	/// <summary>
	/// Repeated every physics frame of contact. Land's own guard makes the call do nothing once the
	/// hero is grounded or in a state that cannot land.
	/// </summary>
	void OnCollisionStay2D(Collision2D coll) {
		if (coll.gameObject.tag == "Ground") {
			Land ();
		}
	}

	void OnTriggerEnter2D (Collider2D trigger) {		
		if (trigger.gameObject.tag == "Entrance") {
			Logic.GetInstance().HeroHitEntrance(trigger.gameObject);
		} else if (trigger.gameObject.tag == "Exit") {
			Logic.GetInstance().HeroHitExit(trigger.gameObject);
		} else if (trigger.gameObject.tag == "Obstacle") {
			// A hit is raised here only when the trigger object has no Obstacle of its own, in
			// which case the cause is read from its parent's Obstacle.
			Obstacle o = trigger.gameObject.GetComponent<Obstacle>();
			if (o == null) {
				o = trigger.transform.parent.gameObject.GetComponent<Obstacle>();
				Hit(trigger, o.cause, Vector2.zero);
			}
		}
	}

	private void ProcessObstacleInteraction(Collision2D coll) {
		Obstacle o = coll.gameObject.GetComponent<Obstacle>();
		if (o == null) {
			o = coll.transform.parent.gameObject.GetComponent<Obstacle>();
		}

		// Hit runs once per contact point. After the first call the state is HERO_DIE, so the
		// later calls return early apart from the repeated IgnoreCollision.
		foreach (ContactPoint2D contact in coll.contacts) {
			Hit (coll.collider, o.cause, contact.point);
		}
	}

	public void StartRunning()
	{
		Run();
	}

	public void EnterMainMenu()
	{
		Idle ();
	}

	/// <summary>
	/// Picks the death animation and enters HERO_DIE. Causes listed in IsCustomAnim keep the clip
	/// set by the switch, and those without a case there fall back to the generic hit clip. Every
	/// other cause takes its clip from the hit height.
	/// </summary>
	private void DieWithCause(HeroDeath cause, Vector2 hitPoint) {
		if (IsDead()) {
			return;
		}
		
		string anim = heroHitAnimName;

		switch (cause) { 
		case HeroDeath.DIE_HEAD_OBSTACLE:
			{
				anim = heroHitAnimName;
				break;
			}
		case HeroDeath.DIE_BELLY_OBSTACLE:
			{
				anim = heroHitBellyAnimName;
				break;
			}
		case HeroDeath.DIE_BALL_POOL:
			{
				break;
			}
		case HeroDeath.DIE_MUD:
			{
				anim = heroHitMudAnimName;
				break;
			}
		case HeroDeath.DIE_BALLOON:
			{
				anim = heroHitWaterAnimName;
				break;
			}
		case HeroDeath.DIE_PIE:
			{
				break;
			}
		case HeroDeath.DIE_BASKETBALL:
			{
				anim = heroHitFeetAnimName;
				break;
			}
		case HeroDeath.DIE_SOCCER:
			{
				break;
			}
		case HeroDeath.DIE_FOOTBALL:
			{
				break;
			}
		case HeroDeath.DIE_PLAYER:
			{
				break;
			}
		case HeroDeath.DIE_LOG:
			{
				anim = heroHitBellyAnimName;
				break;
			}
		case HeroDeath.DIE_BOWLING:
			{
				break;
			}
		case HeroDeath.DIE_DRONE:
			{
				break;
			}
		case HeroDeath.DIE_BOX:
			{
				anim = heroHitBellyAnimName;
				break;
			}
		case HeroDeath.DIE_SLIDE:
			{
				break;
			}
		case HeroDeath.DIE_RC_CAR:
			{
				anim = heroHitFeetAnimName;
				break;
			}
		// A hole death turns off the box collider and draws the sprite behind other sprites, so
		// the hero drops through the floor. It also stops horizontal motion, which the
		// idle-and-dead guard in Update leaves unchanged.
		case HeroDeath.DIE_HOLE:
			{
				anim = heroFallAnimName;
				BoxCollider2D c = GetComponent<BoxCollider2D>();
				c.enabled = false;
				GetComponent<SpriteRenderer>().sortingOrder = -22;

				_body.velocity = new Vector2(0.0f, _body.velocity.y);
				break;
			}
		}

		// Example: with feetThreshold 0, bellyThreshold 1 and headThreshold 2, a contact at y 1.5
		// plays the belly clip, 0.5 plays the feet clip, and 2.5 or -0.3 plays the generic hit
		// clip.
		if (!IsCustomAnim(cause)) {
			float height = hitPoint.y;
			if (height >= feetThreshold && height < bellyThreshold) {
				anim = heroHitFeetAnimName;
			} else if (height >= bellyThreshold && height < headThreshold) {
				anim = heroHitBellyAnimName;
			} else {
				anim = heroHitAnimName;
			}
		}
		
		_anim.Play(anim);
		ChangeState(HeroState.HERO_DIE);
	}

	/// <summary>
	/// Returns true for causes whose animation is fixed by the switch in DieWithCause. The print
	/// call writes the cause to the Unity log on every call.
	/// </summary>
	private bool IsCustomAnim(HeroDeath cause) {
		print (cause);
		switch (cause) {
		case HeroDeath.DIE_HEAD_OBSTACLE:
		case HeroDeath.DIE_BELLY_OBSTACLE:
		case HeroDeath.DIE_BALL_POOL:
		case HeroDeath.DIE_MUD:
		case HeroDeath.DIE_BALLOON:
		case HeroDeath.DIE_BASKETBALL:
		case HeroDeath.DIE_PLAYER:
		case HeroDeath.DIE_LOG:
		case HeroDeath.DIE_BOX:
		case HeroDeath.DIE_HOLE:
		case HeroDeath.DIE_RC_CAR:
		case HeroDeath.DIE_SLIDE:
			return true;
		}

		return false;
	}

	public void Hit(Collider2D col, HeroDeath cause, Vector2 contactPoint)
	{
		// Telling physics to ignore this collider pair lets the hero pass through the obstacle
		// after the hit. In god mode the pair is left alone.
		if (col != null) {
			if (!godMode) {
				Physics2D.IgnoreCollision (GetComponent<Collider2D> (), col);
			}
		}

		if (godMode || _state == HeroState.HERO_DIE) {
			return;
		}

		// Pie deaths play no generic hit sound.
		if (cause != HeroDeath.DIE_PIE) {
			SoundManager.GetInstance ().PlayAudioSource (genericHitSound);
		}

		runSound.Stop ();
		speed = 0.0f;

		// DieWithCause already enters HERO_DIE, so the ChangeState call after it returns at once.
		// Logic is told of the death only after the state has changed.
		DieWithCause(cause, contactPoint);
		ChangeState(HeroState.HERO_DIE);
		
		Logic.GetInstance().HeroDied();
	}

	public bool IsSliding() {
		return (_state == HeroState.HERO_SLIDE);
	}
	
	public bool IsGrounded() {
		return _isGrounded;
	}
	
	/// <summary>
	/// Called from outside this class when mud contact begins, so that a slide already in progress
	/// dies at once.
	/// </summary>
	public void TouchedMud() {
		_touchingMud = true;
		if (IsSliding()) {
			Hit(null, HeroDeath.DIE_MUD, Vector2.zero);
		}
	}
	
	public void StoppedTouchingMud() {
		_touchingMud = false;
	}
	
	public float GetSpeed() {
		return _speedVal;
	}
	
	/// <summary>
	/// Once the hero is dead, no state change is accepted, including a later Idle. Setting the same
	/// state again is ignored. The switch has no per-state actions.
	/// </summary>
	private void ChangeState(HeroState newState) {
		if (IsDead()) {
			return;
		}
		
		if (_state == newState) {
			return;
		}
		
		_state = newState;
		switch (_state) {
		case HeroState.HERO_IDLE:
			break;
		case HeroState.HERO_RUN:
			break;
		case HeroState.HERO_SLIDE:
			break;
		case HeroState.HERO_JUMP:
			break;
		case HeroState.HERO_FALL:
			break;
		case HeroState.HERO_LAND:
			break;
		case HeroState.HERO_DIE:
			break;
		}
	}

	public void Idle() {
		ChangeState(HeroState.HERO_IDLE);
		_anim.Play("Telletix_Idle");
	}

	public void Run() {
		ChangeState(HeroState.HERO_RUN);
		_anim.Play(heroRunAnimName);
		SoundManager.GetInstance().PlayAudioSource(runSound);
	}
	
	/// <summary>
	/// A second slide request during a slide is ignored, so the clip and sound do not restart.
	/// Sliding does not check whether the hero is grounded.
	/// </summary>
	public void Slide() {
		if (_state == HeroState.HERO_SLIDE) {
			return;
		}
		
		ChangeState(HeroState.HERO_SLIDE);
		runSound.Pause();
		SoundManager.GetInstance().PlayAudioSource(slideSound);
		_anim.Play(heroSlideAnimName);
	}
	
	public void Jump() {
		// Only a grounded hero can jump. _isGrounded becomes true again only through Land.
		if (!_isGrounded) {
			return;
		}
		
		ChangeState(HeroState.HERO_JUMP);
		SoundManager.GetInstance().PlayAudioSource(jumpSound);
		runSound.Pause();
		_isGrounded = false;
		
		_anim.Play(heroJumpAnimName);
		_shouldJump = true;
	}

	/// <summary>
	/// Unlike Jump, this does not check whether the hero is grounded, so a trampoline can relaunch
	/// a hero that is in the air.
	/// </summary>
	public void TrampolineJump(Vector2 jumpForce)
	{
		ChangeState(HeroState.HERO_HIGH_JUMP);
		
		_anim.Play(heroHighJumpAnimName);
		SoundManager.GetInstance().PlayAudioSource(trampolineSound);
		_isGrounded = false;
		_shouldTrampoline = true;
		_trampolineForce = new Vector2(jumpForce.x * trampolineFixX, jumpForce.y * trampolineFixY);
	}

	private void HighFall() {
		ChangeState(HeroState.HERO_HIGH_FALL);
		
		_anim.Play(heroHighFallAnimName);
	}

	private void Fall() {
		ChangeState(HeroState.HERO_FALL);
		
		_anim.Play(heroFallAnimName);
	}

	/// <summary>
	/// Only falls and slides can land. A slide landing just marks the hero grounded and keeps
	/// sliding. A fall landing scores one point, and Update switches to running once the land clip
	/// finishes.
	/// </summary>
	private void Land() {
		if (_isGrounded || (_state != HeroState.HERO_FALL && _state != HeroState.HERO_HIGH_FALL && _state != HeroState.HERO_SLIDE)) {
			return;
		}
	
		if (_state == HeroState.HERO_SLIDE) {
			_isGrounded = true;
			return;
		}

		Logic.GetInstance().IncrementScore();

		ChangeState(HeroState.HERO_LAND);
		SoundManager.GetInstance().PlayAudioSource(landSound);

		_isGrounded = true;

		_anim.Play(heroLandAnimName);
	}
	
	public bool IsDead() {
		return (_state == HeroState.HERO_DIE);
	}
	
	public void ShakeCamera() {
		Logic.GetInstance().ShakeCamera();
	}
}
