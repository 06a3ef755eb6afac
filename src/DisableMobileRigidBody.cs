/*
 * At start, removes this object's Rigidbody and Light when disableRigidBodyOnMobileBuild is set,
 * and its BarelExplosion component when distoryExplosionEffect is set.
 */
using UnityEngine;
 
public class DisableMobileRigidBody : MonoBehaviour {
	
	public bool disableRigidBodyOnMobileBuild = true;
	public bool distoryExplosionEffect = true;
	public bool disableInEditorAsWell = true;
	
	
	// Use this for initialization
	void Start () {
	
		if(disableRigidBodyOnMobileBuild && rigidbody!=null){
			Destroy(GetComponent(typeof(Rigidbody)));
		}
		
		if(distoryExplosionEffect && GetComponent(typeof(BarelExplosion))!=null){
			Destroy(GetComponent(typeof(BarelExplosion)));
		}
		
		if(disableRigidBodyOnMobileBuild && light!=null){
			Destroy(light);   
		}
		
	}
		
	
}
