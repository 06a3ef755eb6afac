/*
 * Spawns copies of a prefab at this transform at a fixed interval, from StartCreatingInstances
 * until StopCreatingInstances.
 */
using System;
using UnityEngine;

public class FireRigidBodies : MonoBehaviour 
{
	public GameObject RigidBodyPrefab;

	public float FrequencyOfInstanceGeneration = 0.5f;
	public bool RandomRotation 					= true;
	bool GenerateInstances 						= false;
	
	float LastInstanceGenerationTime;

	// Use this for initialization
	void Start () 
	{
	}

	void Update () 
	{
		if (!GenerateInstances)
		{
			return;
		}

		// With a 0.5 interval and the last spawn at 3.0 s, the next spawn comes on the first frame
		// at or after 3.5 s; the stored time starts at 0.
		if (LastInstanceGenerationTime + FrequencyOfInstanceGeneration > Time.time)
		{
			return;
		}

		LastInstanceGenerationTime = Time.time;
		GameObject goInstance = Instantiate(RigidBodyPrefab, transform.position, transform.rotation) as GameObject;
		if (RandomRotation)
		{
            goInstance.transform.rotation = UnityEngine.Random.rotation;
		}
	}

	public void StartCreatingInstances()
	{
		GenerateInstances = true;
	}

	public void StopCreatingInstances()
	{
		GenerateInstances = false;
	}
}
