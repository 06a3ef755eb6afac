/*
 * Loads, in the background, the level named by the most recently added SceneLoaderEngine and shows
 * its progress. Among all objects tagged LevelLoader, Start keeps the one whose engine reports the
 * largest added time and destroys the others. It then starts the asynchronous load at low
 * background priority. Escape leaves to the main menu in the XMAS version and to the level
 * selector otherwise.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour {

    GameObject latestGameObject;
	float LoadProgress;
	
	IEnumerator Start()
    {
        GameObject[] engineContainers = GameObject.FindGameObjectsWithTag("LevelLoader");
        foreach (GameObject go  in engineContainers)
        {
            SceneLoaderEngine en = (SceneLoaderEngine)go.GetComponent(typeof(SceneLoaderEngine));
            if (latestGameObject == null)
            {
                latestGameObject = go;
            }
            else
            {
                // Only a strictly greater time replaces the current pick, so on a tie the object
                // found first wins.
                if (en.getAddedTime() > 
                    ((SceneLoaderEngine)latestGameObject.GetComponent(typeof(SceneLoaderEngine))).getAddedTime()
                    )
                {
                    latestGameObject = go;
                }
            }
        }

        foreach (GameObject go  in engineContainers)
        {
            if(go != latestGameObject)
            {
                Destroy(go);
            }
        }

        Application.backgroundLoadingPriority = ThreadPriority.Low;

        // With no tagged object found, nothing is loaded and the coroutine ends.
        if (latestGameObject != null)
        {
            SceneLoaderEngine engine = (SceneLoaderEngine)latestGameObject.GetComponent(typeof(SceneLoaderEngine));
            AsyncOperation async = Application.LoadLevelAsync(engine.getLevelNameToLoad());
			// Progress, a fraction, is read each frame as a percentage until the load is done.
			while (!async.isDone)
			{
				LoadProgress = async.progress * 100;
				yield return null;
			}
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            
        	if (SettingsManager.Instance.GetCurrentGameVersion() == GameVersion.XMAS) {
				Application.LoadLevel("menu_main");
			}else{
				Application.LoadLevel("menu_level_selector");
			}
						
        }
		
	}
	
	void OnGUI () {
	// LoadProgress is written by the Start coroutine and stays 0 until its first loop pass.
	GUI.Label(new Rect(10, 10, 200, 100), "" + LoadProgress + " %");
	}
	
}
