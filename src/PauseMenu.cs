/*
 * Draws the five-button pause menu while enabled; ControlsManager.SetPause enables it on pause and
 * disables it on resume.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	Rect menuPos;
	float buttonHeight, buttonDist, buttonWidth;
	ControlsManager controls;
	
	void Start() {
		controls = gameObject.GetComponent<ControlsManager>();
		buttonHeight = Screen.height/7;
		buttonDist = Screen.height/50;
		// Five buttons have six gaps between and around them. At 700 px high, buttons are 100 px,
		// gaps are 14 px and the menu is 584 px. Button i sits at menuPos.y + buttonDist*(i+1) +
		// buttonHeight*i.
		float menuHeight = buttonDist*(1+5)+buttonHeight*5;
		buttonWidth = Screen.width/2;
		menuPos = new Rect(Screen.width/2-buttonWidth/2-buttonDist, Screen.height/2-menuHeight/2,
			buttonWidth+buttonDist*2, menuHeight);
	}
	void OnGUI() {
		GUI.Box(menuPos, "");
		if (GUI.Button(new Rect(menuPos.x+buttonDist, menuPos.y+buttonDist, menuPos.width-buttonDist*2, buttonHeight), "Continue")) {
			controls.SetPause(false);
		}
		if (GUI.Button(new Rect(new Rect(menuPos.x+buttonDist, menuPos.y+buttonDist*2+buttonHeight, menuPos.width-buttonDist*2, buttonHeight)),"Restart")) {
			Camera.main.GetComponent<MenuAfterGame>().ResetLevel();
			controls.SetPause(false);
			enabled = false;
		}
		if (GUI.Button(new Rect(menuPos.x+buttonDist, menuPos.y+buttonDist*3+buttonHeight*2, menuPos.width-buttonDist*2, buttonHeight), "Buy")) {
			// Opens an external store page.
			Application.OpenURL("market://details?id=com.gartetec.lastdefender");
		}
		if (GUI.Button(new Rect(menuPos.x+buttonDist, menuPos.y+buttonDist*4+buttonHeight*3, menuPos.width-buttonDist*2, buttonHeight), "Back to menu")) {
			// timeScale is reset first because it carries over into the loaded level.
			Time.timeScale = 1;
			Application.LoadLevel("Loc0");
		}
		if (GUI.Button(new Rect(menuPos.x+buttonDist, menuPos.y+buttonDist*5+buttonHeight*4, menuPos.width-buttonDist*2, buttonHeight), "Quit game")) {
			Application.Quit();
		}
	}
}
