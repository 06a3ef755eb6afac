using UnityEngine;

/// <summary>
/// Causes an explosion, if certain effect has been hit. Will
/// also delete the given element
/// </summary>
[RequireComponent (typeof (BoxCollider))]
public class MissleExplosion : MonoBehaviour 
{
	/// <summary>
	/// collection of visual effects for different explosions
	/// </summary>
	public GameObject[] ExplosionEffect;
	
	/// <summary>
	/// sound for explosion.
	/// </summary>
	public AudioClip explosionClip;	
	
	/// <summary>
	/// Executed first
	/// </summary>
	void Start () 
	{			
	}
	
	/// <summary>
	/// Executed every frame
	/// </summary>
	void Update () 
	{		
	}
	
	void OnTriggerEnter (Collider other) 
	{
		if(other.tag == "explosionTarget" || other.tag == "Door")
		{
			// Integer Random.Range excludes the upper bound, so for example a Length of 3 yields
			// 0, 1 or 2.
			int randomNumber = Random.Range(0,ExplosionEffect.Length);
			Instantiate(ExplosionEffect[randomNumber],gameObject.transform.position,gameObject.transform.rotation);
			// PlayClipAtPoint uses its own temporary source, so the sound outlives this object,
			// which is destroyed below.
			AudioSource.PlayClipAtPoint(explosionClip,gameObject.transform.position);
			
			Destroy(gameObject);
		}		
	}	
}
