/*
 * Waits playTime seconds after Start, then plays animationName on this object's Animation unless
 * it is already playing. Disabling the object stops the wait, which works only because the
 * coroutine was started by its string name.
 */
using UnityEngine;
using System.Collections;

public class PlaySelfAnimationByTime : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
		StartCoroutine("PlayAnimation");
		
	}
	
	
	public float playTime;
	public string animationName;
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDisable ()
	{
		StopCoroutine ("PlayAnimation");
	}
	
	IEnumerator PlayAnimation()
	{
		yield return new WaitForSeconds(playTime);	
		Animation m_animation = transform.GetComponent<Animation>();
		if(!m_animation.GetComponent<Animation>().IsPlaying(animationName))
		{
		m_animation.Play(animationName);
		}
	}
}
