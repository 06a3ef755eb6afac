/*
 * Plays the start doors' animation and audio each time the player enters this trigger; a door
 * without a transform, an Animation or an AudioSource just skips that part.
 */
using UnityEngine;

public class GameStartingController : MonoBehaviour {

	public Transform DoorRightToAnimate;
	public Transform DoorLeftToAnimate;

	void OnTriggerEnter(Collider coll)
	{
		if (coll.tag == "Player")
		{
			animateObjects();
		}	
	}

	void animateObjects()
	{
		if (DoorRightToAnimate != null && DoorRightToAnimate.animation != null)
		{ 
			DoorRightToAnimate.animation.Play();
		}
		
		if (DoorLeftToAnimate != null && DoorLeftToAnimate.animation != null)
		{	
			DoorLeftToAnimate.animation.Play ();
		}
		
		if (DoorRightToAnimate != null && DoorRightToAnimate.audio != null)
		{ 
			DoorRightToAnimate.audio.Play();
		}
		
		if (DoorLeftToAnimate != null && DoorLeftToAnimate.audio != null)
		{	
			DoorLeftToAnimate.audio.Play ();
		}
	}

}
