using UnityEngine;

/// <summary>
/// Faces the player while the player is within DistanceToActivate meters.
/// </summary>
public class iTweenRotateToPlayer : MonoBehaviour {
	
	// Wie häufig soll der Player überprüft werden?
	public float SearchFrequency = 0.5f;
	
	// In wieviel Meter Entfernung soll auf den Player gezielt werden
	public float DistanceToActivate = 20f;
	
	private float lastSearchTime = 0;
	
	private bool iTweenRotateActive = false;
	
	private GameObject currentPlayer;
	
	// Use this for initialization
	private void Start () {
		// The player is looked up only once; if none is tagged at start, this component never
		// acts.
		currentPlayer =  GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	private void Update () {
		// wenn kein Player Objekt erkannt wurde, nichts tun
		if(currentPlayer == null){			
			return;
		}
		
		// Bereits lang genug rumgesucht?
		if(Time.time - lastSearchTime > SearchFrequency || lastSearchTime == 0){			
			lastSearchTime = Time.time;
			
			// Player in der Nähe? Drehen aktivieren
			if(isPlayerAround()){
				iTweenRotateActive = true;
			}else
			{	
				iTweenRotateActive = false;
			}
		
		}
				
		// Rotation zum Player
		if(iTweenRotateActive){
			RotateToPlayerWithITween();
		}
	
	}
	
	private bool isPlayerAround(){
		if(Vector3.Distance(transform.position, currentPlayer.transform.position) <= DistanceToActivate) 				
			return true;
			
		return false;
		
	}
	
	private void RotateToPlayerWithITween(){
		// Snaps straight to the player, with no easing.
		transform.LookAt(currentPlayer.transform);	
	}
}
