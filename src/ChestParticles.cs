using UnityEngine;

/// <summary>
/// A key on a trigger. The first time the player enters it, it hands its UniqueID to the in-game menu
/// handler on the main camera; the handler destroys it when the level is completed.
/// </summary>
public class ChestParticles : MonoBehaviour {

	private bool alreadyFound = false;

	void OnTriggerEnter(Collider other)
	{
		// Later entries do nothing, so a key is counted once.
		if (alreadyFound || other.tag != "Player")
		{
			return;
		}

		alreadyFound = true;
		InGameMenuHandler handler = (InGameMenuHandler) Camera.main.GetComponent(typeof(InGameMenuHandler));
		UniqueID id = (UniqueID) GetComponent(typeof(UniqueID));
		handler.findObject(id.GetID(), gameObject);
	}
}
