using UnityEngine;
 
/// <summary>
/// This script activates/disables the particle system of its gameobject. Particle System
/// is enabled if the player intersect the area defined by RadiusInWithActivate. This script 
/// is mainly used for performance optimization on iOS/Android. 
/// </summary>
public class ActivateParticleSystemOnPlayerAround : MonoBehaviour 
{
	private ParticleSystem currentParticleSystem;
	private GameObject currentPlayer;
	public float ScanFrequency = 0.5f;
	public float RadiusInWithActivate = 15.0f;	
	
	/// <summary>
	/// Executed first to obtain the references to the target player and critical
	/// referenes for particle system. If one of the reference cant be found, no
	/// updates will be made by this script
	/// </summary>
	private void Awake () 
	{		
		currentPlayer = GameObject.FindGameObjectWithTag("Player");
		currentParticleSystem = GetComponent<ParticleSystem>();
		
		// If either reference is missing, emission is left as authored and no scan is scheduled,
		// so ScanForTarget never runs with a null reference.
		if(currentPlayer==null || currentParticleSystem ==null)
			return;
			
		currentParticleSystem.enableEmission = false; 
		// ScanFrequency is read only here, so later changes have no effect.
		InvokeRepeating("ScanForTarget", 0, ScanFrequency);
	}
		
	/// <summary>
	/// Function that performs a scan of the player position and manages
	/// the particle system state
	/// </summary>
	private void ScanForTarget()
	{
		float Distance = Vector3.Distance(transform.position, currentPlayer.transform.position);
		// The comparison is strict, so emission stays off at exactly RadiusInWithActivate.
		if(Distance <RadiusInWithActivate) 
		{
				if(!currentParticleSystem.enableEmission)
					currentParticleSystem.enableEmission = true;
		}
		else if(currentParticleSystem.enableEmission)
		{
				currentParticleSystem.enableEmission = false;
		}
	}
}
