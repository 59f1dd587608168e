/*
 * Reads per-marker button JSON files under the SDK root and resource directory.
 * ReadCustomMarkerTrackingButtons records the current marker's file path and shows one button for
 * each entry in its "btns" array. ReadCustomButtonURL later reads the same file again to find a
 * clicked button's url by actionId. Because the recorded path is shared state, a button lookup
 * uses whichever marker was tracked last. ReadMarkerPathFromMarkerJson collects marker paths from
 * a book's markerpath.json and hands them to MXRSDKFunction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

///<summary>
///科普类型(VPNType == VPN_CUSTOM)的资源Json解析类
///</summary>
public class VJsonParse : MonoBehaviour {

	private string CUSTOMEDITOR_PATH = "/SciencePublishUnity/Data/0.json";
	private string customFilePath = string.Empty;
	private string customResourceURL = string.Empty;

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}

	///<summary>
	///读取科普CUSTOM类型的按钮数量
	///</summary>
	public int ReadCustomButtonsCount(string bookName, int markerIdValue){
		// The path is built from the SDK root, the resource dir, the book and
		// "/customBtn/<markerId>.json". A missing file counts as 0 buttons. A file without "btns"
		// throws.
		string path = (MXRSDKFunction.appPath + MXRSDKFunction.defaultResourcePath + bookName + "/customBtn/" + markerIdValue + ".json");
		if(File.Exists(path)){
			StreamReader sr = new StreamReader(path);
			string text = sr.ReadToEnd();
			sr.Close();
			Dictionary<string, object> dic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
			List<object> list = dic["btns"] as List<object>;
			return list.Count;
		}
		return 0;
	}
	
	///<summary>
	///读取科普CUSTOM类型的marker上的按钮路径
	///</summary>
	public void ReadCustomMarkerTrackingButtons(string bookName, int markerIndex){

		int markerIdValue = GameGlobal.m_vxmlparse.GetMarkerNameValue (markerIndex);
		// The path is stored even when the file does not exist, and in that case later URL lookups
		// find nothing.
		customFilePath = MXRSDKFunction.appPath + MXRSDKFunction.defaultResourcePath + bookName + "/customBtn/" + markerIdValue + ".json";

		Debug.Log("==buttonCount=J=0=" + customFilePath);
		if(File.Exists(customFilePath)){
			StreamReader sr = new StreamReader(customFilePath);
			string text = sr.ReadToEnd();
			sr.Close();
			Dictionary<string, object> dic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
			List<object> list = dic["btns"] as List<object>;

			#region 创建当前Marker上的所有按钮
			for(int j = 0; j < list.Count; j++){
				Dictionary<string, object> dicCh = list[j] as Dictionary<string, object>;
				// Coordinates are dot-decimal, numbers or text, whatever the device's locale.
				float posX = Convert.ToSingle(dicCh["btn_x"], CultureInfo.InvariantCulture);
				float posY = Convert.ToSingle(dicCh["btn_y"], CultureInfo.InvariantCulture);
				string buttonValue = dicCh["actionId"].ToString();
				// The file's type is one-based and is shifted to zero-based, so type 2 becomes 1,
				// which is the audio type in ModelClickControlForProduct's prefix table.
				int buttonType = int.Parse (dicCh["type"].ToString()) - 1;
						
				Debug.Log ("==posX==" + posX);
				Debug.Log ("==posY==" + posY);
				Debug.Log ("==buttonId==" + buttonValue);
				Debug.Log ("==buttonType==" + buttonType);

				GameGlobal.m_mxrsdkfunction.ShowOnLineButton(posX, posY, buttonValue, buttonType, true, string.Empty);
			}
			#endregion
		}
	}

	///<summary>
	///根据按钮类型获取Json资源中的URL
	///</summary>
	public void ReadCustomButtonURL(int buttonType, string buttonId, Vector3 position, bool isMoreButton){
		// Every entry whose actionId matches fires a click, so a duplicate id fires more than
		// once. An unmatched id or a missing file does nothing.
		if(File.Exists(customFilePath)){
			StreamReader sr = new StreamReader(customFilePath);
			string text = sr.ReadToEnd();
			sr.Close();
			Dictionary<string, object> dic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
			List<object> list = dic["btns"] as List<object>;
			for(int j = 0; j < list.Count; j++){
				Dictionary<string, object> dicCh = list[j] as Dictionary<string, object>;
				string actionId = dicCh["actionId"].ToString();
				if(actionId.Equals(buttonId)){
					customResourceURL = dicCh["url"].ToString();
					Debug.Log ("==customResourceURL==" + customResourceURL);
					GameGlobal.m_gamecontrol.OnLineButtonClickEvent(buttonType, buttonId, customResourceURL, position, isMoreButton);
				}
			}
		}
	}

	/// <summary>
	/// 读取markerpath.json文件中的marker路径
	/// </summary>
	public void ReadMarkerPathFromMarkerJson(string bookGUID){
		string markerJsonPath = MXRSDKFunction.appPath + MXRSDKFunction.defaultResourcePath + bookGUID + "/others/markerpath.json";
		Debug.Log ("==markerJsonPath==" + markerJsonPath);
		if(File.Exists(markerJsonPath)){
			StreamReader sr = new StreamReader (markerJsonPath);
			string text = sr.ReadToEnd ();
			sr.Close ();
			Dictionary<string, object> dic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
			// The array is sized to hold all entries, but only values containing "marker" are
			// packed at the front, in enumeration order, and the rest stay null. For example, {a:
			// "x/marker1", b: "cover"} gives ["x/marker1", null]. Each value must be a string, or
			// the foreach cast throws.
			string[] markerArray = new string[dic.Count];
			int trueMarkerIndex = 0;

			foreach(string markerPath in dic.Values){
				if(markerPath.Contains("marker")){
					markerArray[trueMarkerIndex] = markerPath;
					Debug.Log ("==load-i==" + trueMarkerIndex + "====" + markerArray[trueMarkerIndex]);
					trueMarkerIndex++;
				}
			}
			GameGlobal.m_mxrsdkfunction.OnLineTrack (markerArray);
		}
	}
}
