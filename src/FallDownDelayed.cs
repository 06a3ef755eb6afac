/*
 * Makes a platform fall after the player touches it. Awake builds an offset trigger and gives a
 * RigidBodyActivatorDelayed the delay, the effect and this transform, so the Rigidbody is later
 * added to this object.
 */
using UnityEngine;

public class FallDownDelayed : MonoBehaviour 
{
	public bool CreateFakeColliderOnStart = true;
	public float FallDownDelay = 1.5f;
	public float TransformYToMultiplyCollider = 2f;
	public bool isInverted;
	public GameObject EffectToInstantiate;

    // Use this for initialization
	void Awake () 
	{
		GameObject tempGo = null; 
		if (CreateFakeColliderOnStart)
		{
			// This object needs a BoxCollider when the fake collider is requested.
			BoxCollider originalCollider = (BoxCollider) GetComponent(typeof(BoxCollider));
			GameObject g = new GameObject();
			g.transform.parent = this.transform;

			if (isInverted)
			{
				g.transform.localPosition =  new Vector3(0, originalCollider.size.y * TransformYToMultiplyCollider, 0);
			}
			else
			{
				// With size.y 0.5 and the default multiplier of 2, the child sits 1 unit below
				// this object, or 1 unit above when inverted.
				g.transform.localPosition =  new Vector3(0, -1f * originalCollider.size.y * TransformYToMultiplyCollider, 0);
			}

			g.transform.localRotation = Quaternion.identity;
			tempGo = g;
			 
			BoxCollider boxColToDelay = (BoxCollider) g.AddComponent(typeof(BoxCollider));
			  
			boxColToDelay.center = new Vector3 (0, 0, 0);
			boxColToDelay.size   = originalCollider.size;
			boxColToDelay.isTrigger = true;
		}

		// Without the fake trigger, the activator goes on this object and works through its own
		// collider.
		if (tempGo == null)
		{
			tempGo = gameObject;
		}

		RigidBodyActivatorDelayed rbac = (RigidBodyActivatorDelayed) tempGo.AddComponent(typeof(RigidBodyActivatorDelayed));
		rbac.EffectToInstantiate	= EffectToInstantiate;
		rbac.TimeToDelay 			= FallDownDelay;
		rbac.parentGameObject        = this.transform;
	}
}
