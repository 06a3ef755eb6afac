using UnityEngine;

/// <summary>
/// Keeps the main camera behind and above the player, looking at it, every frame unless the camera
/// movement is locked, as during the intro camera flight.
/// </summary>
public class ThirdPersonCameraAdvanced : MonoBehaviour {

	public float distance = 7.0f;
	public float height = 3.0f;

	private bool isCameraMovementLocked = false;

	void Update()
	{
		if (isCameraMovementLocked)
		{
			return;
		}

		Transform cameraTransform = Camera.main.transform;
		cameraTransform.position = transform.position - transform.forward * distance + Vector3.up * height;
		cameraTransform.LookAt(transform);
	}

	public void LockCameraMovement()
	{
		isCameraMovementLocked = true;
	}

	public void ReleaseCameraMovement()
	{
		isCameraMovementLocked = false;
	}
}
