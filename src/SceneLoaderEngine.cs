/*
 * Holds the name of the level to load and the time it was last set; DontDestroyOnLoad keeps this
 * object alive across scene loads.
 */
using UnityEngine;

public class SceneLoaderEngine : MonoBehaviour {
		
	public string levelNameToLoad = "01-01";
	
	private float addedTime;
	
	// Use this for initialization
	private void Start () {
		addedTime = Time.time;
		DontDestroyOnLoad(this);
	}
	
	public void setLevelNameToLoad(string levelName){
		addedTime = Time.time;
		levelNameToLoad = levelName;
	}
	
	public string getLevelNameToLoad(){
		return levelNameToLoad;
	}
	
	public float getAddedTime(){
		return addedTime;
	}
}
