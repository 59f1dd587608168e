/*
 * Handles events coming from the loaded scene prefabs. It clears the current model, shows or hides
 * the model-tag parent when a marker appears or disappears, and starts model loads through
 * MXRSDKFunction. It also forwards button clicks to GameControl and links a tag mount to its blue
 * tag through DrawLine. The current model is looked up as the first child of the object named
 * LoadModel. When LoadModel has no children, the lookup falls back to the SDK's four-D model
 * object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 科普SDK相关的预制体脚本操控类
/// </summary>
public class SciencePublishGameControl : MonoBehaviour {

	// Use this for initialization
	void Start () {}
	void Awake(){}

	// Update is called once per frame
	void Update () {}

	/// <summary>
	/// 销毁模型及其相关父对象
	/// </summary>
	public void DestroyModelAndModelTag(){
		// Turns line drawing off before the model-tag children it may point at are destroyed.
		GameGlobal.m_drawline.enabled = false;
		ModelControl.modelDestroyThisChilds (GameGlobal.modelTag);
		GameGlobal.m_mxrsdkfunction.DestroyUIAndModel ();
	}

	/// <summary>
	/// 重置脚本中预制模型的材质参数UV
	/// </summary>
	public void ResetModelResetMaterial(){
		GameObject loadModel = GameObject.Find ("LoadModel");
		// With no LoadModel object, nothing is reset, not even through the four-D fallback.
		if(loadModel != null){
			if(loadModel.transform.childCount > 0){
				GameObject selectionGameObject = loadModel.transform.GetChild(0).gameObject;
				ControlSciencePublishAnimationEvent m_controlsciencepublishanimationevent = selectionGameObject.GetComponent<ControlSciencePublishAnimationEvent>();
				if(m_controlsciencepublishanimationevent != null){
					m_controlsciencepublishanimationevent.ResetMaterialParameter();
				}
			}else{
				GameObject selectionGameObject = GameGlobal.m_mxrsdkfunction.getFourDModelGameObject;
				if(selectionGameObject != null){
					ControlSciencePublishAnimationEvent m_controlsciencepublishanimationevent = selectionGameObject.GetComponent<ControlSciencePublishAnimationEvent>();
					if(m_controlsciencepublishanimationevent != null){
						m_controlsciencepublishanimationevent.ResetMaterialParameter();
					}
				}
			}
		}
	}

	public IEnumerator ResetWhenEnterPicker(){
		Debug.Log("== in ResetWhenEnterPicker ==");
		DestroyModelAndModelTag();
		// Yielding an int waits one frame before the coroutine ends.
		yield return 10;
	}
	/// <summary>
	/// 科普SDK的marker出现事件
	/// </summary>
	public void spMarkerAppear(){
		GameGlobal.modelTag.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 科普SDK的marker消失事件
	/// </summary>
	public void spMarkerDisappear(){
		GameGlobal.m_drawline.enabled = false;
		// Scaling to zero hides the tag parent without deactivating it; spMarkerAppear restores
		// the scale to one.
		GameGlobal.modelTag.transform.localScale = Vector3.zero;
		ResetModelResetMaterial ();
	}
	
	/// <summary>
	/// 预制体场景中所有带按钮的点击事件(图片、视频、网页、链接)
	/// </summary>
	public void OtherButtonClickEvent(int buttonType, string buttonId, string url, Vector3 position, bool isMoreButton){
		// Only the type and id are passed on; url, position and isMoreButton are replaced by an
		// empty string, Vector3.zero and false.
		GameGlobal.m_gamecontrol.setIsShowModel = false;
		//科普需要传空字符串
		GameGlobal.m_gamecontrol.OnLineButtonClickEvent(buttonType, buttonId, string.Empty, Vector3.zero, false);
	}
	
	/// <summary>
	/// 预制体场景中所有模型按钮的点击事件
	/// </summary>
	public void InstantiateUThreeDModel(string modelPath){
		Debug.Log("==into InstantiateUThreeDModel==");
		// The three Instantiate methods each clear the current model first. They differ only in
		// the two flags passed to LoadUThreeDModel: true/false here, false/false in the second and
		// false/true in the third.
		DestroyModelAndModelTag();
		//是否开启陀螺仪
		StartCoroutine(GameGlobal.m_mxrsdkfunction.LoadUThreeDModel(modelPath, true, false));
	}
	
	/// <summary>
	/// 预制体场景中相关的播放动画模型按钮的点击事件
	/// </summary>
	public void InstantiateUThreeDModel2(string modelPath){
		Debug.Log("==into InstantiateUThreeDModel2==");
		DestroyModelAndModelTag();
		//是否开启陀螺仪
		StartCoroutine(GameGlobal.m_mxrsdkfunction.LoadUThreeDModel(modelPath, false, false));
	}
	
	/// <summary>
	/// 预制体场景中相关的播放动画模型按钮的点击事件
	/// </summary>
	public void InstantiateUThreeDModel3(string modelPath){
		DestroyModelAndModelTag();
		Debug.Log("==out of DestroyModelAndModelTag ready to into LoadUThreeDModel==");
		//是否开启陀螺仪
		StartCoroutine(GameGlobal.m_mxrsdkfunction.LoadUThreeDModel(modelPath, false, true));
	}

	/// <summary>
	/// 科普SDK预制体场景上模型触摸按钮(蓝点)的点击事件
	/// </summary>
	public void ModelTagClickEvent(int tagIndex){
		// Tag objects are found by name, so tagIndex 3 looks for modeltagmount3 and modeltag3. The
		// line is drawn only if both objects exist, but the animation lookup below runs either
		// way.
		GameObject modelTagMount = GameObject.Find("modeltagmount" + tagIndex);
		GameObject modelTagBlue = GameObject.Find("modeltag" + tagIndex);
		if(modelTagMount != null && modelTagBlue != null){
			//点击模型触摸按钮(蓝点)的事件
			ModelContactInfoEvent(modelTagMount, modelTagBlue);
		}
		
		GameObject loadModel = GameObject.Find ("LoadModel");
		if(loadModel != null){
			//有模型
			if(loadModel.transform.childCount > 0){
				GameObject selectionGameObject = loadModel.transform.GetChild(0).gameObject;
				ControlSciencePublishAnimationEvent m_controlsciencepublishanimationevent = selectionGameObject.GetComponent<ControlSciencePublishAnimationEvent>();
				if(m_controlsciencepublishanimationevent != null){
					StartCoroutine(m_controlsciencepublishanimationevent.GetAniamtionIndex(tagIndex));
				}
			}else{
				//没有模型
				GameObject selectionGameObject = GameGlobal.m_mxrsdkfunction.getFourDModelGameObject;
				if(selectionGameObject != null){
					ControlSciencePublishAnimationEvent m_controlsciencepublishanimationevent = selectionGameObject.GetComponent<ControlSciencePublishAnimationEvent>();
					if(m_controlsciencepublishanimationevent != null){
						StartCoroutine(m_controlsciencepublishanimationevent.GetAniamtionIndex(tagIndex));
					}
				}
			}
		}
	}

	/// <summary>
	/// 点击模型触摸按钮(蓝点) 的事件
	/// </summary>
	public void ModelContactInfoEvent(GameObject modelTagMount, GameObject modelClickTag){
		// Disabling DrawLine, setting both ends and enabling it again puts it through a full
		// disable/enable cycle with the new targets.
		GameGlobal.m_drawline.enabled = false;
		GameGlobal.m_drawline.model = modelTagMount.transform;
		GameGlobal.m_drawline.ui = modelClickTag.transform;
		GameGlobal.m_drawline.enabled = true;
	}
}
