/*
 * Each player entry into the trigger waits Delay seconds, then destroys the game object of every
 * listed transform.
 */
using UnityEngine;
using System.Collections;
 
public class DistroyObjectsOnPlayerTrigger : MonoBehaviour {
 
	public float Delay = 0f;
	public Transform[] GameObjectsToDistroy;
	// Use this for initialization
	void Start () {
 
 
	}
 
	
	// Update is called once per frame
	void Update () {
		
	}
 
	void OnTriggerEnter(Collider other){
 
		if(	GameObjectsToDistroy!=null && other.tag =="Player"){
			StartCoroutine(WaitAndDistroyObjects(Delay));			
		}
 
	}
 
	IEnumerator WaitAndDistroyObjects(float delay){
		yield return new WaitForSeconds(Delay);
		foreach(Transform trn in GameObjectsToDistroy){
			// This skips entries that are null, including objects an earlier entry has already
			// destroyed.
			if(trn!=null)
				Destroy(trn.gameObject);
		}
		
	}
	
}
