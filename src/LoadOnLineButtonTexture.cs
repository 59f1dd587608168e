/*
 * Loads a button image from a local file onto this object's renderer. It then sizes the object,
 * and its parent's box collider, to the image's aspect ratio. The loaded texture is kept so it can
 * be destroyed along with the object.
 */
using UnityEngine;
using System.Collections;
using System.IO;

///<summary>
///加载Product按钮的Texture
///</summary>
public class LoadOnLineButtonTexture : MonoBehaviour {

	private Texture2D selfTexture;

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}

	void OnDestroy(){
		DestroyMemory();
	}

	///<summary>
	///加载Texture
	///</summary>
	public IEnumerator LoadTexture(string imagePath, int buttonType){
		if(buttonType != (int)DeActionType.DE_ACTION_AUDIO && transform.childCount > 0){
			GameObject selection = transform.GetChild(0).gameObject;
			Object.Destroy(selection);
		}
		
		if(File.Exists(imagePath)){
			imagePath = "file://" + imagePath;			
			WWW wwwTexture = new WWW(imagePath);
			yield return wwwTexture;
			
			// LoadImageIntoTexture replaces the contents and resizes the texture to the image, so
			// 1024 is only a starting size.
			Texture2D texture = new Texture2D(1024, 1024, TextureFormat.ARGB32, false);
			wwwTexture.LoadImageIntoTexture(texture);
			selfTexture = texture;
			Debug.Log ("==width==" + texture.width + "==height==" + texture.height);
			GetComponent<Renderer>().material.mainTexture = texture;
			
			//重置大小和碰撞体
			ResetSelfScaleAndColliderScale(texture.width, texture.height);
		}
	}

	///<summary>
	///重置自身大小和父对象碰撞体
	///</summary>
	private void ResetSelfScaleAndColliderScale(int width, int height){
		float buttonWidth = 0.45f;
		// The width is fixed and the height follows the aspect ratio, so an 800x400 image gives
		// 0.45 by 0.225.
		float buttonHeight = buttonWidth * height/width;
		transform.localScale = new Vector3(buttonWidth, buttonHeight, 1);
		
		GameObject buttonFather = transform.parent.gameObject;
		BoxCollider collider = buttonFather.GetComponent<BoxCollider> ();
		// The parent's collider matches the new scale, and it uses the height for depth as well.
		collider.size = new Vector3 (buttonWidth, buttonHeight, buttonHeight);
	}

	///<summary>
	///销毁Texture
	///</summary>
	private void DestroyMemory(){
		Debug.Log ("==destroy==");
		if(selfTexture != null){
			Destroy (selfTexture);
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

}
