/*
 * Finds the SoundControl on the object named "Sound" in Start, then PlaySound plays the clip named
 * soundName at full volume and StopSound stops it; neither works before Start has run.
 */
using UnityEngine;

public class PlayEffectSoundInAnimation : MonoBehaviour {

	GameObject sound;
	SoundControl m_soundcontrol;
	public string soundName;
	// Use this for initialization
	void Start () {
	
		sound = GameObject.Find("Sound");
		m_soundcontrol = sound.GetComponent<SoundControl>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void PlaySound()
	{
	
		m_soundcontrol.setSoundVolumeByName(soundName,1f);
	    m_soundcontrol.soundPlayByName(soundName);
		
	}
	
	void StopSound()
	{
	m_soundcontrol.soundStopByName(soundName);

	}
}
