/*
 * Holds the name of the next level; DontDestroyOnLoad keeps the component and its value across
 * scene loads.
 */
using UnityEngine;


public class LevelStatusEngine : MonoBehaviour {

    public string NextLevelToLoad = "01-02"; 

	void Start() 
    {
		DontDestroyOnLoad(this);
	}

    public void setNextLevelToLoad(string level)
    {
        NextLevelToLoad = level;
    }

    public string getNextLevelToLoad()
    {
        return NextLevelToLoad;
    }

}
