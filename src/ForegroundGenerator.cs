/*
 * Spawns foreground objects at random intervals beyond the camera's right bound and destroys them
 * once CameraInfo.IsXToTheLeft reports their right edge. Start forces building mode, in which
 * GenerateNewObject spawns nothing; SwitchToForest turns on random day or night trees. Spawned
 * objects are tracked in _createdObjs and need a BoxCollider2D for their width.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ForegroundGenerator : MonoBehaviour {

    public GameObject[] pillars;
	public GameObject[] trees;
	public GameObject[] nightTrees;
	public GenerationMode generationMode;
	public float timeInterval;
	public float intervalRandomness;
	private float _nextTimeToGenerate;
	private ArrayList _createdObjs, _toRemoveObjs;
	// Use this for initialization
	void Start () {
		// Overrides any value set in the inspector.
		generationMode = GenerationMode.MODE_BUILDING;
		_createdObjs = new ArrayList();
		_toRemoveObjs = new ArrayList();
		CalculateNextGenerationTime();
	}

	void CalculateNextGenerationTime() {
		// With an interval of 3 and randomness of 1, the next spawn is 2 to 4 seconds away.
		float time = Random.Range(timeInterval-intervalRandomness, timeInterval+intervalRandomness);
		_nextTimeToGenerate = Time.time + time;
	}
	
	// Update is called once per frame
	void Update () {
		if (Logic.GetInstance().isPaused)
		{
			return;
		}
		
		if (Logic.GetInstance().GetGameState() == Logic.GameState.STATE_MENU)
		{
			return;	
		}
		
		if (Time.time > _nextTimeToGenerate) {
			GenerateNewObject();
			CalculateNextGenerationTime();
		}
		for (int i = 0; i < _createdObjs.Count; i++) {
			GameObject obj = (GameObject)_createdObjs[i];
			// Entries destroyed elsewhere compare as null and are skipped.
			if (!obj) {
				continue;	
			}
			else {
				float position = obj.transform.position.x + obj.GetComponent<BoxCollider2D>().bounds.size.x;
				if (CameraInfo.IsXToTheLeft(position)) {
					_toRemoveObjs.Add(obj);
				}	
			}
		}
		
		// Removals are collected first so _createdObjs is not changed while it is being walked.
		for (int i = (_toRemoveObjs.Count - 1); i >= 0; i--) {
			GameObject objToRemove = (GameObject)_toRemoveObjs[i];
			_toRemoveObjs.Remove(objToRemove);
			_createdObjs.Remove(objToRemove);
			Destroy(objToRemove);
		}
		_toRemoveObjs.Clear();
	}

	void GenerateNewObject() {
		switch (generationMode) {
		case GenerationMode.MODE_FOREST:
			GenerateNewTree();
			break;
		default:
			break;
		}
	}

	void GenerateNewObjectFromPrefab(GameObject prefab) {
		if (prefab == null) {
			return;
		}

		GameObject newObj = Instantiate(prefab);
		_createdObjs.Add(newObj);
		newObj.transform.parent = transform.parent;
		Bounds cameraBounds = CameraUtils.OrthographicBounds();
		// Two collider widths past the camera's right bound, so a right bound of 10 and a width of
		// 2 give 14; the value is then assigned as the local x under the parent.
		float posX = cameraBounds.max.x + newObj.GetComponent<BoxCollider2D>().bounds.size.x * 2f;
		if (generationMode == GenerationMode.MODE_BUILDING) {
			Area area = Logic.GetInstance().GetSectionGenerator().GetActiveArea();
			if (area != null) {
				float areaNextCorner = area.GetRightmostX();
				// In building mode, a spawn past a stopped area's rightmost x is dropped, unless
				// that x is 0 or less.
				if (areaNextCorner > 0 && posX > areaNextCorner && area.isStopped) {
					Destroy(newObj);
					return;
				}
			}
		}

		Vector3 pos = newObj.transform.localPosition;
		newObj.transform.localPosition = new Vector3(posX, pos.y, pos.z);
	}

    void GenerateNewPillar()
    {
        GameObject obj;
        int rand = UnityEngine.Random.Range(0, pillars.Length);
        if (rand >= pillars.Length)
        {
            return;
        }

        obj = pillars[rand];
		GenerateNewObjectFromPrefab(obj);
    }

	void GenerateNewTree() {
		GameObject obj;
		if (Logic.GetInstance().dayNightCycle.IsNight())
		{
			int rand = UnityEngine.Random.Range(0, nightTrees.Length);
			obj = nightTrees[rand];
		}
		else
		{
			int rand = UnityEngine.Random.Range(0, trees.Length);
			obj = trees[rand];
		}

		GenerateNewObjectFromPrefab(obj);
	}

	public void SwitchToForest() {
		generationMode = GenerationMode.MODE_FOREST;
	}
}
