/*
 * Forwards Unity-side events to the current Android activity. Start caches the activity from
 * UnityPlayer.currentActivity in a static field. Each static Msg method then calls the Java method
 * of the same name on it, passing its arguments in order. Until some instance's Start has run, the
 * field is null, so any call made before then is dropped without error. Because the field is
 * static, every caller shares the same cached activity.
 */
using UnityEngine;

public class GameInteraction : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AndroidJavaClass androidJavaclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		sAndroidJavaObject = androidJavaclass.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	private static AndroidJavaObject sAndroidJavaObject = null;
	
	//游戏加载View消除交互
	public static void MsgRemoveGameLoadingView()
	{
		// The log lines before and after the null check mean a missing "calling" line shows that
		// the activity had not yet been cached.
		Debug.Log("read to use MsgRemoveGameLoadingView()");
		if(sAndroidJavaObject != null)
		{
			Debug.Log("calling MsgRemoveGameLoadingView()");
			sAndroidJavaObject.Call("MsgRemoveGameLoadingView");
		}
	}
	
	//显示模型加载View消除交互
	public static void MsgShowModelLoadingView()
	{
		if(sAndroidJavaObject != null)
		{
			sAndroidJavaObject.Call ("MsgShowModelLoadingView");
		}
	}

	//隐藏模型加载
	public static void MsgRemoveModelLoadingView()
	{
		if(sAndroidJavaObject != null)
		{		
			sAndroidJavaObject.Call ("MsgRemoveModelLoadingView");
		}
	}
	
	//显示扫描画面
	public static void MsgShowScanView(){		
		if(sAndroidJavaObject != null)
		{
			sAndroidJavaObject.Call ("MsgShowScanView");
		}
	}
	
	//取消扫描画面
	public static void MsgRemoveScanView(){
		if(sAndroidJavaObject != null)
		{
			sAndroidJavaObject.Call ("MsgRemoveScanView");
		}
	}
	
	//设置识别的obser坐标
	public static void MsgSetCurMarkerIndex(int index){
		if(sAndroidJavaObject != null)
		{
			// The int is boxed into an object array because AndroidJavaObject.Call takes its Java
			// arguments as params object[].
			sAndroidJavaObject.Call ("MsgSetCurMarkerIndex", new object[1]{ index });
		}
	}
	
	//MoreView新版的按钮点击交互
	public static void MsgBtnClick(int btnType, string btnId, string url, float posX, float posY){
		if(sAndroidJavaObject != null)
		{
			// The argument order must match the Java method's parameter order: type, id, url, then
			// the two position floats.
			sAndroidJavaObject.Call ("MsgBtnClick", new object[5] { btnType, btnId, url, posX, posY });
		}
	}
	
	//停止播放所有音频
	public static void MsgStopAllAudio(){
		if(sAndroidJavaObject != null)
		{
			sAndroidJavaObject.Call ("MsgStopAllAudio");
		}
	}
	
	//点击模型动画交互
	public static void MsgModelColliderTouchEvent(string colliderId, string colliderName){
	}
	
	//显示科普选择视图
	public static void MsgShowOfflinePickerView(){
		if(sAndroidJavaObject != null)
		{
			sAndroidJavaObject.Call ("MsgShowOfflinePickerView");
		}
	}
	
	//科普语音识别交互
	public static void MsgWordRecognitionToOffline(int markerIndex)
	{		
		Debug.Log("ready to use MsgWordRecognitionToOffline()");
		if(sAndroidJavaObject != null)
		{
			Debug.Log("calling MsgWordRecognitionToOffline()");
			sAndroidJavaObject.Call ("MsgWordRecognitionToOffline", new object[1] { markerIndex });
			Debug.Log("call out of MsgWordRecognitionToOffline()");
		}
	}
}
