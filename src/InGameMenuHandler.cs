/*
 * Runs a level's in-game layer from a camera object. It drives a countdown timer, a
 * collected-chest counter and banner animations drawn with the immediate-mode GUI, a pause panel
 * that slides in from the left, and the end-of-round flow. Update changes state: the intro camera
 * flight, the pause key, the timer, time-up, completion and scoring once per round. OnGUI reads
 * those flags to draw either the HUD or the pause panel and to hit-test its buttons. Other scripts
 * report events through findObject, setDied and the notifyHandler methods. Global ranks arrive
 * from coroutines polling WWW requests and are shown in both views.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;


[RequireComponent(typeof(Camera))]
public class InGameMenuHandler : MonoBehaviour
{
	//Audio Variables
	private const int AUDIO_CLIP_BACKGROUND_MUSIC=0;
	/// <summary>
	/// PlayBackgroundMusic treats AUDIO_CLIP_PAUSED_MUSIC as a stop request, not as an index into
	/// backgroundMusicClips.
	/// </summary>
	private const int AUDIO_CLIP_PAUSED_MUSIC=1;
	private bool isPaused=false;
	public GameObject EndEffectPrefab;
	
	public Texture pauseMenuBGTexture;
	public Texture ButtonContinue;
	public Texture ButtonRestart;
	public Texture ButtonMenu;
	public Texture ButtonMute;
	public GUIStyle PauseMenuTitleStyle;
	public GUIStyle PauseMenuItemStyle;
	
	/// <summary>
	/// Hit areas for the three pause-menu slots in GUI coordinates, with the origin at the top
	/// left. DrawPausedMenu and DetectMenuClick both use them, and the action of each slot changes
	/// once playerIsDead is true.
	/// </summary>
	private Rect RectFirstButton=new Rect(20,120,60,60);
	private Rect RectSecondButton=new Rect(20,190,60,60);
	private Rect RectThirdButton=new Rect(20,260,60,60);
	
	/// <summary>
	/// One-pixel tint built in Start. DrawPausedMenu stretches it into a divider line and into an
	/// overlay over the right three quarters of the screen.
	/// </summary>
	private Texture2D fadeTexture;
	
	/// <summary>
	/// Horizontal slide of the pause panel. It is -Screen.width when opening starts and 0 when
	/// fully in. The layouts computed in Start read it there, while it is still 0.
	/// </summary>
	private float menuOffsetX=0f;
	
	//inGame variables
	
	public GUIStyle foundedItemsStyle;
	public GUIStyle timeLeftStyle;
	public Texture guiTextureBackgroundTimeSlider;
	public Texture guiTextureCurrentTimeSlider;
	/// <summary>
	/// Level clock in seconds. Update advances it by Time.time differences from lastRecordedSecond,
	/// so any span skipped by resetting lastRecordedSecond is not counted.
	/// </summary>
	private float currentEllapsedSeconds=0;
	private float lastRecordedSecond=0;
	/// <summary>
	/// Pixels of time bar per second of level, maxTimeWidth / secondsForTheLevel; with 246 and 180
	/// this is about 1.37.
	/// </summary>
	private float currentTimeWidthScale=0;
	/// <summary>
	/// 246 fits the 250-wide slider frame drawn at x 90, leaving a 2-pixel inset on each side.
	/// </summary>
	private float maxTimeWidth=246;
	private float currentTimeWidth=0;
	private int foundedChestsCount=0;
	/// <summary>
	/// Chest objects reported through findObject. They stay in the scene until the level is
	/// finished, when findObject destroys them.
	/// </summary>
	private ArrayList foundedChests=new ArrayList();
	public Texture foundChestTexture;
	public Texture findDoorTexture;
	public Texture timeUpTexture;
	public Texture diedTextTexture;
	public Texture levelCompletedTexture;
	public Texture extraSpeedTexture;
	public Texture extraTimeTexture;
	/// <summary>
	/// Start divides by this value, so it must be greater than zero.
	/// </summary>
	public float secondsForTheLevel=180;
	public int RequiredChests=3;
	public string currentLevelName="01_01";
	public string nextLevelToLoad="01_02";
	/// <summary>
	/// Set on the first paused OnGUI call so the panel is moved off-screen once per pause;
	/// ResetMenuAnimation clears it.
	/// </summary>
	private bool menuAnimationBegun=false;
	/// <summary>
	/// When false, Update returns right after the intro check, so pause input, scoring and the
	/// timer stop; OnGUI still draws.
	/// </summary>
	public bool isEnabled=true;
	
	/// <summary>
	/// Single width shared by all three banner animations; each adds to it while active, and
	/// whichever reaches 256 first resets it.
	/// </summary>
	private float currentChestFoundAnimWidth=0;
	private bool playChestFoundAnimation=false;
	private bool playExtraSpeedAnimation=false;
	private bool playExtraTimeAnimation=false;
	/// <summary>
	/// End states. Once any is set the pause toggle is ignored, and playerIsDead (time-up or death)
	/// switches the menu to Restart and Main Menu.
	/// </summary>
	private bool isTimeUp=false,isDied=false,isRoundCompleted=false;
	
	//Animation
	private float timeFinishGameAnimTime=0;
	//Other
	private SceneLoaderEngine engine;
	private GameObject EraModel;
	
	private GUIStyle highScoreTextStyle;
	private GUIStyle highScoreEndingTextStyle;
	private GUIStyle highScoreEndingTextStyleSmall;
	private GUIStyle highScoreEndingContentTextStyle;

	/// <summary>
	/// Stored score record for currentLevelName, loaded in Start; its CurrentScore is filled in
	/// when the round completes.
	/// </summary>
	public ScoreObject currentScore;
	/// <summary>
	/// Selects which end-screen layout and which share-button rectangle are used.
	/// </summary>
	private bool newHighScore=false;
	private string highScoreDisplayHelperString=string.Empty;
	
	private float HUDRoundCompletedRectPosXHighScoreTitle=0;
	private float HUDRoundCompletedRectPosXMain=0;
	private Rect HUDRoundCompletedRectMain;
	private Rect HUDRoundCompletedRectHighScore;
	private Rect HUDRoundCompletedRectHighScoreSecond;
	private Rect HUDRoundCompletedRectHighScoreThird;
	private Rect HUDRoundCompletedRectHighScoreFourth;
	
	private AAJoyStickController eraJoyStick;
	private ThirdPersonControllerAdvanced eraController;
	
	/// <summary>
	/// Realtime stamp of the last pause, death, time-up or completion. ButtonClickIsAvailable
	/// ignores menu clicks for one second after it, and 0 means no block is pending.
	/// </summary>
	private float blockUserInputStartTime=0;

	/// <summary>
	/// Makes the completion block in Update run once, after findObject sets timeFinishGameAnimTime.
	/// </summary>
	private bool gameCompletedIsSet=false;

	//ALTERNATE MUSIC
	
	public AudioClip[] backgroundMusicClips;
	
	/// <summary>
	/// Bonus from pickups, 2500 per extra, added to the computed score at completion.
	/// </summary>
	private int extraScore=0;
	private FacebookConnector currentConnector;
	
	private SepiaToneEffect effectSepia;
	/// <summary>
	/// Keeps the completion score from being computed, saved and posted more than once.
	/// </summary>
	private bool isScoreSet=false;
	private bool PostOnFacebookButtonClicked=false;
	
	private JoyStickController EraJumpFireJoyStickController;
	
	/// <summary>
	/// Larger of the width and height ratios against the 1280 x 800 design size; only the share
	/// button is scaled by it.
	/// </summary>
	private float targetAspect;
	public float OriginalDesignedWidth=1280f;
	public float OrigianlDesignedHeight=800f;
	
	
	
	public Texture PostOnFaceBookButtonTexture;
	/// <summary>
	/// Share-button art size at the design resolution; Start scales it by targetAspect into the _NW
	/// and _NH fields.
	/// </summary>
	private float PostOnFaceBookButtonTexture_OW=429f;
	private float PostOnFaceBookButtonTexture_OH=187f;
	private float PostOnFaceBookButtonTexture_NW;
	private float PostOnFaceBookButtonTexture_NH;
	private Rect Rect_PostOnFaceBookButtonTexture_HighScore;
	private Rect Rect_PostOnFaceBookButtonTexture_Default;
	/// <summary>
	/// Guards against loading the menu scene twice when a click is seen on more than one OnGUI
	/// call.
	/// </summary>
	private bool isMainMenuClicked=false;
	private ChartBoostAD currentChartBoostAD;
	private bool CanPlayBackgroundSound=true;
	private bool CanPlaySoundEffect=true;
	
	/// <summary>
	/// Stays empty until a rank coroutine gets a positive rank; the HUD and end screens print it
	/// after "#".
	/// </summary>
	private string current_rank_string=string.Empty;
	
	//StartupAnimation
	public float StartCameraAnimationSpeed=10;
	private GameObject[] StartupCameraAnimationTarget;
	private GameObject CameraAnimLookTo;
	private bool IsStartupEffectRunning=false;
	/// <summary>
	/// Intro waypoints: the CameraAnimationTarget objects sorted by name, with the player transform
	/// as the last point.
	/// </summary>
	private Transform[] camera_transforms;
	/// <summary>
	/// Keeps Update from starting the intro tweens more than once.
	/// </summary>
	private bool IsItweenAnimationIsRunning=false;
	
	private AntialiasingAsPostEffect effectAntiAliasing;
	private SSAOEffect effectSSAO;
	private FastBloom effectBlur;
	
	public Transform[] StartCameraAnimationHideObjects;
	
	// Use this for initialization
	void Start ()
	{
		currentChartBoostAD=GetComponent<ChartBoostAD>();
		// Sound settings are read once here; changes made during the level are not seen.
		CanPlayBackgroundSound=SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.BackgroundSoundsEnabled);
		CanPlaySoundEffect=SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled);
		
		// The tint colour has 0.25 alpha, so the scene stays visible under the pause overlay.
		fadeTexture=new Texture2D(1,1);
		fadeTexture.SetPixel(1,1,new Color(0.96f,0.47f,0.29f,0.25f));
		fadeTexture.Apply();
		
		// The bar starts full at 246 pixels and shrinks as currentEllapsedSeconds grows.
		currentTimeWidthScale=maxTimeWidth/secondsForTheLevel;
		currentTimeWidth=maxTimeWidth;
		
		lastRecordedSecond=Time.time;
		currentEllapsedSeconds=0;
		foundedChestsCount=0;
		
		isPaused=false;
		isTimeUp=false;
		isRoundCompleted=false;
		
		// The pause panel sets timeScale to 0, and Restart reloads the scene without resetting it,
		// so Start restores normal time.
		Time.timeScale=1;
		
		GameObject sceneLoader=GameObject.Find("SceneLoader");
		if(sceneLoader!=null)
		{
			// The next level name goes to the SceneLoaderEngine only when a SceneLoader object
			// exists.
			engine=(SceneLoaderEngine)sceneLoader.GetComponent(typeof(SceneLoaderEngine));
			engine.setLevelNameToLoad(nextLevelToLoad);
		}
		
		// Same player lookup as InitPlayer; without a Player-tagged object the joystick and
		// controller references stay null.
		EraModel=GameObject.FindGameObjectWithTag("Player");
		if(EraModel!=null)
		{
			eraController=(ThirdPersonControllerAdvanced)EraModel.GetComponent(typeof(ThirdPersonControllerAdvanced));
			eraJoyStick=eraController.GetOriginalJoyStick();
			EraJumpFireJoyStickController=EraModel.GetComponent(typeof(JoyStickController)) as JoyStickController;
		}
		
		// The four label styles are built in code and all take foundedItemsStyle's font, so
		// foundedItemsStyle must be assigned.
		highScoreTextStyle=new GUIStyle();
		highScoreTextStyle.font=foundedItemsStyle.font;
		highScoreTextStyle.fontSize=18;
        highScoreTextStyle.normal.textColor = new Color(1,0.47f,0.03f,1);
		highScoreTextStyle.alignment    =TextAnchor.MiddleRight;
        highScoreTextStyle.stretchWidth = true;
        highScoreTextStyle.stretchHeight = false;
        highScoreTextStyle.imagePosition=ImagePosition.TextOnly;
        highScoreTextStyle.richText     =true;

        highScoreEndingTextStyle = new GUIStyle();
		highScoreEndingTextStyle.font=foundedItemsStyle.font;
		highScoreEndingTextStyle.fontSize=28;
        highScoreEndingTextStyle.normal.textColor=new Color(1,0.47f,0.03f,1);
        highScoreEndingTextStyle.alignment = TextAnchor.UpperCenter;
        highScoreEndingTextStyle.stretchWidth = true;
        highScoreEndingTextStyle.stretchHeight = false;
        highScoreEndingTextStyle.imagePosition = ImagePosition.TextOnly;
        highScoreEndingTextStyle.richText = true;

        highScoreEndingTextStyleSmall = new GUIStyle();
        highScoreEndingTextStyleSmall.font = foundedItemsStyle.font;
        highScoreEndingTextStyleSmall.fontSize = 24;
        highScoreEndingTextStyleSmall.normal.textColor = new Color(1, 1, 1, 1);
        highScoreEndingTextStyleSmall.alignment = TextAnchor.UpperCenter;
        highScoreEndingTextStyleSmall.stretchWidth = true;
        highScoreEndingTextStyleSmall.stretchHeight = false;
        highScoreEndingTextStyleSmall.imagePosition = ImagePosition.TextOnly;
        highScoreEndingTextStyleSmall.richText = true;

        highScoreEndingContentTextStyle = new GUIStyle();
        highScoreEndingContentTextStyle.font = foundedItemsStyle.font;
        highScoreEndingContentTextStyle.fontSize = 28;
        highScoreEndingContentTextStyle.normal.textColor = new Color(1, 1, 1, 1);
        highScoreEndingContentTextStyle.alignment = TextAnchor.UpperCenter;
        highScoreEndingContentTextStyle.stretchWidth = true;
        highScoreEndingContentTextStyle.stretchHeight = false;
        highScoreEndingContentTextStyle.imagePosition = ImagePosition.TextOnly;
        highScoreEndingContentTextStyle.richText = true;
		currentScore=ScoreHandler.Instance.GetHighScoreForLevel(currentLevelName);
		
		//Init RoundCompleted Rects
		// Centres a 256-wide panel in the area to the right of the quarter-width side menu. On a
		// 1280-wide screen this gives 320 + 480 - 128 = 672.
		HUDRoundCompletedRectPosXMain=menuOffsetX+Screen.width/4+(Screen.width-Screen.width/4)/2-128;
		// The title column is 128 wide, so it is centred with -64 where the 256-wide banner uses
		// -128.
		HUDRoundCompletedRectPosXHighScoreTitle=menuOffsetX+Screen.width/4+(Screen.width-Screen.width/4)/2-64;

		// Rows stack under the banner: with the banner at y 10 and 128 high, the four 32-high rows
		// start at 138, 170, 202 and 234.
		HUDRoundCompletedRectMain=new Rect(HUDRoundCompletedRectPosXMain,10,256,128);
		HUDRoundCompletedRectHighScore=new Rect(HUDRoundCompletedRectPosXHighScoreTitle,HUDRoundCompletedRectMain.y+HUDRoundCompletedRectMain.height,128,32);
		HUDRoundCompletedRectHighScoreSecond=new Rect(HUDRoundCompletedRectPosXHighScoreTitle,HUDRoundCompletedRectHighScore.y+HUDRoundCompletedRectHighScore.height,128,32);
        HUDRoundCompletedRectHighScoreThird = new Rect(HUDRoundCompletedRectPosXHighScoreTitle, HUDRoundCompletedRectHighScoreSecond.y + HUDRoundCompletedRectHighScoreSecond.height, 128, 32);
		HUDRoundCompletedRectHighScoreFourth = new Rect(HUDRoundCompletedRectPosXHighScoreTitle, HUDRoundCompletedRectHighScoreThird.y + HUDRoundCompletedRectHighScoreThird.height, 128, 32);
		
		//SetMainMenuMusic
		if(CanPlayBackgroundSound)
		{
			PlayBackgroundMusic(AUDIO_CLIP_BACKGROUND_MUSIC);
			audio.Play();
		}
		
		currentConnector=GetComponent<FacebookConnector>();
		effectSepia=GetComponent<SepiaToneEffect>();
		effectBlur=GetComponent<FastBloom>();
		effectAntiAliasing=GetComponent<AntialiasingAsPostEffect>();
		effectSSAO=GetComponent<SSAOEffect>();
		
		// Sepia stays off until OnGUI turns it on for the pause panel.
		if(effectSepia!=null)
			effectSepia.enabled=false;
		
		// Effects switched off in settings are destroyed, not only disabled, and their references
		// cleared.
		if(!SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableAntiAliasing))
		{
			Destroy(effectAntiAliasing);
			effectAntiAliasing=null;
		}
			
		
		if(!SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableSSAO))
		{
			Destroy(effectSSAO);
			effectSSAO=null;
		}
			
		
		// For 1920 x 1080 the ratios are 1.5 and 1.35, so targetAspect is 1.5.
		float scalewidth = Screen.width / OriginalDesignedWidth;
        float scaleheight = Screen.height / OrigianlDesignedHeight;
		if (scalewidth > scaleheight)
        {
            targetAspect = scalewidth;
        }
        else
        {
            targetAspect = scaleheight;
        }
		
		////Recalculate Post Facebook Button Xoordinate
		PostOnFaceBookButtonTexture_NW=Mathf.FloorToInt(PostOnFaceBookButtonTexture_OW*targetAspect);
		PostOnFaceBookButtonTexture_NH=Mathf.FloorToInt(PostOnFaceBookButtonTexture_OH*targetAspect);
		
		float X_Width=Screen.width-(menuOffsetX+Screen.width/4);
		// Centres the button in the area right of the side panel: for 1920 wide, 480 + 720 - 321.5
		// = 878.5.
		float XCoord=(menuOffsetX+Screen.width/4.0f+X_Width/2.0f)-PostOnFaceBookButtonTexture_NW/2.0f;
		
		// The high-score layout shows three rows and the default four, so the button goes 10
		// pixels under the third or fourth row: y 244 or 266 with the values above.
		Rect_PostOnFaceBookButtonTexture_HighScore=new Rect(XCoord,HUDRoundCompletedRectHighScoreThird.height+HUDRoundCompletedRectHighScoreThird.y+10,PostOnFaceBookButtonTexture_NW,PostOnFaceBookButtonTexture_NH);
		Rect_PostOnFaceBookButtonTexture_Default=new Rect(XCoord,HUDRoundCompletedRectHighScoreFourth.height+HUDRoundCompletedRectHighScoreFourth.y+10,PostOnFaceBookButtonTexture_NW,PostOnFaceBookButtonTexture_NH);
		
		// Fetches the player's current rank for this level without blocking Start.
		StartCoroutine(LoadRankAsync());
		
		LoadAchivementParametersOnStart();
		
		
		//StartUpCameraAnimationSeq
		StartupCameraAnimationTarget=GameObject.FindGameObjectsWithTag("CameraAnimationTarget");
		CameraAnimLookTo=GameObject.FindGameObjectWithTag("CameraAnimationLookTo");
		
		// The intro runs only when CameraAnimationTarget objects exist, and it needs
		// eraController, so a player must be present.
		if(StartupCameraAnimationTarget.Length>0)
		{
			IsStartupEffectRunning=true;
			eraController.LockCameraMovement();
			
			// Sorting by name fixes the flight order, so targets should be named in the order they
			// are to be visited.
			System.Array.Sort(StartupCameraAnimationTarget,delegate(GameObject x, GameObject y){
									return x.name.CompareTo(y.name);	});
			
			
			
			// One slot more than the targets, so the flight ends at the player.
			camera_transforms=new Transform[StartupCameraAnimationTarget.Length+1];
			for(int i=0;i<StartupCameraAnimationTarget.Length;i++)
			{
				camera_transforms[i]=StartupCameraAnimationTarget[i].transform;
			}
			
			camera_transforms[StartupCameraAnimationTarget.Length]=eraController.transform;
			
			if(StartCameraAnimationHideObjects!=null && StartCameraAnimationHideObjects.Length>0)
			{
				foreach(Transform x in StartCameraAnimationHideObjects)
				{
					x.gameObject.SetActive(false);
				}
			}
			
		}
		else if(effectBlur!=null)
		{
			Destroy(effectBlur);
			effectBlur=null;
		}
	}
	
	public void InitPlayer()
	{
		// Repeats the player lookup from Start, refreshing the model, controller and both joystick
		// references.
		EraModel=GameObject.FindGameObjectWithTag("Player");
		if(EraModel!=null)
		{
			eraController=(ThirdPersonControllerAdvanced)EraModel.GetComponent(typeof(ThirdPersonControllerAdvanced));
			eraJoyStick=eraController.GetOriginalJoyStick();
			EraJumpFireJoyStickController=EraModel.GetComponent(typeof(JoyStickController)) as JoyStickController;
		}
	}
	
	/// <summary>
	/// Called by iTween through the OnComplete message of the intro MoveTo.
	/// </summary>
	public void StartupAnimationCompleted()
	{
		IsStartupEffectRunning=false;
		eraController.ReleaseCameraMovement();
		
		// Clears iTween's static tween list, which holds every tween and not only the two intro
		// ones.
		iTween.tweens.Clear();
		
		if(effectBlur!=null)
		{
			Destroy(effectBlur);
			effectBlur=null;
		}
		
		// Objects hidden in Start for the flight are shown again.
		if(StartCameraAnimationHideObjects!=null && StartCameraAnimationHideObjects.Length>0)
		{
			foreach(Transform x in StartCameraAnimationHideObjects)
			{
				x.gameObject.SetActive(true);
			}
		}	
	}
	
	/// <summary>
	/// Receives the values of the intro ValueTo; after the bloom effect is destroyed, calls do
	/// nothing.
	/// </summary>
	public void UpdateBloomEffect(float newValue)
	{
		if(effectBlur!=null)
			effectBlur.intensity=newValue;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While the intro flight runs, the rest of Update is skipped: no pause key, no timer, no
		// score. lastRecordedSecond follows the clock, so the flight does not count against the level.
		if(IsStartupEffectRunning)
		{
			lastRecordedSecond=Time.time;
			if(!IsItweenAnimationIsRunning)
			{	
				
				// The camera follows camera_transforms linearly, taking StartCameraAnimationSpeed
				// seconds and always facing CameraAnimLookTo; iTween sends
				// StartupAnimationCompleted when it ends.
				iTween.MoveTo(gameObject,iTween.Hash("path",camera_transforms,
						"time",StartCameraAnimationSpeed,
						"delay",0,"easetype",iTween.EaseType.linear,
						"looptype",iTween.LoopType.none,"looktarget",
						CameraAnimLookTo.transform.position,"OnComplete","StartupAnimationCompleted"));
				
				// Bloom falls linearly from 2.5 to 0.5 and finishes one second before the flight.
				iTween.ValueTo(gameObject,iTween.Hash("time",StartCameraAnimationSpeed-1,"delay",0,"easetype",iTween.EaseType.linear,
				                                           "from",2.5f,"to",0.5f,"onupdatetarget",gameObject,"onupdate","UpdateBloomEffect"));
			 	
			}
			
			IsItweenAnimationIsRunning=true;
			
			return;
		}
		
		if(!isEnabled)
			return;
	
		// The pause toggle is ignored once the player has died, run out of time or finished.
		if(isDied==false
			&& isTimeUp==false
			&& isRoundCompleted==false)
		{
		// Escape, Menu or Q toggles pause. Update still runs at timeScale 0, so the key can also
		// resume.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) 
			|| Input.GetKeyDown(KeyCode.Q))
		{
			if(isPaused==false)
			{
				// Only stops the music, and input is blocked for one second from here.
				PlayBackgroundMusic(AUDIO_CLIP_PAUSED_MUSIC);
				
				isPaused=true;
				eraJoyStick.enabled=false;
			
				blockUserInputStartTime=Time.realtimeSinceStartup;
				
				if(currentChartBoostAD!=null)
				{
					// The interstitial is shown only for the ad, trial and XMAS versions, and only
					// if the component exists.
					if(SettingsManager.Instance.GetCurrentGameVersion()==GameVersion.AdVersion
						|| SettingsManager.Instance.GetCurrentGameVersion()==GameVersion.TrialVersion
						|| SettingsManager.Instance.GetCurrentGameVersion()==GameVersion.XMAS)
					currentChartBoostAD.ShowIntersitialAd();
				}
			}
			else
			{
				PlayBackgroundMusic(AUDIO_CLIP_BACKGROUND_MUSIC);
				ResetMenuAnimation();
			}
		}
		}
		
		
		// Runs on the Update after completion is flagged, because the completion block sits lower
		// in this method.
		if(isRoundCompleted==true
		&& isScoreSet==false)
		{
			//Calculate Score
			int currentScoreInt=ScoreHandler.CalculateScore(secondsForTheLevel,currentEllapsedSeconds);
			currentScoreInt+=extraScore;
			
			if(currentScore==null)
				currentScore=ScoreHandler.Instance.GetHighScoreForLevel(currentLevelName);
			
			// CurrentScore is set before the high-score check, so the end screen can show it
			// either way.
			currentScore.CurrentScore=currentScoreInt;
			//SetHighScore
			
			
			StartCoroutine(SaveScoreAndGetRankAsync(currentScoreInt));

            //SaveLeatherboard
            GoogleGamesController.Instance.SaveLeadboard(currentScoreInt);
			
			// Saved only when it beats the stored high score; an equal score is not saved and
			// counts as not new.
			if(currentScoreInt>currentScore.HighScore)
			{
				currentScore.HighScore=currentScoreInt;
				
				ScoreHandler.Instance.SaveScore(currentScore);
				newHighScore=true; 
			}
			
			//Post Score on Facebook
			if(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook))
			{
				if(newHighScore)
				{
					
					currentConnector.PostHighScoreAuto(ScoreHandler.GetFixedLevelName(currentLevelName),currentScoreInt);
				}
				else
				{
					currentConnector.PostScoreAuto(ScoreHandler.GetFixedLevelName(currentLevelName),currentScoreInt);
				}
			}
			
			isScoreSet=true;
		} 
		
		//InGameHUD
		if(isPaused==false && EraModel!=null)
		{	
			// Not advanced while paused, so neither the slide-in nor the panel counts against the
			// level.
			currentEllapsedSeconds=currentEllapsedSeconds+(Time.time-lastRecordedSecond);
			lastRecordedSecond=Time.time;
			
			// With 180 seconds and 90 elapsed: (180 - 90) * 1.37 is about 123 pixels.
			currentTimeWidth=(secondsForTheLevel-currentEllapsedSeconds)*currentTimeWidthScale;
			
			if(currentEllapsedSeconds>=secondsForTheLevel)
			{
				// Keeps an earlier block stamp if one is still pending.
				if(blockUserInputStartTime==0)
					blockUserInputStartTime=Time.realtimeSinceStartup;
				
				isPaused=true;
				isTimeUp=true;
				
				//Fail LoadLevel
				AchievementController.Instance.DieFromTime(Application.loadedLevelName);
				eraJoyStick.enabled=false;
				
			}
		}
		
		// A non-zero timeFinishGameAnimTime, set by findObject, turns into a completed and paused
		// round once.
		if(timeFinishGameAnimTime!=0 && !gameCompletedIsSet)
		{
			isRoundCompleted=true;
			isPaused=true;
			blockUserInputStartTime=Time.realtimeSinceStartup;
			
			if(eraJoyStick!=null)
				eraJoyStick.enabled=false;
			
			gameCompletedIsSet=true;
		}
	
		
	}
	
	
	public void AddExtraScore(int ScoreToAdd)
	{
		extraScore+=ScoreToAdd;
	}
	
	
	/// <summary>
	/// Index 1 only stops playback. Other indexes replace and restart the clip when background
	/// sound is allowed.
	/// </summary>
	void PlayBackgroundMusic(int audioClip)
	{
		if(audioClip==AUDIO_CLIP_PAUSED_MUSIC)
		{
			audio.Stop();
			return;
		}
		
		if(CanPlayBackgroundSound)
		{
			audio.Stop();
			audio.clip=backgroundMusicClips[audioClip];
			audio.Play();
		}
		
	}
	
	/// <summary>
	/// OnGUI may run several times per frame, so the slide and the click checks below can run more
	/// than once per frame.
	/// </summary>
	void OnGUI ()
	{
		if(isPaused)
		{	
				if(effectSepia!=null && effectSepia.enabled==false)
				{
					effectSepia.enabled=true;
				}
				
				if(menuAnimationBegun==false)
				{
					// The panel starts one screen width to the left.
					menuOffsetX=-Screen.width;
					menuAnimationBegun=true;
				}

				if(menuOffsetX<0)
				{
					// At 1000 pixels per second of deltaTime, a 1280-wide screen slides in in
					// about 1.3 seconds.
					menuOffsetX+=Time.deltaTime*1000f;
				}
				else if(menuOffsetX>0)
				{
					menuOffsetX=0;
					// Once the panel passes 0 it is snapped into place and the game is frozen.
					Time.timeScale=0;
				}
				
				DrawPausedMenu();
				DetectMenuClick();
		}
		else
		{
			if(effectSepia!=null && effectSepia.enabled==true)
			{
				// Sepia stays on for two seconds of game time after resuming before the coroutine
				// turns it off.
				StartCoroutine(WaitAndDisableSephia(2));
			}
			
			if(EraModel!=null)
			{
				// The HUD is drawn only while a player exists.
				DrawInGameHUD();
			}
		}
		
	}
	
	private void LoadAchivementParametersOnStart()
	{
		// Hands the achievement controller every chest and barrel found in the scene, each paired
		// with the current time.
		ChestParticles[] levelChests=(ChestParticles[])FindObjectsOfType(typeof(ChestParticles));
		
		
		BarelExplosion[] barelObjectsAll=(BarelExplosion[])FindObjectsOfType(typeof(BarelExplosion));
		List<AchivementAction<BarelExplosion>> barelActions=new List<AchivementAction<BarelExplosion>>();
		foreach(BarelExplosion barel in barelObjectsAll)
		{
			barelActions.Add(new AchivementAction<BarelExplosion>(barel,Time.time));
		}
		
		
		List<AchivementAction<ChestParticles>> chestActions=new List<AchivementAction<ChestParticles>>();
		foreach(ChestParticles chest in levelChests)
		{
			chestActions.Add(new AchivementAction<ChestParticles>(chest,Time.time));
		}
		
		
		AchievementController.Instance.LoadLevel(Application.loadedLevelName,barelActions,chestActions);
	}
	
	
	/// <summary>
	/// Touch positions count y from the bottom and GUI rectangles from the top, so y is flipped
	/// before testing.
	/// </summary>
	private void DetectAndClickHighScoreButton(Vector2 mousePosition,Touch currentTouch)
	{
		//HighScore Button
			if(isRoundCompleted==true && PostOnFacebookButtonClicked==false
				&& SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook))
				{
					if(newHighScore)
					{
						if(Rect_PostOnFaceBookButtonTexture_HighScore.Contains(new Vector2(currentTouch.position.x,Screen.height-currentTouch.position.y)) ||
								Rect_PostOnFaceBookButtonTexture_HighScore.Contains(mousePosition))
							{
								
								PostOnFacebookButtonClicked=true;
								// The flag set here hides the button and stops further posts.
								currentConnector.PostHighScoreManual(ScoreHandler.GetFixedLevelName(currentLevelName),currentScore.CurrentScore);
							}
					}
					else
					{
						if(Rect_PostOnFaceBookButtonTexture_Default.Contains(new Vector2(currentTouch.position.x,Screen.height-currentTouch.position.y)) ||
								Rect_PostOnFaceBookButtonTexture_Default.Contains(mousePosition))
							{
								
								PostOnFacebookButtonClicked=true;
								currentConnector.PostScoreManual(ScoreHandler.GetFixedLevelName(currentLevelName),currentScore.CurrentScore);
							}
					}
				}
	}
	
	/// <summary>
	/// Alive and not finished: Continue. Finished: next level. Dead or out of time: Restart,
	/// matching the labels DrawPausedMenu draws.
	/// </summary>
	private void DetectAndClickFirstPausedMenuItemButton(Vector2 mousePosition,Touch currentTouch)
	{
		//Reset Level
			if(RectFirstButton.Contains(new Vector2(currentTouch.position.x,Screen.height-currentTouch.position.y)) ||
				RectFirstButton.Contains(mousePosition))
				{
					if(playerIsDead()==false)
					{
						if(isRoundCompleted==false)
							ButtonClickContinue();
						else
							ButtonClickLoadNextLevel();
					}
					else
					{
						ButtonClickRestart();
					}
				}
	}

	private bool ButtonClickIsAvailable()
	{
		// Example: a block stamped at 10.0 rejects clicks until realtime passes 11.0, then is
		// cleared to 0.
		if(blockUserInputStartTime!=0)
		{
			if(blockUserInputStartTime+1>=Time.realtimeSinceStartup)
			{
				return false;
			}
			else
			{
				blockUserInputStartTime=0;
				return true;
			}
		}
		else
			return true;
	}

	private void DetectMenuClick()
	{
		if(ButtonClickIsAvailable()==false)
		{
			return;
		}
		
		Vector2 mousePosition=Vector2.zero;
		if(Input.GetMouseButtonDown(0))
		{
			// Mouse y is flipped to GUI coordinates, and the position stays zero when no button
			// was pressed this frame.
			mousePosition=new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
		}
		
		if(Input.touchCount!=0 || mousePosition!=Vector2.zero)
		{
		// When only the mouse was clicked, a default Touch with position zero is tested alongside
		// it.
		Touch currentTouch=new Touch();
		if(Input.touchCount!=0)
			currentTouch=Input.GetTouch(0);
		
			
			
			// Every handler tests the same input, so overlapping rectangles would all fire.
			DetectAndClickHighScoreButton(mousePosition,currentTouch);
			DetectAndClickFirstPausedMenuItemButton(mousePosition,currentTouch);
			
			//Main Menu
			if(RectSecondButton.Contains(new Vector2(currentTouch.position.x,Screen.height-currentTouch.position.y)) ||
				RectSecondButton.Contains(mousePosition))
			{
				// Second slot: Restart while alive, Main Menu after death or time-up.
				if(playerIsDead()==false)
				{
					ButtonClickRestart();
				}
				else
				{
					ButtonClicMainMenu();
				}
			}
			
			if(RectThirdButton.Contains(new Vector2(currentTouch.position.x,Screen.height-currentTouch.position.y)) ||
				RectThirdButton.Contains(mousePosition))
			{
				// The third slot only exists while the player is alive.
				if(playerIsDead()==false)
					ButtonClicMainMenu();
			}
			
		}
	}
	
	void ButtonClickContinue()
	{
		PlayBackgroundMusic(AUDIO_CLIP_BACKGROUND_MUSIC);
		ResetMenuAnimation();
	}
	
	void ButtonClickRestart()
	{
		// Reloads the current scene; Start then resets the time scale and all state.
		Application.LoadLevel(Application.loadedLevel);	
	}
	
	void ButtonClicMainMenu()
	{
		if(isMainMenuClicked==false)
		{
			// The XMAS version returns to the main menu, others to the level selector.
			if(SettingsManager.Instance.GetCurrentGameVersion()==GameVersion.XMAS)
			{
				Application.LoadLevel("menu_main");
			}
			else
			{
				Application.LoadLevel("menu_level_selector");
			}
			
			isMainMenuClicked=true;
		}
	}
	
	void ButtonClickLoadNextLevel()
	{
		// Loads the launcher scene; the next level name was given to the SceneLoaderEngine in
		// Start.
		Application.LoadLevel("launcher");
	}
	
	void ResetMenuAnimation()
	{
		isPaused=false;
		// Requires the player joystick to exist.
		eraJoyStick.enabled=true;
		
		menuAnimationBegun=false;
		menuOffsetX=0f;
		Time.timeScale=1;
		// The time the menu was open is not counted against the level.
		lastRecordedSecond=Time.time;
	}
	
	bool playerIsDead()
	{
		return isTimeUp || isDied;	
	} 
	
	void DrawPausedMenu()
	{
		// The time-up text is skipped after death, since setDied clears isTimeUp.
		if(isTimeUp && !isDied)
		{
			float CenteredpausedTextureX=menuOffsetX+Screen.width/4+(Screen.width-Screen.width/4)/2-250;
			GUI.DrawTexture(new Rect(CenteredpausedTextureX,Screen.height/2-50,500,100),timeUpTexture);
		}
		
		if(isDied)
		{
			float CenteredpausedTextureX=menuOffsetX+Screen.width/4+(Screen.width-Screen.width/4)/2-250;
			GUI.DrawTexture(new Rect(CenteredpausedTextureX,Screen.height/2-50,500,100),diedTextTexture);
		}
		
		if(isRoundCompleted==true)
		{
			// The jump and fire pads are switched off on every draw of the completed screen.
			EraJumpFireJoyStickController.GetCurrentFirePad().enabled=false;
			EraJumpFireJoyStickController.GetCurrentJumpPad().enabled=false;
			
			GUI.DrawTexture(HUDRoundCompletedRectMain,levelCompletedTexture);
			if(newHighScore)
			{
				GUI.Label(HUDRoundCompletedRectHighScore,"New Highscore",highScoreEndingTextStyle);
				GUI.Label(HUDRoundCompletedRectHighScoreSecond,currentScore.HighScore.ToString(),highScoreEndingContentTextStyle);
				GUI.Label(HUDRoundCompletedRectHighScoreThird, "Global Rank: #" + current_rank_string, highScoreEndingTextStyleSmall);
			}
			else
			{
				// The high-score branch uses its styles without checks, and this branch logs a
				// warning if a style is missing.
				if(highScoreEndingTextStyle!=null)
				GUI.Label(HUDRoundCompletedRectHighScore,"Your Score",highScoreEndingTextStyle);
				else
					Debug.LogWarning("Wrong Variables Recieved");
				if(highScoreEndingContentTextStyle!=null)
				GUI.Label(HUDRoundCompletedRectHighScoreSecond,currentScore.CurrentScore.ToString(),highScoreEndingContentTextStyle);
				else
					Debug.LogWarning("Wrong Variables Recieved");
				if(highScoreEndingTextStyle!=null)
				GUI.Label(HUDRoundCompletedRectHighScoreThird,"Highscore: "+currentScore.HighScore.ToString(),highScoreEndingTextStyle);
				else
					Debug.LogWarning("Wrong Variables Recieved");
				GUI.Label(HUDRoundCompletedRectHighScoreFourth, "Global Rank: #" + current_rank_string, highScoreEndingTextStyleSmall);
			}
		}
		
		
		// Side panel background and level title slide with menuOffsetX; the button icons use their
		// fixed rectangles.
		GUI.DrawTexture(new Rect(menuOffsetX,0,Screen.width/4,Screen.height),pauseMenuBGTexture,ScaleMode.StretchToFill);
		GUI.Label(new Rect(menuOffsetX,10,Screen.width/4,100),"Level\n"+ScoreHandler.GetFixedLevelName(Application.loadedLevelName),PauseMenuTitleStyle);
		if(!playerIsDead())
		{
			//Buttons
			GUI.DrawTexture(RectFirstButton,ButtonContinue);
			GUI.Label(new Rect(menuOffsetX+90,120,Screen.width/4-90,60),"Continue",PauseMenuItemStyle);
			
			GUI.DrawTexture(RectSecondButton,ButtonRestart);
			GUI.Label(new Rect(menuOffsetX+90,190,Screen.width/4-90,60),"Restart",PauseMenuItemStyle);
			
			GUI.DrawTexture(RectThirdButton,ButtonMenu);
			GUI.Label(new Rect(menuOffsetX+90,260,Screen.width/4-90,60),"Main Menu",PauseMenuItemStyle);
			
		}
		else
		{
			//Draw Buttons
			//Restart
			GUI.DrawTexture(RectFirstButton,ButtonRestart);
			GUI.Label(new Rect(menuOffsetX+90,120,Screen.width/4-90,60),"Restart",PauseMenuItemStyle);
			//MainMenu
			GUI.DrawTexture(RectSecondButton,ButtonMenu);
			GUI.Label(new Rect(menuOffsetX+90,190,Screen.width/4-90,60),"Main Menu",PauseMenuItemStyle);
			
			
		}
		
		
		// Divider under the title, then the tint over the rest of the screen.
		GUI.DrawTexture(new Rect(menuOffsetX+10,100,Screen.width/4-20,5),fadeTexture);
		GUI.DrawTexture(new Rect(menuOffsetX+Screen.width/4,0,Screen.width-Screen.width/4,Screen.height),fadeTexture);
		
		//Post on Facebook if Round Completed
		if(isRoundCompleted==true && PostOnFacebookButtonClicked==false
			&& SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook))
		{
			// Resets the GUI colour so the share button draws at full opacity.
			GUI.color=new Color(1,1,1,1);
			if(newHighScore)
			{
				GUI.DrawTexture(Rect_PostOnFaceBookButtonTexture_HighScore,PostOnFaceBookButtonTexture);
			}
			else
			{
				GUI.DrawTexture(Rect_PostOnFaceBookButtonTexture_Default,PostOnFaceBookButtonTexture);
			}
		}
		
		
	}
	
	void DrawInGameHUD()
	{
		// Rebuilt every draw; "N/A" is shown until a positive high score exists.
		highScoreDisplayHelperString="HighScore: ";
		if(currentScore!=null && currentScore.HighScore>0)
		{
			highScoreDisplayHelperString+=currentScore.HighScore.ToString();
		}
		else
		{
			highScoreDisplayHelperString+=" N/A";
		}
		
		foundedItemsStyle.fontSize=18;
		
		GUI.Label(new Rect(10,10,80,20),"Time Left",timeLeftStyle);
		GUI.DrawTexture(new Rect(90,5,250,25),guiTextureBackgroundTimeSlider);
		// The fill width comes from Update; at the start it is 246 and fills the frame.
		GUI.DrawTexture(new Rect(92,7,currentTimeWidth,21),guiTextureCurrentTimeSlider);
        if (current_rank_string != null && highScoreTextStyle != null && highScoreDisplayHelperString != null)
        {
            GUI.Label(new Rect(Screen.width - 60, 10, 50, 30), "Global Rank: #" + current_rank_string, highScoreTextStyle);
            GUI.Label(new Rect(Screen.width - 60, 30, 50, 30), highScoreDisplayHelperString, highScoreTextStyle);
        }
		
		// The XMAS version labels the counter as gifts instead of keys.
		if(SettingsManager.Instance.GetCurrentGameVersion()==GameVersion.XMAS)
		{
			GUI.Label( new Rect(Screen.width-60,50,50,30),"Founded Gifts: "+foundedChestsCount+" / "+RequiredChests,foundedItemsStyle);
		}
		else
		{
			GUI.Label( new Rect(Screen.width-60,50,50,30),"Founded Keys: "+foundedChestsCount+" / "+RequiredChests,foundedItemsStyle);
		}
		
		
		AnimateChestFound();
		AnimateExtraSpeedAnim();
		AnimateExtraTimeAnim();
	}
	
	private void AnimateChestFound()
	{
		// After the last required chest the banner shows findDoorTexture.
		Texture textureToDraw=foundChestTexture;
		if(foundedChestsCount==RequiredChests)
			textureToDraw=findDoorTexture;
		
		if(playChestFoundAnimation==false)
		{
			return;	
		}
		
		// Grows at 200 pixels per second until it reaches 256, about 1.3 seconds, then stops and
		// resets.
		if(currentChestFoundAnimWidth>=256)
		{
			playChestFoundAnimation=false;
			currentChestFoundAnimWidth=0;
		}
		else
		{
			currentChestFoundAnimWidth+=Time.deltaTime*200;	
		}
		
		// Centred horizontally, so the banner opens outward from the middle.
		GUI.DrawTexture(new Rect(Screen.width/2-currentChestFoundAnimWidth/2f,20,currentChestFoundAnimWidth,128),textureToDraw);
		
	}
	
	private void AnimateExtraSpeedAnim()
	{
		if(playExtraSpeedAnimation==false)
		{
			return;	
		}
		
		// Same growth and reset as AnimateChestFound, using the shared width.
		if(currentChestFoundAnimWidth>=256)
		{
			playExtraSpeedAnimation=false;
			currentChestFoundAnimWidth=0;
		}
		else
		{
			currentChestFoundAnimWidth+=Time.deltaTime*200;	
		}
		
		GUI.DrawTexture(new Rect(Screen.width/2-currentChestFoundAnimWidth/2f,20,currentChestFoundAnimWidth,128),extraSpeedTexture);
		
	}
	
	private void AnimateExtraTimeAnim()
	{
		if(playExtraTimeAnimation==false)
		{
			return;	
		}
		
		// Same growth and reset as AnimateChestFound, using the shared width.
		if(currentChestFoundAnimWidth>=256)
		{
			playExtraTimeAnimation=false;
			currentChestFoundAnimWidth=0;
		}
		else
		{
			currentChestFoundAnimWidth+=Time.deltaTime*200;	
		}
		
		GUI.DrawTexture(new Rect(Screen.width/2-currentChestFoundAnimWidth/2f,20,currentChestFoundAnimWidth,128),extraTimeTexture);
		
	}
	
	public void notifyHandlerFromExtraSpeed()
	{
		// Each extra-speed pickup adds 2500 to the final score and plays sound clip 0.
		AddExtraScore(2500);
		playExtraSpeedAnimation=true;
		
		if(CanPlaySoundEffect)
		{
			eraController.eraSoundController.PlayAudioClip(0);
		}
		
	}
	
	public void notifyHandlerFromExtraTime(float extraTime)
	{
		AddExtraScore(2500);	
		// extraTime is a percentage of the level length: 10 on a 180-second level removes 18
		// seconds, never going below 0.
		currentEllapsedSeconds=currentEllapsedSeconds-(secondsForTheLevel*(extraTime/100f));
		if(currentEllapsedSeconds<0)
			currentEllapsedSeconds=0;
		
		playExtraTimeAnimation=true;
		
		if(CanPlaySoundEffect)
		{
			eraController.eraSoundController.PlayAudioClip(0);
		}
		
	}
	
	public void findObject(string uniqueID,GameObject sender)
	{
		// An empty uniqueID finishes the level only when the count equals RequiredChests;
		// otherwise the call does nothing.
		if(uniqueID==string.Empty)
		{
			if(foundedChestsCount==RequiredChests)
			{
				foreach(GameObject x in foundedChests)
				{
					Destroy(x);	
				}
				
				// Update reads this non-zero time as the completion signal.
				timeFinishGameAnimTime=Time.time;
				AchievementController.Instance.CompleteLevel(Application.loadedLevelName);
			}
		}
		else
		{
			//Send Message to Achievement Controller
			ChestParticles chest=(ChestParticles)sender.GetComponent(typeof(ChestParticles));
			// The sender must carry a ChestParticles component.
			AchievementController.Instance.CollectChest(chest);
			
			
			// No check is made for a sender already counted, so each call adds one.
			foundedChests.Add(sender);
			foundedChestsCount++;
			playChestFoundAnimation=true;
			
			if(CanPlaySoundEffect)
			{
				eraController.eraSoundController.PlayAudioClip(4);
			}
			
			// Removes the chest's children tagged PathFinderHelper.
			foreach(Transform child in sender.transform)
			{
				if(child.tag=="PathFinderHelper")
				{
					GameObject.Destroy(child.gameObject);	
				}
			}
			// The end effect spawns at the player when the count reaches RequiredChests exactly.
			if(foundedChestsCount==RequiredChests)
			{
				Instantiate(EndEffectPrefab,EraModel.transform.position,EraModel.transform.rotation);
			}
		}
	}
	
	
	
	public void setDied(DeathTypeEnum currentDeathType,float speedOfFalling)
	{
		// Only the first death is handled.
		if(isDied==true)
			return;
		
		blockUserInputStartTime=Time.realtimeSinceStartup;
		
		isDied=true;
		isPaused=true;
		// Clears time-up so DrawPausedMenu shows only the death text.
		isTimeUp=false;
		
		// A falling death picks the achievement by speed: -30 counts as an ordinary fall, and -38
		// or -40 as the highest-place variant.
		if(currentDeathType==DeathTypeEnum.FallToHigh && speedOfFalling>-38)
			AchievementController.Instance.DieFromFalling(Application.loadedLevelName);
		
		if(currentDeathType==DeathTypeEnum.FallToHigh && speedOfFalling<=-38)
			AchievementController.Instance.DieFromFallingFromHighestPlace(Application.loadedLevelName);
		
		
		if(currentDeathType==DeathTypeEnum.Lava)
			AchievementController.Instance.DieFromLava(Application.loadedLevelName);
		
		// Requires the player joystick to exist.
		eraJoyStick.enabled=false;
	}
	
	
	public int getFoundedChests()
	{
		return foundedChestsCount;
	}

    IEnumerator LoadRankAsync()
    {
        string _url = SettingsManager.Instance.BuildGetRankURL(ScoreHandler.GetFixedLevelName(Application.loadedLevelName));
        WWW stream = new WWW(_url);
        // Polls once per frame until the request finishes.
        while (!stream.isDone)
        {
            yield return null;
        }

        int _Rank = 0;
        // TryParse leaves 0 on a reply that is not a number, so the rank string stays unchanged.
        int.TryParse(stream.text, out _Rank);

        if (_Rank > 0)
            current_rank_string = _Rank.ToString();
    }

    /// <summary>
    /// Submits the score for this level; the reply is read as the new rank.
    /// </summary>
    IEnumerator SaveScoreAndGetRankAsync(int Score)
    {
        string _url = SettingsManager.Instance.BuildSetRankURL(ScoreHandler.GetFixedLevelName(Application.loadedLevelName), Score);
        WWW stream = new WWW(_url);
        while (!stream.isDone)
        {
            yield return null;
        }
        // The reply is parsed strictly, and only a positive rank replaces the shown one.
        int _Rank = int.Parse(stream.text);

        if (_Rank > 0)
            current_rank_string = _Rank.ToString();
    }
	
	IEnumerator WaitAndDisableSephia(float waitTime)
	{
		// Waits in scaled time before turning the sepia effect off.
		yield return new WaitForSeconds(waitTime);
		effectSepia.enabled=false;
	}
}
