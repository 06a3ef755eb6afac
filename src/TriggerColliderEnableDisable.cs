using UnityEngine;

/// <summary>
/// While the player is inside, the listed colliders are disabled; they come back on exit.
/// </summary>
public class TriggerColliderEnableDisable : MonoBehaviour
{
	public Transform[] ManipulateColliders;
	
	public Transform startAnimationOnFirstEnter;
	public string AnimationNameToStartOnFirstEnter;
	
	private bool animationIsStarted;
		
	// Use this for initialization
	private void Start ()
	{
		
	}
	
	// Update is called once per frame
	private void Update ()
	{
		
	}
	
	
	private void OnTriggerEnter ( Collider other )
	{
		// Only objects tagged Player count.
		if(other.tag == "Player"){
			// Alle Collider deaktivieren
			foreach (Transform manipulateColliderTransform in ManipulateColliders) {
				// Every listed transform must have a collider.
				manipulateColliderTransform.collider.enabled = false;
			}
			
			// falls noch nicht gestartet starten
			if(!animationIsStarted && startAnimationOnFirstEnter != null){
				animationIsStarted = true;
				startAnimationOnFirstEnter.animation.Blend(AnimationNameToStartOnFirstEnter);
			}
		}
	}
	
	private void OnTriggerExit ( Collider other )
	{
		if(other.tag == "Player"){
			// Alle Collider aktivieren
			foreach (Transform manipulateColliderTransform in ManipulateColliders) {
				manipulateColliderTransform.collider.enabled = true;
			}
		}
	}
}
