/*
 * Holds two flags recording whether a joystick input was a jump, a fire, or both.
 */
using UnityEngine;

public class AchievementJoyStickAction
{
	public AchievementJoyStickAction (bool _IsJump, bool _IsFire)
	{
		IsJump = _IsJump;
		IsFire = _IsFire;
	}
	
	public bool IsJump {
		get;
		set;
	}
	
	public bool IsFire {
		get;
		set;
	}
}
