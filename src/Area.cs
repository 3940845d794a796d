/*
 * Controls how long one scrolling area keeps producing sections and when its exit is placed.
 * Entering the game state starts a timer of duration seconds, which is longer before the tutorial
 * has been shown. When the timer runs out, Update marks the area stopped and waits for the floor
 * to pass the last generated section. It then halts the parallax layers and asks the section
 * generator for an exit. Subclasses hook in through the Custom methods and call Init and Destroy
 * to subscribe to and unsubscribe from game state changes.
 */
using UnityEngine;

public class Area : MonoBehaviour {

	public AreaType areaType;

	public float duration;

	public ParallaxLayer[] layers;
	public ParallaxLayer floor;

	public GameObject entrancePrefab;
	public GameObject exitPrefab;
	protected GameObject _exit;
	protected GameObject _entrance;

	protected float _lastX;
	protected bool _placedEntrance;
	protected bool _placedExit;

	/// <summary>
	/// A negative value means no timer is running, so Update does nothing until StartShowing sets a
	/// time.
	/// </summary>
	protected float _timeToStopSectionCreation = -1.0f;

	public bool isStopped;

	public GenerationMode generationMode;

	public bool allowFallingLeaves;

	public GameObject[] sectionPool;

	public float GetRightmostX(){
		// Until an exit exists, the area ends at the floor's last recorded x.
		if (_exit == null) {
			return _lastX;
		}
		return _exit.GetComponent<Section> ().GetEndPos();
	}

	public virtual void CustomStopScrollingSections(){}
	public void StopScrollingSections(){
		//Once we stop creating sections we need to signal this so the area 
		//can finally stop scrolling.
		isStopped = true;
	}

	public void Reset(float endPosX){
		isStopped = false;
		_placedExit = false;
		_timeToStopSectionCreation = -1.0f;
		_lastX = 0.0f;

		this.transform.position = new Vector3(endPosX, this.transform.position.y, this.transform.position.z);

		for (int i = 0; i < layers.Length; i++) {
			layers [i].Reset ();
		}

		floor.Reset ();

		CustomReset ();
	}

	public virtual void CustomReset(){}

	public void StopCreatingSections(float xToStop){
		for(int i = 0; i < layers.Length; i++){
			layers[i].StopAtX(xToStop);
		}
	}

	protected void Init() {
		Logic.gameStateChangedCallback += GameStateChanged;
	}

	protected void Destroy() {
		Logic.gameStateChangedCallback -= GameStateChanged;
	}

	public void StartShowing() {
		_timeToStopSectionCreation = Time.time + duration;
	}

	private void GameStateChanged(Logic.GameState state) {
		switch (state) {
		case Logic.GameState.STATE_GAME:
			if (PlayerPrefs.HasKey(GameConstants.SHOWED_TUTORIAL)) {
				StartShowing();
			} else {
				StartShowing();
				// This extends the area to cover two tutorial periods and the gap between them:
				// duration 30, tutorialDuration 5 and timeBetweenTutorials 2 give 30 + 12 = 42
				// seconds.
				_timeToStopSectionCreation += Logic.GetInstance().tutorialDuration * 2 + Logic.GetInstance().timeBetweenTutorials;
			}
			break;
		case Logic.GameState.STATE_MENU:

			break;
		}
	}

	public virtual void CustomUpdate(){
	}

	void Update(){
		if(Logic.GetInstance().isPaused){
			return;
		}

		// Nothing is tracked before the timer starts or after the exit has been placed.
		if (_placedExit || (_timeToStopSectionCreation < 0.0f)) {
			return;
		}
		float floorLastX = floor.GetLastX ();

		if (Time.time >= _timeToStopSectionCreation && !isStopped) {
			StopScrollingSections ();
		} else {
			if(isStopped){
				SectionGenerator sg = Logic.GetInstance().GetSectionGenerator();
				Section sec = sg.GetLastGeneratedSection();
				// The floor stops scrolling only once its last x passes the end of the last
				// generated section.
				if(floor.GetLastX() > sec.GetEndPos()){
					floor.isScrolling = false;
					CustomStopScrollingSections();
				}
				if(!floor.isScrolling){
					StopCreatingSections(floorLastX);
					if (exitPrefab) {
						_exit = Logic.GetInstance ().GetSectionGenerator ().CreateExitSection (floorLastX);
					}
					_placedExit = true;
				}
			}
		}

		_lastX = floorLastX;

		CustomUpdate ();
	}

	public GameObject GetSection() {
		float heroSpeed = Logic.GetInstance ().hero.GetSpeed ();
		int idx = UnityEngine.Random.Range(0, sectionPool.Length);
		GameObject nextSection = sectionPool[idx];
		Section scr = nextSection.GetComponent<Section>();
		while(true){
			// A negative maxSpeeed accepts the pick. A positive one below the hero's speed draws
			// again, and zero or anything at least the hero's speed accepts it.
			if(scr.maxSpeeed < 0){
				break;
			} else if (scr.maxSpeeed > 0 && scr.maxSpeeed < heroSpeed) {
				idx = UnityEngine.Random.Range(0, sectionPool.Length);
				nextSection = sectionPool[idx];
				scr = nextSection.GetComponent<Section>();
			} else {
				break;
			}
		}

		return nextSection;

	}

	public virtual GameObject EntranceForAreaType(AreaType type){
		return entrancePrefab;
	}

	public virtual GameObject ExitForAreaType(AreaType type){
		return exitPrefab;
	}

	public bool CreatedExit(){
		return _placedExit;
	}

	public virtual void HeroHitEntrance(GameObject obj){
	}

	public virtual void HeroHitExit(GameObject obj){
	}

	public void ResetEntrancePlacement(){
		_placedEntrance = false;
	}

	public void PlacedEntrance(){
		_placedEntrance = true;
	}
}
