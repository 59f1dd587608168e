/*
 * Gives any script the scene's tracker components and named face objects. Each property returns
 * its cached value and searches again only while that cache reads as null: components by type,
 * objects by name. Unity's null comparison is true for destroyed objects, so a cache left stale by
 * a scene change refills on the next read. GameUtils.SetFace3DObjectsVisible reads the face
 * anchors through these properties.
 */
using UnityEngine;

/// <summary>
/// The scene's tracker objects and face anchors, found on first use and found again once destroyed.
/// CamSelection and LoadingTextObj are optional and stay null when the scene has none.
/// </summary>
public static class Globals
{
	private static TrackerManager trackMgr;
	private static TrackerOptions trackOptions;
	private static TrackerEvents trackEvents;
	private static VideoCamSelection camSelection;
	private static GameObject loadingTextObj, rightEye, leftEye, mouth, nose, head, neck, rightEar, leftEar, plane3D;

	public static TrackerManager TrackMgr { get { return FindComponent(ref trackMgr); } }
	public static TrackerOptions TrackOptions { get { return FindComponent(ref trackOptions); } }
	public static TrackerEvents TrackEvents { get { return FindComponent(ref trackEvents); } }
	public static VideoCamSelection CamSelection { get { return FindComponent(ref camSelection); } }

	public static GameObject LoadingTextObj { get { return FindObject(ref loadingTextObj, "LoadingText"); } }
	public static GameObject RightEye { get { return FindObject(ref rightEye, "RightEye"); } }
	public static GameObject LeftEye { get { return FindObject(ref leftEye, "LeftEye"); } }
	public static GameObject Mouth { get { return FindObject(ref mouth, "Mouth"); } }
	public static GameObject Nose { get { return FindObject(ref nose, "Nose"); } }
	public static GameObject Head { get { return FindObject(ref head, "Head"); } }
	public static GameObject Neck { get { return FindObject(ref neck, "Neck"); } }
	public static GameObject RightEar { get { return FindObject(ref rightEar, "RightEar"); } }
	public static GameObject LeftEar { get { return FindObject(ref leftEar, "LeftEar"); } }
	public static GameObject Plane_3D { get { return FindObject(ref plane3D, "Plane_3D"); } }

	private static T FindComponent<T>(ref T cached) where T : Component
	{
		// FindObjectOfType returns one active component of the type, or null. A null result is not
		// kept, so the search repeats on every read until one exists.
		if (cached == null) cached = (T)Object.FindObjectOfType(typeof(T));
		return cached;
	}

	private static GameObject FindObject(ref GameObject cached, string name)
	{
		// GameObject.Find sees only active objects, so an anchor that is inactive reads as null
		// until it becomes active.
		if (cached == null) cached = GameObject.Find(name);
		return cached;
	}
}
