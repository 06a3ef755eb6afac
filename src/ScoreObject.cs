/*
 * Plain holder pairing a level name with its stored high score and a current score; the
 * parameterless constructor leaves the name null and both scores 0.
 */
using UnityEngine;

public class ScoreObject
{
	private string _levelName;
	private int _highScore = 0;
	private int _currentScore = 0;

	public ScoreObject ()
	{
		
	}
	
	public ScoreObject(string currentLevelName, int currentHighScore)
	{
		_levelName = currentLevelName;
		_highScore = currentHighScore;
	}
	
	public string LevelName{
		set{_levelName = value;}
		get{return _levelName;}
	}
	
	public int HighScore{
		set{_highScore = value;}
		get{return _highScore;}
	}
	
	public int CurrentScore{
		set{_currentScore = value;}
		get{return _currentScore;}
	}
}
