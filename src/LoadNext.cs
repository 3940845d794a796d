using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNext : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The scene must be in the build settings, or loading fails.
        SceneManager.LoadScene("flatEndless");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
