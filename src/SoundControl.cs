/*
 * Creates one AudioSource per assigned clip in Awake and controls those sources by index or by
 * clip name. The two arrays run in parallel, so slot i of m_soundAudioSource plays
 * m_soundAudioClip[i], and an empty clip leaves a null source slot. Each ByName method resolves
 * the name to an index, which is -1 when nothing matches, and hands it to the matching ByIndex
 * method. That method ignores out-of-range indexes and empty slots, so an unknown name does
 * nothing. Because setup runs in Awake, other scripts can call in from their Start.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour {

	public AudioClip[] m_soundAudioClip;
	private AudioSource[] m_soundAudioSource;
	
	
	void Awake ()
	{
		soundInitialize ();
	}
	
	// Use this for initialization
	void Start () {
	
		
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
	
	/// <summary>
	/// New sources start silent, do not loop and play at full volume; a null clip leaves its slot
	/// null so the indexes stay aligned with m_soundAudioClip.
	/// </summary>
	void soundInitialize ()
	{
		m_soundAudioSource = new AudioSource[m_soundAudioClip.Length];
		
		for (int i = 0; i < m_soundAudioClip.Length; i++) {
			
			if (m_soundAudioClip [i]) {
				m_soundAudioSource [i] = this.gameObject.AddComponent<AudioSource> ();
				m_soundAudioSource [i].clip = m_soundAudioClip [i];
				m_soundAudioSource [i].playOnAwake = false;
				m_soundAudioSource [i].loop = false;
				m_soundAudioSource [i].volume = 1.0f;
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Returns the first slot whose clip name equals soundName exactly, case included, or -1. For
	/// clips [null, "hit", "hit"], "hit" gives 1, so a second clip with the same name is never
	/// reached by name.
	/// </summary>
	int getSoundIndex (string soundName)
	{
		int tempIndex = -1;
		for (int i = 0; i < m_soundAudioSource.Length; i++) {
			
			if (m_soundAudioClip [i]) {
				if (m_soundAudioClip [i].name.Equals (soundName)) {
					tempIndex = i;
					break;
				}
				
			}
			
		}
		return tempIndex;
	}

	/// <summary>
	/// Whether or not the source was playing, it ends up restarting from the beginning; a paused
	/// source counts as not playing, so it also starts over rather than resuming.
	/// </summary>
	public void soundPlayByIndex (int soundIndex)
	{
		if (soundIndex >= 0 && soundIndex < m_soundAudioSource.Length && m_soundAudioSource [soundIndex]) {
			
			if (m_soundAudioSource [soundIndex].clip != null && !m_soundAudioSource [soundIndex].isPlaying) {
				m_soundAudioSource [soundIndex].Play ();
			}
			
			if (m_soundAudioSource [soundIndex].clip != null && m_soundAudioSource [soundIndex].isPlaying) {
				m_soundAudioSource [soundIndex].Stop ();
				m_soundAudioSource [soundIndex].Play ();
			}
		}
	}

	public void soundPlayByName (string soundName)
	{
		int tempIndex = getSoundIndex (soundName);
		soundPlayByIndex (tempIndex);
	}

	public void soundPauseByIndex (int soundIndex)
	{
		if (soundIndex >= 0 && soundIndex < m_soundAudioSource.Length && m_soundAudioSource [soundIndex]) {
			if (m_soundAudioSource [soundIndex].clip != null && m_soundAudioSource [soundIndex].isPlaying) {
				m_soundAudioSource [soundIndex].Pause ();
			}
			
		}
	}

	public void soundPauseByName (string soundName)
	{
		int tempIndex = getSoundIndex (soundName);
		soundPauseByIndex (tempIndex);
	}

	public void soundStopByIndex (int soundIndex)
	{
		if (soundIndex >= 0 && soundIndex < m_soundAudioSource.Length && m_soundAudioSource [soundIndex]) {
			if (m_soundAudioSource [soundIndex].clip != null && m_soundAudioSource [soundIndex].isPlaying) {
				m_soundAudioSource [soundIndex].Stop ();
			}
			
		}
	}

	public void soundStopByName (string soundName)
	{
		int tempIndex = getSoundIndex (soundName);
		soundStopByIndex (tempIndex);
	}

	/// <summary>
	/// Changing loop takes effect on a clip that is already playing as well as on later plays.
	/// </summary>
	public void setSoundLoopByIndex (int soundIndex,bool isLoop)
	{
		if (soundIndex >= 0 && soundIndex < m_soundAudioSource.Length) {

			if (m_soundAudioSource [soundIndex]) {
				
				m_soundAudioSource [soundIndex].loop = isLoop;

			}
			
		}
	}

	public void setSoundLoopByName (string soundName,bool isLoop)
	{
		int tempIndex = getSoundIndex (soundName);
		 setSoundLoopByIndex(tempIndex,isLoop);
	}

	public void setSoundVolumeByIndex (int soundIndex,float volumeValue)
	{
		if (soundIndex >= 0 && soundIndex < m_soundAudioSource.Length) {

			if (m_soundAudioSource [soundIndex]) {
				
				m_soundAudioSource [soundIndex].volume = volumeValue;

			}
		}
	}

	public void setSoundVolumeByName (string soundName,float volumeValue)
	{
		int tempIndex = getSoundIndex (soundName);
		setSoundVolumeByIndex(tempIndex,volumeValue);
	}
}
