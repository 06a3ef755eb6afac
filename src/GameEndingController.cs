/*
 * Ends a level when the player enters this trigger holding exactly the required chest count, as
 * read from the InGameMenuHandler on the main camera. A normal ending activates the listed objects
 * and plays door animation and audio, then after AnimationLength it unlocks the level and calls
 * the handler's findObject. The final-group ending unlocks the level, shows the explosion and
 * freezes the player. It then starts four independent timed coroutines for fog, the character
 * animation, wall removal and the scene load. _isEndingStarted keeps the trigger from starting an
 * ending twice.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof(BoxCollider))]
public class GameEndingController : MonoBehaviour 
{
	private InGameMenuHandler       currentCameraGameHandler;
	
	public  bool                    IsFinalLevelGroupEnding;
	public  Transform[]				enableGOSimpleFinish;
	public   EndingControllerSettingsNormalEnding      SettingsDefaultEnding;
	public   EndingControllerSettingStoryEnding        SettingsStoryEnding;

	// Use this for initialization
	void Start () 
	{
	    // Cached once; the trigger path relies on this handler being on the main camera.
	    currentCameraGameHandler = (InGameMenuHandler) Camera.main.GetComponent(typeof(InGameMenuHandler));
	}
	
    void OnTriggerEnter(Collider coll)
    {
		if (coll.tag != "Player")
		{
			return;
		}

		// The test is exact equality, so a count above RequiredChests also blocks the ending.
		if (currentCameraGameHandler.getFoundedChests() != currentCameraGameHandler.RequiredChests)
		{
			return;
		}

		// A second entry does not start the ending again.
		if (_isEndingStarted)
		{
			return;
		}
		_isEndingStarted = true;

		if (!IsFinalLevelGroupEnding)
		{
			animateDefaultEndingObjects();
			StartCoroutine(EndDefaultGame());
		}
		else
		{
			StartFinalLevelGroupEnding();
		}
    }

	private bool    _areDebugChangesSet;
	private bool    _isEndingStarted;

	/// <summary>
	/// Debug path: when SimulateAllChestFounded is set, the final ending starts once on the first
	/// frame, without the trigger or the chest check.
	/// </summary>
	void Update()
	{
		if (!SettingsStoryEnding.SimulateAllChestFounded)
		{
			return;
		}

		if (_areDebugChangesSet)
		{
			return;
		}

		_areDebugChangesSet = true;
		StartFinalLevelGroupEnding();
	}

	IEnumerator EndDefaultGame()
	{
		yield return new WaitForSeconds(SettingsDefaultEnding.AnimationLength);
		SettingsManager.Instance.UnlockLevel(Application.loadedLevelName);
		currentCameraGameHandler.findObject("", this.gameObject);
	}

	void animateDefaultEndingObjects()
	{
		if(enableGOSimpleFinish != null && enableGOSimpleFinish.Length > 0)
		{
			foreach (Transform t in enableGOSimpleFinish) 
			{
				t.gameObject.SetActive(true);
			}
		}

        // Each door is checked separately for an Animation and an AudioSource, so a door may have
        // either, both or neither.
        if(SettingsDefaultEnding.DoorRightToAnimate != null && SettingsDefaultEnding.DoorRightToAnimate.animation != null)
		{ 
			SettingsDefaultEnding.DoorRightToAnimate.animation.Play();
        }
		
        if(SettingsDefaultEnding.DoorLeftToAnimate != null && SettingsDefaultEnding.DoorLeftToAnimate.animation != null)
        {	
			SettingsDefaultEnding.DoorLeftToAnimate.animation.Play ();
        }

        if(SettingsDefaultEnding.DoorRightToAnimate != null && SettingsDefaultEnding.DoorRightToAnimate.audio != null)
		{ 
			SettingsDefaultEnding.DoorRightToAnimate.audio.Play();
        }

        if(SettingsDefaultEnding.DoorLeftToAnimate != null && SettingsDefaultEnding.DoorLeftToAnimate.audio != null)
        {	
			SettingsDefaultEnding.DoorLeftToAnimate.audio.Play ();
        }
	}

	void StartFinalLevelGroupEnding()
	{
		SettingsManager.Instance.UnlockLevel(Application.loadedLevelName);
		SettingsStoryEnding.ExitDoorExplosion.gameObject.SetActive(true);
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		// The player must carry this controller and the JoyStickController; the AA joystick is
		// optional and is checked below.
		ThirdPersonControllerAdvanced playerController = (ThirdPersonControllerAdvanced) player.GetComponent(typeof(ThirdPersonControllerAdvanced));
		JoyStickController joyStickScript       = (JoyStickController) player.GetComponent(typeof(JoyStickController));
		AAJoyStickController aaJoyStick         = (AAJoyStickController) player.GetComponent(typeof(AAJoyStickController));
		
		playerController.animation.CrossFade(playerController.idleAnimation.name);
		playerController.enabled = false;
		
		joyStickScript.enabled = false;

		if (aaJoyStick != null)
		{
			aaJoyStick.enabled  = false;
		}
		
		currentCameraGameHandler.notifyHandlerFromExtraTime(100);
		
		// These run in parallel, and each delay counts from now: with the defaults, the fog and
		// the wall go at 0.2 s, the character animation at 3 s and LoadScene at 12 s.
		StartCoroutine(StartFogAnimationTimed());
		StartCoroutine(FinalEndingEraAnimationTimed(player));
		StartCoroutine(DestroyFinalGameWall());
		StartCoroutine(EndFinalGameTimed());
	}

	IEnumerator 	StartFogAnimationTimed()
	{
		yield return new WaitForSeconds(SettingsStoryEnding.WaitToStartFogAnimation);

		// A FogAnimationController must be on the main camera; enabling it runs its first-frame
		// fog setup.
		FogAnimationController fogController = (FogAnimationController) Camera.main.GetComponent(typeof(FogAnimationController));
		fogController.enabled = true;
	}

	IEnumerator		FinalEndingEraAnimationTimed(GameObject era)
	{
		yield return new WaitForSeconds(SettingsStoryEnding.WaitToStartEraAnimation);
		FinalEndingEraAnimator eraAnimator = (FinalEndingEraAnimator) era.GetComponent(typeof(FinalEndingEraAnimator));
		eraAnimator.enabled = true;
	}

	IEnumerator 	EndFinalGameTimed()
	{
		yield return new WaitForSeconds(SettingsStoryEnding.WaitToStartGamePause);
		Application.LoadLevel(SettingsStoryEnding.LoadScene);
	}

	IEnumerator		DestroyFinalGameWall()
	{
		yield return new WaitForSeconds(SettingsStoryEnding.WaitToDestroyWall);
		Destroy(SettingsStoryEnding.ExitDoorToDistroy.gameObject);
	}
}

/// <summary>
/// Inspector-editable data for the normal ending's doors and the wait before the level is unlocked.
/// </summary>
[System.Serializable]
public class EndingControllerSettingsNormalEnding
{
    public Transform DoorRightToAnimate;
    public Transform DoorLeftToAnimate;
    public float     AnimationLength;
}

[System.Serializable]
public class EndingControllerSettingStoryEnding
{
	public string    LoadScene = string.Empty;
	public float     WaitToStartFogAnimation 	= 0.2f;
	public float     WaitToStartEraAnimation 	= 3f;
	public float     WaitToStartGamePause    	= 12;
	public float     WaitToDestroyWall        	= 0.2f;
	
	public Transform ExitDoorToDistroy;
	public Transform ExitDoorExplosion;
	
	/// <summary>
	/// Read every frame by the controller's Update.
	/// </summary>
	public bool    SimulateAllChestFounded;
}
