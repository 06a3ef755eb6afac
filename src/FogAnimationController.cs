/*
 * Disabled at Start and runs only once it is enabled from elsewhere. On its first frame it sets
 * the fog colour and a matching solid camera background, then moves fog density toward the target.
 */
using UnityEngine;

public class FogAnimationController: MonoBehaviour 
{
	public float fogAnimSpeed = 0.01f;
	public float  targetFogDensity = 0.0f;
	public bool  Increase = true;
	public Color FogColorToSet;

	bool isEnabledSet = false;
	// Use this for initialization
	void Start () 
	{
		this.enabled = false;
	}

	void Update () 
	{
		if (!isEnabledSet)
		{
			RenderSettings.fogColor = FogColorToSet;
			
			Camera.main.clearFlags = CameraClearFlags.SolidColor;
			Camera.main.backgroundColor = RenderSettings.fogColor;
			isEnabledSet = true;
		}

		if (Increase)
		{
			if (RenderSettings.fogDensity <= targetFogDensity)
			{
				// Steps while the density is at or below the target, so it can overshoot by one
				// step.
				RenderSettings.fogDensity += fogAnimSpeed * Time.deltaTime;
			}
		}
		else
		{
			if (RenderSettings.fogDensity >= targetFogDensity)
			{
				RenderSettings.fogDensity -= fogAnimSpeed * Time.deltaTime;
			}
		}
	}
	
}
