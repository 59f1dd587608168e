/*
 * Copies the inspector's tracking and debug checkboxes into the shared milpc.Options object, once
 * in Awake and again every frame in Update, so changes made while running take effect. Each group
 * of booleans is folded into one bitmask of milpc flag constants. The single filter weight is
 * applied to both rotation and translation filtering.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine;

public class TrackerOptions : MonoBehaviour
{
	#region Constructors

	public TrackerOptions()
	{
	}

	#endregion // Constructors

	#region Fields

	public TrackOptions trackOptions;
	public DebugOptions debugOptions;
	/// <summary>
	/// One value drives both filter weights, so rotation and translation are always set to the same
	/// value (0.5 unless changed in the inspector).
	/// </summary>
	public double FilterWeight = 0.5;

	#endregion // Fields

	#region Structs

	[Serializable]
	public class TrackOptions {
		public bool MIRROR;					public bool ADAPTIVETHRESHOLD;
		public bool HIST_EQUALIZE;			public bool MODEL_BASED_THRESH;
		public bool TRACK_FINGER;			public bool TRACK_OPTICAL_FLOW;
		public bool LINEFIT;				public bool PT;
		/// <summary>
		/// Hidden from the inspector but still serialized, so it keeps its serialized value (false
		/// by default) unless code sets it.
		/// </summary>
		[HideInInspector] public bool CAMCALIBFROMMARKER;
		public bool FINDDISTORTEDMARKER;	public bool INVERTMARKERCOLOR;
	}

	[Serializable]
	public class DebugOptions {
		public bool DEBUG_ADAPTIVETHRESHOLD;		public bool DEBUG_HIST_EQUALIZE;
		public bool DEBUG_MODEL_BASED_THRESH;		public bool DEBUG_TRACK_NORMAL;
		public bool DEBUG_TRACK_NFT_BASED;			public bool DEBUG_TRACK_FINGER;
		public bool DEBUG_TRACK_OPTICAL_FLOW;		public bool DEBUG_LINEFIT;
		[HideInInspector] public bool DEBUG_CAMCALIBFROMMARKER;
		public bool DEBUG_FINDDISTORTEDMARKER;		public bool DEBUG_CONTOURS;
		public bool DEBUG_CUBE_FACES;
	}

	#endregion // Structs

	#region Methods

	// Use this for initialization
	void Awake() {
		// Awake runs before any Start, so the options are in place before other components begin
		// using the tracker.
		UpdateTrackerOptions();
	}

	void Update() {
		// Reapplying every frame means edits made in the inspector during play mode are picked up
		// on the next frame.
		UpdateTrackerOptions();
	}

	public void UpdateTrackerOptions() {
		var Options = milpc.Options;
		// IsColAR is forced false on every call, so any other setting of it lasts only until the
		// next frame.
		Options.IsColAR = false;
		Options.FilterRotWeight = FilterWeight;
		Options.FilterTransWeight = FilterWeight;

		// The normal and NFT-based bits are read from the current options and passed back as they
		// are, because no inspector field controls them.
		bool normal = Options.TRACKOPT_IS_TRACK_NORMAL();
		bool nft = Options.TRACKOPT_IS_TRACK_NFT_BASED();

		// Each ternary yields either its flag or 0, and the trailing 0 ends the OR chain; with
		// only MIRROR and LINEFIT ticked, the tracking mask is the two NORMAL/NFT bits read above
		// OR TRACKOPT_ENABLE_MIRROR OR TRACKOPT_ENABLE_LINEFIT. The second argument is built the
		// same way from debugOptions.
		Options.UpdateTrackOptions(
			(normal ? milpc.TRACKOPT_ENABLE_TRACK_NORMAL : 0) |
			(nft ? milpc.TRACKOPT_ENABLE_TRACK_NFT_BASED : 0) |
			(trackOptions.MIRROR ? milpc.TRACKOPT_ENABLE_MIRROR : 0) |
			(trackOptions.ADAPTIVETHRESHOLD ? milpc.TRACKOPT_ENABLE_ADAPTIVETHRESHOLD : 0) |
			(trackOptions.HIST_EQUALIZE ? milpc.TRACKOPT_ENABLE_HIST_EQUALIZE : 0) |
			(trackOptions.MODEL_BASED_THRESH ? milpc.TRACKOPT_ENABLE_MODEL_BASED_THRESH : 0) |
			(trackOptions.TRACK_FINGER ? milpc.TRACKOPT_ENABLE_TRACK_FINGER : 0) |
			(trackOptions.TRACK_OPTICAL_FLOW ? milpc.TRACKOPT_ENABLE_TRACK_OPTICAL_FLOW : 0) |
			(trackOptions.LINEFIT ? milpc.TRACKOPT_ENABLE_LINEFIT : 0) |
			(trackOptions.CAMCALIBFROMMARKER ? milpc.TRACKOPT_ENABLE_CAMCALIBFROMMARKER : 0) |
			(trackOptions.FINDDISTORTEDMARKER ? milpc.TRACKOPT_ENABLE_FINDDISTORTEDMARKER : 0) |
			(trackOptions.INVERTMARKERCOLOR ? milpc.TRACKOPT_ENABLE_INVERT_MARKER_COLOR : 0) |
			0,
			(debugOptions.DEBUG_ADAPTIVETHRESHOLD ? milpc.TRACKOPT_ENABLE_DEBUG_ADAPTIVETHRESHOLD : 0) |
			(debugOptions.DEBUG_HIST_EQUALIZE ? milpc.TRACKOPT_ENABLE_DEBUG_HIST_EQUALIZE : 0) |
			(debugOptions.DEBUG_MODEL_BASED_THRESH ? milpc.TRACKOPT_ENABLE_DEBUG_MODEL_BASED_THRESH : 0) |
			(debugOptions.DEBUG_TRACK_NORMAL ? milpc.TRACKOPT_ENABLE_DEBUG_TRACK_NORMAL : 0) |
			(debugOptions.DEBUG_TRACK_NFT_BASED ? milpc.TRACKOPT_ENABLE_DEBUG_TRACK_NFT_BASED : 0) |
			(debugOptions.DEBUG_TRACK_FINGER ? milpc.TRACKOPT_ENABLE_DEBUG_TRACK_FINGER : 0) |
			(debugOptions.DEBUG_TRACK_OPTICAL_FLOW ? milpc.TRACKOPT_ENABLE_DEBUG_TRACK_OPTICAL_FLOW : 0) |
			(debugOptions.DEBUG_LINEFIT ? milpc.TRACKOPT_ENABLE_DEBUG_LINEFIT : 0) |
			(debugOptions.DEBUG_CAMCALIBFROMMARKER ? milpc.TRACKOPT_ENABLE_DEBUG_CAMCALIBFROMMARKER : 0) |
			(debugOptions.DEBUG_FINDDISTORTEDMARKER ? milpc.TRACKOPT_ENABLE_DEBUG_FINDDISTORTEDMARKER : 0) |
			(debugOptions.DEBUG_CONTOURS ? milpc.TRACKOPT_ENABLE_DEBUG_CONTOURS : 0) |
			(debugOptions.DEBUG_CUBE_FACES ? milpc.TRACKOPT_ENABLE_DEBUG_CUBE_FACES : 0) |
			0);
	}

	#endregion // Methods
}
