using UnityEngine;

/// <summary>
/// Plays the player's ending clip; it switches itself off at start and is enabled by the ending
/// script at the final ending.
/// </summary>
public class FinalEndingEraAnimator : MonoBehaviour 
{
	public AnimationClip EndingAnimation;

	bool isAnimationStarted = false;

	void Start () 
	{
		this.enabled = false;
	}

	void Update () 
	{
		if (isAnimationStarted)
		{
			return;
		}

		animation.CrossFade(EndingAnimation.name);
		isAnimationStarted = true;
	}
}
