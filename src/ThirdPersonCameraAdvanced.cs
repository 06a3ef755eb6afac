using UnityEngine;

/// <summary>
/// Keeps the main camera behind and above the player, looking at it, every frame unless the camera
/// movement is locked, as during the intro camera flight. "Behind" keeps the camera's own heading, so
/// the controls, which follow the camera, stay steady while the player turns.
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
		Vector3 heading = cameraTransform.forward;
		heading.y = 0;
		cameraTransform.position = transform.position - heading.normalized * distance + Vector3.up * height;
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
