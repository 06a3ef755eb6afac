using UnityEngine;

/// <summary>
/// Class with enables or disables the particle system on the object based on the
/// distance of the player
/// </summary>
public class ParticleSystemActivator : MonoBehaviour 
{
	/// <summary>
	/// Variable containing the reference to the player game object
	/// </summary>
	private GameObject currentPlayer;
	
	/// <summary>
	/// Variable containing the reference to the particle system
	/// </summary>
	private ParticleSystem currentParticleSystem;
	
	/// <summary>
	/// • Amount of time between scanning for enemies	=> the frequency
	/// </summary>
	public float ScanFrequency = 0.5f;
	/// <summary>
	/// Shortest distance to player, required to activate this gameObject
	/// </summary>
	public float RadiusToSearch = 30.0f;
	/// <summary>
	/// Unity tag to look for ('Player')
	/// </summary>
	public string searchTag = "Player";
	
	/// <summary>
	/// Executed first to obtain the references to the target player and critical
	/// referenes for particle system. If one of the reference cant be found, no
	/// updates will be made by this script
	/// </summary>
	private void Start () 
	{		
		// The player is looked up once, so one spawned later is not found. Only one tagged object
		// is tracked.
		currentPlayer = GameObject.FindGameObjectWithTag(searchTag);
		currentParticleSystem = GetComponent<ParticleSystem>();

		// Emission is switched off before the player check. If no player is found, emission stays
		// off permanently because no scan is scheduled.
		if(currentParticleSystem != null)
			currentParticleSystem.enableEmission = false; 
		else
		{
			Debug.LogWarning("ParticleSystemActivator: CANNOT FIND PARTICLE SYSTEM"); 
			return;
		}
		
		if(currentPlayer != null)
		{
			// ScanFrequency is read only here, so later changes have no effect.
			InvokeRepeating("ScanForTarget", 0, ScanFrequency);
		}
		else
		{
			Debug.LogWarning("ParticleSystemActivator: CANNOT FIND SEARCH OBJECT"); 
		}		
	}
	
	
	/// <summary>
	/// Function that performs a scan of the player position and manages
	/// the particle system state
	/// </summary>
	private void ScanForTarget()
	{
		float Distance = Vector3.Distance(transform.position, currentPlayer.transform.position);
		// The comparison is inclusive, so emission is on at exactly RadiusToSearch.
		if(Distance <=RadiusToSearch) 
		{
				if(!currentParticleSystem.enableEmission)
					currentParticleSystem.enableEmission = true;
		}
		else 
		{
				currentParticleSystem.enableEmission = false;
		}
	}
}
