/*
 * After startTime seconds from Start, plays the clip named soundName at full volume through the
 * SoundControl on the scene object named "Sound"; disabling this object cancels a play that is
 * still pending.
 */
using UnityEngine;

public class PlayEffectSoundByTime : MonoBehaviour {

	// Use this for initialization
	GameObject sound;
	SoundControl m_soundcontrol;
	public float startTime;
	public string soundName;
	void Start () {
		sound = GameObject.Find("Sound");
		m_soundcontrol = sound.GetComponent<SoundControl>();
		
		Invoke("PlaySound",startTime);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDisable ()
	{
		CancelInvoke ("PlaySound");
	}
	
	void PlaySound()
	{
	
		m_soundcontrol.setSoundVolumeByName(soundName,1f);
	    m_soundcontrol.soundPlayByName(soundName);
		
	}
}
