using UnityEngine;

public class ScoreObject
{
	private string _levelName;
	private int _score = 0;
	private int _currentScore = 0;

	public ScoreObject ()
	{
		
	}
	
	public ScoreObject(string currentLevelName, int currentHighScore)
	{
		_levelName = currentLevelName;
		_score = currentHighScore;
	}
	
	public string LevelName{
		set{_levelName = value;}
		get{return _levelName;}
	}
	
	public int HighScore{
		set{_score = value;}
		get{return _score;}
	}
	
	public int CurrentScore{
		set{_currentScore = value;}
		get{return _currentScore;}
	}
}
