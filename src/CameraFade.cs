using UnityEngine;

/// <summary>
/// Camera fade.
/// </summary>
public class CameraFade : MonoBehaviour
{
	//*************************************************
	// Public Variables
	//*************************************************
	
	// Show begining fade to white
	public bool autoFadeFromWhite = true;
	
	//*************************************************
	// Private Variables
	//*************************************************
	
	// Fade value for die animation
	private float dieAlphaFadeValue;
	
	// Fade texture object
	private Texture2D fadeTexture;
	
	// Fade to black is enabled
	private bool isFadeToBlackEnabled;
	
	// Fade from white is enabled
	private bool isFadeToFromWhiteEnabled;
	
	// Is restart level on black completed
	private bool restartLevelOnBlackCompleted;

	//***********************************************
	// Private functions
	//***********************************************

	private void Awake ()
	{
		// One-pixel texture stretched over the screen; GUI.color supplies the fade colour and
		// alpha.
		fadeTexture = new Texture2D (1, 1);
		isFadeToBlackEnabled = false;
		restartLevelOnBlackCompleted = false;
		isFadeToFromWhiteEnabled = autoFadeFromWhite;
		
		// Starting at alpha 1 makes the scene begin fully covered and clear over about three
		// seconds.
		if (autoFadeFromWhite) {
			dieAlphaFadeValue = 1.0f;
		}
	}
	
	private void OnGUI ()
	{
		fade ();
	}

	public void fadeToBlack ()
	{
		// Cancels any fade from white so both fades do not fight over the shared alpha value.
		dieAlphaFadeValue = 0f;
		isFadeToFromWhiteEnabled = false;
		isFadeToBlackEnabled = true;
	}
	
	public void fadeFromWhite ()
	{
		dieAlphaFadeValue = 1f;
		isFadeToFromWhiteEnabled = true;
	}
	
	public void setReloadCurrentLevelOnBlackFadeFinished ()
	{
		restartLevelOnBlackCompleted = true;
	}
	
	private void fade ()
	{
		// OnGUI runs for layout and input events too; the fade moves on the repaint event alone.
		float fadeStep = Event.current.type == EventType.Repaint ? Time.deltaTime : 0f;
		
		// change alha color of the label to fade object
		if (isFadeToBlackEnabled) {
			// The black fade stops at full alpha, reloading the level only if a reload was
			// requested.
			if (dieAlphaFadeValue >= 1f) {
				isFadeToBlackEnabled = false;
				if (restartLevelOnBlackCompleted) {
					dieAlphaFadeValue = 1f;
					
					GUI.color = new Color (0f, 0f, 0f, dieAlphaFadeValue);
					GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fadeTexture);
				
					// The reload is requested from OnGUI, so the screen is drawn fully black in
					// this frame first.
					Application.LoadLevel (Application.loadedLevel);
				} else {
					isFadeToBlackEnabled = false;
				}
			}
			
			// Alpha rises by deltaTime/7, so black is reached after about seven seconds.
			dieAlphaFadeValue += Mathf.Clamp01 (fadeStep / 7f);
			GUI.color = new Color (0f, 0f, 0f, dieAlphaFadeValue);
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fadeTexture);
		}
		
		// change alpha color of the label to fade object
		if (isFadeToFromWhiteEnabled) {
			if (dieAlphaFadeValue <= 0f) {
				isFadeToFromWhiteEnabled = false;
			}
			
			// Alpha falls by deltaTime/3, about three seconds from full to clear. Colour
			// components above 1 act as white.
			dieAlphaFadeValue -= Mathf.Clamp01 (fadeStep / 3f);
			GUI.color = new Color (255f, 255f, 255f, dieAlphaFadeValue);
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fadeTexture);
		}
	}
}
