/*
 * Runs the tracking library's worker thread from Unity and turns its results into scene transforms
 * and events. Awake registers every TrackerMarker whose LoadMarker is set. Each marker's images
 * are loaded under a frame-set index equal to its position in MarkersList. Init waits for camera
 * selection, starts the thread and pushes detector settings, and Poll then services NFT loading.
 * Each frame Update pushes the Run flags, handles keys, GPS and gyro input, and fires appear and
 * disappear events. UpdateMarkers applies a result vector whose entries are matched to MarkersList
 * by index, and OnDisable stops the thread and clears the shared options and list.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrackerManager : MonoBehaviour
{
	/**************** Static Attributes *****************/
	
	
	static readonly int[] MirrorIdx = {0, 1, 2, 3, 5, 4};
	
	/**************** Member Attributes *****************/
	
	/** Tracking variables **/
	public ThreadMode TMode = ThreadMode.THREAD_AUTO;
		
	/// <summary>
	/// The Run flags are copied to the tracker thread on every Update, so changing them in the
	/// Inspector takes effect on the next frame.
	/// </summary>
	public bool RunVideoRegion = false;
	public bool RunQRDecode = false;
	public bool RunBarcodeDecode = false;
	
	public bool RunFrameTrack = true;
	public bool RunGyroTracking = false;
	public bool RunFlowTracking = false;
	
	public bool RunFaceTrack = false;
	
	public bool RunNFTStats = false;
	public bool RunGyroStab = false;
	public bool RunMarkerInPaint = false;
	
	public bool RunFace3DTrack = false;
	
	public bool RunRecognition = false;
	
	public System.Collections.ArrayList MarkersList = new System.Collections.ArrayList();
	
	/// <summary>
	/// Set by the Space key and cleared once the library has finished pose calibration; together
	/// with PoseCalibration it lets Update save the result exactly once.
	/// </summary>
	private bool Calibration = false;
	/// <summary>
	/// Relative path, so it resolves against the working directory; Init reads and Update writes
	/// the same 16-value, space-separated format.
	/// </summary>
	private string CalibrationFile = "CubeCalibrationTransform.txt";
	
	/// <summary>
	/// Scratch pose rebuilt for each found marker in UpdateMarkers, in scene units after division
	/// by PosOffset.
	/// </summary>
	private Vector3 Pos = new Vector3(0f, 0f, 0f);
	public Quaternion Quat = new Quaternion(0f, 0f, 0f, 0f);
	
	/** Specific parameters **/
	private int VidRegDiffThreshold = 20;
	private double VidRegMinPercent = 0.1;
	private double VidRegMaxPercent = 1.0;
	private int VidRegThreshold = 1;
	private int VidRegCooldown = 10;
	private int VidFlowTrack = 3;
	
	public bool VidRegDebug = true;
	
	private int FaceMinObjSize = 15;
	private int FaceMaxObjSize = 80;
	private int FaceMinNeighbours = 4;
	private float ScaleFactor = 1.1f;
	private float FaceAdjust = 0.9f;
	/// <summary>
	/// Divisor from tracker units to scene units for both positions and plane scale; a tracker
	/// position of 100 becomes 2 scene units.
	/// </summary>
	private const float PosOffset = 50f;
	
	public bool FaceDebug = true;
	
	private Rect NFTStatsROI;
	private int NFTStatsThreshold = 50;
	
	public bool NFTStatsDebug = true;
	
	public float Face3DFilterWeight = 0.2f;
	
	public bool Face3DDebug = true;
	
	public bool MarkerInPaintGetMaskOnly = false;
	public float MarkerInPaintExpand = 2f;
	public float MarkerInPaintRadius = 2f;
	
	public bool MarkerInPaintDebug = true;
	
	public bool FlowTrackingDebug = true;
	
	public bool UpdateBGModel = false;
	
	[HideInInspector]
	public bool OnDisabled = false;
	/// <summary>
	/// Filled in place by the library in Update while its GPS is running; GetGPSLoc hands out this
	/// same instance.
	/// </summary>
	milGPSLoc GPS;
	
	Gyroscope gyro;
	private Quaternion gyroQuat;
	
	public bool isGyroTrackingMode = false;
	/// <summary>
	/// Yaw of the last rotation computed in UpdateMarkers; it is shared by all markers, so it holds
	/// the value from whichever found marker was processed last.
	/// </summary>
	float markerRotationY;
	public bool isTracking = true;
	public bool isDianDuShuTemplate = true;
	public float GetMarkerRotationY
	{
		get
		{
			return markerRotationY;
		}
	}
	//-----------------Init----------------------
	void Awake ()
	{
		Debug.Log("---------TM1---------");
		// Each registered marker gets the next frame-set index. Because the index is re-read from
		// MarkersList.Count, a disabled marker that RegisterSingleMarker skips uses no index,
		// which keeps frame-set numbers aligned with MarkersList positions.
		int numFrameSet = 0;
		TrackerMarker[] ts = (TrackerMarker[])FindObjectsOfType(typeof(TrackerMarker));
		for (int i = 0; i < ts.Length; i++)
		{
			if (ts[i].LoadMarker)
			{
				RegisterSingleMarker(ts[i],numFrameSet);
				numFrameSet = MarkersList.Count;
				
				if(ts[i].name == "SingleNFTVideo")
				{
					 ts[i].PlayMovie = true;
				}
			}
			// Every marker starts hidden, whether loaded or not; visibility is later driven
			// through the appear and disappear events.
			GameUtils.SetVisible(ts[i].transform, false);
		}	
		GPS = new milGPSLoc();
		milpc.Options.NFTBasedDB.SetGPSLoadThresholds(0.025f, 0.05f);
		Debug.Log("---------TM2---------");
		gyro = Input.gyro;
		gyro.enabled = true;
		gyro.updateInterval = 0.01f;
	}

	public void Start()
	{
		Debug.Log("SVN Revision: " + milpc.MIL_GetSVNRev());// for Debug
		OnDisabled = false;
		StartCoroutine("Init");
	}

	IEnumerator Init()
	{
		int CamSelectionIndex = 0;
		if (Globals.CamSelection != null)
		{
			// Holds start-up until a camera exists and, when several are present, until one has
			// been picked; without a selection object camera index 0 is used.
			while (Globals.CamSelection.NoVideoCamDetected || (Globals.CamSelection.SeveralVideoCamsDetected && !Globals.CamSelection.SelectionDone))
			{
				yield return new WaitForEndOfFrame();
			}
			CamSelectionIndex = Globals.CamSelection.SelectionIndex;
		}
		Debug.Log("---------TM3---------");
		milpc.MILThread_Init(TMode,
		                     VideoCam.Width,
		                     VideoCam.Height,
		                     30f,
		                     CameraPixelFormat.YUY2,
		                     CameraPixelFormat.RGB24,
			                 tellalorVideoRegionMode.TELLALOR_VIDREG_MOTION,
		                     false, true, // Mirror, RGB FrameSet
			                 CamSelectionIndex);
		milpc.MILThread_SetTopFaceThreshold(0);
		Debug.Log("---------TM4---------");
		// Read back because THREAD_AUTO leaves the actual mode to the library.
		TMode = milpc.MILThread_GetThreadMode();
		milpc.MILThread_Start();
		Debug.Log("---------TM5---------");

		// The settings below are pushed only after the thread has been started.
		milpc.Options.VidRegParams.SetParamTrackMotion2(VidRegDiffThreshold, VidRegMinPercent, VidRegMaxPercent, VidRegThreshold, VidRegCooldown, VidFlowTrack);
		milpc.MILThread_SetVidRegDebug(VidRegDebug);
		Debug.Log("---------TM6---------");
		// Centre half of the frame: a 640x480 camera gives x = 160, y = 120, width 320, height
		// 240.
		NFTStatsROI = new Rect(VideoCam.Width / 4, VideoCam.Height / 4, VideoCam.Width - VideoCam.Width / 2, VideoCam.Height - VideoCam.Height / 2);
		Debug.Log("---------TM7---------");
		milpc.Options.FaceParams.SetParams(FaceMinObjSize,
		                                   FaceMaxObjSize,
		                                   FaceMinNeighbours,
		                                   ScaleFactor,
		                                   FaceAdjust);
		milpc.MILThread_SetFaceDebug(FaceDebug);
		
		milpc.MILThread_SetNFTStatsThreshold(NFTStatsThreshold);
		milpc.MILThread_SetNFTStatsROI((int)NFTStatsROI.x, (int)NFTStatsROI.y, (int)NFTStatsROI.width, (int)NFTStatsROI.height);
		milpc.MILThread_SetNFTStatsDebug(NFTStatsDebug);
		
		milpc.MILThread_Face3DSetFilterWeight(Face3DFilterWeight);
		milpc.MILThread_Face3DSetDebug(Face3DDebug);
		
		milpc.MILThread_SetMarkerInPaintExpand(MarkerInPaintExpand);
		milpc.MILThread_SetMarkerInPaintRadius(MarkerInPaintRadius);
		milpc.MILThread_SetMarkerInPaintGetMaskOnly(MarkerInPaintGetMaskOnly);
		milpc.MILThread_SetMarkerInPaintDebug(MarkerInPaintDebug);
		
		milpc.MILThread_SetFlowTrackingDebug(FlowTrackingDebug);
		Debug.Log("---------TM8---------");
		// Restores a saved calibration. The file must hold at least 16 space-separated numbers;
		// otherwise parsing throws, which ends the coroutine before Poll is started.
		if (System.IO.File.Exists(CalibrationFile))
		{
			TextReader Reader = new StreamReader(CalibrationFile);
			string strTransform = Reader.ReadToEnd();
			Reader.Close();
			string[] Data = strTransform.Split(' ');
			CalibTransform CalibrationTransform = new CalibTransform();
			string strCalibTransform = string.Empty;
			// Sixteen values, matching the loop in Update that writes the file.
			for (int i = 0; i <= 15; i++)
			{
				CalibrationTransform.Data[i] = float.Parse(Data[i]);
				strCalibTransform += CalibrationTransform.Data[i] + " ";
			}
			milpc.MILThread_Calibrate(CalibrationTransform);
			Debug.Log("Calibration Transformation Loaded: " + strCalibTransform);
		}
		Debug.Log("---------TM9---------");
		StartCoroutine("Poll");
	}
	
	//-----------------Poll----------------------
	IEnumerator Poll()
	{
		// Runs once per frame until OnDisable sets OnDisabled; each pass checks whether NFT data
		// is waiting to be loaded or trained, steps it if so, and logs the returned status.
		while (!this.OnDisabled)
		{
			if (milpc.MILThread_NFTXMLShouldLoadPoll())
			{
				Debug.Log("NFT Load: " + milpc.MILThread_NFTXMLLoadPoll());
			}
			if (milpc.MILThread_NFTXMLShouldTrainPoll())
			{
				Debug.Log("NFT Train: " + milpc.MILThread_NFTXMLTrainPoll());
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Turns the literal four-character text backslash-r backslash-n, as typed into a serialized
	/// string, into a real CR LF pair, so the text a\r\nb becomes two lines.
	/// </summary>
	public string ProcessQRStr(string S)
	{
		return S.Replace("\\r\\n", "\r\n");
	}
	
	public milGPSLoc GetGPSLoc()
	{
		return GPS;
	}
	// for a single marker
	public void RegisterSingleMarker(TrackerMarker Marker, int NumFrameSet)
	{
		// Disabled markers are neither loaded nor added to MarkersList.
		if (Marker.enabled)
		{
			// Track-option flags accumulate across calls because they are read back from the
			// shared Options each time. Template, barcode, QR, single-book and CUBE markers set
			// normal tracking, the three NFT_BASED types set NFT-based tracking, and NFT_POSTER
			// sets neither.
			tellalorTrackOptions Options = milpc.Options;
			int iTrkOpts = (int)Options.GetTrackOptions();
			int iDbgOpts = (int)Options.GetDebugOptions();
			
			switch (Marker.MarkerType)
			{
			case TrackerMarker.Marker_Type.TEMPLATE:
			case TrackerMarker.Marker_Type.BARCODE_BORDER:
			case TrackerMarker.Marker_Type.QR_CODE:
			case TrackerMarker.Marker_Type.NFT_SINGLE_BOOK:
			case TrackerMarker.Marker_Type.CUBE:
				iTrkOpts |= milpc.TRACKOPT_ENABLE_TRACK_NORMAL;
				break;
			case TrackerMarker.Marker_Type.NFT_BASED_DB:
			case TrackerMarker.Marker_Type.NFT_BASED_QR:
			case TrackerMarker.Marker_Type.NFT_BASED_GPS:
				iTrkOpts |= milpc.TRACKOPT_ENABLE_TRACK_NFT_BASED;
				break;
			}			
			Options.UpdateTrackOptions(iTrkOpts, iDbgOpts);
			// Mixing the two families in one scene throws here, before the marker is added to
			// MarkersList.
			if (Options.TRACKOPT_IS_TRACK_NORMAL() && Options.TRACKOPT_IS_TRACK_NFT_BASED())
			{
				throw new Exception("Normal Tracking & NFT-Based Tracking Cannot Be Mixed Together");
			}
			
			MarkersList.Add(Marker);	
			
			// Empty, so marker names reach the loader unchanged.
			string BasePath = string.Empty;
			
			switch (Marker.MarkerType)
			{
			case TrackerMarker.Marker_Type.TEMPLATE:
			case TrackerMarker.Marker_Type.BARCODE_BORDER:
			case TrackerMarker.Marker_Type.QR_CODE:
				// Only the first image of these types is loaded.
				milpc.MILThread_LoadFrame(NumFrameSet,
				                          BasePath + Marker.Markers[0].Name,
				                          string.Empty,
				                          -1,
				                          65,
				                          false,
				                          Marker.Markers[0].IsAsset());
				break;	
				
			case TrackerMarker.Marker_Type.NFT_SINGLE_BOOK:
				for (int i = 0; i < Marker.Markers.Length; i++)
				{
					Debug.Log("TrackerMarker.Marker_Type-------------:" + i);
					// In this mode each page is loaded with one sub-marker covering the whole
					// region (ROI 0,0 to 1,1) and tagged with its page index i; the NFT size
					// parameters are set again for every page.
					if (isDianDuShuTemplate)
					{
						milpc.MILThread_SetNFTSize(60000,0.7f);
						vecSubMarker VecSubMarkers = new vecSubMarker();
						tellalorSubMarker SubMarker = new tellalorSubMarker();
						SubMarker.roiX = 0;
						SubMarker.roiY = 0;
						SubMarker.roiWidth = 1;
						SubMarker.roiHeight = 1;
						SubMarker.pageIndex = i;
						VecSubMarkers.Add(SubMarker);
						milpc.MILThread_LoadFrame(NumFrameSet, BasePath + Marker.Markers[i].Name,
						                          BasePath + Marker.Markers[i].Region,  -1, 65,
						                          false, Marker.Markers[i].IsAsset(), VecSubMarkers);
					}
					else
					{
						milpc.MILThread_LoadFrame(NumFrameSet,
					                          BasePath + Marker.Markers[i].Name,
					                          BasePath + Marker.Markers[i].Region,
					                          -1,
					                          65,
					                          false,
					                          Marker.Markers[i].IsAsset());
					}
				}

				break;
			case TrackerMarker.Marker_Type.NFT_POSTER:
				for (int i = 0; i < Marker.Markers.Length; i++)
				{
					milpc.MILThread_LoadFrame(NumFrameSet,
					                          BasePath + Marker.Markers[i].Name,
					                          BasePath + Marker.Markers[i].Region,
					                          -1,
					                          65,
					                          true,
					                          Marker.Markers[i].IsAsset());
				}
				break;
			case TrackerMarker.Marker_Type.CUBE:
				// A cube needs at least six images; in mirrored mode faces 4 and 5 are swapped
				// through MirrorIdx, otherwise image i becomes face i.
				if (Options.TRACKOPT_IS_MIRROR())
				{
					for (int i = 0; i < 6; i++)
					{
						milpc.MILThread_LoadFrame(NumFrameSet,
						                          BasePath + Marker.Markers[i].Name,
						                          string.Empty,
						                          MirrorIdx[i],
						                          65,
						                          false,
						                          Marker.Markers[i].IsAsset());
					}
				}
				else
				{
					for (int i = 0; i < 6; i++)
					{
						milpc.MILThread_LoadFrame(NumFrameSet,
						                          BasePath + Marker.Markers[i].Name,
						                          string.Empty,
						                          i,
						                          65,
						                          false,
						                          Marker.Markers[i].IsAsset());
					}
				}
				break;
			case TrackerMarker.Marker_Type.NFT_BASED_DB:
				// The NFT-based types load an empty frame at set 0, register each image (with its
				// QR text or GPS coordinates) in the shared NFT database, and then select the
				// matching NFT-based mode.
				milpc.MILThread_LoadFrame(0, string.Empty, string.Empty, -1, 65, false);
				for (int i = 0; i < Marker.Markers.Length; i++)
				{
					Options.NFTBasedDB.AddNFT(BasePath + Marker.Markers[i].Name, Marker.Markers[i].IsAsset());
				}
				Options.SetNFTBasedParams(tellalorNFTBasedMode.TELLALOR_NFT_BASED_NFTDB);
				break;
			case TrackerMarker.Marker_Type.NFT_BASED_QR:
				milpc.MILThread_LoadFrame(0, string.Empty, string.Empty, -1, 65, false);
				for (int i = 0; i < Marker.Markers.Length; i++)
				{
					Options.NFTBasedDB.AddQR(BasePath + Marker.Markers[i].Name, ProcessQRStr(Marker.Markers[i].QR), Marker.Markers[i].IsAsset());
				}
				Options.SetNFTBasedParams(tellalorNFTBasedMode.TELLALOR_NFT_BASED_QR);
				break;
			case TrackerMarker.Marker_Type.NFT_BASED_GPS:
				milpc.MILThread_LoadFrame(0, string.Empty, string.Empty, -1, 65, false);
				for (int i = 0; i < Marker.Markers.Length; i++)
				{
					Options.NFTBasedDB.AddGPSDD(BasePath + Marker.Markers[i].Name, Marker.Markers[i].GPS.LatDD, Marker.Markers[i].GPS.LonDD, Marker.Markers[i].IsAsset());
				}
				Options.SetNFTBasedParams(tellalorNFTBasedMode.TELLALOR_NFT_BASED_GPS);
				break;	
			}
		}
	}

	//--------------Update()----------------
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			// Space requests pose calibration; the library clears PoseCalibration when it is done,
			// and the next block detects that.
			Calibration = true;
			milpc.Options.PoseCalibration = true;
		}
		// Runs once after calibration completes and saves the 16 transform values space-separated,
		// so Init can reload them at the next start.
		if (Calibration && !milpc.Options.PoseCalibration)
		{
			Calibration = false;
			CalibTransform CalibrationTransform = milpc.MILThread_GetCalibTransform();
			string strTransform = string.Empty;
			for (int i = 0; i <= 15; i++)
			{
				strTransform += CalibrationTransform.Data[i] + " ";
			}
			System.IO.File.WriteAllText(CalibrationFile, strTransform);
		}
		
		if (Input.GetKeyDown(KeyCode.B))
		{
			UpdateBGModel = !UpdateBGModel;
		}
		// Sent every frame, so the B key switches background-model updating on or off.
		milpc.MILThread_SetUpdateBGModel(UpdateBGModel);
		
		if (Input.GetKeyDown(KeyCode.R))
		{
			milpc.MILThread_Face3DReset();
		}
		
		if (Input.GetKeyDown(KeyCode.F))
		{
			milpc.MILThread_FaceRetrain();
		}
		
		milpc.MILThread_SetRunFrameTrack(RunFrameTrack);
		
		milpc.MILThread_SetRunVideoRegion(RunVideoRegion);
		milpc.MILThread_SetRunQRDecode(RunQRDecode);
		milpc.MILThread_SetRunBarcodeDecode(RunBarcodeDecode);
		
		milpc.MILThread_SetRunFaceTrack(RunFaceTrack);
		
		milpc.MILThread_SetRunGyroStab(RunGyroStab);
		milpc.MILThread_SetRunNFTStats(RunNFTStats);
		milpc.MILThread_SetRunFace3DTrack(RunFace3DTrack);
		milpc.MILThread_SetRunMarkerInPaint(RunMarkerInPaint);
		milpc.MILThread_SetRunGyroTracking(RunGyroTracking);
		milpc.MILThread_SetRunFlowTracking(RunFlowTracking);
		milpc.MILThread_SetRunRecognition(RunRecognition);
		// Raises appear and disappear events from the Track state that UpdateMarkers maintains.
		for (int index = 0; index < MarkersList.Count; index++)
		{
			TrackerMarker Marker = (TrackerMarker)MarkersList[index];
			TrackingEvents(ref Marker);
		}
			
		if (milpc.MIL_GPSIsRunning())
		{
			milpc.MIL_GPSGetLoc(this.GPS);
		}
		if (milpc.Options.NFTBasedMode == tellalorNFTBasedMode.TELLALOR_NFT_BASED_GPS)
		{
			// In GPS-based NFT mode the database is given the current latitude and longitude every
			// frame.
			milpc.Options.NFTBasedDB.SetGPSCurrDD(this.GPS.Lat, this.GPS.Lon);
		}
		if (RunGyroTracking)
		{
			gyroQuat = Quaternion.identity;
			gyroQuat = new Quaternion(0, 0, 1, 1);
			// The device attitude is multiplied by a fixed offset quaternion and sent to the
			// tracker thread on every frame while gyro tracking is on.
			Quaternion RotationQuat = gyro.attitude * gyroQuat;
			milpc.MILThread_GyroUpdate(RotationQuat.x, RotationQuat.y, RotationQuat.z, RotationQuat.w);
		}
	}
	
	/// <summary>
	/// Result i is applied to MarkersList entry i, matching the frame-set index assigned in Awake.
	/// A found marker gets its pose, scale, 2D position and events updated; a missing one counts
	/// misses until tracking gives up.
	/// </summary>
	public void UpdateMarkers(vecResult Results)
	{
		for (int index = 0; index < Results.Count; index++)
		{
			TrackerMarker Marker = (TrackerMarker)MarkersList[index];
			
			if (Results[index].FoundFlag)
			{
				if (Marker != null && Marker.enabled)
				{
					// Resizes the first child named Plane or NFTVideoPlane to the detected marker
					// size: a size of 500 gives 500 / 50 / 10 = 1.0. Single-book markers map
					// height to z and width to x, and every other type swaps the two.
					if (Marker.SamePlaneAndMarkerSize)
					{
						Transform[] Transforms = Marker.GetComponentsInChildren<Transform>();
						foreach (Transform Tr in Transforms)
						{
							if (Tr.name == "Plane" || Tr.name == "NFTVideoPlane")
							{
								if (Results[index].MarkerSize.Count > 0)
								{
									Vector3 Scale = Tr.localScale;
									
									if (Marker.MarkerType == TrackerMarker.Marker_Type.NFT_SINGLE_BOOK)
									{
										Scale.z = Results[index].MarkerSize[0].Height / PosOffset / 10;
										Scale.x = Results[index].MarkerSize[0].Width / PosOffset / 10;
									}
									else
									{
										Scale.x = Results[index].MarkerSize[0].Height / PosOffset / 10;
										Scale.z = Results[index].MarkerSize[0].Width / PosOffset / 10;
									}
									Tr.localScale = Scale;
									
									break;
								}
							}
						}
					}
					
					if (Marker.MarkerType == TrackerMarker.Marker_Type.CUBE)
					{
						// A CUBE marker counts as collided when the library lists any near cube
						// face index; otherwise the flag is cleared.
						if (Results[index].MarkerEvents.CubeIndexNearEvent.Count > 0)
						{
							Marker.Collided = true;
							Globals.TrackEvents.CubeCollisionEvent(ref Marker);
							Debug.Log("Cubes collided at index: " + Results[index].MarkerEvents.CubeIndexNearEvent[0]);
						}
						else
						{
							Marker.Collided = false;
						}
					}
					
					if (Marker.MarkerType == TrackerMarker.Marker_Type.NFT_SINGLE_BOOK ||
					    Marker.MarkerType == TrackerMarker.Marker_Type.NFT_BASED_DB ||
					    Marker.MarkerType == TrackerMarker.Marker_Type.NFT_BASED_QR)
					{
						// Records which page or database entry was recognized.
						Marker.Index = Results[index].PageIdx;
					}
					
					// Raised before the new pose is written, so handlers still see the previous
					// transform.
					Globals.TrackEvents.MarkerPreAppearEvent(ref Marker);
					
					if (Marker.MarkerType == TrackerMarker.Marker_Type.CUBE && Marker.TrackCubeTopFace)
					{
						int PrevTopFace = Marker.TopFace;
						// The top face is taken from the result unless it is locked, though a
						// locked marker with no face yet (-1) still takes one; the pose then comes
						// from that face's transform instead of the frame transform.
						if (!Marker.TopFaceLocked || Marker.TopFace < 0)
						{
							Marker.TopFace = Results[index].MarkerEvents.TopFace;
						}
						Pos.x = (float)Results[index].MarkerT[Marker.TopFace].Pos.X / PosOffset;
						Pos.y = -(float)Results[index].MarkerT[Marker.TopFace].Pos.Y / PosOffset;
						Pos.z = (float)Results[index].MarkerT[Marker.TopFace].Pos.Z / PosOffset;
                        // The tracker's r, i, j, k components are mapped to x, y, z, w, with i and
                        // k negated.
                        Quat.x = (float)Results[index].MarkerT[Marker.TopFace].Rot.r;
                        Quat.y = (float)(- Results[index].MarkerT[Marker.TopFace].Rot.i);
                        Quat.z = (float)Results[index].MarkerT[Marker.TopFace].Rot.j;
                        Quat.w = (float)(- Results[index].MarkerT[Marker.TopFace].Rot.k);
						
						if (PrevTopFace != Marker.TopFace)
						{
							Globals.TrackEvents.CubeTopFaceChangedEvent(ref Marker);
						}
					}
					else
					{
						Pos.x = (float)Results[index].FrameT.Pos.X / PosOffset;
						// invert the Y so left is left and right is right
						Pos.y = -(float)Results[index].FrameT.Pos.Y / PosOffset;
						Pos.z = (float)Results[index].FrameT.Pos.Z / PosOffset;
                        Quat.x = (float)Results[index].FrameT.Rot.r;
                        Quat.y = (float)(- Results[index].FrameT.Rot.i);
                        Quat.z = (float)Results[index].FrameT.Rot.j;
                        Quat.w = (float)(- Results[index].FrameT.Rot.k);
					}
                    
                    if (Results[index].FingerActivatedFlag)
                    {
                        Globals.TrackEvents.FingerAppearEvent(ref Marker);
                    }
                    
					Quaternion PrevRotation = Marker.transform.localRotation;
					Quaternion NewRotation;
					// The object named SingleNFTVideo skips the extra 90-degree X tilt that all
					// other markers get; both rotations are composed with the main camera's
					// rotation.
					if (Marker.name != "SingleNFTVideo")
					{
						NewRotation = Camera.main.transform.rotation * this.Quat * Quaternion.Euler(90f, 0f, 0f); 
					}
					else
					{
						NewRotation = Camera.main.transform.rotation * this.Quat; 
					}
					markerRotationY = NewRotation.eulerAngles.y;
					
					if (isTracking)
					{
                    	// Converts the pose from camera space to world space; the position stays
                    	// frozen while isTracking is false.
                    	Marker.transform.localPosition = Camera.main.transform.TransformPoint(Pos);
                    }
                    
					// In gyro-tracking mode only the yaw is applied, which keeps pitch and roll at
					// zero.
					if (!isGyroTrackingMode)
					{
						Marker.transform.localRotation = NewRotation;
					}
					else
					{
						Marker.transform.localEulerAngles = new Vector3(0, markerRotationY, 0);
					}
					// Compared after the write, so the event fires only when the applied rotation
					// actually changed.
					if (PrevRotation != Marker.transform.localRotation)
					{
						Globals.TrackEvents.MarkerRotationChangedEvent(ref Marker);
					}
					if (Marker.MarkerType == TrackerMarker.Marker_Type.TEMPLATE ||
					    Marker.MarkerType == TrackerMarker.Marker_Type.BARCODE_BORDER)
					{
						// Template and barcode markers raise one collision event for each other
						// found marker within 4 scene units. A marker later in the list still has
						// its position from an earlier frame at this point.
						for(int subindex = 0; subindex < Results.Count; subindex ++)
						{
							if(subindex != index)
							{
								if(Results[subindex].FoundFlag)
								{
									TrackerMarker subMarker = (TrackerMarker)MarkersList[subindex];
									float d = Mathf.Abs(Vector3.Distance(Marker.transform.localPosition,subMarker.transform.localPosition));
									if(d < 4)
									{
										Globals.TrackEvents.MarkerCollisionEvent(ref Marker);
									}
								}
							}
						}
					}
					// Screen position is the mean of the four corners scaled from camera pixels to
					// screen pixels: a centre of (320,240) on a 640x480 camera with a 1280x720
					// screen gives (640,360). With any other corner count Pos2D keeps its old
					// value.
					if (Results[index].Corners.Count == 4)
					{
						float tmpxnew = 0.0f;
						float tmpynew = 0.0f;
						for (int i = 0; i < 4; i++)
						{
							tmpxnew += (float)(Results[index].Corners[i].x);
							tmpynew += (float)(Results[index].Corners[i].y);
						}
						tmpxnew /= 4;
						tmpynew /= 4;
						Marker.Pos2D.x = tmpxnew;
						Marker.Pos2D.y = tmpynew;
						Marker.Pos2D.x = (Marker.Pos2D.x / VideoCam.Width * Screen.width);
						Marker.Pos2D.y = (Marker.Pos2D.y / VideoCam.Height * Screen.height);
					}
					// Magnifier
					for (int j = 0; j < Globals.TrackEvents.Magnifiers.Length; j++)
					{
						// At most one enter or leave transition happens per frame. Entering
						// records the magnifier's Index, and leaving fires only for the magnifier
						// the marker is currently recorded in.
						if (Globals.TrackEvents.Magnifiers[j].Rect.Contains(Marker.Pos2D))
						{
							if (!Marker.IsInMagnifier)
							{
								Marker.IsInMagnifier = true;
								Globals.TrackEvents.MarkerEnterMagnifierEvent(ref Marker, Globals.TrackEvents.Magnifiers[j].Index);
								Marker.InMagnifierIndex = Globals.TrackEvents.Magnifiers[j].Index;
								break;
							}
						}
						else
						{
							if (Marker.IsInMagnifier && Marker.InMagnifierIndex == Globals.TrackEvents.Magnifiers[j].Index)
							{
								Marker.IsInMagnifier = false;
								Globals.TrackEvents.MarkerLeaveMagnifierEvent(ref Marker, Globals.TrackEvents.Magnifiers[j].Index);
								break;
							}
						}
					}
					
					// A found result resets the miss counter.
					Marker.Track = true;
					Marker.TrackTimer = 0;
				}
			}
			else if (Marker.TrackTimer < Marker.TrackTimerMax)
			{
				// Counts consecutive misses; with TrackTimerMax at 20, the marker is dropped on
				// the 21st missed result in a row.
				Marker.TrackTimer++;
			}
			else
			{
				// Give Up
				if (Marker != null && Marker.enabled)
				{
					Marker.Track = false;
					Marker.TrackTimer = 0;
					// A dropped marker also leaves its magnifier, so enter and leave events stay
					// paired.
					if (Marker.IsInMagnifier)
					{
						Marker.IsInMagnifier = false;
						Globals.TrackEvents.MarkerLeaveMagnifierEvent(ref Marker, Marker.InMagnifierIndex);
					}
				}
			}
		}
	}

	/// <summary>
	/// Stops the thread and clears the shared options, the NFT database and the marker list;
	/// setting OnDisabled ends the Poll loop on its next pass.
	/// </summary>
	public void OnDisable()
	{
		milpc.MILThread_Stop();
		milpc.Options.Clear();
		milpc.Options.NFTBasedDB.Clear();
		MarkersList.Clear();

		OnDisabled = true;
	}
	
	/// <summary>
	/// Events fire only when Track and Visible differ, so each is raised once per transition. For
	/// PlayMovie markers the MoviePlayer on the first child is driven: PlayMovie is called when the
	/// library reports READY, otherwise Play; on disappearance it is paused only while it is
	/// playing.
	/// </summary>
	void TrackingEvents(ref TrackerMarker Marker)
	{
		if (Marker.Track && !Marker.Visible)
		{
			Marker.Visible = true;
			Globals.TrackEvents.MarkerAppearEvent(ref Marker);
			
			if (Marker.PlayMovie)
			{
				MoviePlayer tempMovie = Marker.transform.GetChild(0).GetComponent<MoviePlayer>();
				if(milpc.MIL_MoviePlayerGetStatus() == VideoStatus.VID_STATUS_READY)
				{
					tempMovie.PlayMovie();
				}
				else
				{
					tempMovie.Play();
				}
			}
		}
		else if (!Marker.Track && Marker.Visible)
		{
			Marker.Visible = false;
			Globals.TrackEvents.MarkerDisappearEvent(ref Marker);
			
			if(Marker.PlayMovie)
			{
				if(milpc.MIL_MoviePlayerGetStatus() == VideoStatus.VID_STATUS_PLAYING)
				{
					Marker.transform.GetChild(0).GetComponent<MoviePlayer>().Pause();
				}
			}
		}
	}

}
