using System;
using UnityEngine;

/// <summary>
/// Unlock state and progress persist in PlayerPrefs under keys made of a fixed prefix plus
/// AchievementID.
/// </summary>
public class Achievement
{	
	private string m_AchievementID;
	private bool m_IsLoaded;
	private bool m_IsAchievementUnlocked;
	private float m_NeededValue;
	private AchievementType m_AchivementType;
	
	public Achievement (AchievementType currentType)
	{	
		// The type must be set first: the ID and needed value are looked up from it, and Load
		// needs the ID to build its keys.
		m_AchivementType = currentType;
		
		// m_AchievementID
		m_AchievementID = GetAchievementID();
		
		// NeededValue defaulten
		m_NeededValue = GetNeededValue();
		
		// Bereits erfüllt
		Load();
	}
	
	/// <summary>
	/// Fixed at construction from the type; Reset does not change it.
	/// </summary>
	public string AchievementID{
		get{
			return m_AchievementID;
		}
	}
	
	public string AchievementName{
		get;
		set;
	}
	
	public string AchievementDescription{
		get;
		set;
	}
	
	public bool IsUnlocked{
		get{
			return m_IsAchievementUnlocked;
		}
		set{
			m_IsAchievementUnlocked = value;
		}
	}
	
	public bool IsLoaded{
		get{return m_IsLoaded;}
	}
	
	/// <summary>
	/// Liefert den Wert der erfüllt werden muss, um den Achievement frei zu schalten.
	/// </summary>
	/// <value>The needed value.</value>
	public float NeededValue{
		get{return m_NeededValue;}
	}
	
	
	/// <summary>
	/// Liefert den Enum-Wert zur Kategorie.
	/// </summary>
	/// <value>The type of the achivement.</value>
	public AchievementType AchivementType{
		get{return m_AchivementType;}
	}
	
	public float CurrentValue{
		get;
		set;
	}

	/// <summary>
	/// Überprüft, ob der Achievement bereits erfüllt wurde. Wenn ja, wird die Unlocked-Flag im Objekt gesetzt.
	/// Gibt true zurück, falls sich der Achievement gerade neu freigeschaltet wurde.
	/// </summary>
	/// <returns><c>true</c>, if check was oned, <c>false</c> otherwise.</returns>
	public bool Check()
	{
		// Wert NeededValue getroffen und noch nicht icon gesetzt?
		if(CurrentValue == NeededValue && !IsUnlocked)
		{
			m_IsAchievementUnlocked = true;
			
			// Sichern
			Save();
			
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Load wird beim Erstellen des Objekts automatisch ausgeführt.
	/// </summary>
	public void Load()
	{
		// Achievements default to off, so unless the setting is stored as on, nothing is read and
		// the values stay at zero and locked.
		if(!SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableAchievements))
			return;		
		
		Debug.Log( "Achivement.Load: " + ToString() );			
		
		// For BigFan the key is "ACHIVEMENT_CURRENT_VALUE_BigFan".
		CurrentValue = PlayerPrefs.GetFloat(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_CURRENT_VALUE + AchievementID, 0);
		m_IsAchievementUnlocked = Convert.ToBoolean(PlayerPrefs.GetInt(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_IS_UNLOCKED + AchievementID, 0));				
	}
	
	/// <summary>
	/// Save wird immer dann aufgerufen, wenn der Achievement freigeschaltet wurde.
	/// </summary>
	public void Save()
	{
		Debug.Log( "Achivement.Save: " + ToString() );	
		
		PlayerPrefs.SetFloat(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_CURRENT_VALUE + AchievementID, CurrentValue);
		PlayerPrefs.SetInt(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_IS_UNLOCKED + AchievementID, Convert.ToInt32(IsUnlocked));		
	}
	
	/// <summary>
	/// Only clears memory; the stored values stay until the next Save.
	/// </summary>
	public void Reset()
	{
		Debug.Log( "Achivement.Reset: " + ToString() );	
		
		m_IsAchievementUnlocked = false;
		m_NeededValue = GetNeededValue();
		CurrentValue = 0;
	}
		
	/// <summary>
	/// Gibt die AchievementID anhand des Typs zurück
	/// </summary>
	/// <returns>The achievement I.</returns>
	private string GetAchievementID(){
		switch (AchivementType) {
			case AchievementType.ActionMan:
			return "ActionMan";
				
			case AchievementType.ActionManJunior:
			return "ActionManJunior";
				
			case AchievementType.BigFan:
			return "BigFan";
				
			case AchievementType.BunnyHop:
			return "BunnyHop";
				
			case AchievementType.Climber:
			return "Climber";
				
			case AchievementType.DesperateFun:
			return "DesperateFun";
			
			case AchievementType.FlyWithoutParachute:
			return "FlyWithoutParachute";
		
			case AchievementType.HardToClimb:
			return "HardToClimb";
			
			case AchievementType.FastActionMan:
			return "FastActionMan";
			
			case AchievementType.HotCuriosity:
			return "HotCuriosity";
			
			case AchievementType.HowToJump:
			return "HowToJump";
			
			case AchievementType.HowToShot:
			return "HowToShot";
			
			case AchievementType.Immortality:
			return "Immortality";
			
			case AchievementType.Lonely:
			return "Lonely";
			
			case AchievementType.MultiPlayer:
			return "MultiPlayer";
			
			case AchievementType.NeverMind:
			return "NeverMind";
			
			case AchievementType.TooFast:
			return "TooFast";
			
			case AchievementType.TooHigh:
			return "TooHigh";
			
			case AchievementType.TooHot:
			return "TooHot";
				
			case AchievementType.TreasureHunter:
			return "TreasureHunter";
		}
		
		// Types not listed get an empty ID, so all of them would share the bare prefix keys.
		return string.Empty;
	}
	
	
	/// <summary>
	/// Bestimmt den notwendigen Wert, der für den Achievement erreicht werden muss.
	/// </summary>
	/// <returns>The needed value.</returns>
	private float GetNeededValue(){
		switch (AchivementType) {
			case AchievementType.ActionMan:
			return 1f;
				
			case AchievementType.ActionManJunior:
			return 10f;
				
			case AchievementType.BigFan:
			return 100f;
				
			case AchievementType.BunnyHop:
			return 50f;
				
			case AchievementType.Climber:
			return 50f;
				
			case AchievementType.DesperateFun:
			return 1f;
			
			case AchievementType.FlyWithoutParachute:
			return 1f;
		
			case AchievementType.HardToClimb:
			return 5;
			
			case AchievementType.HotCuriosity:
			return 50f;
			
			case AchievementType.HowToJump:
			return 1f;
			
			case AchievementType.HowToShot:
			return 1f;
			
			case AchievementType.Immortality:
			return 5f;
			
			case AchievementType.Lonely:
			return 1f;
			
			case AchievementType.MultiPlayer:
			return 100f;
			
			case AchievementType.NeverMind:
			return 5f;
			
			case AchievementType.TooFast:
			return 1f;
			
			case AchievementType.TooHigh:
			return 5f;
			
			case AchievementType.TooHot:
			return 5f;
				
			case AchievementType.TreasureHunter:
			return 1f;
			
			case AchievementType.FastActionMan:
			return 5f;
		}
		
		// Types not listed get -1.
		return -1f;
	}
	
	public override string ToString()
	{
		return string.Format ("[Achievement: AchievementID={0}, IsUnlocked={1}, NeededValue={2}, AchivementType={3}, CurrentValue={4}]", AchievementID, IsUnlocked, NeededValue, AchivementType, CurrentValue);
	}	
}
