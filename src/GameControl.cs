/*
 * Coordinates an AR book session. It loads a book's marker data, reacts to tracker appear and
 * disappear events in CustomBooksMode, switches between showing a marker's buttons and a loaded
 * model, and resets state when entering or leaving the online game, the picker or an
 * online/offline switch. The handlers share markerId, isShowModel, isTracking, modelButtonId and
 * bookName. When bookName equals SciencePublishGUID, the science-publish controller and resource
 * path are used. Scanning is driven either by Globals.TrackMgr decode flags or by the milpc
 * camera-for-code path, chosen by isNewScanWay.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;

public class GameControl : MonoBehaviour {
	#region Private member
	/// <summary>
	/// Compared against bookName throughout to pick the science-publish branch.
	/// </summary>
	public static string SciencePublishGUID = "E1B317AEB6E141F2BDF23991BC5F7471";
	
	private bool isTracking=false;
	private bool isShowModel=false;
	private bool outOnLineGameInitation=false;

	private bool RunCameraForCode=false;
	private bool isDealWithScan=false;
	
	/// <summary>
	/// -1 means no marker. On appear it tells a new marker from the same one coming back.
	/// </summary>
	private int markerId=-1;
	private string bookName=string.Empty;
	private string modelButtonId=string.Empty;
	
	/// <summary>
	/// Holds markerId from an online-to-offline switch so the reverse switch can rebuild that
	/// marker's buttons.
	/// </summary>
	private int recordMarker=-1;

	private GyroGameUpdate m_gyrogameupdate;
	#endregion
	
	#region Public member
	public bool setIsShowModel{
		set{
			isShowModel=value;
		}
	}
	public bool getIsShowModel{
		get{
			return isShowModel;
		}
	}
	
	public bool setOutOnLineGameInitation{
		set{
			outOnLineGameInitation=value;
		}
	}
	public bool getOutOnLineGameInitation{
		get{
			return outOnLineGameInitation;
		}
	}
	
	public string getBookName{
		get{
			return bookName;
		}
	}

	/// <summary>
	/// Gates per-frame code polling in Update and selects the branches in the scan enable and
	/// disable methods.
	/// </summary>
	public bool isNewScanWay=false;
	#endregion
	#region Common interface

	public DreamBookModes dreamBookMode;
	#endregion
	
	void Start () {
		m_gyrogameupdate=Camera.main.GetComponent<GyroGameUpdate>();
	}
	
	/// <summary>
	/// GetRetCode is polled each frame only after the new-way scan has been enabled and the
	/// camera-for-code has been started.
	/// </summary>
	void Update () {
		if(isNewScanWay){
			if(isDealWithScan){
				if(RunCameraForCode){
					GetRetCode();
				}
			}
		}
	}
	
	void OnEnable () {
		TrackerEvents.WhenMarkerAppear += markerAppearControl;
		TrackerEvents.WhenMarkerDisappear += markerDisappearControl;
	}
	
	void OnDisable () {
		TrackerEvents.WhenMarkerAppear -= markerAppearControl;
		TrackerEvents.WhenMarkerDisappear -= markerDisappearControl;
	}
	
	public void GetRetCode(){
	}

	void ReadLocalQRCode(string qrCodePath){
	}
	
	/// <summary>
	/// Removes spaces and carriage returns, then counts lines. "a b\r\nc" becomes "ab\nc", which
	/// has two lines and goes to the QR parser, while a single line goes to the barcode parser. The
	/// whole cleaned string is passed on, and empty input is ignored.
	/// </summary>
	private void ParseCameraForCode(string cameraForCode){
		if(cameraForCode.Length > 0){
			cameraForCode=cameraForCode.Replace(" ",string.Empty);
			cameraForCode=cameraForCode.Replace("\r",string.Empty);
			string[] cameraForCodeArr=cameraForCode.Split('\n');
			if(cameraForCodeArr.Length > 1){
				ParseQRDecode(cameraForCode);
			}else if(cameraForCodeArr.Length == 1){
				ParseBarcodeDecode(cameraForCode);
			}
		}
	}
	
	private void qrDecodeEvent(string QRID){
		Debug.Log("==QRID=="+QRID);
		// Turns QR decoding off once a result arrives, so later frames are not decoded again.
		Globals.TrackMgr.RunQRDecode=false;
		ParseQRDecode(QRID);
	}
	
	private void barcodeDecodeEvent(string BarcodeID){
		Debug.Log("==BarcodeID=="+BarcodeID);
		Globals.TrackMgr.RunBarcodeDecode=false;
		ParseBarcodeDecode(BarcodeID);
	}
	
	private void ParseQRDecode(string qrDecode){
		
	} 
	
	public void ParseBarcodeDecode(string barcodeDecode){
		// Reads the first two characters; input shorter than two characters throws.
		string barcodeHead=barcodeDecode.Substring(0,2);
		if(barcodeHead.Equals("97")){
			Debug.Log("==barcodeDecode=true="+barcodeDecode);
		}else{
		}
	}
	
	/// <summary>
	/// On the milpc iOS7 path, RunCameraForCode makes sure the camera-for-code is started only
	/// once. On other paths the tracker's QR and barcode decode flags are switched on.
	/// </summary>
	private void EnableScanQRCodeAndBarcode(){
		GameGlobal.m_linemove.enabled=false;
		if(isNewScanWay){
			if(milpc.MILThread_IsIOS7()){
				if(!RunCameraForCode){
					milpc.MILThread_StartCameraForCode();
					RunCameraForCode=true;
				}
			}else{
				Globals.TrackMgr.RunQRDecode=true;
				Globals.TrackMgr.RunBarcodeDecode=true;
			}
			isDealWithScan=true;
		}else{
			Globals.TrackMgr.RunQRDecode=true;
			Globals.TrackMgr.RunBarcodeDecode=true;
		}
	}
	
	/// <summary>
	/// On the milpc iOS7 path this leaves the camera-for-code running; only
	/// DisableScanQRCodeAndBarcodeWhenLeave stops it and clears RunCameraForCode.
	/// </summary>
	private void DisableScanQRCodeAndBarcode(){
		if(isNewScanWay){
			if(milpc.MILThread_IsIOS7()){
			}else{
				Globals.TrackMgr.RunQRDecode=false;
				Globals.TrackMgr.RunBarcodeDecode=false;
			}
			isDealWithScan=false;
		}else{
			Globals.TrackMgr.RunQRDecode=false;
			Globals.TrackMgr.RunBarcodeDecode=false;
		}
	}

	private void DisableScanQRCodeAndBarcodeWhenLeave(){
		if(isNewScanWay){
			if(milpc.MILThread_IsIOS7()){
				milpc.MILThread_StopCameraForCode();
				RunCameraForCode=false;
			}else{
				Globals.TrackMgr.RunQRDecode=false;
				Globals.TrackMgr.RunBarcodeDecode=false;
			}
			isDealWithScan=false;
		}else{
			Globals.TrackMgr.RunQRDecode=false;
			Globals.TrackMgr.RunBarcodeDecode=false;
		}
	}

	
	/// <summary>
	/// A new marker stops all audio, records its index and builds its buttons in a coroutine. The
	/// same marker returning re-shows what already exists. The pending picker-view timer is stopped
	/// by name, which matches how it is started on disappear.
	/// </summary>
	void markerAppearControl(TrackerMarker Marker){
		if(dreamBookMode.Equals(DreamBookModes.CustomBooksMode)){
			isTracking=true;
			int currentMarkerIndex=Marker.Index;
			GameInteraction.MsgSetCurMarkerIndex(currentMarkerIndex);
			StopCoroutine("WhetherNeedToShowPickerView");
			Debug.Log("==Appear=="+currentMarkerIndex);
			GameInteraction.MsgRemoveScanView();
			Debug.Log("==isShowModel markerAppearControl=="+isShowModel);
			if(!isShowModel){
			if(markerId!=currentMarkerIndex){

				GameInteraction.MsgStopAllAudio();

				markerId=currentMarkerIndex;
				Debug.Log("aaaaaaaaaaaaaa");
				StartCoroutine(InstantiateTrackButtons(markerId));
				
			}else{
				GameGlobal.m_mxrsdkfunction.ButtonsAndModelsShowControl(2);
				if(bookName.Equals(SciencePublishGUID)){
					GameGlobal.m_vxmlparse.ReadResourcesIdFromXML(markerId,bookName,false);
				}else{
					GameGlobal.m_vxmlparse.ReadSameMarkerButton(markerId);
				}
			}
			}else{
				// With a model shown, a different marker also clears modelButtonId, so the next
				// model click loads a model instead of counting as a repeat.
				if(markerId!=currentMarkerIndex){
					GameInteraction.MsgStopAllAudio();

					markerId=currentMarkerIndex;
					modelButtonId=string.Empty;
					StartCoroutine(InstantiateTrackButtons(markerId));
				}else{
					GameGlobal.m_mxrsdkfunction.ButtonsAndModelsShowControl(1);
					if(bookName.Equals(SciencePublishGUID)){
						GameGlobal.m_sciencepublishgamecontrol.spMarkerAppear();
						Debug.Log("aaaaaaaaaaaaaaaaaaaaaa");
						StartCoroutine(GameGlobal.m_mxrsdkfunction.ResetFourDModelToNormal());
					}
				}
			}
		}
	}
	
	/// <summary>
	/// When tracking is lost with no model shown and no model loading, the scan view comes back and
	/// a 10-second picker timer starts. When a model is shown, the controller switches to four-D
	/// experience mode instead.
	/// </summary>
	void markerDisappearControl(TrackerMarker Marker){
		if(dreamBookMode.Equals(DreamBookModes.CustomBooksMode)){
			Debug.Log("==DisAppear==");
			isTracking=false;
			GameInteraction.MsgSetCurMarkerIndex(-1);
			
			Debug.Log("==isShowModel=="+isShowModel);
			if(!isShowModel){
				if(!GameGlobal.m_mxrsdkfunction.getIsLoadingModel){
					GameInteraction.MsgShowScanView();
					GameGlobal.m_mxrsdkfunction.ButtonsAndModelsShowControl(3);
					StartCoroutine("WhetherNeedToShowPickerView");
				}
				
			}else{
				Debug.Log("==ready to fourDExperienceMode==");
				GameGlobal.m_mxrsdkfunction.SwitchToFourDExperienceMode();
			}
		}
	}
	
	/// <summary>
	/// If no marker has reappeared after 10 seconds, the offline picker view is shown; a marker
	/// appearing cancels this.
	/// </summary>
	IEnumerator WhetherNeedToShowPickerView(){
		yield return new WaitForSeconds(10);
		if(!isTracking){
			GameInteraction.MsgShowOfflinePickerView();
		}
	}
	/// <summary>
	/// In CustomBooksMode, clears tracking state and destroys the model tag's children and the UI
	/// and models. In other modes it only frees model memory and resets word recognition.
	/// </summary>
	public void ResetCommon(){
		Debug.Log("== in ResetCommon==");
		if(dreamBookMode.Equals(DreamBookModes.CustomBooksMode)){
			isTracking=false;
			markerId=-1;
			isShowModel=false;
			modelButtonId=string.Empty;

			GameGlobal.m_drawline.enabled=false;
			ModelControl.modelDestroyThisChilds(GameGlobal.modelTag);
			
			GameGlobal.m_mxrsdkfunction.DestroyUIAndModel();
			GameGlobal.m_mxrsdkfunction.DestroyModelMemory();


		}else{
			GameGlobal.m_mxrsdkfunction.DestroyModelMemory();
			GameGlobal.m_wordrecognitioncpntrol.WordRecognitionResetParameter();
		}
	}
	public void ResetParameter(){
		ResetCommon();
		DestroyOldMarker();
		// bookName is cleared only after the reset steps that read it.
		bookName=string.Empty;
	}
	
	public void DestroyOldMarker(){
		Debug.Log("== DestroyOldMarker ==");
		GameObject[] trackMarkers=GameObject.FindGameObjectsWithTag("TrackMarker");
		if(trackMarkers.Length != 0){
			foreach(GameObject trackMarker in trackMarkers){
				Destroy(trackMarker);
			}

		}
		GameGlobal.m_mxrsdkfunction.DestroyModelMemory();

	}
	
	public void EnterOnLineGame(){
		Debug.Log("====");
		GameInteraction.MsgShowScanView();
		ResetParameter();
	}
	
	public void LeaveOnLineGame(){
		Debug.Log("== in LeaveOnLineGame ==");
		outOnLineGameInitation=true;
		Globals.TrackMgr.RunFrameTrack=false;
		GameInteraction.MsgRemoveScanView();
		ResetParameter();
	}
	
	public void WhenSwitchOnLineToOffline(){
		Debug.Log("== in WhenSwitchOnLineToOffline ==");
		// For books other than science-publish, remembers the current marker and tears down its UI
		// and model.
		if(!bookName.Equals(SciencePublishGUID)){
			recordMarker=markerId;
			GameGlobal.m_mxrsdkfunction.DestroyUIAndModel();
		}
	}
	
	/// <summary>
	/// If a marker is still tracked, clears the ARUI children and rebuilds buttons for recordMarker
	/// from both the XML and JSON sources. If not, markerId is set to -1 so the next appear counts
	/// as new. The science-publish book just does a common reset.
	/// </summary>
	public void WhenSwitchOfflineToOnLine(){
		Debug.Log("in WhenSwitchOfflineToOnLine");
		if(!bookName.Equals(SciencePublishGUID)){
			Debug.Log("11111111");
			if(isTracking){
				Debug.Log("2222222");
				GameObject arui=GameObject.Find("ARUI");
				if(arui!=null){
					ModelControl.modelDestroyThisChilds(arui);
				}
				Debug.Log("33333333");
				Debug.Log("ready to in ReadMarkerTrackingButtons recordMarker");
				GameGlobal.m_vxmlparse.ReadMarkerTrackingButtons(recordMarker);
				GameGlobal.m_vjsonparse.ReadCustomMarkerTrackingButtons(bookName,recordMarker);
			}else{
				Debug.Log("4444444");
				markerId=-1;
				GameGlobal.m_wordrecognitioncpntrol.WordRecognitionResetParameter();
			}
		}else{
			ResetCommon();
		}
	}
	
	/// <summary>
	/// Stops frame tracking and clears the same tracking state as ResetCommon before the
	/// science-publish picker reset runs.
	/// </summary>
	public void EnterPickerImageAndVideo(){
		Globals.TrackMgr.RunFrameTrack=false;
		GameInteraction.MsgRemoveScanView();	

		isTracking=false;
		markerId=-1;
		isShowModel=false;
		modelButtonId=string.Empty;
		StartCoroutine(GameGlobal.m_sciencepublishgamecontrol.ResetWhenEnterPicker());
	}
	
	public void LeavePickerImageAndVideo(){
		Globals.TrackMgr.RunFrameTrack=true;
		
		GameInteraction.MsgShowScanView();
	}
	
	public void StartPickerVideo(){
		GameGlobal.m_mxrsdkfunction.CaptureVideoInUnity();
	}
	
	public void StopPickerVideo(){
		GameGlobal.m_mxrsdkfunction.StopCapture();
	}
	
	public void PickerImage(){
		StartCoroutine(GameGlobal.m_mxrsdkfunction.GetCapture());
	}
	
	public void SwitchCamera(){
	}
	
	public void LoadBookMarker(string bookGUID){
		// EnterOnLineGame clears bookName, so it must run before bookName is assigned. The mode
		// checks below read dreamBookMode after ReadMarkerTrackingMode has run.
		EnterOnLineGame();
		bookName=bookGUID; 
		dreamBookMode=DreamBookModes.CustomBooksMode;
		GameGlobal.m_vxmlparse.ReadMarkerTrackingMode(bookName);
		if(dreamBookMode.Equals(DreamBookModes.WordRecognitionMode)){
			Debug.Log("before LoadRunRecognitionFile"+bookName);
			Globals.TrackMgr.RunRecognition=true;
			StartCoroutine(GameGlobal.m_wordrecognitioncpntrol.LoadRunRecognitionFile(bookName));
			Debug.Log("after LoadRunRecognitionFile");
			GameGlobal.m_vxmlparse.ReadMarkerPathFromNewXML(bookName);
		}
		if(dreamBookMode.Equals(DreamBookModes.CustomBooksMode)){
			Globals.TrackMgr.RunFrameTrack=true;
			GameGlobal.m_vxmlparse.ReadMarkerPathFromNewXML(bookName);
		}
	}
	
	/// <summary>
	/// Waits one frame before rebuilding. On the science-publish path it waits one more frame after
	/// destroying, because Unity completes Destroy only after the current update, so the old
	/// objects are gone before new resources are read.
	/// </summary>
	public IEnumerator InstantiateTrackButtons(int markerIndex){
		yield return 1;
		Debug.Log("in InstantiateTrackButtons markerIndex");
		Debug.Log("bbbbbbbbbbbbbbb");
		GameGlobal.m_mxrsdkfunction.ButtonsAndModelsShowControl(2);
		GameGlobal.m_mxrsdkfunction.SwitchToNormalTrackingMode();
		isShowModel=false;
		if(bookName.Equals(SciencePublishGUID)){
			Debug.Log("cccccccccccccc");
			GameGlobal.m_sciencepublishgamecontrol.DestroyModelAndModelTag();
			yield return 2;
			GameGlobal.m_vxmlparse.ReadResourcesIdFromXML(markerIndex,bookName,true);
		}else{
			GameGlobal.m_mxrsdkfunction.DestroyUIAndModel();
			Debug.Log("ready to in ReadMarkerTrackingButtons markerIndex");
			GameGlobal.m_vxmlparse.ReadMarkerTrackingButtons(markerIndex);
			Debug.Log("out of ReadMarkerTrackingButtons markerIndex");
		}
	}
	
	public void OnLineButtonClickEvent(int buttonType,string buttonId,string url,Vector3 position,bool isMoreButton){
		if(isMoreButton){
			// Converts the button's world position to screen pixels measured from the top. On an
			// 800x600 screen, viewport (0.25, 0.75) gives (200, 150).
			Vector3 pos=Camera.main.WorldToViewportPoint(position);
			float screenPosX=pos.x*Screen.width;
			float screenPosY=(1-pos.y)*Screen.height;
			Debug.Log("==screenPosX=="+screenPosX+"==screenPosY=="+screenPosY+"==buttonType=="+buttonType+"==buttonId=="+buttonId);
			GameInteraction.MsgBtnClick(buttonType,buttonId,url,screenPosX,screenPosY);
		}else{
			StartCoroutine(delayDestroyModel(buttonType,buttonId,url));
		}
	}
	
	/// <summary>
	/// If word recognition is showing a model, frees it and waits 0.5 s, then reports the click at
	/// the screen centre.
	/// </summary>
	public IEnumerator delayDestroyModel(int buttonType,string buttonId,string url){
		if(GameGlobal.m_wordrecognitioncpntrol.WordRecognitionControlIsShowModel()){
			GameGlobal.m_mxrsdkfunction.DestroyModelMemory();
			GameGlobal.m_wordrecognitioncpntrol.setIsShowModel=false;
			yield return new WaitForSeconds(0.5f);
		}
		Debug.Log("==buttonType=="+buttonType+"==buttonId=="+buttonId+"==buttonURL=="+url);
		GameInteraction.MsgBtnClick(buttonType,buttonId,url,Screen.width/2,Screen.height/2);
		

	}
	
	/// <summary>
	/// The first click for a buttonId loads that model, and a repeat click of the same id switches
	/// to gyro tracking. Any .unity3d file in the model's directory selects the
	/// InstantiateUThreeDModel2 loader; otherwise LoadMXRFBXModel is used.
	/// </summary>
	public void OnLineModelButtonClickEvent(string buttonId,string modelResourcePath,Vector3 position,float modelScale,string isModelAnimationLoop,string modelAnimationName){
		isShowModel=true;
		GameGlobal.m_mxrsdkfunction.ButtonsAndModelsShowControl(1);
		Debug.Log("==buttonId=="+buttonId+"==modelResourcePath=="+modelResourcePath);
		if(!modelButtonId.Equals(buttonId)){
			modelButtonId=buttonId;
			bool isModelContainColliderTemp=true;
			string path=MXRSDKFunction.appPath+MXRSDKFunction.defaultResourcePath+modelResourcePath;
			// Keeps the directory part: ".../a/b/m.fbx" becomes ".../a/b".
			string documentsPath=path.Substring(0,path.LastIndexOf('/'));
			if(Directory.Exists(documentsPath)){
				string[] directoryFiles= Directory.GetFiles(documentsPath);
				foreach(string file in directoryFiles){
					if(Path.GetExtension(file).Equals(".unity3d")){
						isModelContainColliderTemp=false;
						break;	
					}
				}
			}
			if(isModelContainColliderTemp){
				GameGlobal.m_mxrsdkfunction.LoadMXRFBXModel(modelResourcePath,modelScale,isModelAnimationLoop,modelAnimationName);
			}else{
				GameGlobal.m_sciencepublishgamecontrol.DestroyModelAndModelTag();
				GameGlobal.m_sciencepublishgamecontrol.InstantiateUThreeDModel2(modelResourcePath);
			}
		}else{
			GameGlobal.m_mxrsdkfunction.SwitchToGyroTrackingMode();
			GameGlobal.m_vxmlparse.OnLineButtonClickEventTemp();
			if(!MXRSDKFunction.isModelContainCollider && !MXRSDKFunction.onlyHaveOneButton){
				StartCoroutine(GameGlobal.m_mxrsdkfunction.EnableCanTapToSwitch());
			}
		}
	}
	
	public void ModelColliderTouchEvent(string colliderId,string colliderName){
		
	}
	
	public void StopAllAudioAnimation(){
		GameGlobal.m_modelclickcontrolforproduct.StopPlayAudioAnimation();
	}
	
	/// <summary>
	/// "1" restores the scale of each OnLineButton and "0" shrinks it to zero, hiding it while it
	/// stays active; any other value changes nothing.
	/// </summary>
	public void ShowAndHideOnLineButtons(string index){
		GameObject[] onLineButtons=GameObject.FindGameObjectsWithTag("OnLineButton");
		if(onLineButtons.Length != 0){
			foreach(GameObject onLineButton in onLineButtons){
				if(index.Equals("1")){
					onLineButton.transform.localScale=Vector3.one;
				}else if(index.Equals("0")){
					onLineButton.transform.localScale=Vector3.zero;	
				}
			}
		}
	}

	/// <summary>
	/// Same show and hide by scale as above, for objects tagged CustomButton.
	/// </summary>
	public void ShowAndHideCustomButtons(string index){
		GameObject[] customButtons=GameObject.FindGameObjectsWithTag("CustomButton");
		if(customButtons.Length != 0){
			foreach(GameObject customButton in customButtons){
				if(index.Equals("1")){
					customButton.transform.localScale=Vector3.one;
				}else if(index.Equals("0")){
					customButton.transform.localScale=Vector3.zero;	
				}
			}
		}
	}
	
	private void EnableWordRecognitionEvent(){
		GameGlobal.m_wordrecognitioncpntrol.EnableWordRecognition();
	}
}
