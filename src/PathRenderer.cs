/*
 * Draws a helper line from this object to the nearest hidden object when the help setting is on,
 * and otherwise destroys the line renderer. Start decides this and starts a repeating scan, which
 * stores the nearest tagged object's Transform in targetToLook. Update then redraws the line's two
 * points each frame from that shared field. The helper named by endingTagGameObjectName is skipped
 * until the handler's found chest count equals RequiredChests.
 */
using UnityEngine;

public class PathRenderer : MonoBehaviour {

public float scanFrequency=0.5f;
	private string searchTag = "PathFinderHelper"; 
	private string endingTagGameObjectName = "path_helper_ending"; 
	public float xAxisCorrection=0.0f;
	public float yAxisCorrection=0.0f;
	public float zAxisCorrection=0.0f;
	private LineRenderer lineRendererObject;
	private Transform targetToLook;
	private InGameMenuHandler handler;
		
	void Start () {

	
	
		// This picks a LineRenderer from anywhere in the scene, not necessarily one on this
		// object.
		lineRendererObject = FindObjectOfType(typeof(LineRenderer)) as LineRenderer;
		 
		this.handler = (InGameMenuHandler) Camera.main.GetComponent(typeof(InGameMenuHandler));
		if (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.HelpFindingHiddenObjects)) {
			
			// The first scan runs at once, then every scanFrequency seconds; the interval is read
			// only here.
			this.InvokeRepeating("ScanForTarget",0,scanFrequency);
		}
		else
		{
			Destroy(lineRendererObject);
		}
			
	}
	
	void Update () {

		
		// Until a scan finds a helper, targetToLook is null and the line is not updated.
		if(targetToLook!=null&&targetToLook.transform!=null)
		{
			
				lineRendererObject.SetPosition(0,new Vector3(transform.position.x+xAxisCorrection,transform.position.y+yAxisCorrection,transform.position.z+zAxisCorrection));
				lineRendererObject.SetPosition(1,targetToLook.position);
		}
	}


	
	/***
	 * Method that regularly scans for items in the map with certain tag 
	 * */
	void ScanForTarget ()
	{
		targetToLook = GetNearestTaggedObject ();
	}
	
	/**
	 * Get the nearest Game object tagged with our Tag
	 * */
	Transform GetNearestTaggedObject ()
	{
		float minimalDistance = Mathf.Infinity;
		GameObject[] helpersObjects = GameObject.FindGameObjectsWithTag (this.searchTag);
		Transform toReturn = null;
	
		foreach (GameObject helper in helpersObjects) {
			//case when we don't have found all chests and we have to search
			
			if (helper.name == this.endingTagGameObjectName && this.handler.getFoundedChests () != this.handler.RequiredChests) {
				continue; 
			}


			Vector3 diffrence = helper.transform.position - transform.position;
	        // Squared distances keep the same order as real ones without a square root, so (3,4,0)
	        // compares as 25.
	        float currentDistance = diffrence.sqrMagnitude;
		        if (currentDistance < minimalDistance) {
		            toReturn = helper.transform;
		            minimalDistance = currentDistance;
		        }
	    }
	        return toReturn;
	}
}
