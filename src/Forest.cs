/*
 * An Area that returns exitForFootball when asked for AREA_FOOTBALL and exitPrefab otherwise, and
 * stops its tree parallax layer in CustomStopScrollingSections.
 */
using UnityEngine;

public class Forest : Area {

	public GameObject exitForFootball;
	public ParallaxLayer trees;

	void Start() {
		Init();	
	}
	
	void OnDestroy() {
		Destroy();	
	}

	public override void CustomStopScrollingSections()
	{
		trees.isScrolling = false;
	}

	public override GameObject ExitForAreaType(AreaType type) {
		switch (type) {
		case AreaType.AREA_FOOTBALL:
			return exitForFootball;
		default:
			return exitPrefab;
		}
	}
}
