using UnityEngine;

public static class ControlsData {
	public const bool isDemo = true;
	public static Touch hit;
	public static bool SwitchWeapon = false;
	public static bool Reload = false;
	public static bool touched = false;
	public static bool ShootOverrided = false;
	public static Vector3 ShootVector = Vector3.zero;
	public static Vector3 MoveVector = Vector3.zero;
	public static int AutoAimAccuracy = 15;
	public static bool Locked = false;
	public static bool PauseLocked = false;

	/// <summary>
	/// Holds TurretBonus or MineBonus; 0 means no bonus is held.
	/// </summary>
	public static byte CurBonus = 0;	//1=>MobileTurret. 2=>Mine.
	public const byte TurretBonus = 1;
	public const byte MineBonus = 2;

	public static int BonusCount = 0;
	/// <summary>
	/// Finger id of the touch driving the slider; -1 means none.
	/// </summary>
	public static int LastTap = -1;
	public static bool mouseDown=false;	//Status of mouse click
}
