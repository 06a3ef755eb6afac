using UnityEngine;

/// <summary>
/// The player's sounds, played by index on its AudioSource: 0 bonus, 2 fire, 3 jump, 4 key found.
/// </summary>
[RequireComponent (typeof(AudioSource))]
public class EraSound : MonoBehaviour {

	public AudioClip[] AudioClips;

	public void PlayAudioClip(int index)
	{
		audio.clip = AudioClips[index];
		audio.Play();
	}
}
