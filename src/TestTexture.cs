/*
 * On Start, builds a path under Application.dataPath and, if that file exists, loads it through
 * WWW, decodes it into a new Texture2D and sets it as the main texture of this object's Renderer
 * material.
 */
using UnityEngine;
using System.Collections;


public class TestTexture : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
		
		
		string strTest = "/ValnoLinUnity/UI/Test/btn_ar_model_press.png";
		strTest = Application.dataPath+strTest;
		StartCoroutine(LoadTexture(strTest));
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	

	
	IEnumerator LoadTexture(string imagePath)
	{
		
		if(System.IO.File.Exists(imagePath)){
			
		imagePath = "file://"+imagePath;
		WWW wwwTexture = new WWW(imagePath);
		yield return wwwTexture;
		
		// LoadImageIntoTexture resizes the texture to the image, so 1024x1024 is only the starting
		// size; the logged width and height show the real size.
		Texture2D texture  = new Texture2D(1024,1024,TextureFormat.ARGB32,false);
		wwwTexture.LoadImageIntoTexture(texture);
		wwwTexture.Dispose();
		Debug.Log("==width=="+texture.width+"==height=="+texture.height);
		GetComponent<Renderer>().material.mainTexture = texture;
		}
	}
	
	
}
