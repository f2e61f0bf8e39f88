/*
 * Works as a virtual joystick knob. Press moves the "Center" child toward the touch within a fixed
 * radius and writes the knob's offset into ControlsData.MoveVector; Release recentres it.
 */
using UnityEngine;

public class Slider : MonoBehaviour {
	Transform center;
	Vector3 centerPos;
	Vector3 centerCamPos;
	Camera cam;
	float sliderSize;
	
	void Start() {
		center = transform.Find("Center");
		centerPos = center.position;
		cam = GameObject.FindGameObjectWithTag("HUDCamera").camera;
		centerCamPos = cam.WorldToScreenPoint(center.position);
		sliderSize = Screen.height/6.86f;
	}
	public void Press(Touch tap) {
		// Start runs here lazily in case Press arrives before this component's own Start.
		if (!center) Start();
		ControlsData.LastTap = tap.fingerId;
		Vector2 camPos = tap.position;
		Vector2 tapRelative = new Vector2(camPos.x-centerCamPos.x, camPos.y-centerCamPos.y);
		// The knob radius scales with screen height; at 686 px high it is 100 px.
		tapRelative = Vector2.ClampMagnitude(tapRelative, sliderSize);
		tapRelative += new Vector2(centerCamPos.x, centerCamPos.y);
		Vector3 worldPos = cam.ScreenToWorldPoint(new Vector3(tapRelative.x, tapRelative.y, centerCamPos.z));
		
		center.position = worldPos;
		Vector3 dist = centerPos-center.position;
		// The world x offset drives x movement and the world y offset drives z.
		ControlsData.MoveVector = new Vector3(-dist.x, 0, -dist.y);
	}
	public void Release() {
		if (!center) Start();
		ControlsData.MoveVector = Vector3.zero;
		// LastTap -1 marks no finger on the joystick, as ControlsManager expects.
		ControlsData.LastTap = -1;
		center.position = centerPos;
	}
}
