using UnityEngine;

/// <summary>
/// The jump and fire pads beside the stick. Each pad is an AAJoyStickController of its own, made on a
/// child object at Awake, so a disabled pad reports nothing.
/// </summary>
public class JoyStickController : MonoBehaviour
{
	// GUI coordinates, y counted from the top; the defaults are the lower right of a 1280x800 screen.
	public Rect JumpPadArea = new Rect(1080, 600, 200, 200);
	public Rect FirePadArea = new Rect(880, 600, 200, 200);

	private AAJoyStickController jumpPad;
	private AAJoyStickController firePad;

	void Awake()
	{
		jumpPad = CreatePad("JumpPad", JumpPadArea);
		firePad = CreatePad("FirePad", FirePadArea);
	}

	private AAJoyStickController CreatePad(string padName, Rect area)
	{
		GameObject pad = new GameObject(padName);
		pad.transform.parent = transform;

		AAJoyStickController padController = (AAJoyStickController) pad.AddComponent(typeof(AAJoyStickController));
		padController.ScreenArea = area;
		return padController;
	}

	/// <summary>
	/// True in the frame a press begins on the jump pad.
	/// </summary>
	public bool getIsJump()
	{
		return jumpPad.IsPressBegan();
	}

	/// <summary>
	/// True in the frame a press begins on the fire pad.
	/// </summary>
	public bool getIsFire()
	{
		return firePad.IsPressBegan();
	}

	public AAJoyStickController GetCurrentJumpPad()
	{
		return jumpPad;
	}

	public AAJoyStickController GetCurrentFirePad()
	{
		return firePad;
	}
}
