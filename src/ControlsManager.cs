/*
 * Turns touch, mouse and keyboard input into the shared flags and vectors in ControlsData, and
 * runs pausing. Update handles the pause button, the Menu and Escape keys, and the R and Q keys.
 * FixedUpdate routes each touch or click to a HUD Controls button, the shoot overrider, the Slider
 * joystick or a plain screen touch. SetPause stops or restarts time and toggles PauseMenu, whose
 * buttons call back into it. The pause button and the HUD buttons share lastClick and clickDelay
 * as a debounce.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour {
	Camera cam;
	public bool[]TouchProcessed = new bool[5];
	public int AutoAimAccuracy = 15;
	public Texture2D PlayTexture, PauseTexture;
	GUITexture PauseButton;
	public float clickDelay = 0.5f;
	float lastClick=0;
	GUILayer gui;
	
	Transform ShootCenter;	//The tap at ShootJoystick
	PauseMenu pauseMenu;

	Slider slider;

	void Start() {
		slider = GameObject.FindGameObjectWithTag("Slider").GetComponent<Slider>();
		
		GameObject bonusPic = GameObject.FindGameObjectWithTag("BonusButton");
		if (bonusPic) {
			GUITexture playButton = bonusPic.GetComponent<GUITexture>();
			// The bonus button inset is a quarter of screen height tall, 1.1 times as wide, and
			// shifted left by half its height; at 800 px high that is (-100, 0, 220, 200).
			playButton.pixelInset = new Rect(-Screen.height/8, 0, Screen.height/4*1.1f, Screen.height/4);
			playButton.enabled = false;
			GUIText bonusText = bonusPic.transform.Find("Text").GetComponent<GUIText>();
			bonusText.pixelOffset = new Vector2(0, Screen.height/20);
			bonusText.enabled = false;
		}
		
		cam = GameObject.FindGameObjectWithTag("HUDCamera").camera;
		gui = Camera.main.GetComponent<GUILayer>();
		GameObject goPausebutton = GameObject.Find("PauseButton");
		PauseButton = goPausebutton.GetComponent<GUITexture>();
		// The pause button is a square an eighth of screen height wide, 5 px from the top-left; at
		// 800 px high the rect is (5, 695, 100, 100).
		PauseButton.pixelInset = new Rect(5, Screen.height-Screen.height/8-5, Screen.height/8, Screen.height/8);
		
		ShootCenter = GameObject.FindGameObjectWithTag("ShootJoystick").transform.Find("Center");
		pauseMenu = this.gameObject.GetComponent<PauseMenu>();
	}
	void Update() {
		if (ControlsData.PauseLocked) return;
		// Menu pauses only while running and Escape resumes only while paused; either one returns,
		// so no other input is read that frame.
		if (Input.GetKey(KeyCode.Menu) && Time.timeScale == 1) {SetPause(true); return;}
		else if (Input.GetKey(KeyCode.Escape) && Time.timeScale == 0) {SetPause(false); return;}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			Touch[] taps = Input.touches;
			foreach(Touch tap in taps) {
				if (tap.phase == TouchPhase.Began) {
					// A tap within clickDelay seconds of the last one is ignored. The check uses
					// real time, which keeps counting while timeScale is 0.
					if (PauseButton.HitTest(new Vector3(tap.position.x, tap.position.y, 0)) && lastClick+clickDelay < Time.realtimeSinceStartup) {
						if (Time.timeScale == 1) {lastClick = Time.realtimeSinceStartup; SetPause(true);}
						else {lastClick = Time.realtimeSinceStartup; SetPause(false);}
						return;
					}
				}
			}
		}
		else if (Input.GetMouseButtonDown(0)) {
			if (PauseButton.HitTest(Input.mousePosition) && lastClick+clickDelay < Time.realtimeSinceStartup) {
				if (Time.timeScale == 1) SetPause(true);
				else SetPause(false);
			}
		}
		// Key presses last one frame, which may have no physics step, so they are read here.
		if (!ControlsData.Locked && Time.timeScale == 1) {
			if (Input.GetKeyDown(KeyCode.R)) ControlsData.Reload = true;
			if (Input.GetKeyDown(KeyCode.Q)) ControlsData.SwitchWeapon = true;
		}
	}
	void FixedUpdate() {
		if (ControlsData.Locked) return;
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			Touch[] taps = Input.touches;
			// Mask 1024 is 1 << 10, so the raycasts only hit colliders on layer 10.
			int mask = 1024;
			// tapOver stays false only when a finger owns the slider and that finger is missing
			// from the current touches; in that case the slider is released after the loop.
			bool tapOver = (ControlsData.LastTap == -1);
			foreach(Touch tap in taps) {
				if (tap.fingerId == ControlsData.LastTap) tapOver = true;
				if (tap.phase != TouchPhase.Ended && tap.phase != TouchPhase.Canceled) {
					GUIElement go = gui.HitTest(new Vector3(tap.position.x, tap.position.y, 0));
					if (go) {
						Controls tst = go.GetComponent<Controls>();
						// A button fires only when the touch begins and at most once per
						// clickDelay, so holding a finger does not repeat it.
						if (tst && lastClick+clickDelay < Time.realtimeSinceStartup && tap.phase == TouchPhase.Began) {lastClick = Time.realtimeSinceStartup; tst.Press();}
					}
					else {
						Ray ray = cam.camera.ScreenPointToRay(tap.position);
						RaycastHit hit;
						
						if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
							if (hit.transform.parent && hit.transform.parent.name =="ShootOverrider") {
								ControlsData.ShootOverrided = true;
								ControlsData.ShootVector = (hit.point-ShootCenter.position).normalized;
							}
							else if (hit.transform.root.tag == "Slider") {
								slider.Press(tap);
							}
						}
						else if (ControlsData.LastTap == tap.fingerId) {
							slider.Press(tap);
						}
						else {
							// Any other touch is stored as the frame's general touch in
							// ControlsData.
							ControlsData.hit = tap;
							ControlsData.touched = true;
						}
					}
				}
				else if (ControlsData.LastTap == tap.fingerId) { slider.Release(); }
			}
			if (!tapOver) slider.Release();
		}
		else {
			// Vertical keys overwrite MoveVector and horizontal keys add to it, so W with D gives
			// (1, 0, 1).
			if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) ControlsData.MoveVector = Vector3.forward;
			else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) ControlsData.MoveVector = Vector3.back;
			if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) ControlsData.MoveVector += Vector3.right;
			else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) ControlsData.MoveVector += Vector3.left;
			
			// mouseDown is set while the held button is over a control or the shoot overrider, and
			// cleared once the button is up.
			if (Input.GetMouseButton(0)) {
				Controls tst;
				GUIElement go = gui.HitTest(Input.mousePosition);
				if (go) {
					tst = go.GetComponent<Controls>();
					if (tst && lastClick+clickDelay < Time.realtimeSinceStartup) { lastClick = Time.realtimeSinceStartup; tst.Press(); ControlsData.mouseDown = true; }
				}
				else {
					int mask = 1024;
					Ray ray = cam.camera.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
						tst = hit.transform.gameObject.GetComponent<Controls>();
						if (tst) {
							if (lastClick+clickDelay < Time.realtimeSinceStartup) { lastClick = Time.realtimeSinceStartup; tst.Press(); }
							ControlsData.mouseDown = true;
						}
						else if (hit.transform.parent && hit.transform.parent.name =="ShootOverrider") {
							ControlsData.ShootOverrided = true;
							ControlsData.ShootVector = (hit.point-ShootCenter.position).normalized;
							ControlsData.mouseDown = true;
						}
					}
				}
			}
			else ControlsData.mouseDown = false;
		}
	}
	/// <summary>
	/// Pausing sets timeScale to 0, shows PlayTexture on the pause button and enables PauseMenu so
	/// its OnGUI draws. Resuming reverses all three.
	/// </summary>
	public void SetPause(bool set) {
		if (set) {
			Time.timeScale = 0;
			PauseButton.texture = PlayTexture;
			pauseMenu.enabled = true;
		}
		else {
			Time.timeScale = 1;
			PauseButton.texture = PauseTexture;
			pauseMenu.enabled = false;
		}
	}
}
