/*
 * Keeps one shared, lazily created instance that caches a high score per known level, read from
 * PlayerPrefs under "highscore_" plus the level name. The constructor fixes the level list and
 * fills the cache. SaveScore writes one entry and then rebuilds the whole cache, so
 * GetHighScoreForLevel reflects the save at once. Levels outside the list are never cached and get
 * an empty ScoreObject.
 */
using System.Collections;
using UnityEngine;

public class ScoreHandler
{
	private const string highScorePrefPrefix = "highscore_";
	
	/// <summary>
	/// Volatile so the unlocked null check in Instance sees a fully constructed object.
	/// </summary>
	private static volatile ScoreHandler _instance;
	private static object _lock;
		
	// Liste mit den Leveln
	private ArrayList levelNames;
	private ArrayList levelHighScores;
		
	private ScoreHandler ()
	{
		// Liste initialisieren
		levelHighScores = new ArrayList();
		
		levelNames = new ArrayList();
		
		levelNames.Add("01_01_Snow");
		levelNames.Add("01_01");
		levelNames.Add("01_02");
		levelNames.Add("01_03");
		levelNames.Add("01_04");
		levelNames.Add("01_05");
		levelNames.Add("01_06");
		levelNames.Add("01_07");
		levelNames.Add("01_08");
		levelNames.Add("01_09");
		levelNames.Add("01_10");
		levelNames.Add("01_11");
		levelNames.Add("01_12");
		levelNames.Add("01_13");
		levelNames.Add("01_14");
		levelNames.Add("01_15");
		
		// Daten laden
		LoadHighScoreDatas();
	}
	
    /// <summary>
    /// Creates the lock before any Instance access can use it.
    /// </summary>
    static ScoreHandler()
    {
        _lock = new object();
    }

    public static ScoreHandler Instance
    {
        get 
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if(_instance == null)
                    {
                        _instance = new ScoreHandler();
                    }
                }
            }

            return _instance;
        }
    }
	
	/// <summary>
	/// Maps internal level names to display names; unknown names yield an empty string.
	/// </summary>
	public static string GetFixedLevelName(string normalLevelName)
	{		
		switch (normalLevelName) {
		case "01_01":
			return "01-01";
		case "01_02":
			return "01- 02";
		case "01_03":
			return "01- 03";
		case "01_04":
			return "01-04";
		case "01_05":
			return "01-05";
		case "01_06":
			return "01-06";
		case "01_07":
			return "01-07";
		case "01_08":
			return "01-08";
		case "01_09":
			return "01-09";
		case "01_10":
			return "01-10";
		case "01_11":
			return "01-11";
		case "01_12":
			return "01-12";
		case "01_13":
			return "01-13";
		case "01_14":
			return "01-14";
		case "01_15":
			return "01-15";
		case "01_01_Snow":
			return "Winter Preview";
		default:
			return string.Empty;
		}
	}
	
	private void LoadHighScoreDatas(  )
	{
		// Liste leeren
		levelHighScores.Clear();
		
		// Alle LevelNamen durchlaufen
		foreach (string currentLevelName in levelNames) {
			// Cache order follows levelNames; a level with no saved entry gets 0.
			levelHighScores.Add( new ScoreObject(currentLevelName, GetHighScoreDataForLevel(currentLevelName) ) );
		}
	}
	
	private int GetHighScoreDataForLevel(string levelName)
	{
		// Gesicherten Score holen
		return PlayerPrefs.GetInt( highScorePrefPrefix + levelName, 0);
	}
	
	public ScoreObject GetHighScoreForLevel(string levelName)
	{
		// Liste durchlaufen
		foreach (ScoreObject tempObject in levelHighScores) {
			if(tempObject.LevelName == levelName )
			{
				return tempObject;				
			}
		}
		
		// Nichts gefunden, leere ScoreObjekt zurückgeben
		return new ScoreObject();
	}
	
	/// <summary>
	/// Writes score.HighScore without comparing it to the stored value.
	/// </summary>
	public void SaveScore(ScoreObject score){
		// Score sichern
		PlayerPrefs.SetInt( highScorePrefPrefix + score.LevelName, score.HighScore);
		
		// HighScores neu laden
		LoadHighScoreDatas();
	}
	
	/// <summary>
	/// The fraction of time left is scaled to 100000 and rounded, e.g. 120 available and 30 elapsed
	/// give 90/120*100000 = 75000; elapsed time beyond the total yields a negative score.
	/// </summary>
	public static int CalculateScore( float TotalAvailableTime, float EllapsedSeconds ){
		return Mathf.RoundToInt( (TotalAvailableTime - EllapsedSeconds ) / TotalAvailableTime * 100000f ); 
	}
}
