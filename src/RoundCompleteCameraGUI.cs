/*
 * Shows the round-complete screen: a completed label at the top and a pulsing continue button,
 * both scaled from a 1280x800 design. Awake computes the scale and rectangles once, and OnGUI
 * animates and draws. Update loads the inspector-set NextLevelToLoad when the continue rectangle
 * is clicked or tapped, and returns to the main menu on Escape.
 */
using System;
using UnityEngine;
public class RoundCompleteCameraGUI : MonoBehaviour
{
    public Texture CompletedTextLabelTexture;
    public Texture ButtonContinueTexture;
    /// <summary>
    /// Scene name set in the inspector; clicContinue passes it to Application.LoadLevel unchanged.
    /// </summary>
    public string NextLevelToLoad;
     float CompleteTextLabelNW;
     float CompleteTextLabelNH;

     float ButtonContinueNW;
     float ButtonContinueNH;

     float  ButtonContinuePosX;
     float ButtonContinuePosY;

    private float CompleteTextLabelOW = 651;
    private float CompleteTextLabelOH = 238;

    private float ButtonContinueOW = 400;
    private float ButtonContinueOH = 200;

     private const int menuBackgroundOW = 1280;
     private const int menuBackgroundOH = 800;

    private float targetAspect = 1;


    Rect RectCompletedTextLabel;
    Rect buttonContinueDefaultRect;

    private Vector2 mousePos;


    /// <summary>
    /// Holds the finger whose touch began most recently. It starts at 0 and is set to -1 after a
    /// tracked release misses the button.
    /// </summary>
    private int touchFingerID;

    /// <summary>
    /// 1 while the drawn continue width grows, 0 while it shrinks.
    /// </summary>
    private uint direction = 1;

    private float levelLoadedAt;
	
    void Awake()
    {
        // The larger ratio wins: at 1920x1080 the scale is 1.5, making the label 976x357 (651 x
        // 1.5 floored) at (472, 10).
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


        CompleteTextLabelNW = Mathf.FloorToInt(CompleteTextLabelOW * targetAspect);
        CompleteTextLabelNH = Mathf.FloorToInt(CompleteTextLabelOH * targetAspect);
        RectCompletedTextLabel = new Rect((Screen.width / 2) - (CompleteTextLabelNW / 2), 10, CompleteTextLabelNW, CompleteTextLabelNH);


        ButtonContinueNW = Mathf.FloorToInt(ButtonContinueOW * targetAspect);
        ButtonContinueNH = Mathf.FloorToInt(ButtonContinueOH * targetAspect);

        //Horizontal align
        ButtonContinuePosX = (Screen.width / 2) - (ButtonContinueNW / 2);
        // The button is centred, but if that would overlap the label it moves to 10px under the
        // label's bottom. At 2560x800 the scale is 2, the label ends at Y 486, and the centred Y
        // of 200 is pushed down to 496.
        ButtonContinuePosY = (Screen.height / 2) - (ButtonContinueNH / 2);

        if (ButtonContinuePosY < (RectCompletedTextLabel.height + RectCompletedTextLabel.y))
        {
            ButtonContinuePosY = RectCompletedTextLabel.height + RectCompletedTextLabel.y + 10;
        }

        // Hit-tests use this fixed rectangle, not the pulsing size drawn in OnGUI.
        buttonContinueDefaultRect = new Rect(ButtonContinuePosX, ButtonContinuePosY, ButtonContinueNW, ButtonContinueNH);

        // Touch releases count only from two seconds after this time; mouse clicks count at once.
        levelLoadedAt = Time.time;
    }

    void OnGUI()
    {
        GUI.depth = 0;

        GUI.color = new Color(1, 1, 1, 0.9f);
        GUI.DrawTexture(RectCompletedTextLabel, CompletedTextLabelTexture);


        // Same pulse as the main menu: width 100% to 110% at 40px a second, on the repaint event
        // alone, as OnGUI runs for layout and input events too.
        float pulseStep = Event.current.type == EventType.Repaint ? Time.deltaTime * 40 : 0;
        if (ButtonContinueNW < ButtonContinueOW * targetAspect * 1.1f && direction == 1)
        {
            ButtonContinueNW += pulseStep;
            ButtonContinuePosX = (Screen.width / 2) - (ButtonContinueNW / 2);
        }
        else if (ButtonContinueNW >= ButtonContinueOW * targetAspect * 1.1f && direction == 1)
        {
            direction = 0;
        }
        else if (ButtonContinueNW > ButtonContinueOW * targetAspect * 1f && direction == 0)
        {
            ButtonContinueNW -= pulseStep;
            ButtonContinuePosX = (Screen.width / 2) - (ButtonContinueNW / 2);
        }
        else if (ButtonContinueNW <= ButtonContinueOW * targetAspect * 1f && direction == 0)
        {
            direction = 1;
        }
        else
        {
            ButtonContinueNW += 1;
        }

        GUI.color = new Color(1, 1, 1, 0.8f);
        GUI.DrawTexture(new Rect(ButtonContinuePosX, ButtonContinuePosY, ButtonContinueNW, ButtonContinueNH), ButtonContinueTexture);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (buttonContinueDefaultRect.Contains(mousePos))
            {
                clicContinue();
            }
        }
        //Detect button pressed start
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    touchFingerID = touch.fingerId;
                }
                // Only the tracked finger's release, and only once two seconds have passed since
                // Awake, can press continue.
                if (touch.phase == TouchPhase.Ended && touch.fingerId == touchFingerID)
                {
                    if (levelLoadedAt + 2 < Time.time)
                    {
                        if (buttonContinueDefaultRect.Contains(new Vector2(touch.position.x,
                            Screen.height - touch.position.y)))
                        {
                            clicContinue();
                            // Returning skips the Escape check for this frame.
                            return;
                        }

                        touchFingerID = -1;
                    }
                }
            }
        }
        //Catch Escape
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Despite the method name, this loads the main menu scene rather than quitting the
            // application.
            clickQuit();
        }
    }

    void clicContinue()
    {
        Application.LoadLevel(NextLevelToLoad);
    }

    void clickQuit()
    {
        Application.LoadLevel("menu_main");
    }
}
