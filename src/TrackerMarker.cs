/*
 * Holds one trackable object's type and list of image entries, plus the runtime state that
 * TrackerManager writes while tracking it.
 */
using UnityEngine;
using System;

public class TrackerMarker : MonoBehaviour
{
	[Serializable]
	public class GPS
	{
		public float LatDD;
		public float LonDD;
	}
	
	[Serializable]
	public class Marker
	{
		public string Name;
		public string Region;
		public string QR;
		public GPS GPS;

		/// <summary>
		/// Passed to each loader call as the asset flag.
		/// </summary>
		public bool Asset = true;
		
		public bool IsAsset()
		{
			return Asset;
		}
	}

	[HideInInspector]
	public bool Track = false;
	
	[HideInInspector]
	public int TrackTimer = 0;

	[HideInInspector]
	public bool Visible = false;

	[HideInInspector]
	public bool Collided = false;

	[HideInInspector]
	public bool TopFaceLocked = false;
	
	[HideInInspector]
	public bool IsInMagnifier = false;
	
	[HideInInspector]
	public bool PlayMovie = false;

	public enum Marker_Type
	{
		/// <summary>
		/// Numbering starts at 1.
		/// </summary>
		TEMPLATE = 1,
		BARCODE_BORDER,
		QR_CODE,
		NFT_SINGLE_BOOK,
		NFT_POSTER,
		NFT_BASED_DB,
		NFT_BASED_QR,
		NFT_BASED_GPS,
		CUBE
	 };

	//---------Attributes---------
	public Marker_Type MarkerType = Marker_Type.TEMPLATE;
	public Marker[] Markers;

	public bool TrackCubeTopFace = true;
	public int TrackTimerMax = 20;

	public bool LoadMarker = true;

	public bool SamePlaneAndMarkerSize = true;
	
	// Global Tracker Properties
	[HideInInspector]
	public Vector2 Pos2D = new Vector2(0, 0);
	[HideInInspector]
	public int TopFace = -1;
	[HideInInspector]
	public int InMagnifierIndex = -1;

	[HideInInspector]
	public int Index = -1;
	//----------------------------
}
