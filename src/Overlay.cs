/*
 * Shows or hides the camera overlay object on request.
 */
using UnityEngine;

public class Overlay : MonoBehaviour {

	public GameObject CameraOverlay;

	public void ToggleCameraOverlay(bool val){
		CameraOverlay.SetActive(val);
	}

}
