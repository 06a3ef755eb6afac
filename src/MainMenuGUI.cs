/*
 * Runs the main menu. It lays out a title, a pulsing play button, an exit button and small
 * settings, movie and how-to buttons, all scaled from a 1280x800 design, and turns clicks, taps
 * and Escape into scene loads or quitting. Awake links to the Android activity, looks up the
 * SceneLoader object and resumes time. Start computes all rectangles and applies the anti-aliasing
 * setting, OnGUI animates and draws, and Update hit-tests input against the fixed rectangles. In
 * the XMAS version the movie and how-to buttons are hidden, and play goes through the launcher
 * scene to a snow level instead of the level selector.
 */
using System;
using UnityEngine;

public class MainMenuGUI : MonoBehaviour
{
	
    #region Enable/Disable buttons
    /// <summary>
    /// Both switches depend only on the game version and are re-evaluated on every read.
    /// </summary>
    private bool IsHowToButtonEnabled{
		get{
			if (SettingsManager.Instance.GetCurrentGameVersion() == GameVersion.XMAS) {
				return false;
			}
			return true;
		}
	}
	
	private bool IsMovieButtonEnabled{
		get{
			if (SettingsManager.Instance.GetCurrentGameVersion() == GameVersion.XMAS) {
				return false;
			}
			return true;
		}
	}
	#endregion
	#region textures
    public Texture TitleTexture;
    public Texture ButtonPlayTexture;
    public Texture ButtonExitTexture;
    public Texture ButtonSettingsTexture;
    public Texture ButtonMovieTexture;
    public Texture ButtonHowToTexture;
	#endregion

    #region Resized widths and heights
    private int headerTextNW;
    private int headerTextNH;
    private int headerPosX;
   
    private float buttonPlayNW;
    private int buttonPlayNH;
    private float buttonPlayPosX;
    private int buttonPlayPosY;
    private Rect buttonPlayDefaultRect;

    private int buttonExitNW;
    private int buttonExitNH;
    private int buttonExitPosX;
    private int buttonExitPosY;
    private Rect buttonExitDefaultRect;

    private int buttonSettingsNW;
    private Rect buttonSettingsDefaultRect;

    private Rect buttonMovieDefaultRect;
    private Rect buttonHowToDefaultRect;
    #endregion
   
    #region Original dimensions
	private int menuBackgroundOW = 1280;
    private int menuBackgroundOH = 800;

    private int headerTextOW = 750;
    private int headerTextOH = 258;

    private int buttonPlayOW = 400;
    private int buttonPlayOH = 200;

    private int buttonExitOW = 280;
    private int buttonExitOH = 130;

    private int buttonSettingsOW = 120;
    #endregion
	
    private float targetAspect = 1;

    SceneLoaderEngine engine;

    Vector2 mousePos;
    private bool loadLevelClicked = false;

    /// <summary>
    /// Pulse direction for the play button: 1 while it grows towards 110% of its scaled width, 0
    /// while it shrinks back to 100%.
    /// </summary>
    private uint direction = 1;

    /// <summary>
    /// Time at which Start ran; touch releases are ignored until two seconds after it.
    /// </summary>
    private float levelLoadedAt;
	
    public int SettingsButtonPaddingRight =15;
    public int SettingsButtonPaddingBottom =15;
    #region AndroidJAVA

    AndroidJavaObject activity;
    bool alreadyInitialised = false;
    #endregion
    void Awake()
    {
        InitActivityCommunication();
        loadLevelClicked = false;

        // engine is used only by the XMAS play path, which sets the level name on it before
        // loading the launcher scene.
        GameObject gameObj = GameObject.Find("SceneLoader");
        if (gameObj != null)
        {
            engine = (SceneLoaderEngine)gameObj.GetComponent(typeof(SceneLoaderEngine));
        }
        else
        {
            Debug.LogWarning("Cannot Load main engine");
        }

        // A time scale of 0 would make Time.deltaTime 0 and freeze the play button pulse.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }

    void Start()
    {
        // Example at 1920x1080: the ratios are 1.5 and 1.35, so every size below is scaled by 1.5.
        float wRatio = (float)Screen.width / (float)menuBackgroundOW;
        float hRatio = (float)Screen.height / (float)menuBackgroundOH;

        if (wRatio > hRatio)
        {
            targetAspect = wRatio;
        }
        else
        {
            targetAspect = hRatio;
        }

        buttonSettingsNW = Mathf.FloorToInt(buttonSettingsOW * targetAspect);
        
        // At that scale the title is 1125x387, centred at X 398 by integer division.
        headerTextNW = Mathf.FloorToInt(headerTextOW * targetAspect);
        headerTextNH = Mathf.FloorToInt(headerTextOH * targetAspect);

        headerPosX = (Screen.width / 2) - (headerTextNW / 2);


        // Play becomes 600x300 at (660, 417): its Y is the title's height plus 5 above and 25
        // below. buttonPlayDefaultRect keeps this size for hit-testing, while OnGUI changes only
        // the drawn width.
        buttonPlayNW = Mathf.FloorToInt(buttonPlayOW * targetAspect);
        buttonPlayNH = Mathf.FloorToInt(buttonPlayOH * targetAspect);
        buttonPlayPosX = (Screen.width / 2) - (buttonPlayNW / 2);
        buttonPlayPosY = 5 + headerTextNH + 25;
        buttonPlayDefaultRect = new Rect(buttonPlayPosX, buttonPlayPosY, buttonPlayNW, buttonPlayNH);

        buttonExitNW = Mathf.FloorToInt(buttonExitOW * targetAspect);
        buttonExitNH = Mathf.FloorToInt(buttonExitOH * targetAspect);
        buttonExitPosX = (Screen.width / 2 - buttonExitNW / 2);
        // Exit sits 10px under play: at 1.5 scale it is 420x195 at Y 727.
        buttonExitPosY = buttonPlayPosY + buttonPlayNH + 10;
        buttonExitDefaultRect = new Rect(buttonExitPosX, buttonExitPosY, buttonExitNW, buttonExitNH);

        // The three small buttons are squares whose side is the scaled settings width, 180px at
        // 1.5. Settings takes the bottom-right corner, at (1725, 885) on 1920x1080.
        buttonSettingsDefaultRect = new Rect(Screen.width - buttonSettingsNW - SettingsButtonPaddingRight, Screen.height - buttonSettingsNW - SettingsButtonPaddingBottom, buttonSettingsNW, buttonSettingsNW);

        //Left Down 
        buttonHowToDefaultRect = new Rect(SettingsButtonPaddingRight, Screen.height - buttonSettingsNW - SettingsButtonPaddingBottom, buttonSettingsNW, buttonSettingsNW);

        // The movie button is stacked directly above settings, one square higher, at Y 705 on
        // 1920x1080.
        buttonMovieDefaultRect = new Rect(Screen.width - buttonSettingsNW - SettingsButtonPaddingRight, Screen.height - buttonSettingsNW - SettingsButtonPaddingBottom - buttonSettingsNW, buttonSettingsNW, buttonSettingsNW);
        levelLoadedAt = Time.time;

    
        // Chooses four-sample anti-aliasing or none from the saved setting, and writes the quality
        // setting only when it differs.
        if (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableAntiAliasing))
        {
            if (QualitySettings.antiAliasing != 4)
            {
                QualitySettings.antiAliasing = 4;
            }
        }
        else
        {
            if (QualitySettings.antiAliasing != 0)
            {
                QualitySettings.antiAliasing = 0;
            }
        }
    }

    void OnGUI()
    {
        GUI.depth = 0;

        // Grows the drawn play width by 40px per second up to 110% of its scaled size, then
        // shrinks it back to 100% and repeats. X is recomputed each step so the button stays
        // centred; at scale 1.5 the width swings between 600 and 660.
        if (buttonPlayNW < buttonPlayOW * targetAspect * 1.1f && direction == 1)
        {
            buttonPlayNW += Time.deltaTime * 40;
            buttonPlayPosX = (Screen.width / 2) - (buttonPlayNW / 2);
        }
        else if (buttonPlayNW >= buttonPlayOW * targetAspect * 1.1f && direction == 1)
        {
            direction = 0;
        }
        else if (buttonPlayNW > buttonPlayOW * targetAspect * 1f && direction == 0)
        {
            buttonPlayNW -= Time.deltaTime * 40;
            buttonPlayPosX = (Screen.width / 2) - (buttonPlayNW / 2);
        }
        else if (buttonPlayNW <= buttonPlayOW * targetAspect * 1f && direction == 0)
        {
            direction = 1;
        }
        else
        {
            buttonPlayNW += 1;
        }

        GUI.DrawTexture(new Rect(headerPosX, 5, headerTextNW, headerTextNH), TitleTexture);
        GUI.DrawTexture(new Rect(buttonPlayPosX, buttonPlayPosY, buttonPlayNW, buttonPlayNH), ButtonPlayTexture);
        GUI.DrawTexture(buttonExitDefaultRect, ButtonExitTexture);

        // Lowers the alpha for the settings, movie and how-to buttons; the colour stays set for
        // all three.
        GUI.color = new Color(1, 1, 1, 0.75f);
        GUI.DrawTexture(buttonSettingsDefaultRect, ButtonSettingsTexture);


        #region Add Movie Button
        if (IsMovieButtonEnabled)
        {
            GUI.DrawTexture(buttonMovieDefaultRect, ButtonMovieTexture);
        }
        #endregion

        #region Add HowToButton
        if (IsHowToButtonEnabled)
        {
            GUI.DrawTexture(buttonHowToDefaultRect, ButtonHowToTexture);
        }
        #endregion
    }
    /// <summary>
    /// Holds the finger whose touch began most recently; only that finger's release is hit-tested.
    /// It is a float compared against the integer finger id.
    /// </summary>
    private float touchFingerID = -1;
    void Update()
    {
        // Mouse clicks are tested in the order play, exit, settings, movie, how-to, without the
        // two-second delay that touches have. The movie and how-to rectangles react only while
        // their button is enabled.
        if (Input.GetMouseButtonDown(0))
        {
            mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (buttonPlayDefaultRect.Contains(mousePos))
            {
                clickLoadLevel();
            }
            else if (buttonExitDefaultRect.Contains(mousePos))
            {
                clickQuit();
            }
            else if (buttonSettingsDefaultRect.Contains(mousePos))
            {
                clickSettings();
            }
            else if (buttonMovieDefaultRect.Contains(mousePos))
            {
                if (IsMovieButtonEnabled)
                {
                    clickMovie();
                }
            }
            else if (buttonHowToDefaultRect.Contains(mousePos))
            {
                if (IsHowToButtonEnabled)
                {
                    clickHowTo();
                }
            }
        }

        #region TouchScreen
        //Detect button pressed start
        if (Input.touchCount > 0)
        {
         
            foreach (Touch touch in Input.touches)
            {
                // Every began touch overwrites the tracked finger, so with several fingers down
                // only the last one to touch can press a button.
                if (touch.phase == TouchPhase.Began)
                {
                    touchFingerID = touch.fingerId;
                }
                if (touch.phase == TouchPhase.Ended && touch.fingerId == touchFingerID)
                {
                    if (levelLoadedAt + 2 < Time.time)
                    {
                            // Each branch returns after acting, which also skips the Escape check
                            // for this frame.
                            if (buttonPlayDefaultRect.Contains(new Vector2(touch.position.x,
                                    Screen.height - touch.position.y)))
                        {
                            clickLoadLevel();
                            return;
                        }
                        else if (buttonExitDefaultRect.Contains(new Vector2(touch.position.x,
                                    Screen.height - touch.position.y)))
                        {
                            clickQuit();
                            return;
                        }
                        else if (buttonSettingsDefaultRect.Contains(new Vector2(touch.position.x,
                                        Screen.height - touch.position.y)))
                        {
                            clickSettings();
                            return;
                        }
                        else if (buttonMovieDefaultRect.Contains(new Vector2(touch.position.x,
                                        Screen.height - touch.position.y)))
                        {
                            
                            // No version check is made here; clickMovie itself returns at once in
                            // the XMAS version.
                            clickMovie();
                            return;
                        }
                        else if (buttonHowToDefaultRect.Contains(new Vector2(touch.position.x,
                                        Screen.height - touch.position.y)))
                        {
                            if (IsHowToButtonEnabled)
                            {
                                clickHowTo();
                            }
                            return;
                        }

                        // A tracked release that misses every button clears the finger id, so no
                        // later release counts until a new touch begins.
                        touchFingerID = -1;
                    }
                }
            }
        }
        #endregion
        //Catch Escape
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape quits the application outright, without checking the load flag.
            clickQuit();
        }

    }

    void clickLoadLevel()
    {
        // Lets only the first scene request from this menu through; settings, movie and how-to
        // share the same flag.
        if (!loadLevelClicked)
        {
            if (SettingsManager.Instance.GetCurrentGameVersion() == GameVersion.XMAS) {
				engine.setLevelNameToLoad("01_01_Snow");
				Application.LoadLevel("launcher");
			}else{
            
            	Application.LoadLevel("menu_level_selector");
			}
            loadLevelClicked = true;
        }
    }

    void clickQuit()
    {
        Application.Quit();
    }

    void clickSettings()
    {
        if (!loadLevelClicked)
        {
            Application.LoadLevel("settings");
            loadLevelClicked = true;
        	
        }
    }

    void clickMovie()
    {
        
        if (SettingsManager.Instance.GetCurrentGameVersion() == GameVersion.XMAS) {
			return;
		}
		
		if (!loadLevelClicked)
        {
            // Flags on SettingsManager, before the load, that the story scene is being opened from
            // this menu.
            SettingsManager.Instance.TempIsLoadedFromMainMenu = true;

            Application.LoadLevel("story_level");
            loadLevelClicked = true;
        }
    }

    void clickHowTo()
    {
        if (!loadLevelClicked)
        {
            Application.LoadLevel("howto");
            loadLevelClicked = true;
        }
    }

    
    #region AndroidJavaWrapper

    public void InitActivityCommunication()
    {
        // Runs once per component; later calls return at once.
        if (alreadyInitialised)
            return;

        alreadyInitialised = true;
        // Attaches the calling thread to the Java VM before any Java object is created through
        // JNI.
        AndroidJNI.AttachCurrentThread();

        // Reads the static currentActivity of Unity's Android player class and hands it to
        // GoogleGamesController.
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

        GoogleGamesController.Instance.SetCurrentActivity(activity);
    }

    #endregion

}
