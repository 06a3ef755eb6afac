/*
 * Blends the enter animation when any collider enters this trigger and the leave animation on
 * exit, on the assigned transform or, if none is set, on this object.
 */
using UnityEngine;

public class TriggerAnimationActivator : MonoBehaviour
{
	public string TriggerEnterAnimation;
	public string TriggerLeaveAnimation;
	public Transform GameObjectOnToPlayAnimtion;
	
	private void OnTriggerEnter ( Collider other )
	{
		if(GameObjectOnToPlayAnimtion == null){
			animation.Blend(TriggerEnterAnimation);
		}
		else
		{
			GameObjectOnToPlayAnimtion.animation.Blend(TriggerEnterAnimation);
		}
	}
	
	private void OnTriggerExit ( Collider other )
	{
		if(GameObjectOnToPlayAnimtion == null){
			animation.Blend(TriggerLeaveAnimation);
		}
		else
		{
			GameObjectOnToPlayAnimtion.animation.Blend(TriggerLeaveAnimation);
		}		
	}
}
