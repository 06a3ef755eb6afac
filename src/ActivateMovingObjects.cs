/*
 * When the player first enters this trigger, the object slides down from its Awake position at
 * animationSpeed units per second until it is AmountToRemoveFromYPos lower. Two seconds after that
 * entry, each listed object plays its Animation and its AudioSource at pitch 1. Later entries do
 * nothing.
 */
using System.Collections;
using UnityEngine;
public class ActivateMovingObjects : MonoBehaviour {
	
	public Transform[] objectsToAnimate;
	
	public float AmountToRemoveFromYPos = 1.5f;
	public float animationSpeed = 0.8f;	
	
	private Vector3 originalPosition;
	private Vector3 newPosition;
		
	
	private bool playAnimation;
	private float calcAnimSpeed;
	private bool alreadyActivated;	
	
	void Awake(){
		originalPosition = transform.position;
	}
	
	void Update ()
	{		
		if(!playAnimation){
			return;
		}
		// The check runs before the step, so the object stops just past the limit; the defaults
		// 1.5 and 0.8 take about 1.9 seconds.
		if(originalPosition.y -AmountToRemoveFromYPos > newPosition.y){			
			playAnimation = false;
		}else{			
			newPosition = new Vector3(newPosition.x, newPosition.y - Time.deltaTime*animationSpeed, newPosition.z);			
			transform.position = newPosition;			
		}			
	}
	
	void OnTriggerEnter(Collider other) {
		if(alreadyActivated){
			return;
		}
		if(other.tag == "Player"){			
			// The slide always begins from the position stored in Awake.
			newPosition = originalPosition;			
			playAnimation = true;
			alreadyActivated = true;			
			StartCoroutine(ActivateAnimations());			
		}
		
	}
	
	IEnumerator ActivateAnimations() {
		yield return new WaitForSeconds(2f);        		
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
