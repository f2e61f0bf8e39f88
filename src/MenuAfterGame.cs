using UnityEngine;

/// <summary>
/// End-of-game menu on the main camera, disabled until the game ends; whoever ends the game sets
/// Title and enables it.
/// </summary>
public class MenuAfterGame : MonoBehaviour {
	public string Title = "";
	
	void OnGUI() {
		float buttonHeight = Screen.height/7;
		float buttonDist = Screen.height/50;
		float buttonWidth = Screen.width/2;
		Rect menuPos = new Rect(Screen.width/2-buttonWidth/2-buttonDist, Screen.height/2-buttonHeight*1.5f-buttonDist*2,
			buttonWidth+buttonDist*2, buttonHeight*3+buttonDist*4);
		GUI.Box(menuPos, "");
		GUI.Label(new Rect(menuPos.x+buttonDist, menuPos.y+buttonDist, menuPos.width-buttonDist*2, buttonHeight), Title);
		if (GUI.Button(new Rect(menuPos.x+buttonDist, menuPos.y+buttonDist*2+buttonHeight, menuPos.width-buttonDist*2, buttonHeight), "Restart")) {
			LeaveLevel();
			ResetLevel();
		}
		if (GUI.Button(new Rect(menuPos.x+buttonDist, menuPos.y+buttonDist*3+buttonHeight*2, menuPos.width-buttonDist*2, buttonHeight), "Back to menu")) {
			LeaveLevel();
			Time.timeScale = 1;
			Application.LoadLevel("Loc0");
		}
	}
	
	/// <summary>
	/// Loads the current level again, so a generator and turrets destroyed at Game Over are back;
	/// the controls are unlocked first, also for the pause menu's Restart.
	/// </summary>
	public void ResetLevel() {
		ControlsData.Locked = false;
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	// The controls lock at the end of the game is static and outlives the scene, so it is lifted
	// here; the money earned in the level goes to the character and is stored.
	void LeaveLevel() {
		ControlsData.Locked = false;
		LevelStatistic lvlStat = GameObject.Find("__LevelStatistic").GetComponent<LevelStatistic>();
		BaseCharacter character = GameObject.Find("BaseChar").GetComponent<BaseCharacter>();
		character.AddMoney(lvlStat.GetLevelStat("EarnedMoney").BaseValue);
		PlayerPrefs.SetInt("Money", character.FreeMoney);
	}
}
