/*
 * Spawns the sparkle prefab on trigger entry only while the flag from SetFootControllerStatus is
 * on; RunLandedEffect spawns it regardless.
 */
using UnityEngine;

public class FootEffectController : MonoBehaviour {

    public GameObject Sparkles02Prefab;
    bool IsFootControllerActive;

	void OnTriggerEnter(Collider other)
	{
		if (IsFootControllerActive)
		{
			Instantiate(Sparkles02Prefab, transform.position, transform.rotation);
		}
	}

	public void SetFootControllerStatus(bool _value)
	{
		IsFootControllerActive = _value;
	}

	public void RunLandedEffect()
	{
		Instantiate(Sparkles02Prefab, transform.position, transform.rotation);
	}
}
