using UnityEngine;

/// <summary> 
/// A star which the player can grab. Grabbing it
/// awards bonus points to the player
/// </summary>
public class StarEffect : MonoBehaviour
{		
	private bool isDestroyed = false;
	
	private GUIStyle highScoreTextStyle;
	private InGameMenuHandler currentGameHandler;
	private int CurrentHitCount;
	private Rect target;	
	private SM_MoveThisAdv movementScript;
	
	/// <summary>
	/// Extra bonus for a successfull hit
	/// </summary>
	public int extraPointBonus = 200;
	
	//the speed of alpha animation speed
	public float alphaAnimationSpeed = 0.35f;
	//the speed of moving
	public float yAnimationSpeed = 80.0f;
	
	// how often must be this object damaged to get destroyd?
	public int RequiredHitCount = 1;
	
	/// <summary>
	/// Assigns the required font to the score text and attachs the gui-id
	/// </summary>
	private void Start()
    {		
		Font cookiesFont = (Font)Resources.Load("Fonts/Cookies_Middle");
		
		//assign fonts to texts
		highScoreTextStyle = new GUIStyle();
		highScoreTextStyle.fontSize = 56;
		highScoreTextStyle.font=cookiesFont;		
		highScoreTextStyle.normal.textColor = new Color( 1.0f, 0.47f, 0.03f,1.0f); 
		highScoreTextStyle.alignment = TextAnchor.MiddleCenter;
		highScoreTextStyle.stretchWidth  = true;
		highScoreTextStyle.stretchHeight = false;
		highScoreTextStyle.imagePosition = ImagePosition.ImageAbove;
		highScoreTextStyle.richText = true;
		
		//adjust positiong for bonus text in center of screen
		target = new Rect(Screen.width/2-100,  Screen.height/2-25, 200, 50);
		//find game handler
		currentGameHandler = (InGameMenuHandler)Camera.main.GetComponent(typeof(InGameMenuHandler));
		// May be null. It is checked before use.
		movementScript = GetComponent<SM_MoveThisAdv>();
	}
	
	/// <summary>
	/// Counts the hits when colliding with the player
	/// </summary>
	void OnTriggerEnter (Collider other) 
	{	
		if (other.tag == "Player")
		{			
			CurrentHitCount++;
			// Equality means the bonus is awarded once, even if the player touches the star again
			// during the 1 s before destruction. A RequiredHitCount of 0 or less is never reached.
			if(CurrentHitCount == RequiredHitCount)
				HandleImpact();
		}		
	}
	

	/// <summary>
	/// Displays the rising and fading bonus score text after the
	/// star has been grabbed
	/// </summary>
	void OnGUI()
	{
		if (!isDestroyed)
        	return;
		
		// At 80 px/s and 0.35 alpha/s, after the 1 s destroy delay the label has risen 80 px and
		// has alpha 0.65. It moves on the repaint event alone, once a frame.
		if(target.y> (-1*target.height) && Event.current.type == EventType.Repaint) 
        {
            target = new Rect(target.x, target.y - (Time.deltaTime * yAnimationSpeed), target.width, target.height);
			highScoreTextStyle.normal.textColor = new Color(highScoreTextStyle.normal.textColor.r,highScoreTextStyle.normal.textColor.g,highScoreTextStyle.normal.textColor.b,highScoreTextStyle.normal.textColor.a - (Time.deltaTime * alphaAnimationSpeed));
        }
		if(highScoreTextStyle!=null)
			GUI.Label(target, "<b>+" + extraPointBonus +"</b>",highScoreTextStyle);					
    }
	
	/// <summary>
	/// Feedback for the player, if the object has been hit
	/// </summary>
	private void  HandleImpact()
	{
		isDestroyed = true;				
		// The 1 s delay keeps the object alive so OnGUI can draw the rising bonus label. The label
		// disappears with the object.
		Destroy(gameObject,1);				
		//increaes score
		currentGameHandler.AddExtraScore(extraPointBonus);
		if(movementScript!=null)
			movementScript.enabled = false;
		
	}
}
