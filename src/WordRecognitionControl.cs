/*
 * While enabled, listens for the tracker's recognition events. In WordRecognitionMode, recognizing
 * a new ID stores it in markerId, clears model memory, removes the scan view, stops recognition
 * and reads that marker's buttons. Losing tracking while isShowModel is false shows the scan view
 * again and resets markerId to -1. LoadModel and ToOfflineEvent use the stored markerId, and
 * EnableWordRecognition sets recognition running again and switches the mode back on.
 */
using UnityEngine;
using System.Collections;

public class WordRecognitionControl : MonoBehaviour
{
	
	public DreamBookModes dreamBookMode;
	private bool isShowModel = false;
	private int markerId = -1;
	private string bookName = string.Empty;
	
	public string setBookName {
		set {
			bookName = value;
		}
	}
	
	
	public bool setIsShowModel{
		set{
			isShowModel = value;
		}
	}
	
	public bool getIsShowModel{
		get{
			return isShowModel;
		}
	}
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	
	void Update ()
	{
		
	}
	
	void OnEnable ()
	{
		// Subscribing here and unsubscribing in OnDisable keeps exactly one handler pair
		// registered while enabled and none while disabled.
		TrackerEvents.WhenReadRecognitionEvent += readRecognitionControl;
		TrackerEvents.WhenReadRecognitionLostEvent += readRecognitionLostControl;
	}
	
	void OnDisable ()
	{
		TrackerEvents.WhenReadRecognitionEvent -= readRecognitionControl;
		TrackerEvents.WhenReadRecognitionLostEvent -= readRecognitionLostControl;
	}
	
	
	/// <summary>
	/// The marker index is sent on every event, but the heavy block runs only when the ID changes.
	/// For IDs 3, 3, 5 it runs for 3 and for 5.
	/// </summary>
	void readRecognitionControl (int RecognitionID)
	{
		if (dreamBookMode.Equals (DreamBookModes.WordRecognitionMode)) {
			
			Debug.Log ("==RecognitionID==" + RecognitionID);
			
			GameInteraction.MsgSetCurMarkerIndex (RecognitionID);
			
			if (markerId != RecognitionID) {
				Debug.Log("testtest");
			markerId = RecognitionID;
			GameGlobal.m_mxrsdkfunction.DestroyModelMemory();
			GameInteraction.MsgRemoveScanView ();
			
			Globals.TrackMgr.RunRecognition=false;
			GameGlobal.m_vxmlparse.ReadMarkerTrackingButtons (markerId);
			}
			
			Debug.Log("testtest2");
			
		}
		
	}
	
	/// <summary>
	/// While a model is shown, losing tracking changes nothing. Otherwise markerId goes back to -1,
	/// so recognizing the same marker again repeats the full setup.
	/// </summary>
	void readRecognitionLostControl (int RecognitionID)
	{
		if (!isShowModel && dreamBookMode.Equals (DreamBookModes.WordRecognitionMode)) {
			GameInteraction.MsgSetCurMarkerIndex (-1);
			GameInteraction.MsgShowScanView ();
			markerId = -1;
		}
	}
	
	/// <summary>
	/// markerId is read after the one-second wait, so it reflects any recognition that happened
	/// during the wait.
	/// </summary>
	IEnumerator ToOfflineEvent ()
	{
		yield return new WaitForSeconds (1);
		GameInteraction.MsgWordRecognitionToOffline (markerId);
	}
	
	
	/// <summary>
	/// Relies on markerId from the last recognition; after a reset it passes -1 to GetMarkerIdName.
	/// </summary>
	public void LoadModel ()
	{
		string markerIdName = GameGlobal.m_vxmlparse.GetMarkerIdName (markerId);
		string u3dModelPath = GameGlobal.m_vxmlparse.ReadU3dModelPathFromXML (markerIdName);
		
		Debug.Log ("==ready to into GameGlobal.m_sciencepublishgamecontrol.InstantiateUThreeDModel3==");
		GameGlobal.m_sciencepublishgamecontrol.InstantiateUThreeDModel3 (u3dModelPath);
	}
	
	public void WordRecognitionResetParameter ()
	{
		this.markerId = -1;
		GameInteraction.MsgShowScanView ();
		isShowModel = false;
	}
	
	/// <summary>
	/// Must be run through StartCoroutine. The bookName parameter hides the field of the same name.
	/// When the file exists, the loading view is removed 5 seconds after the markers load; when it
	/// doesn't, the loading view is not removed here.
	/// </summary>
	public IEnumerator LoadRunRecognitionFile (string bookName)
	{
		string recognitionFilePath = GameGlobal.appPath + GameGlobal.defaultResourcePath + bookName + "/markers/wordrecognition_Model3.tellalor";
		
		Debug.Log ("==recognitionFilePath==" + recognitionFilePath);
		if (System.IO.File.Exists (recognitionFilePath)) {
			Debug.Log ("recognitionFilePath is exist");
			milpc.Options.Recognizer.clearMarker ();
			Debug.Log ("out of clearMarker");
			milpc.Options.Recognizer.loadMarker (recognitionFilePath);
			Debug.Log ("out of loadMarker");
			
			yield return new WaitForSeconds (5.0f);
			GameInteraction.MsgRemoveGameLoadingView ();
			Debug.Log ("==out of LoadRunRecognitionFile()==");
		} else {
			yield return new WaitForSeconds (0.0f);
			Debug.Log ("recognitionFilePath not exist");
		}
	}
	
	public void EnableWordRecognition ()
	{
		Debug.Log ("show m_linemove IOS");
		GameInteraction.MsgShowScanView ();
		
		Globals.TrackMgr.RunRecognition = true;
		dreamBookMode = DreamBookModes.WordRecognitionMode;
	}
	
	/// <summary>
	/// Keeps only the file name and places it under appPath + "/tmp/", so "a/b/c.png" becomes
	/// appPath + "/tmp/c.png".
	/// </summary>
	public string GetDestinationPath (string path)
	{
		string fileName = System.IO.Path.GetFileName (path);
		fileName = GameGlobal.appPath + "/tmp/" + fileName;
		return fileName;
	}
	
	public bool WordRecognitionControlIsShowModel ()
	{
		return isShowModel;
	}
}
