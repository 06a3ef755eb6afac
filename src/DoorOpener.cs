using UnityEngine;

/// <summary>
/// Plays the right door's open animation each time the player enters this trigger.
/// </summary>
public class DoorOpener : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
	}

    void OnTriggerEnter(Collider other)
    {
        // here we check if it was the player that entered the collider
        if (other.tag == "Player")
        {
            // CrossFade blends from whatever clip is playing, so re-entering restarts the blend.
            animation.CrossFade("anim_door_1_right_open");
        }
    }

    void OnTriggerExit(Collider other)
    {
    }
}
