/*
 * Turns first-finger releases into button actions. While enabled, it listens to FingerGestures,
 * raycasts from the release point and passes the hit object's name to VXMLParse. For objects
 * tagged OnLineButton or CustomButton, it decodes a type from the name prefix and asks VXMLParse
 * or VJsonParse to resolve the button. Audio buttons also start a record-button animation, while
 * the other types only stop any running ones. A single tap while canTap is set switches the SDK
 * from model to buttons once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModelClickControlForProduct : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	#region touch event
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the handlers from running while the
	/// component is disabled, and from being added twice on re-enable.
	/// </summary>
	void OnEnable() {
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
		FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
		FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
	}
	
	void OnDisable() {
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
		FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
		FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
	}
	#endregion

	/// <summary>
	/// 检测碰撞对象
	/// </summary>
	/// <returns>碰撞的对象</returns>
	public GameObject PickObject(Vector2 screenPos) {
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		RaycastHit hit;
		// Returns the object whose collider the camera ray hits first, or null when nothing is
		// hit, so only objects with colliders can be picked.
		if (Physics.Raycast(ray, out hit)) {
			return hit.collider.gameObject;
		}
		return null;
	}

	//是否解决多点触控造成的识别问题 true:解决关闭多点触控  false:不解决开启多点触控
	public bool canTap;

	#region user event

	///<summary>
	///鼠标按下事件
	///</summary>
	private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos) {
		if(fingerIndex == 0){
		}
	}
	
	///<summary>
	///鼠标抬起事件
	///</summary>
	private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		if(fingerIndex == 0){
			TouchUpEvent(fingerPos);	
		}
	}
	
	///<summary>
	///用户点击事件
	///</summary>
	private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount) {
		// Clearing canTap makes the switch happen once; later taps do nothing until canTap is set
		// true again.
		if (tapCount == 1 && canTap){
			GameGlobal.m_mxrsdkfunction.SwitchModelToButtons();
			canTap = false;
		}
	}

	/**
	 * @brief 模型射线检测碰撞体后给碰撞体的父对象Texture赋值
	 * @param 产品线的碰撞体
	 */
	private void TouchDownEvent(Vector2 fingerPos){
		//射线检测碰撞体
		GameObject selection = PickObject(fingerPos);
		if(selection != null){
			if(selection.tag == "OnLineButton"){
			}			
			else if(selection.tag == "CustomButton"){

			}
		}	
	}
	
	/**
	 * @brief 模型射线检测碰撞体后给碰撞体的父对象Texture赋值
	 * @param 产品线的碰撞体
	 */
	private void TouchUpEvent(Vector2 fingerPos){
		Debug.Log ("==in TouchUpEvent==");
		//射线检测碰撞体
		GameObject selection = PickObject(fingerPos);
		if(selection != null){
			//调用模型动画交互
			GameGlobal.m_vxmlparse.TouchModelColliderEvent(selection.name);
			
			if(selection.tag == "OnLineButton" || selection.tag == "CustomButton"){//产品线上的交互按钮///科普线上的交互按钮
				// Names must be at least five characters long, because the first five pick the
				// type: "audio12" gives type 1 and value "12". An unknown prefix leaves -1, which
				// takes the non-model path.
				string nameType = selection.name.Substring(0, 5);
				int btnType = -1; //0:视频  1:音频  2:模型 3:网页 4:图片
				switch(nameType){
				case "video":
					btnType = 0;
					break;
				case "audio":
					btnType = 1;
					break;
				case "model":
					btnType = 2;
					break;
				case "links":
					btnType = 3;
					break;
				case "image":
					btnType = 4;
					break;
				}
				string nameValue = selection.name.Substring(5, selection.name.Length - 5);
				Vector3 position = selection.transform.position;
				//点击提示框之前先停掉声音动画
				if(btnType != 2){
					if(btnType == 1){
						StopPlayAudioAnimation();
						StartCoroutine(PlayAudioAnimation(selection));
					}else{
						StopPlayAudioAnimation();
					}
					
					//调用GameControl中的播放声音逻辑
					if(selection.tag == "OnLineButton"){//产品线上的交互按钮JSON
						GameGlobal.m_vxmlparse.ReadButtonURL(btnType, nameValue, position, true);
					}else if(selection.tag == "CustomButton"){//科普线上的交互按钮
						GameGlobal.m_vjsonparse.ReadCustomButtonURL(btnType, nameValue, position, true);
					}
				}else{
					// For model buttons, only OnLineButton objects are resolved; a CustomButton
					// with a model prefix just stops the animations.
					StopPlayAudioAnimation();
					if(selection.tag == "OnLineButton"){//产品线上的交互按钮所以不会启用
						GameGlobal.m_vxmlparse.ReadButtonURL(btnType, nameValue, position, true);
					}
				}
			}
		}		
	}
	
	/**
	 * @brief 移动或缩放后模型上的按钮纹理
	 * @param 点击的模型或者模型Button按钮
	 * @param 0：（点击的是模型）清除之前点击的，ui点击高亮  1:恢复按钮位置（）
	 */
	private void ChangeButtonTex(GameObject model, int index){//首先作用于模型后作用于模型上的按钮
		// Index 0 sets the press texture on the model's first child and restarts its AudioSource
		// from the beginning. Index 1 puts the click texture back on every OnLineButton, and any
		// other value does nothing. GetChild(0) requires at least one child.
		if(index == 0){
			SetUITextures buttonTexture = model.transform.GetChild(0).GetComponent<SetUITextures>();
			if(buttonTexture != null){
				buttonTexture.SetPressTexture();
			}
			AudioSource audio = model.GetComponent<AudioSource>();
			if(audio != null){
				audio.Stop();
				audio.Play();
			}
		}else if(index == 1){
			GameObject[] allButton = GameObject.FindGameObjectsWithTag("OnLineButton");
			foreach(GameObject selection in allButton){
				SetUITextures buttonTexture = selection.transform.GetChild(0).GetComponent<SetUITextures>();
				if(buttonTexture != null){
					buttonTexture.SetClickTexture();
				}
			}
		}
	}

	/**
	 * @brief 点击录音声音后开始的动画
	 * @param selection 点击的物体，产品线的碰撞体
	 */
	public IEnumerator PlayAudioAnimation(GameObject selection){
		yield return new WaitForSeconds (0.1f);
		//找收集语音的对象(type == 1)
		GameObject recordButton = selection.transform.GetChild(0).gameObject;		
		// After 0.1 s, enables the UIAnimation on the selection's first grandchild, reached
		// through its first child. The selection needs a child, and that grandchild must carry a
		// UIAnimation.
		if(recordButton.transform.childCount > 0){
			//开启动画
			UIAnimation m_uianimation = recordButton.transform.GetChild(0).GetComponent<UIAnimation>();
			m_uianimation.enabled = true;
		}
	}

	/**
	 * @brief 在点击下一个物体之前结束上一个物体的声音动画
	 */
	public void StopPlayAudioAnimation(){
		//找收集语音的对象(type == 1)
		GameObject[] recorArray = GameObject.FindGameObjectsWithTag("RecordButton");
		if(recorArray.Length > 0){
			foreach(GameObject record in recorArray){
				UIAnimation m_uianimation = record.GetComponent<UIAnimation>();
				m_uianimation.enabled = false;
			}
		}
	}

	#endregion

}
