/*
 * Runs a Unity immediate-mode menu with three screens: main, weapon armory and stat upgrades.
 * `_curMenuLevel` holds the current screen and is compared against `MenuState` values. Awake finds
 * or creates the persistent character, resets its stats, restores saved progress and weapon slots
 * from PlayerPrefs, then builds weapon names and textures. Awake must finish before OnGUI runs,
 * because every screen reads `_player`. OnGUI draws the current screen each pass, and Update maps
 * Escape to the sub-screens' back buttons. Leaving a sub-screen or starting play writes stats,
 * money, level and slots back to PlayerPrefs, and the Background textures and Generator are
 * toggled along with the screen.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class MenuMain : MonoBehaviour
{
	private const int  MENU_MAIN        = 0,
						MENU_ARMORY      = 1,
						MENU_STATS       = 2,
						MENU_QUESTS      = 3,
						MENU_OPTIONS     = 4,
						MENU_LOAD_PLAYSCENE = 5;
	
    public GUIStyle buttonStyle;
	public GUIStyle StatsNameStyle;
	public GUIStyle StatsDescStyle;
	public GUIStyle StatsButtonStyle;
	public GUIStyle ArmoryFrameStyle;
	public GUIStyle ArmoryButtonStyle;
	public GUIStyle CustomButtonBack;
	public GUIStyle DemoWindowStyle;
	public Vector2 scrollPosition = Vector2.zero;
	
	private int _toolbarInt=0;
	public string[] _weaponList;
	
	/// <summary>
	/// Each row pairs a level requirement, stored as a string and parsed with Convert.ToInt32, with
	/// a display name. Rows are read with the same index as WeaponName values and the armory
	/// toolbar. A weapon is unlocked when the player's level is at least the first column, so row 4
	/// needs level 4.
	/// </summary>
	public string[,] _weaponInfo = new string[,]{{"1","MP5" },
										{"1","Hunting Rifle" },
										{"2","UMP" },
										{"3","Sawed-Off Shotgun" },
										{"4","M4A1" },
										{"5","HS" },
										{"6","AUG" },
										{"7","Pompa" },
										{"8","AK47" },
										{"9","G3" },
										{"10","AutoShotgun" },
										{"11","VSS" },
										{"12","RPK" },
										{"13","M79" },
										{"14","SVD" },
										{"15","SPAS12" },
										{"16","M60" },
										{"17","Grenade Launcher" },
										{"18","M249" },
										{"19","Browning M2!!!" }
										} ;
	
	/// <summary>
	/// SetWeaponTextures fills this with one texture per WeaponName value, either the locked or the
	/// unlocked variant. The armory toolbar uses it directly as its images.
	/// </summary>
	public Texture[] _weaponListTex;
	/// <summary>
	/// Images drawn beside the slot buttons for each slot's weapon. SetWeaponTextures sets them,
	/// and they are swapped when a selection moves a weapon between slots.
	/// </summary>
	private Texture slot1Pic = new Texture();
	private Texture slot2Pic = new Texture();
	public Texture[] loadingImages;
	
	public GUITexture[] Background;
	public Texture2D buttonPic;
	public Texture2D buttonDownPic;
	public Texture2D buttonStartPic;
	
	private int _weaponCount;
	private Touch[] Touches;
	private GUIStyle startButtonStyle;
	private GUIStyle armoryTextStyle;
	/// <summary>
	/// The last horizontal drag delta in pixels, kept between frames so the armory strip keeps
	/// sliding after the finger stops moving.
	/// </summary>
	private float ScrollInertion = 0;
	
	/// <summary>
	/// A refused capped upgrade sets this. OnGUI then draws the window until its close button
	/// clears it.
	/// </summary>
	private bool showDemoWindow = false;
	/// <summary>
	/// The level seen on the previous stats-screen pass. Zero means none seen yet, so the first
	/// pass only records the level and starts no unlock animation.
	/// </summary>
	private int lastLevel = 0;
	
    private int _curMenuLevel = 0;
    public GameObject PlayerCharacterPref;
    public GameObject Generator;
    private BaseCharacter _player;

    /// <summary>
    /// A copy of `_player.FreeMoney`, refreshed at the end of every OnGUI pass, so a purchase shows
    /// on the next pass.
    /// </summary>
    private int Money;
	
    private float buttonWidth;
    private float buttonHeight;
	private float startButtonWidth;
	private float startButtonHeight;
	
    private int buttonBottomOffset;
    private int sideButtonOffset;

    void Awake()
    {
		foreach(GUITexture texture in Background)
		{
			// Stretches each background to cover the whole screen in pixels.
			texture.pixelInset = new Rect(0,0,Screen.width,Screen.height);
		}
		startButtonStyle =new GUIStyle();
		startButtonStyle.normal.background = buttonStartPic;
		// Screen.height is an int, so the division truncates before flooring: a height of 1080
		// gives 36 and 27.
		buttonBottomOffset  = Mathf.FloorToInt(Screen.height / 30);
		sideButtonOffset  = Mathf.FloorToInt(Screen.height / 40);
		armoryTextStyle =  new GUIStyle();
		armoryTextStyle.font = buttonStyle.font;
		armoryTextStyle.normal.textColor = Color.white;
		armoryTextStyle.alignment = TextAnchor.UpperCenter;
		_curMenuLevel = (int)MenuState.MAIN_SCREEN;
		if(Generator)
			Generator.SetActiveRecursively(true);
		// Reuses a character that survived an earlier scene. Otherwise it creates one from the
		// prefab and names it so the next Find locates it. DontDestroyOnLoad carries it into the
		// play scene.
		GameObject oldchar= (GameObject) GameObject.Find("BaseChar");
		
		if (oldchar ==null)
		{
			oldchar = Instantiate(PlayerCharacterPref,Vector3.zero, Quaternion.identity) as GameObject;
			oldchar.name = "BaseChar";
		}
		DontDestroyOnLoad(oldchar);
        _player = oldchar.GetComponent<BaseCharacter>();

        // Every stat starts at base 1, and LoadCharacterData overwrites these values when a save
        // exists.
        for (int i = 0; i < Enum.GetValues(typeof(StatName)).Length; i++)
        {
            _player.GetPlayerStat(i).BaseValue = 1;
        }
		
        Money = _player.FreeMoney;

        // On a 1920x1080 screen, buttonWidth is about 426.7 and buttonHeight is 360, because the
        // int division truncates.
        buttonWidth = Screen.width / 4.5f;
        buttonHeight =Screen.height / 3;
		
		startButtonWidth =Screen.width / 2;
		startButtonHeight =Screen.height / 5;
		
		// The arrays are sized by the WeaponName count. Names come from the enum's ToString, which
		// is what the slot strings are compared against.
		_weaponCount = Enum.GetValues(typeof(WeaponName)).Length;
		_weaponList = new string[_weaponCount];
		_weaponListTex = new Texture[_weaponCount];
		 
		for (int i = 0; i < _weaponCount; i++ )
		{
			_weaponList[i]=((WeaponName)i).ToString();
		}
		
        // The Level key serves as the marker that a save exists. The slots are loaded either way,
        // falling back to defaults.
        if (PlayerPrefs.HasKey("Level"))
            LoadCharacterData();
			
		LoadCharacterWeapon();
		
		// Textures depend on the loaded level and slots, so this must run after both loads.
		SetWeaponTextures();
    }

    void OnGUI()
    {

		// The window is drawn before the current screen on each pass.
		if (showDemoWindow)
		{
			ShowDemoWindow();
		}
        switch (_curMenuLevel)
        {
            case (int)MenuState.MAIN_SCREEN:
                DisplayMenuMain();
                break;
            case (int)MenuState.ARMORY:
                DisplayMenuArmory();
                break;
            case (int)MenuState.STATS:
                DisplayMenuStats();
                break;
			case (int)MenuState.LOAD_PLAYSCENE:
			LoadPlayScene();
                break;
        }
        // Refreshing here makes money spent during this pass show on the next one.
        Money = _player.FreeMoney;
    }

	private void ShowDemoWindow()
	{
		GUI.Window(0,new Rect(10,10,Screen.width-20,Screen.height-20),ShowDemoButtons,
		"Upgrading over level 3 is only available on full version of game. " +
			"Buy full version, become better, stronger, faster and unlock new refined tools of destruction!" ,DemoWindowStyle);
	}
	
	private void ShowDemoButtons(int Id)
	{
		
		// The buttons are placed from the screen bottom, 220 px up and 150 px tall.
		if (GUI.Button(new Rect(20, Screen.height-220, Screen.width/3, 150),"BUY FULL\n VERSION", buttonStyle))
		{
			Application.OpenURL("market://details?id=com.example.app");

		}
		
		if (GUI.Button(new Rect(Screen.width * 0.66f-40, Screen.height-220, Screen.width/3, 150), "Close\nwindow", buttonStyle))
        {
			showDemoWindow = false;

        }
	}
		
    void Update()
    {
        // Escape from the armory or stats does the same as that screen's back button: restore the
        // main background, save, and re-enable Generator. On other screens Escape does nothing.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
			switch (_curMenuLevel)
						{
			        case (int)MenuState.ARMORY:
				            Background[0].enabled = true;
							Background[1].enabled = false;
							_toolbarInt = 0;
				            _curMenuLevel = (int)MenuState.MAIN_SCREEN;
				            SaveCharacterData();
				            if (Generator)
				                Generator.SetActiveRecursively(true);
				            break;
			        case (int)MenuState.STATS:
				            Background[0].enabled = true;
							Background[2].enabled = false;
				            SaveCharacterData();
				            _curMenuLevel = (int)MenuState.MAIN_SCREEN;
				            if (Generator)
				                Generator.SetActiveRecursively(true);
				            break;
						}
		}
		
	}

    void DisplayMenuMain()
    {
        // Left column holds two buttons, the first half a buttonHeight down and the second one
        // buttonHeight lower. Each is two thirds of buttonHeight tall.
        if (GUI.Button(new Rect(sideButtonOffset, buttonHeight / 2f, buttonWidth, buttonHeight / 3f * 2), "Buy", buttonStyle))
        {
			Application.OpenURL("market://details?id=com.example.app");

        }
		
		
        if (GUI.Button(new Rect(sideButtonOffset, buttonHeight / 2f + buttonHeight, buttonWidth, buttonHeight / 3f * 2), "BACK", buttonStyle))
        {
			Application.LoadLevel("LocStart");

        }

        if (GUI.Button(new Rect(Screen.width - buttonWidth - sideButtonOffset, buttonHeight / 2f, buttonWidth, buttonHeight / 3f * 2), "Store", buttonStyle))
        {
			// Textures are reloaded on entry so the locked or unlocked images match the current
			// level, which the stats screen can raise.
			SetWeaponTextures();
			Background[0].enabled = false;
			Background[1].enabled = true;
			_curMenuLevel = (int)MenuState.ARMORY;
			if (Generator)
                Generator.SetActiveRecursively(false);

        }

        if (GUI.Button(new Rect(Screen.width - buttonWidth - sideButtonOffset, buttonHeight / 2f +buttonHeight, buttonWidth, buttonHeight / 3f * 2), "Stats", buttonStyle))
        {
            Background[0].enabled = false;
			Background[2].enabled = true;
			_curMenuLevel = (int)MenuState.STATS;
			if (Generator)
                Generator.SetActiveRecursively(false);
        }

        // The start button has no label; buttonStartPic gives its entire look. Data is saved
        // first, then the LOAD_PLAYSCENE branch loads the scene on the next OnGUI pass.
        if (GUI.Button(new Rect(Screen.width/2-startButtonWidth/2, Screen.height-startButtonHeight-buttonBottomOffset , startButtonWidth , startButtonHeight ),"",startButtonStyle))
        {
            SaveCharacterData();
            _curMenuLevel = (int)MenuState.LOAD_PLAYSCENE;
        }
    }

	void LoadPlayScene()
	{
		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
		// Length-1.
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),loadingImages[UnityEngine.Random.Range(0,loadingImages.Length)]);				
						
		Application.LoadLevel("PlayScene0");
	}
	
	void DisplayMenuArmory()
	{
		// Screen.height/15 is int division converted to float, so 1080 gives 72.
		float sideOffset =  Screen.height/15;
		
		Rect Area =  new Rect(sideOffset,sideOffset,
								Screen.width-(sideOffset*2),Screen.height/2.5f);
		// Content width grows by Screen.height/1.8 per weapon: a height of 1080 with 20 weapons
		// gives 12000 px, scrolled inside the narrower Area.
		Rect ViewArea =  new Rect(sideOffset,sideOffset,Screen.height/1.8f * _weaponCount,
								Screen.height/3);
		 
		scrollPosition = GUI.BeginScrollView(Area, scrollPosition, ViewArea);
		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Touches = Input.touches;
			bool dragged = false;
			 
			foreach(Touch Tap in Touches)
		   	{
				// Touch y counts up from the bottom while GUI y counts down from the top, so y is
				// flipped before testing Area.
				if(Area.Contains(new Vector2(Tap.position.x,Screen.height-Tap.position.y)))
			    if(Tap.phase!=TouchPhase.Ended && Tap.phase!=TouchPhase.Canceled)
			    {
			        if (Tap.phase == TouchPhase.Moved)
					{
						
						// Subtracting the finger delta makes the content follow the finger. The
						// delta is also kept as inertia, and a new touch clears it.
						scrollPosition -= new Vector2(Tap.deltaPosition.x ,0);
						ScrollInertion = Tap.deltaPosition.x;
						dragged = true;
					}  
					else if (Tap.phase == TouchPhase.Began)
					{
						ScrollInertion = 0;
					}  
				}
		  	}
			// Inertia below 1 pixel snaps to zero. Otherwise it shrinks by 1% per call, so 10
			// becomes 9.9 and then about 9.8, and it shifts the scroll position once no finger
			// drags.
			if (Math.Abs(ScrollInertion)<1)
				ScrollInertion=0;
			ScrollInertion*=0.99f;
			// Inertia only moves the strip in frames where no finger dragged, so a drag and the
			// glide never add together.
			if (!dragged)
				scrollPosition = new Vector2(scrollPosition.x- ScrollInertion,0);
		}
		
		
		// The selected index from this toolbar drives the info label and the slot buttons below
		// it.
		_toolbarInt=GUI.Toolbar(ViewArea, _toolbarInt, _weaponListTex,ArmoryFrameStyle);

		
		
		GUI.EndScrollView();
			Rect InfoArea =  new Rect(sideOffset,Screen.height/2,Screen.width-(sideOffset*2),30);
			// The level gate works like this: at level 3, a weapon needing 5 shows "Weapon is
			// locked." and gets no slot buttons.
			if(_player.Level >= Convert.ToInt32(_weaponInfo[_toolbarInt,0]))
			{
				if (_weaponCount > _toolbarInt)
					GUI.Label(InfoArea,_weaponInfo[_toolbarInt,1],armoryTextStyle);
				else
					
					GUI.Label(InfoArea,"We have no info about that weapon",armoryTextStyle);
			}
			else
			{
				GUI.Label(InfoArea,"Weapon is locked.",armoryTextStyle);
			}
			
			float armButtWidth = Screen.height/3.5f;
				
			if(_player.Level >= Convert.ToInt32(_weaponInfo[_toolbarInt,0]))
			{
				if (GUI.Button(new Rect(sideOffset,Screen.height/1.9f,armButtWidth,armButtWidth), "SLOT 1\nSELECT",ArmoryButtonStyle))
				{
					// Choosing slot 1 for the weapon already in slot 2 swaps them. The old slot 1
					// weapon and its image move to slot 2, so one weapon never fills both slots.
					if(_player.WeaponSlot2 == _weaponList[_toolbarInt])
					{
						_player.WeaponSlot2 = _player.WeaponSlot1;
						if(PlayerPrefs.HasKey("WeaponSlot2")) PlayerPrefs.DeleteKey("WeaponSlot2");
						PlayerPrefs.SetString("WeaponSlot2",_player.WeaponSlot1);
						slot2Pic =slot1Pic;
					}
					slot1Pic =  _weaponListTex[_toolbarInt];
					if(PlayerPrefs.HasKey("WeaponSlot1")) PlayerPrefs.DeleteKey("WeaponSlot1");
					PlayerPrefs.SetString("WeaponSlot1",_weaponList[_toolbarInt]);
					_player.WeaponSlot1 =  _weaponList[_toolbarInt];
				}
				if (GUI.Button(new Rect(Screen.width-sideOffset-armButtWidth,Screen.height/1.9f,armButtWidth,armButtWidth), "SLOT2\nSELECT",ArmoryButtonStyle))
				{
					// Mirrors the slot 1 swap: the old slot 2 weapon and its image move to slot 1.
					if(_player.WeaponSlot1 == _weaponList[_toolbarInt])
					{
						_player.WeaponSlot1 = _player.WeaponSlot2;
						if(PlayerPrefs.HasKey("WeaponSlot1")) PlayerPrefs.DeleteKey("WeaponSlot1");
						PlayerPrefs.SetString("WeaponSlot1",_player.WeaponSlot1);
						slot1Pic =slot2Pic;
					}
					slot2Pic =  _weaponListTex[_toolbarInt];
					if(PlayerPrefs.HasKey("WeaponSlot2")) PlayerPrefs.DeleteKey("WeaponSlot2");
					PlayerPrefs.SetString("WeaponSlot2",_weaponList[_toolbarInt]);
					_player.WeaponSlot2 = _weaponList[_toolbarInt];
				}
			}
				
			// Slot images are drawn only when the slot name is non-empty.
			if (_player.WeaponSlot1.Length >0)
				GUI.Box(new Rect(armButtWidth+sideOffset,Screen.height/1.9f,Screen.width/4,armButtWidth),slot1Pic,ArmoryFrameStyle);
			if (_player.WeaponSlot2.Length >0)
				GUI.Box(new Rect(Screen.width*0.75f-sideOffset-armButtWidth,Screen.height/1.9f,Screen.width/4,armButtWidth),slot2Pic, ArmoryFrameStyle);


		// Saves, returns to the main screen and resets the selection to the first weapon.
		if (GUI.Button(new Rect(sideOffset, Screen.height * 0.8f, Screen.width-sideOffset*2,Screen.height/7), "Back to main", CustomButtonBack))
        {
            Background[0].enabled = true;
			Background[1].enabled = false;
			_toolbarInt = 0;
			_curMenuLevel = (int)MenuState.MAIN_SCREEN;
            SaveCharacterData();
            if (Generator)
                Generator.SetActiveRecursively(true);
        }
    }

    private void DisplayMenuStats()
    {
		// When the level rose since the last pass, the first weapon whose requirement equals the
		// new level gets an unlock animation object. The break limits this to one animation per
		// rise.
		if (lastLevel == 0)
			lastLevel = _player.Level;
		if (lastLevel< _player.Level)
		{
			lastLevel = _player.Level;
			for (int i = 0; i < _weaponCount; i++ )
			{
				if(_player.Level == Convert.ToInt32(_weaponInfo[i,0]))
				{
			        GameObject LogoImage = new GameObject("UnlockAnim");
				    UnlockWeaponAnim NewComponent = (UnlockWeaponAnim)LogoImage.AddComponent<UnlockWeaponAnim>();
					NewComponent.SetName("Textures/Weapon/"+((WeaponName)i).ToString());
					break;
				}
			}
		}
		
		float sideOffset =  Screen.height/15;
		float PlaceBetween = Screen.height/200;
		float ButtonHeight = Screen.height/8.5f;
		GUI.Box(new Rect(sideOffset,
								sideOffset,
								Screen.width/3,
								ButtonHeight),"$"+Money.ToString(),StatsDescStyle);
		
		GUI.Box(new Rect(sideOffset+Screen.width/3,
								sideOffset,
								Screen.width/3,
								ButtonHeight),"Level:"+_player.Level.ToString(),StatsDescStyle);
								
		// Row 0 holds money and level. Each stat row is shifted down by its position times
		// ButtonHeight plus PlaceBetween: a height of 1080 gives about 127.1 and 5.
		for (int i = 0; i < Enum.GetValues(typeof(StatName)).Length; i++ )
		{
			int Aval = i+1;

			GUI.Box(new Rect(sideOffset,
								sideOffset+ButtonHeight*Aval+PlaceBetween*Aval,
								Screen.width/3,
								ButtonHeight),StatDesc.Name[i],StatsNameStyle);
			GUI.Box(new Rect(sideOffset+Screen.width/3,
								sideOffset+ButtonHeight*Aval+PlaceBetween*Aval,
								Screen.width/3,
								ButtonHeight),"$"+_player.GetPlayerStat(i).CostLevelUp.ToString(),StatsDescStyle);
			if (GUI.Button(new Rect(Screen.width * 0.66f+sideOffset+PlaceBetween*2,
								sideOffset+ButtonHeight*Aval+PlaceBetween*Aval,
								Screen.width/3-sideOffset*2 - PlaceBetween*2,
								ButtonHeight),_player.GetPlayerStat(i).AdjusterBaseValue.ToString(), StatsButtonStyle))
			{
				// At an adjuster value of 3 or more, a click opens the window instead of buying.
				// Otherwise the purchase happens only when Money covers the cost, and the money is
				// removed before the stat and level update.
				if (_player.GetPlayerStat(i).AdjusterBaseValue >= (3))
				{
					showDemoWindow = true;
				}
				else if (Money >= _player.GetPlayerStat(i).CostLevelUp)
                {
                    _player.RemoveMoney(_player.GetPlayerStat(i).CostLevelUp);
                    _player.GetPlayerStat(i).StatLevelUp();
                    _player.LevelUpdate();
                }
			}
		}
		
        if (GUI.Button(new Rect(sideOffset, Screen.height-ButtonHeight-sideOffset, Screen.width-sideOffset*2,Screen.height/8.5f), "Back to main", CustomButtonBack))
        {
            Background[0].enabled = true;
			Background[2].enabled = false;
            SaveCharacterData();
            _curMenuLevel = (int)MenuState.MAIN_SCREEN;
            if (Generator)
                Generator.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Keys are the stat enum names, with " - cost" appended for the cost, matching what
    /// LoadCharacterData reads.
    /// </summary>
    private void SaveCharacterData()
    {
        for (int i = 0; i < Enum.GetValues(typeof(StatName)).Length; i++)
        {
            PlayerPrefs.SetInt(((StatName)i).ToString(), _player.GetPlayerStat(i).BaseValue);
            PlayerPrefs.SetInt(((StatName)i).ToString() + " - cost", _player.GetPlayerStat(i).CostLevelUp);
        }
        PlayerPrefs.SetInt("Money", _player.FreeMoney);
        PlayerPrefs.SetInt("Level", _player.Level);

        PlayerPrefs.SetString("WeaponSlot1", _player.WeaponSlot1);
        PlayerPrefs.SetString("WeaponSlot2", _player.WeaponSlot2);
    }

    private void LoadCharacterData()
    {
        for (int i = 0; i < Enum.GetValues(typeof(StatName)).Length; i++)
        {
			// A missing stat key reads 0, and the clamp to 1..3 turns it into 1. A missing cost
			// key reads 0.
			_player.GetPlayerStat(i).BaseValue = PlayerPrefs.GetInt(((StatName)i).ToString(), 0);
            _player.GetPlayerStat(i).BaseValue = Mathf.Clamp(_player.GetPlayerStat(i).BaseValue,1,3);
            _player.GetPlayerStat(i).CostLevelUp = PlayerPrefs.GetInt(((StatName)i).ToString()+" - cost");
        }
        _player.FreeMoney = PlayerPrefs.GetInt("Money", 0);
        // The level defaults to 1 and is clamped to 1..3, so a saved 7 loads as 3.
        _player.Level = PlayerPrefs.GetInt("Level", 1);
		_player.Level = Mathf.Clamp(_player.Level,1,3);
        _player.WeaponSlot1 = PlayerPrefs.GetString("WeaponSlot1");
        _player.WeaponSlot2 = PlayerPrefs.GetString("WeaponSlot2");
    }
	
	private void LoadCharacterWeapon()
    {
		// These defaults apply only when no slot key is stored.
		_player.WeaponSlot1 = PlayerPrefs.GetString("WeaponSlot1","MP5");
        _player.WeaponSlot2 = PlayerPrefs.GetString("WeaponSlot2","HRifle");
    }
	

    /// <summary>
    /// Wipes all saved prefs except SoundVolume, which is re-stored and falls back to 100 if it was
    /// never set.
    /// </summary>
    private void DeleteCharacterData()
    {
        int soundVol = PlayerPrefs.GetInt("SoundVolume", 100);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("SoundVolume", soundVol);
    }
	
	/// <summary>
	/// Chooses the Locked texture folder when the level is below the requirement. It also refreshes
	/// both slot images by matching slot names against enum names.
	/// </summary>
	private void SetWeaponTextures()
	{
		for (int i = 0; i < _weaponCount; i++ )
		{
			if (_player.Level < Convert.ToInt32(_weaponInfo[i,0]))
				_weaponListTex[i] =Resources.Load("Textures/Weapon/Locked/"+((WeaponName)i).ToString()) as Texture;
			else
				_weaponListTex[i] =Resources.Load("Textures/Weapon/"+((WeaponName)i).ToString()) as Texture;
			
			if (_player.WeaponSlot1 == ((WeaponName)i).ToString())
			{
				slot1Pic = _weaponListTex[i];
			}	
			if (_player.WeaponSlot2 == ((WeaponName)i).ToString())
				slot2Pic = _weaponListTex[i];
		}
	}
}
