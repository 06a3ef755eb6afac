/*
 * Works as a pressure plate. The first player entry plays each listed object's Animation and its
 * AudioSource at pitch 1, after half a second. Unless ActivateOnlyMovement is set, each player
 * entry also starts every FireRigidBodies launcher and moves the plate to YPosToReachWhenPushed. A
 * player exit stops the launchers and puts the plate back at its Awake height.
 */
using System.Collections;
using UnityEngine;
public class ActivateMovingObjectsAndRBLaunchers : MonoBehaviour {
 
	public Transform[] objectsToAnimate;
	public Transform[] RigidBodyLaunchersToActivate;
 
	private float originalYPos;
 
	public float YPosToReachWhenPushed = 4.7f;
 
	private bool movingObjectsAlreadyActivated;
 
	public bool ActivateOnlyMovement = false;
	void Awake(){
		originalYPos = transform.position.y;				
	}
 
	void OnTriggerEnter(Collider other) {
 
		if(other.tag == "Player"){
 
			// The animations play only once, but the launchers below start again on every player
			// entry.
			if(!movingObjectsAlreadyActivated){
				movingObjectsAlreadyActivated = true;
				StartCoroutine(ActivateAnimations());
			}
 
			if(ActivateOnlyMovement){
				return;
			}		
 
			// A listed transform without a FireRigidBodies component is skipped.
			foreach(Transform trn in RigidBodyLaunchersToActivate){
				FireRigidBodies obj = trn.GetComponent(typeof(FireRigidBodies)) as FireRigidBodies;
				if(obj!=null){
					obj.StartCreatingInstances();
				}
			}
			// YPosToReachWhenPushed is an absolute world height, not an offset from the original
			// height.
			transform.position = new Vector3(transform.position.x, YPosToReachWhenPushed, transform.position.z);	
 
		}		
	}
 
	void OnTriggerStay(Collider other) {
		if(ActivateOnlyMovement){
			return;
		}
		// The player standing on it keeps it pushed; any other object staying in the trigger puts
		// it back to its original height.
		if(other.tag == "Player"){
			return;
		}
		transform.position = new Vector3(transform.position.x, originalYPos, transform.position.z);
	}
 
	void OnTriggerExit(Collider other) {
		if(ActivateOnlyMovement){
			return;
		}
		if(other.tag == "Player"){
			foreach(Transform trn in RigidBodyLaunchersToActivate){
 
				FireRigidBodies obj = trn.GetComponent(typeof(FireRigidBodies)) as FireRigidBodies;
				if(obj!=null){
					obj.StopCreatingInstances();
				}
 
			}
			// The plate returns to the height stored in Awake.
			transform.position = new Vector3(transform.position.x, originalYPos, transform.position.z);
		}
	}
 
	IEnumerator ActivateAnimations() {
		yield return new WaitForSeconds(0.5f);        		
		foreach(Transform trans in objectsToAnimate){
			if(trans.gameObject.animation!=null){
				trans.gameObject.animation.Play();				
			}
			if(trans.gameObject.audio!=null){
				trans.gameObject.audio.pitch = 1;
				trans.gameObject.audio.Play();
			}
		}		
	}	
}
