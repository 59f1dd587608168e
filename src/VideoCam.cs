/*
 * Drives a native tracking library (milpc) from a Unity camera and turns its per-frame results
 * into scene changes and events. Awake sizes a power-of-two RGBA texture for a 480x360 feed,
 * passes its native ID to the plugin, pins a mask buffer and builds the camera projection. Update
 * rebuilds the projection when the screen size changes and resizes both video plane materials.
 * Track pulls results and dispatches marker, recognition, QR, barcode, video-region, gyro and
 * 3D-face updates; LateUpdate calls it in single-thread mode and an end-of-frame coroutine calls
 * it in manual mode. The static Run and Stop flags let StopCamera wait for a running Track to
 * finish before disabling the tracker manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class VideoCam : MonoBehaviour {
	/// <summary>
	/// Raised by StopCamera one yield after the tracker manager has been disabled.
	/// </summary>
	public delegate void SDKEvent ();
	public static event SDKEvent WhenCameraStop;
	
	/// <summary>
	/// Number of consecutive new result frames tolerated for a lost 3D face, or for a missing
	/// recognition ID, before the loss is acted on.
	/// </summary>
	private const int Face3DDelayMax = 20;
	
	/// <summary>
	/// When false, Track skips all work and only sets Stop; StopCamera clears it and StartCamera
	/// sets it again.
	/// </summary>
	public static bool Run = true;
	/// <summary>
	/// Camera frame size, set in Awake before InitTexture derives the texture size from it.
	/// </summary>
	public static int Width;
	public static int Height;
	/// <summary>
	/// Next power of two at or above Width and Height.
	/// </summary>
	public static int TexWidth;
	public static int TexHeight;
	/// <summary>
	/// False only while Track is inside its body; StopCamera polls it to know that a tracking pass
	/// has finished.
	/// </summary>
	public static bool Stop = true;
	
	public Texture2D m_Texture;
	public Material mat1;
	public Material mat2;
	
	private int ScreenWidth;
	private int ScreenHeight;
	/// <summary>
	/// Reused on each projection rebuild; only the entries written in UpdateCameraProjectMatrix
	/// carry meaning.
	/// </summary>
	private Matrix4x4 m = new Matrix4x4();
	
	/// <summary>
	/// One byte per camera pixel; pinned in InitTexture so the plugin can write through a fixed
	/// address, and unpinned in OnDestroy.
	/// </summary>
	private byte[] MarkerInPaintMask;
	private GCHandle MarkerInPaintHandle;
	private Color32[] WebCamData;
	private GCHandle WebCamHandle;
	private Vector3 GyroStabDisplacement = Vector3.zero;
	
	private WebCamTexture WebCT;
	
	private milTrackResults Results;
	
	/// <summary>
	/// Counts consecutive lost-face frames while the face objects are still shown.
	/// </summary>
	private int Face3DDelayTimer;
	private bool Face3DFound = false;
	private bool Face3DResetCor;
	/// <summary>
	/// Last found 3D face position, compared against the next one to detect a backward jump.
	/// </summary>
	private double prevFaceX;
	private double prevFaceY;
	private double prevFaceZ;
	
	public static bool isShowScanDot;
	
	public static string QRID = String.Empty;
	public static string BarcodeID = String.Empty;
	/// <summary>
	/// Recognition debounce state: recognitionIDTemp is the candidate ID, recognitionTrackCount
	/// counts frames it has been seen, recognitionIDValue is the confirmed ID (-1 when none),
	/// recognitionLostCount counts frames without an ID.
	/// </summary>
	private int recognitionTrackCount = 0;
	private int recognitionLostCount = 0;
	private int recognitionIDTemp = -1;
	private int recognitionIDValue = -1;
	
	public int getRecognitionIDValue {
		get {
			return recognitionIDValue;
		}
	}
	void Awake()
	{
		// Must precede InitTexture, which computes TexWidth and TexHeight and sizes the mask from
		// these values.
		Width = 480; Height = 360;
		InitTexture();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateCameraProjectMatrix();
		
		Vector4 ps = TELLALORFunctionS.GetVideoPlaneSize(m_Texture, TexWidth, TexHeight, Width, Height);
		TELLALORFunctionS.SetVideoPlaneSize(mat1, m_Texture, ps);
		TELLALORFunctionS.SetVideoPlaneSize(mat2, m_Texture, ps);
	}
	
	void InitTexture()
	{
		float camFps = milpc.MILThread_GetCamFps();
		int pixfmt = milpc.MILThread_GetCamPixelFormatIn();
		Debug.Log(camFps+","+pixfmt);
		
		// Rounds up to a power of two: log2(480) is about 8.91, the ceiling is 9, so TexWidth is
		// 512; log2(360) is about 8.49, so TexHeight is also 512.
		TexWidth = (int)Math.Round(Math.Pow(2.0, Math.Ceiling(Math.Log(Width, 2))));
		TexHeight = (int)Math.Round(Math.Pow(2.0, Math.Ceiling(Math.Log(Height, 2))));
		
		Debug.Log ("---------vcam1---------");
		Results = new milTrackResults();
		Debug.Log ("---------vcam2---------");
		vecSize sizes = milpc.MILThread_GetSupportedResolutions();
		Debug.Log ("---------vcam3---------");
		string c_ccs = "Supported Camera Resolutions:\n";
		for (int i = 0; i < sizes.Count; i++) {
			c_ccs += sizes[i].Width + "x" + sizes[i].Height + "\n";	
		}
		Debug.Log(c_ccs);
		
		Debug.Log ("---------vcam4---------");
		// Both the texture size and the frame size are passed to GetVideoPlaneSize, so the
		// materials can account for the frame filling only part of the texture.
		m_Texture = new Texture2D(TexWidth, TexHeight, TextureFormat.RGBA32, false);
		Vector4 ps = TELLALORFunctionS.GetVideoPlaneSize(m_Texture, TexWidth, TexHeight, Width, Height);
		TELLALORFunctionS.SetVideoPlaneSize(mat1, m_Texture, ps);
		TELLALORFunctionS.SetVideoPlaneSize(mat2, m_Texture, ps);
		
		Debug.Log ("---------vcam5---------");
		// The plugin receives the native texture handle so it can write camera frames into this
		// texture.
		milpc.MILThread_SetCamTex(m_Texture.GetNativeTextureID());
		Debug.Log ("---------vcam6---------");
		
		// 480 * 360 = 172800 bytes.
		MarkerInPaintMask = new byte[Width * Height];
		MarkerInPaintHandle = GCHandle.Alloc(MarkerInPaintMask, GCHandleType.Pinned);
		
		// ScreenWidth and ScreenHeight start at 0, so this first call builds the projection
		// whenever the screen has a nonzero size.
		UpdateCameraProjectMatrix();
		
	}
	
	/// <summary>
	/// Rebuilds the Unity projection only when the screen size differs from the last call; note
	/// that the camera height is passed before the width.
	/// </summary>
	private void UpdateCameraProjectMatrix()
	{
		if ((ScreenWidth != Screen.width) || (ScreenHeight != Screen.height))
		{
			ScreenWidth = Screen.width;
			ScreenHeight = Screen.height;
			
			Debug.Log ("Screen: " + ScreenWidth + "x" + ScreenHeight + ",Cam: " + Width + "x" + Height);
			
			vecFlt pm = milpc.MILThread_GetProjection(ScreenWidth, ScreenHeight, Height, Width, true);
			// Scaling every entry by 1/pm[11] and negating pm[11] makes m[3,2] exactly -1; pm is
			// read column by column, with entries (1,1), (2,2) and (3,2) sign-flipped relative to
			// the plugin's values.
			float f= (float) (1.0 / pm[11]);
			m[0,0]= pm[0] * f; m[1,0]= pm[1] * f; m[2,0]= pm[2] * f; m[3,0]= pm[3] * f;
			m[0,1]= pm[4] * f; m[1,1]=-pm[5] * f; m[2,1]= pm[6] * f; m[3,1]= pm[7] * f;
			m[0,2]= pm[8] * f; m[1,2]= pm[9] * f; m[2,2]=-pm[10] * f; m[3,2]=-pm[11] * f;
			m[0,3]=pm[12] * f; m[1,3]=pm[13] * f; m[2,3]=pm[14] * f; m[3,3]=pm[15] * f;
			
			gameObject.GetComponent<Camera>().projectionMatrix = m;
			gameObject.GetComponent<Camera>().fieldOfView = TELLALORFunctionS.GetFOVFromMaterix(m);
			UnityEngine.Debug.Log("=111=fov=111="+gameObject.GetComponent<Camera>().fieldOfView);
		}
	}

	void Start()
	{
		StartCoroutine("CallPluginAtEndOfFrames");
	}

	/// <summary>
	/// Waits while the mode is THREAD_AUTO; once it changes, THREAD_MANUAL runs Track after every
	/// frame's rendering for the life of the coroutine, and any other mode ends the coroutine for
	/// good.
	/// </summary>
	private IEnumerator CallPluginAtEndOfFrames()
	{
		while (Globals.TrackMgr.TMode == ThreadMode.THREAD_AUTO) {
			yield return new WaitForEndOfFrame();
		}
		
		if (Globals.TrackMgr.TMode == ThreadMode.THREAD_MANUAL) {
			while (true) {
				// Wait until all frame rendering is done
				yield return new WaitForEndOfFrame();
			
				// Call plugin
				Track();
			}
		}
	}
	
	/// <summary>
	/// Single-thread mode tracks after all Update calls each frame; manual mode goes through the
	/// coroutine instead, so Track has one caller per mode.
	/// </summary>
	void LateUpdate () {
		// Call plugin
		if (Globals.TrackMgr.TMode == ThreadMode.THREAD_SINGLE) {
			Track();
		}
	}
	
	/// <summary>
	/// Whether or not Run is set, Stop ends as true, which is what StopCamera waits for.
	/// </summary>
	private void Track () {
		if (Run) {
			Stop = false;
			Quaternion UIRot = Quaternion.identity;
			Vector3 UIScale = Vector3.one;
			// Orientations not listed here leave the plugin orientation unchanged and the loading
			// text at identity rotation and unit scale.
			switch(Screen.orientation) {
			case ScreenOrientation.Portrait:
				milpc.MILThread_SetOrientiation(milOrientiation.MIL_ORI_PORTRAIT);
				UIRot = Quaternion.Euler(0,270,0);
				UIScale.x = -0.2f;
				UIScale.z = 0.5f;
				break;

			case ScreenOrientation.PortraitUpsideDown:
				milpc.MILThread_SetOrientiation(milOrientiation.MIL_ORI_PORTRAIT_UPSIDE_DOWN);
				UIRot = Quaternion.Euler(0,270,0);
				UIScale.x = -0.2f;
				UIScale.z = 0.5f;
				break;

			case ScreenOrientation.LandscapeLeft:
				milpc.MILThread_SetOrientiation(milOrientiation.MIL_ORI_LANDSCAPE_LEFT);
				UIRot = Quaternion.Euler(0, 180, 0);
				UIScale.x = 0.5f;
				UIScale.z = 0.2f;
				break;
			case ScreenOrientation.LandscapeRight:
				milpc.MILThread_SetOrientiation(milOrientiation.MIL_ORI_LANDSCAPE_RIGHT);
				UIRot = Quaternion.Euler(0, 180, 0);
				UIScale.x = 0.5f;
				UIScale.z = 0.2f;
				break;
			}
			if (Globals.LoadingTextObj) {
				Globals.LoadingTextObj.transform.localRotation = UIRot;
				Globals.LoadingTextObj.transform.localScale = UIScale;	
			}
			// The image is requested into Results before the texture is bound and before any of
			// Results is read below.
			milpc.MILThread_RequestImg(Results);
			BindTexture(ref Results);
			
			milpc.MILThread_RequestDepthLayerPtr(null, TexWidth);
			
			// The mask is fetched into the pinned buffer only when marker in-paint is running and
			// the manager asks for the mask only.
			if (milpc.MILThread_IsRunningMarkerInPaint() && Globals.TrackMgr.MarkerInPaintGetMaskOnly) {
				milpc.MILThread_RequestMarkerInPaintMaskPtr(MarkerInPaintHandle.AddrOfPinnedObject());
			}
			// All event dispatch is skipped for frames where the plugin has no new results.
			if (Results.IsNew) {
				Globals.TrackMgr.UpdateMarkers(Results.Vec);
				
				// Only the first marker's finger state is logged.
				if (Results.Vec.Capacity > 0 && Results.Vec.Count > 0) {
					if (Results.Vec[0].FingerActivatedFlag) {
						Debug.Log("Finger Found At:"+Results.Vec[0].FingerPos.x+" "+Results.Vec[0].FingerPos.y+" Activate:"
							+Results.Vec[0].FingerActivatedFlag+" RgnIdx:"+Results.Vec[0].FingerRegionIdx);
					}
				}
				
				// Recognition
				if (milpc.MILThread_IsRunningRecognition()) {
					// A new ID resets the count; each later matching frame adds one until the
					// count reaches 5, so ReadRecognitionEvent fires on the seventh consecutive
					// frame with that ID. Once confirmed, recognitionIDValue equals the candidate,
					// the count stays 0 and the event does not repeat, while
					// PreReadRecognitionEvent fires on every frame with an ID.
					int id = Results.RecognitionID;
					if (id >= 0) {
						recognitionLostCount = 0;
						Globals.TrackEvents.PreReadRecognitionEvent(id);
						if (recognitionIDTemp != id) {
							recognitionIDTemp = id;
							recognitionTrackCount = 0;
						} else if (recognitionTrackCount >= 5) {
							recognitionTrackCount = 0;
							recognitionIDValue = recognitionIDTemp;
							Debug.Log("===recognitionIDValue==true="+recognitionIDValue);
							Globals.TrackEvents.ReadRecognitionEvent(recognitionIDValue);
							recognitionLostCount = 0;
						} else {
							if (recognitionIDValue != recognitionIDTemp) {
								recognitionTrackCount++;
							}
						}
					} else{
						// The lost count grows only while a candidate ID is held, so the lost
						// event fires on the 21st consecutive frame without an ID, even for a
						// candidate never confirmed, and both IDs are then set to the negative
						// value.
						if (recognitionLostCount >= Face3DDelayMax) {
							recognitionLostCount = 0;
							if (recognitionIDTemp >= 0) {
								Globals.TrackEvents.ReadRecognitionLostEvent(recognitionIDTemp);
								Debug.Log("===recognitionIDValue==false="+recognitionIDValue);
								recognitionTrackCount = 0;
								recognitionIDTemp = id;
								recognitionIDValue = id;
							}
						} else {
							if (recognitionIDTemp != id) {
								recognitionLostCount++;	
							}
						}
					}
				}

				if (milpc.MILThread_IsRunningQRDecode()) {
					// An empty string means nothing was decoded this frame; QRID keeps the last
					// non-empty value.
					string qrid = GameUtils.VecUChar2String(Results.QRID);
					if (qrid != string.Empty) {
						Globals.TrackEvents.QRDecodeEvent(qrid);
						Debug.Log("QR ID: " + qrid);
						QRID = qrid;
					}
				}
				
				if (milpc.MILThread_IsRunningBarcodeDecode()) {
					string barcodeId = GameUtils.VecUChar2String(Results.BarcodeID);	
					if (barcodeId != string.Empty) {
						Globals.TrackEvents.BarcodeDecodeEvent(barcodeId);
						Debug.Log("Barcode ID: " + barcodeId);
						
						BarcodeID = barcodeId;
					}
				}
				
				if (milpc.MILThread_IsRunningVideoRegion()) {
					vecVidActivatedRegion VidReg = Results.VidReg;
					// One VideoRegionEvent per activated region in this frame.
					for (int i=0; i< VidReg.Count; i++) {
						Globals.TrackEvents.VideoRegionEvent(VidReg[i].SequenceIdx, VidReg[i].RegionIdx, VidReg[i].Dir);
						
						if (Globals.TrackMgr.VidRegDebug) {
							Debug.Log("Activated Sequence Index: " + VidReg[i].SequenceIdx + " Activated Region Index: " + VidReg[i].RegionIdx + " Activated Direction: " + VidReg[i].Dir);
						}
					}
				}
				
				if (milpc.MILThread_IsRunningFaceTrack()) {
					tellalorFaceResults FaceRes = Results.Faces;

					if (Globals.TrackMgr.FaceDebug) {
						for (int j = 0; j < FaceRes.Results.Count; j++) {
							Debug.Log("Face ID: " + FaceRes.Results[j].ID + " Face Pos: " + FaceRes.Results[j].Pos.x + " " + Results.Faces.Results[j].Pos.y + " Face Size: " + FaceRes.Results[j].Size + " Face Pos 3D: " + FaceRes.Results[j].Pos3D.X + " " + Results.Faces.Results[j].Pos3D.Y + " " + Results.Faces.Results[j].Pos3D.Z);
						}
                    }
				}
				
				if (milpc.MILThread_IsRunningGyroStab()) {
					// Plugin axes are remapped: its Y becomes Unity x, its negated X becomes y,
					// and Z stays z.
					GyroStabDisplacement.Set((float)Results.GyroStabDisplacement.Y, -(float)Results.GyroStabDisplacement.X, (float)Results.GyroStabDisplacement.Z);
					gameObject.GetComponent<Gyro>().UpdateCameraPos(GyroStabDisplacement);
				}
				
				if (milpc.MILThread_IsRunningNFTStats()) {
					tellalorNFTStats NFTStats = Results.Stats;

					if (Globals.TrackMgr.NFTStatsDebug) {
						Debug.Log("NFTStats Matches: " + NFTStats.Matches + " NFTStats Coverage: " + NFTStats.Coverage + " NFTStats Overall: " + NFTStats.Overall);
					}
				}
				
				if (milpc.MILThread_IsRunningFace3DTrack()) {
			        tellalorFace3DResult Face3D = Results.Face3D;
			        if (Face3D.Found) {
						if (!Face3DResetCor) {
							// Only a drop larger than the threshold triggers a smoothing reset:
							// previous X 20 and current X 10 gives 10 > 8 and resets, while X
							// rising from 10 to 20 gives -10 and does not.
							if (prevFaceX - Face3D.Pos.X > 8.0 || prevFaceY - Face3D.Pos.Y > 8.0 || prevFaceZ - Face3D.Pos.Z > 10.0) {
								milpc.MILThread_Face3DSmoothReset();
								Debug.Log("Face 3d tracking reset!");
							}
						}
						prevFaceX = Face3D.Pos.X;
						prevFaceY = Face3D.Pos.Y;
						prevFaceZ = Face3D.Pos.Z;
			            // Positions are divided by 50 and Y is negated before being treated as
			            // camera-local points; points 4, 9, 24 and 28 of Face3DPts feed the eye,
			            // mouth and nose objects.
			            Vector3 fp = new Vector3((float)Face3D.Pos.X / 50.0f, -(float)Face3D.Pos.Y / 50.0f, (float)Face3D.Pos.Z / 50.0f);
			            Vector3 re = new Vector3((float)Face3D.Face3DPts[4].X / 50.0f, -(float)Face3D.Face3DPts[4].Y / 50.0f, (float)Face3D.Face3DPts[4].Z / 50.0f);
			            Vector3 le = new Vector3((float)Face3D.Face3DPts[9].X / 50.0f, -(float)Face3D.Face3DPts[9].Y / 50.0f, (float)Face3D.Face3DPts[9].Z / 50.0f);
			            Vector3 mo = new Vector3((float)Face3D.Face3DPts[24].X / 50.0f, -(float)Face3D.Face3DPts[24].Y / 50.0f, (float)Face3D.Face3DPts[24].Z / 50.0f);
			            Vector3 no = new Vector3((float)Face3D.Face3DPts[28].X / 50.0f, -(float)Face3D.Face3DPts[28].Y / 50.0f, (float)Face3D.Face3DPts[28].Z / 50.0f);
			            // Unity's constructor takes (x, y, z, w), so r goes to x, negated i to y,
			            // j to z and negated k to w.
			            Quaternion fq = new Quaternion((float)Face3D.Rot.r, -(float)Face3D.Rot.i, (float)Face3D.Rot.j, -(float)Face3D.Rot.k);
			
			            // Each object gets the camera-local point mapped to world space and the
			            // camera rotation combined with the face rotation.
			            Globals.RightEye.transform.localPosition = Camera.main.transform.TransformPoint(re);
			            Globals.RightEye.transform.localRotation = Camera.main.transform.rotation * fq;
			
			            Globals.LeftEye.transform.localPosition = Camera.main.transform.TransformPoint(le);
			            Globals.LeftEye.transform.localRotation = Camera.main.transform.rotation * fq;
			
			            Globals.Mouth.transform.localPosition = Camera.main.transform.TransformPoint(mo);
			            Globals.Mouth.transform.localRotation = Camera.main.transform.rotation * fq;
			
			            Globals.Nose.transform.localPosition = Camera.main.transform.TransformPoint(no);
			            Globals.Nose.transform.localRotation = Camera.main.transform.rotation * fq;
			
			            Globals.Head.transform.localPosition = Camera.main.transform.TransformPoint(fp);
			            Globals.Head.transform.localRotation = Camera.main.transform.rotation * fq;
			
			            Globals.Neck.transform.localPosition = Camera.main.transform.TransformPoint(fp);
			            Globals.Neck.transform.localRotation = Camera.main.transform.rotation * fq;
			
			            Globals.RightEar.transform.localPosition = Camera.main.transform.TransformPoint(fp);
			            Globals.RightEar.transform.localRotation = Camera.main.transform.rotation * fq;
			
			            Globals.LeftEar.transform.localPosition = Camera.main.transform.TransformPoint(fp);
			            Globals.LeftEar.transform.localRotation = Camera.main.transform.rotation * fq;
			
			            Globals.Plane_3D.transform.localPosition = Camera.main.transform.TransformPoint(fp);
			            Globals.Plane_3D.transform.localRotation = Camera.main.transform.rotation * fq;
			
			            GameUtils.SetFace3DObjectsVisible(true);
						Face3DFound = true;
						Face3DDelayTimer = 0;
			        } else if ((Face3D.Found == false) && (Face3DFound == true) && (Face3DDelayTimer < Face3DDelayMax)) {
			        	Face3DDelayTimer++;
					} else if (Face3DFound == true) {
			            GameUtils.SetFace3DObjectsVisible(false);
						Face3DDelayTimer = 0;
			        	Face3DFound = false;
			        }
				}
			}
		}
		Stop = true;
	}

	/// <summary>
	/// Resets 3D face smoothing after the given delay and then restarts itself by name with a 3
	/// second delay, so it repeats until stopped.
	/// </summary>
	private IEnumerator AutoResetFace3DTracking(float time)
	{
		yield return new WaitForSeconds(time);
		milpc.MILThread_Face3DSmoothReset();
		Debug.Log("Face 3d tracking reset!");
		StartCoroutine("AutoResetFace3DTracking", 3f);
	}

	/// <summary>
	/// Only asks the plugin to bind the texture registered in InitTexture; the Results argument is
	/// not read.
	/// </summary>
	private void BindTexture(ref milTrackResults Results)
	{
		milpc.MILThread_BindTextureByID();
	}

	private void OnDisable()
	{
	}

	private void OnDestroy()
	{
		// Releases the pin taken in InitTexture so the mask can be collected.
		MarkerInPaintHandle.Free();
	}

	/// <summary>
	/// Static coroutine, so a MonoBehaviour must start it. Clearing Run makes the next Track a
	/// no-op; the loop then waits for Stop before disabling the tracker, waits one more frame and
	/// raises WhenCameraStop. A second call while Run is false does nothing.
	/// </summary>
	public static IEnumerator StopCamera()
	{
		if (Run) {
			Run = false;
			while (!Stop) {
				yield return new WaitForEndOfFrame();
			}
			Globals.TrackMgr.OnDisable();
			yield return 2;
			if (WhenCameraStop != null) {
				WhenCameraStop();
			}
		}
	}
	
	/// <summary>
	/// Acts only while the tracker manager reports itself disabled; scene markers with LoadMarker
	/// are registered and the rest are hidden, and then tracking restarts with Run set.
	/// </summary>
	public static void StartCamera()
	{
		if (Globals.TrackMgr.OnDisabled) {
			int i = 0;
			foreach (TrackerMarker mr in (TrackerMarker[])(FindObjectsOfType(typeof(TrackerMarker)))) {
				// Unregistered marker objects should be hidden by default.
				if (mr.LoadMarker) {
					Globals.TrackMgr.RegisterSingleMarker(mr, i);
					// Each index follows MarkersList.Count after the previous registration: the
					// first marker is registered at 0, and if the list then holds 1, the next goes
					// in at 1.
					i = Globals.TrackMgr.MarkersList.Count;
				} else {
					GameUtils.SetVisible(mr.transform, false);
				}
			}
			Globals.TrackMgr.Start();
			Run = true;
		}
	}
}
