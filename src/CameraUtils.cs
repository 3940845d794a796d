/*
 * Provides static visibility tests against the main camera's frustum planes. Awake stores the
 * instance and computes the planes, and Update recomputes them only when the camera moves. The
 * is2D flag chooses between 2D and 3D collider bounds checks, and objects without colliders count
 * as not visible.
 */
using UnityEngine;

public class CameraUtils : MonoBehaviour {
	public bool is2D = false;

	private static Plane[] camPlanes;
	private Camera cam;
	private Vector3 previousCamPos;

	private static CameraUtils instance;

	void Awake () {
		instance = this;
		cam = Camera.main;
		CalculateCameraPlanes ();
		previousCamPos = cam.transform.position;
	}

	void CalculateCameraPlanes () {
		camPlanes = GeometryUtility.CalculateFrustumPlanes (cam);
	}

	void Update () {
		Vector3 newCameraPos = cam.transform.position;
		// Only a change of position triggers recalculation; a rotation or projection change does
		// not.
		if (newCameraPos != previousCamPos) {
			CalculateCameraPlanes ();
			previousCamPos = cam.transform.position;
		}
	}

	public static bool IsVisible(GameObject obj){
		if (instance.is2D) {
			return IsVisible2D (obj.GetComponent<Collider2D> ());
		}
		return IsVisible3D (obj);
	}

	public static bool IsVisible2D(Collider2D col){
		if (camPlanes != null && col) {
			return GeometryUtility.TestPlanesAABB (camPlanes, col.bounds);
		}
		return false;
	}

	public static bool IsVisible2D(Component[] colliders){
		if (camPlanes != null) {
			bool res = false;
			foreach (Collider2D collider in colliders) {
				// Returns at the first collider whose bounds touch the frustum.
				res |= GeometryUtility.TestPlanesAABB (camPlanes, collider.bounds);
				if (res == true) {
					return true;
				}
			}
			return false;
		}
		return false;
	}

	private static bool IsVisible3D(GameObject obj){
		if (obj == null) {
			return false;
		}
		Collider col = obj.GetComponent<Collider> ();
		if (camPlanes != null) {
			if (col) {
				return GeometryUtility.TestPlanesAABB (camPlanes, col.bounds);
			} else {
				// When the object itself has no collider, any collider among its children makes it
				// visible.
				Component[] colliders = obj.GetComponentsInChildren<Collider> ();
				bool res = false;
				foreach (Collider collider in colliders) {
					res |= GeometryUtility.TestPlanesAABB (camPlanes, collider.bounds);
					if (res == true) {
						return true;
					}
				}
				return false;
			}
		}
		return false;
	}

	public static Bounds OrthographicBounds(){
		// Uses CameraInfo's camera, and the width is the height times the aspect: orthographicSize
		// 5 on a 1920x1080 screen gives 10 high by about 17.8 wide.
		float screenAspect = (float)Screen.width / (float)Screen.height;
		float cameraHeight = CameraInfo.cam.orthographicSize * 2;
		Bounds bounds = new Bounds(
			CameraInfo.cam.transform.position,
			new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
		return bounds;
	}
}
