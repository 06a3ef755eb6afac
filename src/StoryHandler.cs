/*
 * Plays a five-image intro story, drawn with OnGUI, and then starts the first level. Awake scales
 * every element from a 1280x800 layout to the screen and places the picture rects, with story 1 on
 * screen and the others waiting off the right edge. Each Update reads input, slides the current
 * and next pictures left after a tap, and pulses the begin button. CURRENT_STORY and
 * isNextStoryAnimationOn are shared by the input, animation and drawing methods. On the last
 * picture, a hit on the begin or next button either goes back to the main menu or, after a short
 * delay, loads the level named through SceneLoaderEngine.
 */
using UnityEngine;
using System.Collections;

public class StoryHandler : MonoBehaviour
{
	#region constants
	
	/// <summary>
	/// Values that CURRENT_STORY steps through, from 0 to 4, one for each picture.
	/// </summary>
	private const int STORY_1 = 0;
	private const int STORY_2 = 1;
	private const int STORY_3 = 2;
	private const int STORY_4 = 3;
	private const int STORY_5 = 4;
	
	#endregion
	
	#region members
	
	public int AnimationSpeed = 500;
	public Texture Story_1_Texture;
	public Texture Story_2_Texture;
	public Texture Story_3_Texture;
	public Texture Story_4_Texture;
	public Texture Story_5_Texture;
	
	public Texture Story_1_Desc;
	public Texture Story_2_Desc;
	public Texture Story_3_Desc;
	public Texture Story_4_Desc;
	public Texture Story_5_Desc;
	
	public Texture ButtonNextTexture;
	public Texture ButtonBeginJurneyTexture;
	
	public Texture LogoTexture;
	public Texture LoadingFirstLevelTexture;
	
	public string nextLevelToLoad = "01_01";
	
	/// <summary>
	/// OW/OH sizes are in the 1280x800 reference layout; Awake multiplies them by targetAspect into
	/// the matching NW/NH fields.
	/// </summary>
	public float StoryImageOW = 1280;
	public float StoryImageOH = 800;
	
	public float ButtonBeginJurneyOW = 400;
	public float ButtonBeginJurneyOH = 200;
	
	public float LogoTextureOW = 250;
	public float LogoTextureOH = 128;
	
	public float ButtonNextStoryOW = 145;
	public float ButtonNextStoryOH = 145;
	
	public float LoadingFirstLevelOW = 590;
	public float LoadingFirstLevelOH = 135;
	
	/// <summary>
	/// The larger of the two screen-to-reference ratios, set in Awake and reused by
	/// AnimateBeginButton for the button's size limits.
	/// </summary>
	float targetAspect = 1.0f;
	float StoryRectAnimLength = 1.5f;
	
	float ButtonBeginJurneyNW;
	float ButtonBeginJurneyNH;
	
	float LogoTextureNW;
	float LogoTextureNH;
	
	float ButtonNextStoryNW;
	float ButtonNextStoryNH;
	
	float LoadingFirstLevelNW;
	float LoadingFirstLevelNH;
	
	/// <summary>
	/// Stays null if no SceneLoader object exists; LoadFirstLevelDelayed then falls back to the
	/// main menu.
	/// </summary>
	SceneLoaderEngine engine;
	
	int BeginJurneyAnimationDirection = 1; // 1 - увеличивается, 0 - уменьшается
	
	/// <summary>
	/// Seconds after Awake during which DetectMenuClick ignores all input.
	/// </summary>
	float timeToWaitForTouch = 0.5f;
	
	Rect rect_story_1;
	Rect rect_story_2;
	Rect rect_story_3;
	Rect rect_story_4;
	Rect rect_story_5;
	
	Rect rectButtonBeginJurney;
	
	int CURRENT_STORY;
	
	/// <summary>
	/// True while the current picture and the next one are sliding left; StoryRectAnimBeginTime is
	/// when the slide started, and 0 means no slide has started yet.
	/// </summary>
	bool isNextStoryAnimationOn;
	float StoryRectAnimBeginTime;
	
	float BeginJurneyHelperNewWidth;
	bool showBeginJurneyButton = false;
	
	Rect rectButtonNextContainer;
	
	/// <summary>
	/// Set once when the player asks to start; it swaps the begin button for the loading texture,
	/// stops the pulse and blocks a second load.
	/// </summary>
	bool DrawLoadingTextInsteadOfButton = false;
	
	float levelLoadedAt = 0;
	
	/// <summary>
	/// Reference sizes of the description images, scaled by targetAspect like the public sizes.
	/// </summary>
	float story_1_desc_OW = 836;
	float story_1_desc_OH = 40;
	
	float story_2_desc_OW = 410;
	float story_2_desc_OH = 40;
	
	float story_3_desc_OW = 857;
	float story_3_desc_OH = 40;
	
	float story_4_desc_OW = 790;
	float story_4_desc_OH = 40;
	
	float story_5_desc_OW = 625;
	float story_5_desc_OH = 40;
	
	float story_1_desc_NW;
	float story_1_desc_NH;
	
	float story_2_desc_NW;
	float story_2_desc_NH;
	
	float story_3_desc_NW;
	float story_3_desc_NH;
	
	float story_4_desc_NW;
	float story_4_desc_NH;
	
	float story_5_desc_NW;
	float story_5_desc_NH;
	
	Rect rect_story_1_desc;
	Rect rect_story_2_desc;
	Rect rect_story_3_desc;
	Rect rect_story_4_desc;
	Rect rect_story_5_desc;
	
	#endregion
	
	void Awake()
	{
		GameObject obj = GameObject.Find("SceneLoader");
		
		if(obj != null)
		{
			engine = (SceneLoaderEngine) obj.GetComponent(typeof(SceneLoaderEngine));
			// The level name is stored in the loader here and read back by LoadFirstLevelDelayed.
			engine.setLevelNameToLoad(nextLevelToLoad);
		}
		
		// get aspects
		float targetaspectH = Screen.width / StoryImageOW;
		float targetaspectV = Screen.height / StoryImageOH;
		
		// get max aspect of two
		if ( targetaspectH > targetaspectV )
		{
			targetAspect = targetaspectH;
		}
		else
		{
			targetAspect = targetaspectV;
		}
		
		// The larger ratio is used so the layout is never scaled smaller than needed to fill the
		// screen; at 1920x1080 the ratios are 1.5 and 1.35, so targetAspect is 1.5 and the begin
		// button becomes 600x300.
		ButtonBeginJurneyNW = Mathf.FloorToInt(ButtonBeginJurneyOW * targetAspect);
		ButtonBeginJurneyNH = Mathf.FloorToInt(ButtonBeginJurneyOH * targetAspect);
		
		LogoTextureNW = Mathf.FloorToInt(LogoTextureOW * targetAspect);
		LogoTextureNH = Mathf.FloorToInt(LogoTextureOH * targetAspect);
		
		ButtonNextStoryNW = Mathf.FloorToInt(ButtonNextStoryOW * targetAspect);
		ButtonNextStoryNH = Mathf.FloorToInt(ButtonNextStoryOH * targetAspect);
		
		LoadingFirstLevelNW = Mathf.FloorToInt(LoadingFirstLevelOW * targetAspect);
		LoadingFirstLevelNH = Mathf.FloorToInt(LoadingFirstLevelOH * targetAspect);
		
		story_1_desc_NW = Mathf.FloorToInt(story_1_desc_OW * targetAspect);
		story_1_desc_NH = Mathf.FloorToInt(story_1_desc_OH * targetAspect);
		
		story_2_desc_NW = Mathf.FloorToInt(story_2_desc_OW * targetAspect);
		story_2_desc_NH = Mathf.FloorToInt(story_2_desc_OH * targetAspect);
		
		story_3_desc_NW = Mathf.FloorToInt(story_3_desc_OW * targetAspect);
		story_3_desc_NH = Mathf.FloorToInt(story_3_desc_OH * targetAspect);
		
		story_4_desc_NW = Mathf.FloorToInt(story_4_desc_OW * targetAspect);
		story_4_desc_NH = Mathf.FloorToInt(story_4_desc_OH * targetAspect);
		
		story_5_desc_NW = Mathf.FloorToInt(story_5_desc_OW * targetAspect);
		story_5_desc_NH = Mathf.FloorToInt(story_5_desc_OH * targetAspect);
		
		
		// Story 1 starts full-screen at x=0, and the rest wait one screen width to the right, from
		// where AnimateStoryRects slides them in.
		rect_story_1 = new Rect(0, 0, Screen.width, Screen.height);
		rect_story_2 = new Rect(Screen.width, 0, Screen.width, Screen.height);
		rect_story_3 = new Rect(Screen.width, 0, Screen.width, Screen.height);
		rect_story_4 = new Rect(Screen.width, 0, Screen.width, Screen.height);
		rect_story_5 = new Rect(Screen.width, 0, Screen.width, Screen.height);
		
		
		// Each description sits in the top-right corner with a 5-pixel margin from the top and
		// right edges.
		rect_story_1_desc = new Rect((Screen.width - (story_1_desc_NW) - 5), 5, story_1_desc_NW, story_1_desc_NH);	
		rect_story_2_desc = new Rect((Screen.width - (story_2_desc_NW) - 5), 5, story_2_desc_NW, story_2_desc_NH);	
		rect_story_3_desc = new Rect((Screen.width - (story_3_desc_NW) - 5), 5, story_3_desc_NW, story_3_desc_NH);	
		rect_story_4_desc = new Rect((Screen.width - (story_4_desc_NW) - 5), 5, story_4_desc_NW, story_4_desc_NH);	
		rect_story_5_desc = new Rect((Screen.width - (story_5_desc_NW) - 5), 5, story_5_desc_NW, story_5_desc_NH);	
		
		CURRENT_STORY = STORY_1;
		
		
		// The begin button is centred on screen; AnimateBeginButton later changes only its width
		// and x.
		rectButtonBeginJurney = new Rect( (Screen.width / 2) - ButtonBeginJurneyNW / 2 , (Screen.height / 2) - (ButtonBeginJurneyNH / 2), ButtonBeginJurneyNW, ButtonBeginJurneyNH);

		// The next button sits in the bottom-left corner, 20 pixels from the left and bottom
		// edges.
		rectButtonNextContainer 	= new Rect(20, (Screen.height - 20) - ButtonNextStoryNH, ButtonNextStoryNW, ButtonNextStoryNH);
		
		// Start of the input grace period checked by DetectMenuClick.
		levelLoadedAt = Time.time;
		
			// Pictures 2 to 5 are loaded from Resources and replace whatever was assigned in the
			// inspector; picture 1 comes only from the inspector.
			Story_2_Texture			= Resources.Load("story/story_2_final") as Texture;
			Story_3_Texture			= Resources.Load("Story/story_3_final") as Texture;
			Story_4_Texture			= Resources.Load("Story/story_4_final") as Texture;
			Story_5_Texture			= Resources.Load("Story/story_5_final") as Texture;
	}

	void Update()
	{
		DetectMenuClick();
	    AnimateStoryRects();
		AnimateBeginButton();
		
		// Once the last picture is reached, the begin button becomes visible one second later,
		// when the coroutine sets showBeginJurneyButton.
		if(!showBeginJurneyButton && CURRENT_STORY == STORY_5)
		{
			StartCoroutine( DisplayBeginJurneyButton() );
		}
	}
	
	private void DetectMenuClick()
	{
		// Example: with the scene loaded at t=2.0, input is ignored until t=2.5.
		if(levelLoadedAt + timeToWaitForTouch > Time.time){
			return;
		}
		
		// Escape returns to the main menu only when the story was opened from there; the flag is
		// cleared first.
		if(Input.GetKeyDown(KeyCode.Escape) && SettingsManager.Instance.TempIsLoadedFromMainMenu)
		{
			SettingsManager.Instance.TempIsLoadedFromMainMenu = false;
			Application.LoadLevel("menu_main");
		}
		
		// Если нажат экран
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
		{
			// если не в области меню - перейти в следующий кусок истории
			
			if(CURRENT_STORY != STORY_5)
			{
				// Any held touch or click on pictures 1 to 4 asks for the next slide;
				// SetAnimateStoryRectsState ignores repeats while a slide is recent.
				SetAnimateStoryRectsState();
			}
			else
			{
			    bool loadFirstLevel = false;
				
				if (Input.GetMouseButtonDown(0)) 
			    {			
					// Mouse y counts up from the bottom but GUI rects count down from the top, so
					// y is flipped before the hit test.
					Vector2 pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
					
					if(rectButtonBeginJurney.Contains(pos) || rectButtonNextContainer.Contains(pos))
					{
						if(SettingsManager.Instance.TempIsLoadedFromMainMenu)
						{
							Application.LoadLevel("menu_main");
							return;
						}
						else
						{
							loadFirstLevel = true;
						}
					}
			    }
					
				// Touches count only when the finger lifts, while the mouse counts on press.
				if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
				{
					Vector2 touchPos = new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y);
					
					if(rectButtonBeginJurney.Contains( touchPos ) || rectButtonNextContainer.Contains( touchPos ))
					{
						if(!SettingsManager.Instance.TempIsLoadedFromMainMenu)
						{
							loadFirstLevel = true;
						}
						else
						{
							Application.LoadLevel("menu_main");
							return;
						}
					}
				}
				
				// The loading flag makes sure the delayed load starts once, even if clicks or
				// touches keep coming.
				if(loadFirstLevel && !DrawLoadingTextInsteadOfButton && !SettingsManager.Instance.TempIsLoadedFromMainMenu)
				{
					DrawLoadingTextInsteadOfButton = true;
				    StartCoroutine( LoadFirstLevelDelayed() );
				}	
			}
		}
	}
	
	private void SetAnimateStoryRectsState()
	{
		// выходим, если идет анимация
		if(StoryRectAnimBeginTime != 0 && StoryRectAnimBeginTime + StoryRectAnimLength > Time.time)
		{
			return;
		}
		
		// A request is refused for StoryRectAnimLength seconds after the last accepted one;
		// started at t=10, a tap at t=11 is ignored and one at t=11.6 is accepted.
		StoryRectAnimBeginTime = Time.time;
		isNextStoryAnimationOn = true;	
	}
	
	private void AnimateStoryRects()
	{
		if(!isNextStoryAnimationOn){
			return;
		}
		
		if(CURRENT_STORY == STORY_1)
		{
			// Both pictures move left by the same amount each frame; at AnimationSpeed 500 and 60
			// frames per second that is about 8.3 pixels, so a 1920-wide slide takes about 3.8
			// seconds.
			rect_story_1 = new Rect(rect_story_1.x - (AnimationSpeed * Time.deltaTime), rect_story_1.y, rect_story_1.width, rect_story_1.height);
			rect_story_2 = new Rect(rect_story_2.x - (AnimationSpeed * Time.deltaTime), rect_story_2.y, rect_story_2.width, rect_story_2.height);
		
			if(rect_story_2.x <= 0)
			{
				isNextStoryAnimationOn = false;
				// The incoming picture is snapped to x=0 so overshoot from the last step leaves no
				// gap at the edge.
				rect_story_2 = new Rect(0, 0, Screen.width, rect_story_2.height);
				
				CURRENT_STORY = STORY_2;
				// Returning stops the next block from starting the following slide in the same
				// frame, now that CURRENT_STORY has changed.
				return;
			}
		}
		
		if(CURRENT_STORY == STORY_2)
		{
			rect_story_2 = new Rect(rect_story_2.x - (AnimationSpeed * Time.deltaTime), rect_story_2.y, rect_story_2.width, rect_story_2.height);
			rect_story_3 = new Rect(rect_story_3.x - (AnimationSpeed * Time.deltaTime), rect_story_3.y, rect_story_3.width, rect_story_3.height);
			
			if(rect_story_3.x <= 0)
			{
				rect_story_3 = new Rect(0, rect_story_3.y, rect_story_3.width, rect_story_3.height);
				
				isNextStoryAnimationOn = false;
				CURRENT_STORY = STORY_3;
				return;
			}
		}
		
		if(CURRENT_STORY == STORY_3)
		{
			rect_story_3 = new Rect(rect_story_3.x - (AnimationSpeed * Time.deltaTime), rect_story_3.y, rect_story_3.width, rect_story_3.height);
			rect_story_4 = new Rect(rect_story_4.x - (AnimationSpeed * Time.deltaTime), rect_story_4.y, rect_story_4.width, rect_story_4.height);
			
			if(rect_story_4.x <= 0)
			{
				rect_story_4 = new Rect(0, rect_story_4.y, rect_story_4.width, rect_story_4.height);
				
				isNextStoryAnimationOn = false;
				CURRENT_STORY = STORY_4;
				return;
			}
		}
		
		if(CURRENT_STORY == STORY_4)
		{
			rect_story_4 = new Rect(rect_story_4.x - (AnimationSpeed * Time.deltaTime), rect_story_4.y, rect_story_4.width, rect_story_4.height);
			rect_story_5 = new Rect(rect_story_5.x - (AnimationSpeed * Time.deltaTime), rect_story_5.y, rect_story_5.width, rect_story_5.height);
			
			if(rect_story_5.x <= 0)
			{
				rect_story_5 = new Rect(0, rect_story_5.y, rect_story_5.width, rect_story_5.height);
				
				isNextStoryAnimationOn = false;
				CURRENT_STORY = STORY_5;
				return;
			}
		}
	}
	
	private void OnGUI()
	{
		////Загрузили только первую
		if(CURRENT_STORY == STORY_1)
		{
			// Only the current picture is drawn, plus the incoming one while it slides in over it
			// from the right.
			GUI.DrawTexture(rect_story_1, Story_1_Texture);
			if(Story_1_Desc != null)
			{
				GUI.DrawTexture(rect_story_1_desc, Story_1_Desc);
			}
			
			// Иначе если анимация - рисуем вторую
			if(isNextStoryAnimationOn)
			{
				GUI.DrawTexture(rect_story_2, Story_2_Texture);
			}
		}
		
		////Загрузили первые две
		if(CURRENT_STORY == STORY_2)
		{
			GUI.DrawTexture(rect_story_2, Story_2_Texture);
			if(Story_2_Desc != null)
			{
				GUI.DrawTexture(rect_story_2_desc, Story_2_Desc);
			}
			// Иначе если анимация - рисуем третью
			if(isNextStoryAnimationOn)
			{
				GUI.DrawTexture(rect_story_3, Story_3_Texture);
			}
		}
		
		////Загрузили первые три
		if(CURRENT_STORY == STORY_3)
		{
			GUI.DrawTexture(rect_story_3, Story_3_Texture);
			if(Story_3_Desc != null)
			{
				GUI.DrawTexture(rect_story_3_desc, Story_3_Desc);
			}
			// Иначе если анимация - рисуем четвертую
			if(isNextStoryAnimationOn)
			{
				GUI.DrawTexture(rect_story_4, Story_4_Texture);
			}
		}
		
		////Загрузили первые четыре
		if(CURRENT_STORY == STORY_4)
		{
			GUI.DrawTexture(rect_story_4, Story_4_Texture);
			if(Story_4_Desc != null)
			{
				GUI.DrawTexture(rect_story_4_desc, Story_4_Desc);
			}
			// Иначе если анимация - рисуем пятую
			if(isNextStoryAnimationOn)
			{
				GUI.DrawTexture(rect_story_5, Story_5_Texture);
			}
		}
		
		////Загрузили все
		if(CURRENT_STORY == STORY_5)
		{
			GUI.DrawTexture(rect_story_5, Story_5_Texture);
			
			if(Story_5_Desc != null)
			{
				GUI.DrawTexture(rect_story_5_desc, Story_5_Desc);
			}
			
			if(showBeginJurneyButton && !SettingsManager.Instance.TempIsLoadedFromMainMenu)
			{
				// GUI.color stays in effect for later draw calls, so the begin button and loading
				// image are tinted here and the colour is set again before the next button and
				// logo.
				GUI.color = new Color(1f, 1f, 1f, 0.5f);
				if(!DrawLoadingTextInsteadOfButton)
				{
					GUI.DrawTexture( rectButtonBeginJurney, ButtonBeginJurneyTexture );
				}
				else
				{
					GUI.color = new Color(1f, 1f, 1f, 0.75f);
					GUI.DrawTexture( new Rect( (Screen.width / 2) - LoadingFirstLevelNW / 2 , (Screen.height / 2) - (LoadingFirstLevelNH / 2), LoadingFirstLevelNW, LoadingFirstLevelNH), LoadingFirstLevelTexture );
				}
			}
		}
		
		// The next button is drawn on every picture at half opacity; on the last picture a hit on
		// it counts like the begin button.
		GUI.color = new Color(1f, 1f, 1f, 0.5f);
		GUI.DrawTexture( rectButtonNextContainer, ButtonNextTexture );
		
		if (LogoTexture != null)
		{
			// Opaque again for the logo, which sits flush in the bottom-right corner.
			GUI.color = new Color(1f, 1f, 1f, 1f);
			GUI.DrawTexture( new Rect(Screen.width - LogoTextureNW, Screen.height - LogoTextureNH, LogoTextureNW, LogoTextureNH), LogoTexture );
		}
	}
	
	private void AnimateBeginButton()
	{
		if(DrawLoadingTextInsteadOfButton)
		{
			return;
		}
		
		if(CURRENT_STORY == STORY_5 && !isNextStoryAnimationOn)
		{
			// The width grows to 110% of the scaled reference width and shrinks back to 100%, at
			// 40 pixels per second, kept centred. With targetAspect 1.5 it moves between 600 and
			// 660 pixels, 1.5 seconds each way.
			if(rectButtonBeginJurney.width < (ButtonBeginJurneyOW * targetAspect) * 1.1f && BeginJurneyAnimationDirection == 1)
			{
				BeginJurneyHelperNewWidth = rectButtonBeginJurney.width + Time.deltaTime * 40;
				
				rectButtonBeginJurney = new Rect( (Screen.width / 2) - BeginJurneyHelperNewWidth / 2 , rectButtonBeginJurney.y, BeginJurneyHelperNewWidth, rectButtonBeginJurney.height);
			}
			else if(rectButtonBeginJurney.width >= (ButtonBeginJurneyOW * targetAspect) * 1.1f && BeginJurneyAnimationDirection == 1)
			{
				BeginJurneyAnimationDirection = 0;
			}
			else if(rectButtonBeginJurney.width > (ButtonBeginJurneyOW * targetAspect) * 1.0f && BeginJurneyAnimationDirection == 0)
			{
				BeginJurneyHelperNewWidth = rectButtonBeginJurney.width - Time.deltaTime * 40;
				
				rectButtonBeginJurney = new Rect( (Screen.width / 2) - BeginJurneyHelperNewWidth / 2 , rectButtonBeginJurney.y, BeginJurneyHelperNewWidth, rectButtonBeginJurney.height);
			}
			else if(rectButtonBeginJurney.width <= (ButtonBeginJurneyOW * targetAspect) * 1.0f && BeginJurneyAnimationDirection == 0)
			{
				BeginJurneyAnimationDirection = 1;
			}
			else
			{
				BeginJurneyHelperNewWidth = rectButtonBeginJurney.width + 1;
				
				rectButtonBeginJurney = new Rect( (Screen.width / 2) - BeginJurneyHelperNewWidth / 2 , rectButtonBeginJurney.y, BeginJurneyHelperNewWidth, rectButtonBeginJurney.height);
			}	
		}
	}
	
	private IEnumerator DisplayBeginJurneyButton()
	{
		// The one-second wait lets the last picture settle before the button appears.
		yield return new WaitForSeconds(1f);
		
		showBeginJurneyButton = true;
	}
	
	private IEnumerator LoadFirstLevelDelayed()
	{
		// The short wait leaves frames for OnGUI to draw the loading texture before the level load
		// starts.
		yield return new WaitForSeconds(0.2f);
		
		try
		{
			Application.LoadLevel(engine.getLevelNameToLoad());
		}
		catch
		{
			// If engine is null the call above throws, and the main menu is loaded instead.
			Application.LoadLevel("menu_main");
		}
	}
	
}
