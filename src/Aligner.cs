/*
 * Moves this object once at start so a chosen point sits on a corner or the centre of the HUD
 * camera view. With an "Aligner" child, that child is projected onto the target point at its
 * current distance from the camera, and the whole object is shifted by the difference. Without
 * one, the object's own position goes to the bottom-left corner and its Slider is enabled.
 */
using UnityEngine;

public class Aligner : MonoBehaviour {
	public Aligns align = Aligns.DownLeft;
	public enum Aligns {
		DownLeft, DownRight, TopLeft, TopRight, Center
	};
	public bool HasAligner = true;

	void Start() {
		Camera hudCam = GameObject.FindGameObjectWithTag("HUDCamera").camera;
		if (HasAligner == false) {
			transform.position = hudCam.ScreenToWorldPoint(new Vector3(0, 0, Vector3.Distance(transform.position, hudCam.transform.position)));
			Slider sl = transform.GetComponent<Slider>();
			if (sl) sl.enabled = true;
		}
		else {
			Transform aligner = transform.Find("Aligner");

			Vector3 wp = Vector3.zero;
			
			switch (align) {
				case Aligns.DownLeft:
					wp = hudCam.ScreenToWorldPoint(new Vector3(0, 0, Vector3.Distance(aligner.position, hudCam.transform.position)));
					break;
				case Aligns.DownRight:
					wp = hudCam.ScreenToWorldPoint(new Vector3(Screen.width, 0, Vector3.Distance(aligner.position, hudCam.transform.position)));
					break;
				case Aligns.Center:
					wp = hudCam.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, Vector3.Distance(aligner.position, hudCam.transform.position)));
					break;
				case Aligns.TopLeft:
					wp = hudCam.ScreenToWorldPoint(new Vector3(0, Screen.height, Vector3.Distance(aligner.position, hudCam.transform.position)));
					break;
				case Aligns.TopRight:
					wp = hudCam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Vector3.Distance(aligner.position, hudCam.transform.position)));
					break;
				default:
					break;
			}
			// This is the offset from the screen target to the child. For example, a child at
			// (3,1,10) and a target at (2,0,10) give (1,1,0), so the object moves by (-1,-1,0).
			Vector3 tt = new Vector3(aligner.position.x-wp.x, aligner.position.y-wp.y, aligner.position.z-wp.z);
			transform.position -= tt;
		}
	}
}
