/*
 * An Area that uses special entrance and exit objects for AREA_HQ and the default prefabs
 * otherwise. The first hero hit on an entrance plays the BannerTear animation, its sound and a
 * child particle system; CustomReset re-arms this.
 */
using UnityEngine;

public class FootballField : Area {

	public GameObject entranceFromHQ;
	public GameObject exitForHQ;
	public ParallaxLayer trees;
	private bool _playedEnterAnim;

	void Start() {
		Init();	
	}

	void OnDestroy() {
		Destroy();	
	}

	public override void CustomReset()
	{
		_playedEnterAnim = false;	
	}

	public override void CustomStopScrollingSections()
	{
		trees.isScrolling = false;
	}

	public override GameObject EntranceForAreaType(AreaType type) {
		switch (type) {
		case AreaType.AREA_HQ:
			return entranceFromHQ;
		default:
			return entrancePrefab;
		}
	}

	public override GameObject ExitForAreaType(AreaType type) {
		switch (type) {
		case AreaType.AREA_HQ:
			return exitForHQ;
		default:
			return exitPrefab;
		}
	}

	public override void HeroHitEntrance(GameObject obj) {
		Animator anim = obj.GetComponent<Animator>();
		AudioSource audioSource = obj.GetComponent<AudioSource>();
		if (anim != null && !_playedEnterAnim) {
			anim.Play("BannerTear");
			SoundManager.GetInstance().PlayAudioSource(audioSource);
			_playedEnterAnim = true;
			// Needs a ParticleSystem on the object or one of its children.
			obj.GetComponentInChildren<ParticleSystem>().Play();
		}
	}
}
