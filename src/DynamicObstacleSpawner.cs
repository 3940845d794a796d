/*
 * Shows a warning sign at start. Once the player enters its trigger, the next unpaused frame
 * spawns one random obstacle prefab ahead of the camera and hides the sign; moveHazard and
 * _wasThrown keep it to one throw per spawner.
 */
using UnityEngine;

public class DynamicObstacleSpawner : MonoBehaviour {

	public GameObject[] dynamicObstacles;
	public int minRange;
	public int maxRange;
	private bool moveHazard;
	private bool _wasThrown;

	// Use this for initialization
	void Start () {
        TurnWarningSignOn();
    }
    
    void TurnWarningSignOn ()
    {
        GameObject warningSign = Logic.GetInstance().warningSign;
        Vector3 pos = new Vector3(warningSign.transform.position.x, maxRange, warningSign.transform.position.z);
        warningSign.transform.position = pos;

		//16:9 = 1,75
		//3:2 = 1,50
		float screenAspect = (float)Screen.width /(float)Screen.height;
		float warningSignX;
		// A 4:3 screen (1.33) gets x 8.32, and a 16:9 screen (1.78) gets 11.32.
		if (screenAspect < 1.5f) {
			warningSignX = 8.32f;
		} else {
			warningSignX = 11.32f;
		}
		warningSign.transform.localPosition = new Vector3(warningSignX,warningSign.transform.localPosition.y,warningSign.transform.localPosition.z);

        warningSign.SetActive(true);
    }

	GameObject GetRandomObjectToThrow () {
		// Expects a non-empty array; an empty one makes the index out of range.
		return dynamicObstacles[Random.Range(0, dynamicObstacles.Length)];
	}

	void ThrowObject () {
		GameObject obj = GetRandomObjectToThrow();
		Vector3 pos = obj.transform.position;
		Vector3 camPos = Camera.main.gameObject.transform.position;
		// The int overload of Random.Range excludes the max, so with 2 and 6 the height is 2 to 5;
		// x is the camera x plus twice the orthographic size.
		pos = new Vector3(camPos.x + Camera.main.orthographicSize * 2f, Random.Range(minRange, maxRange), pos.z);
		GameObject newObj = Instantiate(obj);
		newObj.transform.position = pos;
		_wasThrown = true;

        Logic.GetInstance().warningSign.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (Logic.GetInstance().isPaused)
		{
			return;
		}
		
		if (moveHazard && !_wasThrown) {
			ThrowObject();
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player") {
			moveHazard = true;
		}	
	}
}
