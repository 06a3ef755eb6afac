using UnityEngine;

/// <summary>
/// Holds groups of rigidbodies still until the player first enters the trigger, then drops them all
/// at once.
/// </summary>
public class UseGravityActivator : MonoBehaviour {

	private bool alreadyActivated = false;
	
	public Transform[] rigidBodyListContainer;
	
	private float calcAnimSpeed;
	
	// Use this for initialization
	private void Start () {			
		// Alle rigidbodies durchlaufen
		foreach (Transform rigidBodyContainer in rigidBodyListContainer) {			
			// Alle Objekte am Container mit Rigidbody durchlaufen
			for(int i = 0 ; i < rigidBodyContainer.childCount ; i++){					
				Transform rigidBodyChildTransform = rigidBodyContainer.GetChild(i);
				
				Rigidbody childRigidBody = (Rigidbody)((rigidBodyChildTransform.gameObject).GetComponent(typeof(Rigidbody)));
				
				// gravity deaktivieren
				childRigidBody.useGravity = false;				
			}
		}		
	}
	
	private void OnTriggerEnter ( Collider other )
	{			
		// Bereits ausgelöst?
		if(alreadyActivated)
			return;
		
		// Colliders without the Player tag do not use up the one activation.
		if(other.tag == "Player"){
			// Flag setzen
			alreadyActivated = true;
			
			// Alle rigidbodies durchlaufen
			foreach (Transform rigidBodyContainer in rigidBodyListContainer) {			
				// Alle Objekte am Container mit Rigidbody durchlaufen
				for(int i = 0 ; i < rigidBodyContainer.childCount ; i++){					
					Transform rigidBodyChildTransform = rigidBodyContainer.GetChild(i);
					
					Rigidbody childRigidBody = (Rigidbody)((rigidBodyChildTransform.gameObject).GetComponent(typeof(Rigidbody)));
					
					// gravity aktivieren
					childRigidBody.useGravity = true;				
				}
			}
		}	
	}
}
