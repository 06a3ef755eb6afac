/*
 * A read-only pair of an event's subject and the Time.time at which it was recorded; the
 * achievement history lists store these.
 */
using UnityEngine;

public class AchivementAction<T>
{
	private T m_senderActionObject;
	
	private float m_TimeOfAction;
	public AchivementAction (T senderActionObject, float timeOfAction)
	{
		m_senderActionObject = senderActionObject;
		m_TimeOfAction = timeOfAction;
	}
	
	public T SenderActionObject {
		get {
			return m_senderActionObject;
		}
	}
	
	public float TimeOfAction {
		get {
			return m_TimeOfAction;
		}
	}
}
