using UnityEngine;

/// <summary>
/// Plays a sound once, the first time this object hits something with the given tag.
/// </summary>
public class FallingCollisionAudio : MonoBehaviour 
{
	public AudioClip SoundToPlayOnCollision;
	public string PlayOnHitTag;

	private bool soundAlreadyPlayed = false;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnCollisionEnter(Collision collision) 
	{
		// An empty tag disables the sound entirely.
		if (soundAlreadyPlayed || string.IsNullOrEmpty(PlayOnHitTag))
		{
			return;
		}

		if (!SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled))
		{
			return;
		}

		foreach (ContactPoint contact in collision.contacts) 
		{
			if (contact.otherCollider.tag == PlayOnHitTag)
			{
				// Played at the first matching contact only.
				soundAlreadyPlayed = true;
				AudioSource.PlayClipAtPoint(SoundToPlayOnCollision, contact.point);
				break;
			}
		}
	}
}
