using UnityEngine;

/// <summary>
/// Tells the Hero when it enters or leaves this trigger. Colliders without a Hero are ignored.
/// </summary>
public class Mud : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        Hero h = col.gameObject.GetComponent<Hero>();
        if (h != null)
        {
            h.TouchedMud();
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        Hero h = col.gameObject.GetComponent<Hero>();
        if (h != null)
        {
            h.StoppedTouchingMud();
        }
    }
}
