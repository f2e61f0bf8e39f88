/*
 * Runs the start menu with immediate-mode GUI. OnGUI draws the main, options or tutorial screen
 * chosen by _curMenu, and draws a confirmation window on top while guiActive is false. Start sizes
 * the backgrounds and buttons to the screen and loads both volumes from PlayerPrefs as 0–1
 * fractions. The options screen edits the volumes and writes them back as 0–100 integers when left
 * by Back or Escape. Starting a new game over an existing save opens the confirmation, whose Yes
 * path clears all prefs except the volumes and then loads Loc0.
 */
using UnityEngine;
using System.Collections;

public class MenuStart : MonoBehaviour
{
    private const int MENU_MAIN = 0;        
    private const int MENU_OPTIONS = 1;
    private const int MENU_TUTORIAL = 2;

    public GUIStyleState test;
    public GUIStyle ButtonsStyle;               
    public Texture ButtonExit;
    public Texture ButtonBack;
    /// <summary>
    /// Index 0 is shown on the main menu and index 1 on the options screen, so at least two entries
    /// are needed.
    /// </summary>
    public GUITexture[] Background;

    public GUIStyle OptionsTextStyle;       
    public GUIStyle OptionsScrollStyle;
    public GUIStyle OptionsScrollbarStyle;
    public float buttonWidth;
    public float buttonHeight;

    private int _curMenu;
    /// <summary>
    /// False while the new-game confirmation is open. Main menu buttons still draw then, but each
    /// ignores clicks because it checks this flag after GUI.Button.
    /// </summary>
    public bool guiActive;

    public Rect RectCheckBoxStartNewGame;

    private float _soundVolume;
    private float _musicVolume;

    void Start()
    {
        foreach (GUITexture t in Background)
        {
            t.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        }
                
        // Horizontal padding is 1/60 of the screen width, for example 16 px on a 960 px screen.
        OptionsScrollStyle.padding = new RectOffset(Screen.width/60, Screen.width/60, 0, 0);

        // The division is integer division before the float assignment, so a 1000-pixel width
        // gives 333, not 333.33.
        buttonWidth = Screen.width / 3;
        buttonHeight = Screen.height / 6;

        RectCheckBoxStartNewGame = new Rect(Screen.width / 4, 20, Screen.width/2, Screen.height/2);

        _curMenu = MENU_MAIN;

        guiActive = true;

        int soundVolume = PlayerPrefs.GetInt("SoundVolume", 100);
        // Volumes are stored as 0–100 integers and held as 0–1 for the sliders. With no stored
        // key, the default 100 gives 1.0.
        _soundVolume = soundVolume / 100.0f;

        int musicVolume = PlayerPrefs.GetInt("MusicVolume", 100);
        _musicVolume = musicVolume / 100.0f;
        // Achievements.Init runs two seconds after Start through the coroutine below, not at once.
        StartCoroutine(AchivementsInit());
    }

    IEnumerator AchivementsInit()
    {
        yield return new WaitForSeconds(2.0f);
        Achievements.Init();
    }
    
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape from the options screen saves the volumes and swaps the backgrounds as the
            // Back button does. From any screen, Escape returns to the main menu.
            if (_curMenu == MENU_OPTIONS)
            {
                PlayerPrefs.SetInt("SoundVolume", (int)(_soundVolume * 100.0f));
                PlayerPrefs.SetInt("MusicVolume", (int)(_musicVolume * 100.0f)); 
                Background[0].enabled = true;
                Background[1].enabled = false;
            }
            _curMenu = MENU_MAIN;
        }
    }


    void OnGUI()
    {
        switch (_curMenu)
        {
            case MENU_MAIN:
                ShowMenuMain();
                break;

            case MENU_OPTIONS:
                ShowMenuOptions();
                break;

            case MENU_TUTORIAL:
                ShowMenuTutorial();
                break;
            default:
                break;
        }

        // Drawn after the screen so the full-screen box and the window sit on top. GUI.Window
        // returns the window rect, which is stored back each frame.
        if (!guiActive)
        {
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
            RectCheckBoxStartNewGame = GUI.Window(0, RectCheckBoxStartNewGame, CheckBoxStartNewGame, "Are you sure?");
        }

    }

    void StartNewGame()
    {
        // With a saved Level key the player must confirm first; otherwise Loc0 loads directly.
        if (PlayerPrefs.HasKey("Level"))
        {
            guiActive = false;
        }
        else
        {
            Application.LoadLevel("Loc0");
        }
    }

    void ShowMenuMain()
    {
        int marginTop = Screen.height / 20;
        int spacingBetweenButtons = Screen.height / 100;

        // The top-right 60x60 exit button does not check guiActive, so it still works while the
        // confirmation is open.
        if (GUI.Button(new Rect(Screen.width - 70, 10, 60, 60), ButtonExit))
        {
            Application.Quit();        
        }

        if (PlayerPrefs.HasKey("Level"))
        {
            // Continue appears only when a save exists, and its click counts only while guiActive
            // is true.
            if (GUI.Button(new Rect((Screen.width / 2) - (buttonWidth / 2), marginTop, buttonWidth, buttonHeight), "Continue", ButtonsStyle) && guiActive)
            {
                Application.LoadLevel("Loc0");
            }
        }

        // Buttons stack upward from the bottom. New game ends marginTop above the bottom edge, Buy
        // sits one button height plus spacing above it, and Options one more above that.
        if (GUI.Button(new Rect((Screen.width / 2) - (buttonWidth / 2), Screen.height - (spacingBetweenButtons * 2) - marginTop - (buttonHeight * 3), buttonWidth, buttonHeight), "Options", ButtonsStyle) && guiActive)
        {
            Background[0].enabled = false;
            Background[1].enabled = true;                           
            _curMenu = MENU_OPTIONS;
        }

        if (GUI.Button(new Rect((Screen.width / 2) - (buttonWidth / 2), Screen.height - marginTop - (buttonHeight * 2) - spacingBetweenButtons, buttonWidth, buttonHeight), "Buy", ButtonsStyle) && guiActive)
        {
            Application.OpenURL("market://details?id=com.gartetec.lastdefender");
        }

        if (GUI.Button(new Rect((Screen.width / 2) - (buttonWidth / 2), Screen.height - marginTop - buttonHeight, buttonWidth, buttonHeight), "New game", ButtonsStyle) && guiActive)
        {
            StartNewGame();
        }
    }

    void ShowMenuOptions()
    {
        float labelWidth = Screen.width / 2;
        float labelHeight = Screen.height / 15;

        GUI.Label(new Rect(Screen.width / 4, (Screen.height / 4) - labelHeight, labelWidth, labelHeight), "Sound volume: ", OptionsTextStyle);
        GUI.Label(new Rect(Screen.width / 4, (Screen.height / 2) - labelHeight, labelWidth, labelHeight), "Music volume: ", OptionsTextStyle);

        _soundVolume = GUI.HorizontalSlider(new Rect(Screen.width / 4, (Screen.height / 4), labelWidth, labelHeight), _soundVolume, 0.0f, 1.0f, OptionsScrollbarStyle, OptionsScrollStyle);
        // Shows the slider as a whole percent: 0.5 gives (int)(50.005 × 100) / 100 = 5000 / 100 =
        // 50.
        GUI.Label(new Rect(Screen.width / 4, (Screen.height / 4) + labelHeight, labelWidth, labelHeight), (int)((_soundVolume * 100.0f + 0.005f) * 100) / 100 + "%", OptionsTextStyle);

        _musicVolume = GUI.HorizontalSlider(new Rect(Screen.width / 4, (Screen.height / 2), labelWidth, labelHeight), _musicVolume, 0.0f, 1.0f, OptionsScrollbarStyle, OptionsScrollStyle);
        GUI.Label(new Rect(Screen.width / 4, (Screen.height / 2) + labelHeight, labelWidth, labelHeight), (int)((_musicVolume * 100.0f + 0.005f) * 100) / 100 + "%", OptionsTextStyle);
        

        if (GUI.Button(new Rect(10, Screen.height - 90, 80, 80), ButtonBack))
        {
            // Fractions are truncated on save, so 0.499 is stored as 49.
            PlayerPrefs.SetInt("SoundVolume", (int)(_soundVolume * 100.0f));
            PlayerPrefs.SetInt("MusicVolume", (int)(_musicVolume * 100.0f));
            Background[0].enabled = true;
            Background[1].enabled = false;
            _curMenu = MENU_MAIN;
        }
    }

    void ShowMenuTutorial()
    {
        if (GUI.Button(new Rect(10, Screen.height - 90, 80, 80), ButtonBack))
        {
            _curMenu = MENU_MAIN;
        }
    }

    /// <summary>
    /// Draws the window body; coordinates are relative to the window rect.
    /// </summary>
    void CheckBoxStartNewGame(int windowID)
    {
        GUI.Label(new Rect(10, 10, RectCheckBoxStartNewGame.width-10, RectCheckBoxStartNewGame.height/2), "Starting new game will delete all player data and progress. ");
        
        if (GUI.Button(new Rect(50, RectCheckBoxStartNewGame.height-60, 100, 50), "Yes"))
        {
            // Volumes are read before DeleteAll and written back after it, so a new game keeps its
            // audio settings.
            int soundVolume = PlayerPrefs.GetInt("SoundVolume", 100);
            int musicVolume = PlayerPrefs.GetInt("MusicVolume", 100);

            // Destroys any object named BaseChar immediately, before the prefs are cleared and
            // Loc0 loads.
            GameObject objectToDestroy = GameObject.Find("BaseChar");
            if (objectToDestroy)
                DestroyImmediate(objectToDestroy);

            PlayerPrefs.DeleteAll();
            
            PlayerPrefs.SetInt("SoundVolume", soundVolume);
            PlayerPrefs.SetInt("MusicVolume", musicVolume);                        
                        
            Application.LoadLevel("Loc0");
        }

        if (GUI.Button(new Rect(RectCheckBoxStartNewGame.width - 150, RectCheckBoxStartNewGame.height - 60, 100, 50), "No"))
        {
            // No only closes the window by setting guiActive back; prefs are untouched.
            guiActive = true;
        }
    }
}
