using UnityEngine;

/// <summary>
/// Represents a logical object for a Barel or similiar bsasd
/// objects. The script manages the visual effect and
/// does calibrate scoring for the player
/// </summary>
public class BarelExplosion : MonoBehaviour
{	
	/// <summary>
	/// The extra point bonus for the player, if it has
	/// cuased the explosion
	/// </summary>
	public int extraPointBonus = 500;
	
	public GameObject Effekt1;
	public GameObject AndroidEffect;
	public GameObject ExtraEffect;
	
	public Texture[] DamagedTextures;	
	
	public GameObject[] ActivateRigidBodyWhenDistroyed;
	
	private GameObject cachedEffect;	
	private bool isDestroyed = false;
	private GUIStyle highScoreTextStyle;
	private Rect target;	
	private InGameMenuHandler currentGameHandler;
	
	//the speed of alpha animation speed
	public float alphaAnimationSpeed = 0.35f;
	//the speed of moving
	public float yAnimationSpeed = 80.0f;
	
	// how often must be this object damaged to get destroyd?
	public int RequiredHitCount = 1;
	//if another object with that tag hits this object=> explosion without bonus!
	public string DistoryAutoOnHitTag = string.Empty;
	
	private int CurrentHitCount;
	
	/// <summary>
	/// Executed first
	/// </summary>
	private void Start()
    {		
		Font cookiesFont = (Font)Resources.Load("Fonts/Cookies_Middle");
				
		//build effect texture
		if(ExtraEffect!=null)
			cachedEffect = (GameObject)Instantiate(ExtraEffect, transform.position, transform.rotation);
		else
			cachedEffect = (GameObject)Instantiate(Effekt1, transform.position, transform.rotation);		
		cachedEffect.SetActive(false);
		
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
	}
	
	
	//if this object hits something, the hit will be detected here
    void OnTriggerEnter (Collider other) 	
	{
		// This branch adds no score and does not call AchievementController.
		if((!string.IsNullOrEmpty(DistoryAutoOnHitTag))&&(other.tag == DistoryAutoOnHitTag))
		{
			//if another DistoryAutoOnHitTag object hits===> distory object without bonus
			cachedEffect.transform.position = transform.position;
			cachedEffect.transform.rotation = transform.rotation;
			Destroy(gameObject,0.3f);
			cachedEffect.SetActive(true);
		}
		else if ((other.tag == "Respawn")||(other.tag == "missile"))
		{							
			//do count the hit, as it comes from a player missile or the player itself
			CurrentHitCount++;
			// Equality means HandleImpact runs once, even if more hits arrive during the 0.3 s
			// before destruction. A RequiredHitCount of 0 or less is never reached.
			if(CurrentHitCount == RequiredHitCount)
				HandleImpact();
			else
			{				
				// The array is indexed by hit count, so after the first of three hits index 1 is
				// shown. Missing or null entries keep the current texture.
				if((DamagedTextures!=null)&&(DamagedTextures.Length>CurrentHitCount)&&(DamagedTextures[CurrentHitCount]!=null))
					renderer.material.mainTexture = DamagedTextures[CurrentHitCount];
			}				
		}		
	}
	
	/// <summary> 
	/// Triggeres the explode effect
	/// </summary>
	public void Explode()
	{
		// This uses the scoring path, so it adds the bonus and notifies achievements like a
		// counted hit.
		HandleImpact();		
	}
	
	private void  HandleImpact()
	{
		isDestroyed = true; 
				
		//instantiate effekt
		if(cachedEffect!=null)
		{
			cachedEffect.transform.position = transform.position;
			cachedEffect.transform.rotation = transform.rotation;
			cachedEffect.SetActive(true);
		}
		Destroy(gameObject,0.3f);						

		//increaes score
		currentGameHandler.AddExtraScore(extraPointBonus);
		
		AchievementController.Instance.ExplodeObject(this);	
		
		if(ActivateRigidBodyWhenDistroyed!=null)
		{
			foreach(GameObject currentEntry in ActivateRigidBodyWhenDistroyed)
			{
				// A GameObject can hold only one Rigidbody, so one is added only where none
				// exists. This hands the listed pieces over to physics.
				if((currentEntry!=null)&&(currentEntry.GetComponent(typeof(Rigidbody))==null))	
					currentEntry.AddComponent(typeof(Rigidbody));
			}
		}
	}
	
	/// <summary>
	/// Displays the rising and fading bonus score text after the
	/// object has been destroyed
	/// </summary>
	void OnGUI()
	{
		if (!isDestroyed)
        return;
		
		// The text rises at yAnimationSpeed pixels per second until it is fully above the top edge
		// (y <= -height). Alpha drops by alphaAnimationSpeed per second, so at 0.35 it fades out
		// in about 2.9 s.
		if(target.y> (-1*target.height)) 
        {
            target = new Rect(target.x, target.y - (Time.deltaTime * yAnimationSpeed), target.width, target.height);
			highScoreTextStyle.normal.textColor = new Color(highScoreTextStyle.normal.textColor.r,highScoreTextStyle.normal.textColor.g,highScoreTextStyle.normal.textColor.b,highScoreTextStyle.normal.textColor.a - (Time.deltaTime * alphaAnimationSpeed));
        }
		if(highScoreTextStyle!=null)
			GUI.Label(target, "<b>+" + extraPointBonus +"</b>",highScoreTextStyle);					
    }
}
