/*
 * Shows an on-screen camera picker when the plugin reports no camera or several cameras. Awake
 * reads the newline-separated camera names, treats an empty first name as no camera, and restores
 * a saved choice when the file's text exactly matches one of the names. While no camera is present
 * or a choice is still pending, OnGUI re-reads the list on every GUI pass. It resets the choice if
 * the named camera has disappeared and finishes on its own when exactly one camera remains.
 * Otherwise it shows a drop-down list and a Select Camera button that sets SelectionDone and can
 * save the name. SelectionIndex and SelectionDone are public, so other components can read the
 * outcome.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Add this behavior to the main camera.  This displays a GUI that allows the user to choose which video input to use.
/// </summary>
public class VideoCamSelection : MonoBehaviour {
	
	[HideInInspector] public bool NoVideoCamDetected = false,
		SeveralVideoCamsDetected = false;
	public bool SaveCameraSelected = true;
	[HideInInspector] public int SelectionIndex = 0;
	[HideInInspector] public bool SelectionDone = false;
	
	bool ShowVideoCamSelection = false;
	/// <summary>
	/// Relative path, resolved against the process working directory.
	/// </summary>
	string VideoCamSelectionFile = "VideoCamSelection.txt";
	
	string CameraText = "Please choose a camera and click on the Select Camera button";
	Vector2 ScrollViewVector = Vector2.zero;
	int LastSelection = 0;
	string SelectionString = string.Empty;
	
	void Awake () {
		Debug.Log ("---------selection---------");
		string cameras =  GameUtils.VecUChar2String(milpc.MILThread_GetAvailableCameras());
		// Splitting an empty string still yields one empty element, so videoCams[0] always exists.
		string[] videoCams = cameras.Split("\n"[0]);
		SelectionString = videoCams[0];
		
		if (SelectionString == string.Empty) {
			NoVideoCamDetected = true;
			CameraText = "No camera detected! Please attach a camera to the computer.";
		} else if (videoCams.Length > 1) {
			SeveralVideoCamsDetected = true;
		}

		
		if (File.Exists(VideoCamSelectionFile)) {
			TextReader tr = new StreamReader(VideoCamSelectionFile);
			// The whole file must equal a camera name, which holds for files written by
			// WriteAllText below because it adds no newline; if several names match, the last
			// index wins.
			string CameraKey = tr.ReadToEnd();
			tr.Close();
			for (int i=0; i < videoCams.Length; ++i) {
				if (CameraKey == (videoCams[i])) {
					SelectionIndex = i;
					SelectionDone = true;
				}
			}
		}
	}
	
	void OnGUI () {
		if (NoVideoCamDetected || (SeveralVideoCamsDetected && !SelectionDone)) {
			string cameras =  GameUtils.VecUChar2String(milpc.MILThread_GetAvailableCameras());
			string[] videoCams = cameras.Split("\n"[0]);
			// The list gets 30 pixels per camera row.
			int Height = 30 * videoCams.Length;
			
			// Check if the camera device list has been updated (i.e. detection of disconnected camera etc.)
			bool FoundIndex = false;
			for (int i=0; i < videoCams.Length; ++i) {
				if (SelectionString == (videoCams[i])) {
					FoundIndex = true;
				}
			}
			// Falls back to the first entry when the current name is no longer listed.
			if (!FoundIndex) {
				SelectionString = videoCams[0];
				SelectionIndex = LastSelection = 0;
				if (SelectionString == string.Empty) {
					CameraText = "No camera detected! Please attach a camera to the computer.";
				} else {
					CameraText = "Please choose a camera and click on the Select Camera button.";
				}
			}
			// A single present camera is chosen without asking.
			if (videoCams.Length == 1 && SelectionString != string.Empty) {
				NoVideoCamDetected = false;
				SeveralVideoCamsDetected = false;
				SelectionIndex = 0;
				SelectionDone = true;
			}
			
			GUIStyle myStyle = new GUIStyle();
			myStyle.fontSize = 20;
			myStyle.normal.textColor = Color.black;
			GUI.Label (new Rect (100, 70, 700, 30), CameraText, myStyle);
			if (GUI.Button (new Rect (100, 100, 400 , 30), SelectionString)) {
				ShowVideoCamSelection = !ShowVideoCamSelection;
				LastSelection = SelectionIndex;
			}
			if (ShowVideoCamSelection) {
				ScrollViewVector = GUI.BeginScrollView (new Rect (100, 140, 400, Height), ScrollViewVector,
														new Rect (0, 0, 370, Height), false, true);
				// One-column grid; choosing a different row closes the list and updates the button
				// text.
				SelectionIndex = GUI.SelectionGrid(new Rect(0, 0, 370, Height), SelectionIndex, videoCams, 1);
				if (SelectionIndex != LastSelection) {
					ShowVideoCamSelection = false;
					SelectionString = videoCams[SelectionIndex];
				}
				GUI.EndScrollView();
			}
			
			// With no camera name, the Select Camera button below is drawn disabled.
			if (SelectionString == string.Empty) {
				GUI.enabled = false;
			}
			if (GUI.Button(new Rect(515, 100, 135, 30), "Select Camera")) {
				SelectionDone = true;
				if (SaveCameraSelected) {
					File.WriteAllText(VideoCamSelectionFile, SelectionString);
				}
			}
		}
	}
}
