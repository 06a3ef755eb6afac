/*
 * On player trigger entry, spawns the effect once, parented to parentGameObject, and after
 * TimeToDelay adds a Rigidbody to that parent so physics takes over.
 */
using UnityEngine;
using System.Collections;

public class RigidBodyActivatorDelayed : MonoBehaviour 
{
	public Transform parentGameObject;
	public float TimeToDelay = 0.5f;

	private Rigidbody attachedRB;
	public GameObject EffectToInstantiate;

	bool IsEffectInitialized = false;

	void OnTriggerEnter(Collider other) 
	{
		if (EffectToInstantiate != null && other.tag == "Player" && !IsEffectInitialized)
		{
			GameObject goInstance = (GameObject) Instantiate(EffectToInstantiate, transform.position, transform.rotation);
			goInstance.transform.parent = this.parentGameObject; 
			IsEffectInitialized = true;
		}

		if (other.tag == "Player" && attachedRB == null)
		{
			StartCoroutine(WaitAndAttachRigidBody());
		}	
	}

	IEnumerator WaitAndAttachRigidBody() 
	{
		if (attachedRB != null)
		{
			yield return null;
		}

		yield return new WaitForSeconds(TimeToDelay);

		// Several entries during the wait start several coroutines; this check lets only the first
		// one to finish add a Rigidbody.
		if (attachedRB == null)
		{
			attachedRB = (Rigidbody) parentGameObject.gameObject.AddComponent(typeof(Rigidbody));
		}
    }
}
