/*
 * Turns calls from the tracking code into static C# events. Each instance method, called on the
 * scene's TrackerEvents, invokes the matching event with the same arguments when it has handlers
 * and does nothing when it has none. Marker events carry the marker, magnifier events add an
 * index, and recognition, decode and video-region events carry only ids or numbers. Only appearing
 * and disappearing change the scene, through GameUtils.SetVisible on the marker's transform.
 */
using UnityEngine;
using System;

/// <summary>
/// The scene's event hub (Globals.TrackEvents). TrackerManager and VideoCam call its methods; each
/// raises the static event of the same name for whoever subscribed. Appear and disappear also show
/// and hide the marker's content.
/// </summary>
public class TrackerEvents : MonoBehaviour {
	/// <summary>
	/// Serializable so the Magnifiers entries can be filled in the inspector.
	/// </summary>
	[Serializable]
	public class Magnifier {
		public Rect Rect;
		public int Index;
	}

	// Screen rectangles in which a marker's centre counts as magnified.
	public Magnifier[] Magnifiers;

	public delegate void MarkerEvent(TrackerMarker Marker);
	public delegate void MagnifierEvent(TrackerMarker Marker, int MagnifierIndex);
	public delegate void RecognitionEvent(int RecognitionID);
	public delegate void DecodeEvent(string ID);
	public delegate void VideoRegionEventHandler(int SequenceIdx, int RegionIdx, int Dir);

	/// <summary>
	/// The events are static: a handler added once hears every TrackerEvents instance and stays
	/// subscribed until it is removed.
	/// </summary>
	public static event MarkerEvent WhenMarkerAppear;
	public static event MarkerEvent WhenMarkerDisappear;
	public static event MarkerEvent WhenMarkerPreAppear;
	public static event MarkerEvent WhenMarkerRotationChanged;
	public static event MarkerEvent WhenMarkerCollision;
	public static event MarkerEvent WhenCubeCollision;
	public static event MarkerEvent WhenCubeTopFaceChanged;
	public static event MarkerEvent WhenFingerAppear;
	public static event MagnifierEvent WhenMarkerEnterMagnifier;
	public static event MagnifierEvent WhenMarkerLeaveMagnifier;
	public static event RecognitionEvent WhenPreReadRecognitionEvent;
	public static event RecognitionEvent WhenReadRecognitionEvent;
	public static event RecognitionEvent WhenReadRecognitionLostEvent;
	public static event DecodeEvent WhenQRDecodeEvent;
	public static event DecodeEvent WhenBarcodeDecodeEvent;
	public static event VideoRegionEventHandler WhenVideoRegionEvent;

	/// <summary>
	/// The marker's content is shown before the handlers run, so they see it visible.
	/// </summary>
	public void MarkerAppearEvent(ref TrackerMarker Marker) {
		GameUtils.SetVisible(Marker.transform, true);
		// The null check makes raising with no subscribers do nothing instead of throwing.
		if (WhenMarkerAppear != null) WhenMarkerAppear(Marker);
	}

	// Hides what is left on the marker after the handlers ran, so a model they take off it (the
	// 4D experience mode) stays shown.
	public void MarkerDisappearEvent(ref TrackerMarker Marker) {
		if (WhenMarkerDisappear != null) WhenMarkerDisappear(Marker);
		GameUtils.SetVisible(Marker.transform, false);
	}

	public void MarkerPreAppearEvent(ref TrackerMarker Marker) {
		if (WhenMarkerPreAppear != null) WhenMarkerPreAppear(Marker);
	}

	public void MarkerRotationChangedEvent(ref TrackerMarker Marker) {
		if (WhenMarkerRotationChanged != null) WhenMarkerRotationChanged(Marker);
	}

	public void MarkerCollisionEvent(ref TrackerMarker Marker) {
		if (WhenMarkerCollision != null) WhenMarkerCollision(Marker);
	}

	public void CubeCollisionEvent(ref TrackerMarker Marker) {
		if (WhenCubeCollision != null) WhenCubeCollision(Marker);
	}

	public void CubeTopFaceChangedEvent(ref TrackerMarker Marker) {
		if (WhenCubeTopFaceChanged != null) WhenCubeTopFaceChanged(Marker);
	}

	public void FingerAppearEvent(ref TrackerMarker Marker) {
		if (WhenFingerAppear != null) WhenFingerAppear(Marker);
	}

	public void MarkerEnterMagnifierEvent(ref TrackerMarker Marker, int MagnifierIndex) {
		// The magnifier index is passed to the handlers unchanged.
		if (WhenMarkerEnterMagnifier != null) WhenMarkerEnterMagnifier(Marker, MagnifierIndex);
	}

	public void MarkerLeaveMagnifierEvent(ref TrackerMarker Marker, int MagnifierIndex) {
		if (WhenMarkerLeaveMagnifier != null) WhenMarkerLeaveMagnifier(Marker, MagnifierIndex);
	}

	public void PreReadRecognitionEvent(int RecognitionID) {
		if (WhenPreReadRecognitionEvent != null) WhenPreReadRecognitionEvent(RecognitionID);
	}

	public void ReadRecognitionEvent(int RecognitionID) {
		if (WhenReadRecognitionEvent != null) WhenReadRecognitionEvent(RecognitionID);
	}

	public void ReadRecognitionLostEvent(int RecognitionID) {
		if (WhenReadRecognitionLostEvent != null) WhenReadRecognitionLostEvent(RecognitionID);
	}

	public void QRDecodeEvent(string QRID) {
		if (WhenQRDecodeEvent != null) WhenQRDecodeEvent(QRID);
	}

	public void BarcodeDecodeEvent(string BarcodeID) {
		if (WhenBarcodeDecodeEvent != null) WhenBarcodeDecodeEvent(BarcodeID);
	}

	public void VideoRegionEvent(int SequenceIdx, int RegionIdx, int Dir) {
		// Handlers get the sequence, region and direction numbers exactly as given.
		if (WhenVideoRegionEvent != null) WhenVideoRegionEvent(SequenceIdx, RegionIdx, Dir);
	}
}
