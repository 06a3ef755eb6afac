/*
 * Draws a window background and a close button, scaled from a 1280x800 design and centred on
 * screen, and hides them when the button is clicked or tapped or Escape is pressed. Awake computes
 * both rects once. OnGUI draws from those rects and Update hit-tests input against them, but only
 * while IsWindowDisplayed is true, which ShowWindow sets again.
 */
using UnityEngine;
using System;

public class ModalWindow : MonoBehaviour
{		
	public Texture2D windowBackGround;
	public float WindowBackgroundOW, WindowBackgroundOH;
	private float WindowBackgroundNW, WindowBackgroundNH;
	public Texture CloseButtonTexture;	
	public float CloseButtonOW, CloseButtonOH;
	private float CloseButtonNW, CloseButtonNH;
	public float DesignedWidth = 1280;
	public float DesignedHeight = 800;
	private float ScaleFactor;
	
	private Rect closeButtonRect ;
	private Rect targetBackgroundRect = new Rect(0,0,0,0);
	private int touchFingerID;
	private Vector2 mousePos;
	
	public float MaxWindowTransparency = 1.0f;
	public bool IsWindowDisplayed = true;
	
	void Awake()
	{
		// The larger of the width and height ratios is used, so the design covers the screen; e.g.
		// 1920x1080 gives 1.5 against 1.35, so ScaleFactor is 1.5.
		if(Screen.width/DesignedWidth > Screen.height/DesignedHeight)
			ScaleFactor = Screen.width/DesignedWidth;
		else 
			ScaleFactor = Screen.height/DesignedHeight;
		
		WindowBackgroundNW = WindowBackgroundOW * ScaleFactor;
		WindowBackgroundNH = WindowBackgroundOH * ScaleFactor;
		targetBackgroundRect = new Rect(Screen.width/2 - WindowBackgroundNW/2,Screen.height/2 - WindowBackgroundNH/2, WindowBackgroundNW,WindowBackgroundNH);
				
		CloseButtonNW = CloseButtonOW * ScaleFactor;
		CloseButtonNH = CloseButtonOH * ScaleFactor;
		// The close button is centred on the background's top-right corner, then moved 10 scaled
		// units left and 30 down; rects are fixed here, so a later resolution change keeps this
		// layout.
		closeButtonRect = new Rect(targetBackgroundRect.x + targetBackgroundRect.width - CloseButtonNW/2 - 10.0f*ScaleFactor,targetBackgroundRect.y - CloseButtonNH/2 + 30.0f*ScaleFactor, CloseButtonNW, CloseButtonNH);	
	}
	
	
	
	void OnGUI ()
	{
		if(IsWindowDisplayed)
		{
			GUI.depth = -10;
			// GUI.color affects the GUI calls after it, so MaxWindowTransparency sets the alpha of
			// both textures.
			GUI.color = new Color(1,1,1,MaxWindowTransparency);
			GUI.DrawTexture( targetBackgroundRect, windowBackGround);			
			GUI.DrawTexture(closeButtonRect, CloseButtonTexture);
		}
	}
	
	void Update ()
	{
		if(IsWindowDisplayed)
		{
		if (Input.GetMouseButtonDown (0))
        {
			// GUI rects have y growing downward while Input.mousePosition grows upward, so y is
			// flipped before the Contains test.
			mousePos = new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
        	if(closeButtonRect.Contains(mousePos))
				CloseWindow();	
        }
		
		if (Input.touchCount > 0)
        {
            foreach(Touch touch in Input.touches)
            {
	            if (touch.phase == TouchPhase.Began)
	            {
	               touchFingerID = touch.fingerId;
	            }
				else if (touch.phase == TouchPhase.Ended)
	            {
					// A tap closes the window only if it ends with the finger that last began; a
					// release outside the button resets touchFingerID to -1.
					if(touchFingerID == touch.fingerId )
					{
						mousePos = new Vector2(touch.position.x, Screen.height - touch.position.y);
						if(closeButtonRect.Contains(mousePos))
						{
							CloseWindow();
							return;
						}
						else
							touchFingerID = -1;
					}
	            }
			}
		}	
		
		if (Input.GetKeyDown (KeyCode.Escape))
			CloseWindow();
			
		}
	}
	
	private void CloseWindow()	
	{
		IsWindowDisplayed = false;
	}
	
	public void ShowWindow()
	{
		IsWindowDisplayed = true;
	}
}
