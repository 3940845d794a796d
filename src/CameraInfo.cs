/*
 * Keeps a static reference to this object's camera, set in Start. It answers whether a world x,
 * taken at the camera's height and depth, falls inside the viewport or to its left.
 */
using UnityEngine;

public class CameraInfo : MonoBehaviour {
	public static Camera cam;

	// Use this for initialization
	void Start () {
		cam = this.gameObject.GetComponent<Camera> ();
	}

	public static bool IsXVisible(float x){
		Vector3 cameraPos = cam.transform.position;
		bool isVisibleBasedOnViewport = CameraInfo.InfiniteCameraCanSeePoint(cam, new Vector3(x, cameraPos.y, cameraPos.z));
		return isVisibleBasedOnViewport;
	}

	public static bool IsXToTheLeft(float x){
		Vector3 cameraPos = cam.transform.position;
		Vector3 viewportPoint = cam.WorldToViewportPoint (new Vector3(x, cameraPos.y, cameraPos.z));
		return viewportPoint.x < 0;
	}

	static bool InfiniteCameraCanSeePoint(Camera camera, Vector3 point){
		Vector3 viewportPoint = camera.WorldToViewportPoint(point);
		// Viewport coordinates span 0 to 1, so this rectangle is exactly the visible area.
		Rect cameraRect = new Rect(0, 0, 1, 1);
		return cameraRect.Contains (viewportPoint);
	}
}
