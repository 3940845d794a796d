/*
 * An Area that sets the inherited _placedEntrance flag in Awake, before Start calls Init. The
 * first hero hit on an exit plays its Doors_Open animation once, and stopping scrolling also stops
 * the tree parallax layer.
 */
using UnityEngine;

public class DudeHQ : Area {

	public ParallaxLayer trees;
	private bool _playedExitAnim;
	
	void Awake()
	{
		_placedEntrance = true;
	}

	void Start() {
		Init();	
	}

	void OnDestroy() {
		Destroy();	
	}

	public override void HeroHitExit(GameObject exitObj) {
		Animator anim = exitObj.GetComponent<Animator>();
		if (anim != null && !_playedExitAnim) {
			anim.Play("Doors_Open");
			_playedExitAnim = true;
		}
	}

	public override void CustomStopScrollingSections()
	{
		trees.isScrolling = false;
	}
}
