/*
 * While enabled, steps this Renderer's main texture through animationTextures every
 * animationOnceTime seconds. Disabling it cancels the stepping and shows resetTexture.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviour {
	
	public Texture2D[] animationTextures;
	private int animationFrame;
	private int animationFrameIndex;
	public Texture2D resetTexture;
	public float animationOnceTime = 0.5f;
	
	// Use this for initialization
	void Start () {
	
		// The frame count is cached here, and at least one texture is required, because
		// PlayUIAnimation always indexes the array.
		animationFrame = animationTextures.Length;
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
	
	
	
	
	void OnEnable ()
	{
	
		GetComponent<Renderer>().enabled=true;
		InvokeRepeating("PlayUIAnimation",0,animationOnceTime);
	}
	
	void OnDisable ()
	{
	
		CancelInvoke("PlayUIAnimation");
		ResetAnimation();
	
	
	}
	
	
	
	/// <summary>
	/// The index advances before it is used. With 3 textures, the calls show index 1, then 2, and
	/// then 3 wraps to 0, so the first frame shown is index 1.
	/// </summary>
	void PlayUIAnimation()
	{
	
		if(animationFrameIndex<animationFrame){
		animationFrameIndex+=1;
		
		if(animationFrameIndex==animationFrame)
		{
		animationFrameIndex = 0;
		}
	
		}

	GetComponent<Renderer>().material.mainTexture = animationTextures[animationFrameIndex];
	

	
	}
	
	public void ResetAnimation()
	{
		animationFrameIndex = 0;
		GetComponent<Renderer>().material.mainTexture=resetTexture;

	}
}
