using System;
using UnityEngine;

public class SettingsManager
{
	/// <summary>
	/// Level unlock flags are stored as this prefix plus the level name.
	/// </summary>
	private const string UNLOCKED_LEVEL_SETTINGS_PREFIX = "LEVEL_UNLOCKED_";
	
	public const string ACHIEVEMENT_SAVE_ACHIEVEMENT_CURRENT_VALUE = "ACHIVEMENT_CURRENT_VALUE_";
	public const string ACHIEVEMENT_SAVE_ACHIEVEMENT_IS_UNLOCKED = "ACHIVEMENT_IS_UNLOCKED_";
	
	private static volatile SettingsManager _instance;
	private static object _lock;
	
	/// <summary>
	/// Lives only in memory and is lost when the game restarts.
	/// </summary>
	private bool _tempIsLoadedFromMainMenu;
	
	private SettingsManager ()
	{    
	}
	
    static SettingsManager()
    {
        _lock = new object();
    }
	
	public bool TempIsLoadedFromMainMenu{
		set{
			_tempIsLoadedFromMainMenu = value;
		}
		
		get{
			return _tempIsLoadedFromMainMenu;	
		}
	}

    public static SettingsManager Instance
    {
        get 
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if(_instance == null)
                    {
                        _instance = new SettingsManager();
                    }
                }
            }

            return _instance;
        }
    }
		
	public string GetFacebookAppID
	{
		get {
			return "YOUR_FACEBOOK_APP_ID";
		}
	}
		
	/// <summary>
	/// Each setting is stored under its enum member name, so renaming a member loses its stored
	/// value; bools are stored as 1 or 0.
	/// </summary>
	public void SaveSetting(SettingsKeyEnum Setting, bool Value)
	{
		PlayerPrefs.SetInt(Setting.ToString(), Convert.ToInt16(Value));
	}
	public void SaveStringSetting(SettingsKeyEnum Setting, string Value)
	{
		PlayerPrefs.SetString(Setting.ToString(), Value);
	}
	
	public void SaveFloatSetting(SettingsKeyEnum Setting, float Value)
	{
		PlayerPrefs.SetFloat(Setting.ToString(), Value);
	}
	
	/// <summary>
	/// Gibt eine gesicherte Einstellung aus dem PlayerPrefs als String zurück
	/// </summary>
	/// <returns>The settings.</returns>
	/// <param name="Setting">Setting.</param>
	public string GetStringSettings(SettingsKeyEnum Setting)
	{		
		return PlayerPrefs.GetString(Setting.ToString(), "");
	}
	
	/// <summary>
	/// Gibt eine gesicherte Einstellung aus dem PlayerPrefs als float zurück
	/// </summary>
	/// <returns>The float settings.</returns>
	/// <param name="Setting">Setting.</param>
	public float GetFloatSettings(SettingsKeyEnum Setting)
	{		
		return PlayerPrefs.GetFloat(Setting.ToString(), 0f);
	}
	
	
	/// <summary>
	/// Gibt eine gesicherte Einstellung aus dem PlayerPrefs als bool zurück
	/// </summary>
	/// <returns>The settings.</returns>
	/// <param name="Setting">Setting.</param>
	public bool GetBoolSettings(SettingsKeyEnum Setting)
	{				
		// Background sounds, sound effects, hidden object help and SSAO default to on; every other
		// flag, including achievements, defaults to off.
		int currentDefaultSettingsValue = 0;
		
		switch (Setting) {
		case SettingsKeyEnum.BackgroundSoundsEnabled:
			currentDefaultSettingsValue = 1;
			break;
		
		case SettingsKeyEnum.SoundEffectsEnabled:
			currentDefaultSettingsValue = 1;
			break;
			
		case SettingsKeyEnum.HelpFindingHiddenObjects:
			currentDefaultSettingsValue = 1;
			break;
			
		case SettingsKeyEnum.EnableSSAO:
			currentDefaultSettingsValue = 1;
			break;
				
		case SettingsKeyEnum.EnableAchievements:
			currentDefaultSettingsValue = 0;
			break;
			
		default:
			currentDefaultSettingsValue = 0;
			break;
		}
		
		// Any stored nonzero value reads as true.
		return Convert.ToBoolean( PlayerPrefs.GetInt(Setting.ToString(), currentDefaultSettingsValue) );
	}
	
	
	/// <summary>
	/// Gibt eine eindeutige Spieler-ID zurück
	/// </summary>
	/// <returns>The player I.</returns>
	public string GetPlayerID(){
		// UniqueID laden
		string uID = GetStringSettings(SettingsKeyEnum.PlayerUniqueID);
		
		// Wenn leer, eine eindeutige UserID generieren
		if(string.IsNullOrEmpty(uID))
		{
			// Noch keine PlayerID
			uID = System.Guid.NewGuid().ToString("N");
			
			// NEue PlayerID in die Settings sichern
			SaveStringSetting(SettingsKeyEnum.PlayerUniqueID, uID);
		}
		
		return uID;
	}
	
	public bool IsLevelUnlocked(string LevelName)
	{
		int unlockedKeyValue = PlayerPrefs.GetInt(UNLOCKED_LEVEL_SETTINGS_PREFIX + LevelName, 0);
		
		// Any positive stored value counts as unlocked.
		if(unlockedKeyValue > 0)
			return true;
		
		return false;
	}
	
	public void UnlockLevel(string LevelName)
	{
		PlayerPrefs.SetInt(UNLOCKED_LEVEL_SETTINGS_PREFIX + LevelName, 1);
	}
	
	public string ErasAdventuresHostURL{
		get{
			return "http://scores.example/services/ScoreHandler.ashx";
		}
	}
	
	/// <summary>
	/// Baut die URL für den Rank und das Levelende.
	/// </summary>
	/// <returns>The rank URL.</returns>
	/// <param name="LevelName">Level name.</param>
	public string BuildGetRankURL( string LevelName ){
		// Noramlisierung
		LevelName = LevelName.Replace(" ", "");
		
		string currentAppStoreFlag = "True";
		
		// The Android flag is always sent as "True".
		return ErasAdventuresHostURL + "?Action=GetScore&UserID=" + GetPlayerID() + "&LevelName=" + LevelName + "&Android=" + currentAppStoreFlag;
	}
	
	/// <summary>
	/// Baut die URL für das Sichern einer HighScore.
	/// </summary>
	/// <returns>The rank URL.</returns>
	/// <param name="LevelName">Level name.</param>
	public string BuildSetRankURL( string LevelName, int Score  ){
		// Noramlisierung
		LevelName = LevelName.Replace(" ", "");
		
		string currentAppStoreFlag = "True";
		
		// The score is sent as a plain integer after the level name.
		return ErasAdventuresHostURL + "?Action=AddScore&UserID=" + GetPlayerID() + "&LevelName=" + LevelName + "&Android=" + currentAppStoreFlag + "&Score=" + Score;
	}
	
	public GameVersion GetCurrentGameVersion()
	{
		// Always reports the full version.
		return GameVersion.FullVersion;
	}
		
}
