using UnityEngine;

/// <summary>
/// Keeps a target hidden from scene start until the player first enters this trigger, then shows it
/// for good.
/// </summary>
public class EnableDisabledGameObject : MonoBehaviour {

	public Transform GameObjectToActivate;
	bool alreadyActivated = false;
	
	// Use this for initialization
	void Start () 
	{
		// The target stays hidden even if it was active in the scene.
		GameObjectToActivate.gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider other)
	{
		// Activation happens only once; later entries, including after the target is hidden
		// elsewhere, do nothing.
		if (alreadyActivated)
		{
			return;
		}

		// here we check if it was the player that entered the collider
		if (other.tag == "Player")
		{
			GameObjectToActivate.gameObject.SetActive(true);
			alreadyActivated = true;
		}	
	}
}
