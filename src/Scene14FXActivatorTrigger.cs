/*
 * Keeps particles, rigidbodies and animations dormant until the player is inside this trigger.
 * Start and exit hide the particles, make the bodies kinematic and set the animation speed to 0,
 * while entry reverses all three.
 */
using UnityEngine;

public class Scene14FXActivatorTrigger : MonoBehaviour {

	public Transform[] ParticlesToActivate;
	public Transform[] RigidBodiesToActivate;

	public Transform[] AnimationsToActivate;
	/// <summary>
	/// Matched by index with AnimationsToActivate, so it needs at least as many entries; entry i
	/// names the state on transform i.
	/// </summary>
	public string[] AnimationNamesToStartStop;

	// Use this for initialization
	void Start () {
	
		foreach (Transform t in ParticlesToActivate) 
		{
			t.gameObject.SetActive(false);
		}
		
		foreach (Transform t in RigidBodiesToActivate) 
		{
			// Every listed transform needs a Rigidbody.
			Rigidbody attachedRB = (Rigidbody) t.GetComponent(typeof(Rigidbody));
			attachedRB.isKinematic = true;
		}

		for(int i=0; i< AnimationsToActivate.Length; i++) 
		{
			// Speed 0 freezes the state at its current time, so leaving and re-entering resumes it
			// rather than restarting it.
			AnimationsToActivate[i].animation[AnimationNamesToStartStop[i]].speed = 0;
		}
	}

	void OnTriggerEnter(Collider other) 
	{
		if (other.tag != "Player")
		{
			return;
		}

		foreach (Transform t in ParticlesToActivate) 
		{
			t.gameObject.SetActive(true);
		}

		
		foreach (Transform t in RigidBodiesToActivate) 
		{
			Rigidbody attachedRB = (Rigidbody) t.GetComponent(typeof(Rigidbody));
			attachedRB.isKinematic = false;
		}
		for(int i=0; i< AnimationsToActivate.Length; i++) 
		{
			AnimationsToActivate[i].animation[AnimationNamesToStartStop[i]].speed = 1;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag != "Player")
		{
			return;
		}

		foreach (Transform t in ParticlesToActivate) 
		{
			t.gameObject.SetActive(false);
		}
		
		foreach (Transform t in RigidBodiesToActivate) 
		{
			Rigidbody attachedRB = (Rigidbody) t.GetComponent(typeof(Rigidbody));
			attachedRB.isKinematic = true;
		}

		for(int i=0; i< AnimationsToActivate.Length; i++) 
		{
			AnimationsToActivate[i].animation[AnimationNamesToStartStop[i]].speed = 0;
		}
	}
}
