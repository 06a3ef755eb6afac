using UnityEngine;

/// <summary>
/// On-screen stick. outputXY is the drag of a touch, or of the held mouse, that began inside
/// ScreenArea, from where it began and over Radius pixels, each axis -1..1. It is zero while
/// untouched or disabled.
/// </summary>
public class AAJoyStickController : MonoBehaviour
{
	// GUI coordinates, y counted from the top; the default is the lower left of a 1280x800 screen.
	public Rect ScreenArea = new Rect(0, 400, 640, 400);
	public float Radius = 100f;
	public Vector2 outputXY = Vector2.zero;

	private int trackedFingerID = -1;
	private bool isMouseTracked = false;
	private Vector2 startPosition;

	void Update()
	{
		Vector2 currentPosition = startPosition;

		if (isMouseTracked)
		{
			if (Input.GetMouseButton(0))
				currentPosition = Input.mousePosition;
			else
				isMouseTracked = false;
		}

		foreach (Touch touch in Input.touches)
		{
			if (trackedFingerID == -1 && touch.phase == TouchPhase.Began && IsInScreenArea(touch.position))
			{
				trackedFingerID = touch.fingerId;
				startPosition = touch.position;
			}

			if (touch.fingerId == trackedFingerID)
			{
				currentPosition = touch.position;
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					trackedFingerID = -1;
			}
		}

		if (trackedFingerID == -1 && !isMouseTracked && Input.GetMouseButtonDown(0) && IsInScreenArea(Input.mousePosition))
		{
			isMouseTracked = true;
			startPosition = Input.mousePosition;
			currentPosition = startPosition;
		}

		if (trackedFingerID == -1 && !isMouseTracked)
		{
			outputXY = Vector2.zero;
			return;
		}

		// Touch and mouse y count up from the bottom, so dragging up gives a positive y.
		outputXY = new Vector2(Mathf.Clamp((currentPosition.x - startPosition.x) / Radius, -1f, 1f),
			Mathf.Clamp((currentPosition.y - startPosition.y) / Radius, -1f, 1f));
	}

	void OnDisable()
	{
		outputXY = Vector2.zero;
		trackedFingerID = -1;
		isMouseTracked = false;
	}

	/// <summary>
	/// True in the frame a touch or a mouse click begins inside ScreenArea; a disabled stick reports
	/// nothing.
	/// </summary>
	public bool IsPressBegan()
	{
		if (!enabled)
			return false;

		if (Input.GetMouseButtonDown(0) && IsInScreenArea(Input.mousePosition))
			return true;

		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began && IsInScreenArea(touch.position))
				return true;
		}
		return false;
	}

	private bool IsInScreenArea(Vector2 screenPosition)
	{
		return ScreenArea.Contains(new Vector2(screenPosition.x, Screen.height - screenPosition.y));
	}
}
