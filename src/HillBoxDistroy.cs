/*
 * When a collider tagged "Player" enters this trigger, the component acts only once: each listed
 * transform with a BarelExplosion is exploded and every other one is destroyed, then the listed
 * rigidbodies are released from kinematic mode with a small downward push. A coroutine refreezes
 * them 15 seconds later.
 */
using UnityEngine;
using System.Collections;

public class HillBoxDistroy : MonoBehaviour 
{
	public Transform[] objectsToDistroy;
	public Rigidbody[] RigidBodiesToActivate;
	
	private bool _alreadyActivated;
	
	private void Awake()
	{
		if(RigidBodiesToActivate != null && RigidBodiesToActivate.Length > 0)
		{
			foreach(Rigidbody rb in RigidBodiesToActivate)
			{
				// Kinematic until the player triggers it, so the pieces hold their places instead
				// of falling at scene start.
				rb.isKinematic = true;
			}
		}
	}
	
	private void OnTriggerEnter(Collider other) 
	{
		if(other.tag == "Player")
		{  
			if(_alreadyActivated)
			{
				return;
			}
			
			_alreadyActivated = true;
			
		    if(objectsToDistroy != null && objectsToDistroy.Length > 0)
			{
				foreach(Transform t in objectsToDistroy)
				{
					BarelExplosion explosion = t.GetComponent(typeof(BarelExplosion)) as BarelExplosion;
					
					if(explosion != null)
					{
						explosion.Explode();
					}
					else
					{
				    	Destroy(t.gameObject);
					}
				}
			}
	
			if(RigidBodiesToActivate != null && RigidBodiesToActivate.Length > 0)
			{
				foreach(Rigidbody rb in RigidBodiesToActivate)
				{
					rb.isKinematic = false;
					
					// A unit force in the body's own down direction, a small nudge to start the
					// fall.
					rb.AddRelativeForce(Vector3.down);
				}
			}
			
			// After 15 seconds the bodies go kinematic again, so physics stops moving them.
			StartCoroutine( InactivateMovingRigidBodies(15f) );
		}
	}
	
	private IEnumerator InactivateMovingRigidBodies(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		if(RigidBodiesToActivate != null && RigidBodiesToActivate.Length > 0)
		{
			foreach(Rigidbody rb in RigidBodiesToActivate)
			{
				rb.isKinematic = true;
			}
		}
	}
}
