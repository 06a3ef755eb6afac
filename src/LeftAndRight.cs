using UnityEngine;

/// <summary>
/// Performs a left/right movement ...
/// </summary>
public class LeftAndRight : MonoBehaviour 
{
	/// <summary>
	/// Variable defining the start point
	/// </summary>
	private Vector3 _position1;
	
	/// <summary>
	/// Variable defining the end point
	/// </summary>
	private Vector3 _position2;
	
	/// <summary>
	/// Boolean to indicates the movement direction
	/// </summary>
	private bool _goingForward;
	
	/// <summary>
	/// Internal time tracker. Is set to
	/// 0 after hitting the entr point
	/// </summary>
	private float _timeThisPass;
	
	/// <summary>
	/// speed of movement
	/// </summary>
	private float _timePerPass;
	
    /// <summary>
    /// Performs a FromPoint/ToPoint flip
    /// </summary>
	private Vector3 FromPoint
    {
        get
        {
            return _goingForward ? _position1 : _position2;
        }
    }
    /// <summary>
    /// Performs a FromPoint/ToPoint flip
    /// </summary>
    private Vector3 ToPoint
    {
        get
        {
            return _goingForward ? _position2 : _position1;
        }
    }

	/// <summary>
	/// Executed first, to init the start positions and set the different 
	/// speeds for the objects
	/// </summary>
	private void Start () 
	{
		// The endpoints are fixed 3 units either side of the start on world X. Because
		// _goingForward starts true, the first frame snaps to +3 and then moves toward -3.
		_position1 = transform.position + (Vector3.right * 3);
        _position2 = transform.position - (Vector3.right * 3);

        _goingForward = true;

        _timeThisPass = 0;
        // Despite the name "speed", this is the duration of one pass: a distance of 6 / 4 gives
        // 1.5 s.
        _timePerPass = Vector3.Distance(_position1, _position2) / 4;		
	}
	
	/// <summary>
	/// Performs the actual left/right move
	/// </summary>
	private void Update () 
	{
		_timeThisPass += Time.deltaTime;
        // Lerp clamps t to 1, so once the pass time is used up the position equals ToPoint exactly
        // and the equality check below succeeds.
        transform.position = Vector3.Lerp(FromPoint, ToPoint, _timeThisPass / _timePerPass);

        if (transform.position == ToPoint)
        {
            _goingForward = !_goingForward;
            _timeThisPass = 0;
        }		
	}
}
