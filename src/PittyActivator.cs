/*
 * Calls HeadHitTheDoor on the player's controller when the player enters this trigger, or when
 * this body collides with a Door, the latter at most once every four seconds.
 */
using UnityEngine;

public class PittyActivator : MonoBehaviour {

	private ThirdPersonControllerAdvanced currentController;
	private float lastDoorHitTime = 0;
	void Awake()
	{

		this.currentController = (ThirdPersonControllerAdvanced) GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(ThirdPersonControllerAdvanced));
	}

	void OnTriggerEnter(Collider other)
	{

		if (other.tag=="Player") {
			this.currentController.HeadHitTheDoor();		
		}
		
	}



	void OnCollisionEnter(Collision collision) {

		foreach (ContactPoint contact in collision.contacts) {
		
			if(contact.otherCollider.tag=="Door")
			{

				// The zero check lets the first door hit through even within four seconds of
				// start.
				if(Time.time - lastDoorHitTime > 4.0f || lastDoorHitTime == 0)
				{	this.currentController.HeadHitTheDoor();
					lastDoorHitTime=Time.time;
				}
				break;
			}
		}
	}
}
