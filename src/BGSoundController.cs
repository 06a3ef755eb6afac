/*
 * Stops this object's audio at start if background sounds are off.
 */
using UnityEngine;
public class BGSoundController : MonoBehaviour {
	void Start () {
		if(!SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.BackgroundSoundsEnabled)){
			this.audio.Stop();
		}	
	}
}
