/*
 * Acts for one HUD button type when ControlsManager calls Press. Reload and switch requests become
 * flags in ControlsData. The bonus button spends one bonus to drop a turret or mine one unit ahead
 * of the player, then updates its icon and counter.
 */
using UnityEngine;

public class Controls : MonoBehaviour {
	public Button button = Button.Reload;
	public enum Button {Reload, Recharge, SwitchWeapon, UseBonus};
	GameObject player;
	GUITexture bonusPic;
	GUIText bonusText;
	
	void Start() {
		if (button == Button.UseBonus) {
			GameObject BonusButton = GameObject.FindGameObjectWithTag("BonusButton");
			bonusPic = BonusButton.GetComponent<GUITexture>();
			bonusText = BonusButton.transform.Find("Text").GetComponent<GUIText>();
		}
	}
	
	void Update() {
		// The Player-tagged lookup repeats each frame until it succeeds, so a player spawned after
		// this Start is still picked up.
		if (button == Button.UseBonus && !player) {
			player = GameObject.FindGameObjectWithTag("Player");
		}
	}
	
	public void Press() {
		switch (button) {
			case Button.Reload:
			case Button.Recharge:
				ControlsData.Reload = true;
				break;
			case Button.SwitchWeapon:
				ControlsData.SwitchWeapon = true;
				break;
			case Button.UseBonus:
				ControlsData.BonusCount--;
				if (ControlsData.CurBonus == ControlsData.TurretBonus) {
					Instantiate(Resources.Load("Items/MobileTurret"), player.transform.position+player.transform.forward, Quaternion.identity);
				}
				else if (ControlsData.CurBonus == ControlsData.MineBonus) {
					Instantiate(Resources.Load("Items/Mine"), player.transform.position+player.transform.forward, Quaternion.identity);
				}
				// When fewer than one bonus is left, the slot is emptied and its icon and text are
				// hidden; otherwise the counter shows, for example, "X2".
				if (ControlsData.BonusCount < 1) {
					ControlsData.CurBonus = 0;
					ControlsData.BonusCount = 0;
					bonusPic.enabled = false;
					bonusText.enabled = false;
				}
				else {
					bonusText.text = "X"+ControlsData.BonusCount;
				}
				break;
		}
	}
}
