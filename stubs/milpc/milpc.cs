// Stand-in for the tracking SDK's binding: the milpc module class (the MILThread_* / MIL_* engine
// functions, the TRACKOPT_ENABLE_* option bits and the global Options), working on the managed
// engine state in milpcPINVOKE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

#pragma warning disable CS8981 // the binding's lower-case type name

public static class milpc {
  // Track option word bits.
  public const int TRACKOPT_ENABLE_TRACK_NORMAL = 1 << 0;
  public const int TRACKOPT_ENABLE_TRACK_NFT_BASED = 1 << 1;
  public const int TRACKOPT_ENABLE_MIRROR = 1 << 2;
  public const int TRACKOPT_ENABLE_ADAPTIVETHRESHOLD = 1 << 3;
  public const int TRACKOPT_ENABLE_HIST_EQUALIZE = 1 << 4;
  public const int TRACKOPT_ENABLE_MODEL_BASED_THRESH = 1 << 5;
  public const int TRACKOPT_ENABLE_TRACK_FINGER = 1 << 6;
  public const int TRACKOPT_ENABLE_TRACK_OPTICAL_FLOW = 1 << 7;
  public const int TRACKOPT_ENABLE_LINEFIT = 1 << 8;
  public const int TRACKOPT_ENABLE_CAMCALIBFROMMARKER = 1 << 9;
  public const int TRACKOPT_ENABLE_FINDDISTORTEDMARKER = 1 << 10;
  public const int TRACKOPT_ENABLE_INVERT_MARKER_COLOR = 1 << 11;
  // Debug option word bits.
  public const int TRACKOPT_ENABLE_DEBUG_ADAPTIVETHRESHOLD = 1 << 12;
  public const int TRACKOPT_ENABLE_DEBUG_HIST_EQUALIZE = 1 << 13;
  public const int TRACKOPT_ENABLE_DEBUG_MODEL_BASED_THRESH = 1 << 14;
  public const int TRACKOPT_ENABLE_DEBUG_TRACK_NORMAL = 1 << 15;
  public const int TRACKOPT_ENABLE_DEBUG_TRACK_NFT_BASED = 1 << 16;
  public const int TRACKOPT_ENABLE_DEBUG_TRACK_FINGER = 1 << 17;
  public const int TRACKOPT_ENABLE_DEBUG_TRACK_OPTICAL_FLOW = 1 << 18;
  public const int TRACKOPT_ENABLE_DEBUG_LINEFIT = 1 << 19;
  public const int TRACKOPT_ENABLE_DEBUG_CAMCALIBFROMMARKER = 1 << 20;
  public const int TRACKOPT_ENABLE_DEBUG_FINDDISTORTEDMARKER = 1 << 21;
  public const int TRACKOPT_ENABLE_DEBUG_CONTOURS = 1 << 22;
  public const int TRACKOPT_ENABLE_DEBUG_CUBE_FACES = 1 << 23;
  public const int TRACKOPT_ENABLE_DEBUG_FEATURETRACK = 1 << 24;

  private const double ProjectionNear = 0.1;
  private const double ProjectionFar = 1000.0;

  private static tellalorTrackOptions options;

  /// <summary>
  /// The SDK's global tracking options (one object, shared by every caller).
  /// </summary>
  public static tellalorTrackOptions Options {
    get {
      IntPtr cPtr = milpcPINVOKE.Options_get();
      if (options == null || tellalorTrackOptions.getCPtr(options).Handle != cPtr) options = new tellalorTrackOptions(cPtr, false);
      return options;
    }
  }

  private static milpcEngine E {
    get { return milpcPINVOKE.Engine; }
  }

  // Engine life

  public static void MILThread_Init(ThreadMode Mode, int Width, int Height, float Fps, CameraPixelFormat PixelFormatIn, CameraPixelFormat PixelFormatOut, tellalorVideoRegionMode VidRegMode, bool Mirror, bool RGBFrameSet, int CameraIndex) {
    milpcEngine e = E;
    e.Initialised = true;
    e.Mode = Mode;
    e.Width = Width; e.Height = Height; e.Fps = Fps;
    e.PixelFormatIn = PixelFormatIn; e.PixelFormatOut = PixelFormatOut;
    e.VidRegMode = VidRegMode;
    e.Mirror = Mirror; e.RGBFrameSet = RGBFrameSet;
    e.CameraIndex = CameraIndex;
  }

  /// <summary>
  /// THREAD_AUTO resolves to THREAD_MANUAL: the tracker processes a frame each time the script
  /// asks (MILThread_RequestImg).
  /// </summary>
  public static ThreadMode MILThread_GetThreadMode() {
    return E.Mode == ThreadMode.THREAD_AUTO ? ThreadMode.THREAD_MANUAL : E.Mode;
  }

  public static void MILThread_Start() {
    E.Running = true;
  }

  /// <summary>
  /// Stops tracking and releases the registered frame sets, so markers can be registered afresh.
  /// </summary>
  public static void MILThread_Stop() {
    E.Running = false;
    E.FrameSets.Clear();
  }

  public static bool MILThread_IsIOS7() {
    return false;
  }

  public static void MILThread_StartCameraForCode() {
    E.CameraForCode = true;
  }

  public static void MILThread_StopCameraForCode() {
    E.CameraForCode = false;
  }

  public static string MIL_GetSVNRev() {
    return "managed stand-in";
  }

  // Camera

  /// <summary>
  /// The camera names, newline-joined, as UTF-8 bytes; empty when no camera is attached.
  /// </summary>
  public static vecUChar MILThread_GetAvailableCameras() {
    vecUChar ret = new vecUChar();
    if (milpcPINVOKE.CameraNames != null) {
      foreach (byte b in Encoding.UTF8.GetBytes(string.Join("\n", milpcPINVOKE.CameraNames))) ret.Add(b);
    }
    return ret;
  }

  public static vecSize MILThread_GetSupportedResolutions() {
    vecSize ret = new vecSize();
    ret.Add(new milSize { Width = E.Width, Height = E.Height });
    return ret;
  }

  public static float MILThread_GetCamFps() {
    return E.Fps;
  }

  public static int MILThread_GetCamPixelFormatIn() {
    return (int)E.PixelFormatIn;
  }

  public static void MILThread_SetCamTex(int TextureID) {
    E.CamTex = TextureID;
  }

  /// <summary>
  /// Would upload the last camera frame into the texture set by MILThread_SetCamTex; this stand-in
  /// draws nothing.
  /// </summary>
  public static void MILThread_BindTextureByID() {
  }

  public static void MILThread_SetOrientiation(milOrientiation Orientation) {
    E.Orientation = Orientation;
  }

  /// <summary>
  /// Perspective projection, column-major, in the tracker's convention: camera frame x right,
  /// y down, z forward, clip w = z. Negating its y and z columns gives an OpenGL-style matrix.
  /// The camera is a pinhole whose focal length is the camera width in pixels, its centre on the
  /// optical axis; its picture is scaled to fill the screen (to fit it when FillScreen is false),
  /// the long side along the screen's long side.
  /// </summary>
  public static vecFlt MILThread_GetProjection(int ScreenWidth, int ScreenHeight, int CamHeight, int CamWidth, bool FillScreen) {
    double sw = Math.Max(1, ScreenWidth), sh = Math.Max(1, ScreenHeight);
    double cw = Math.Max(1, CamWidth), ch = Math.Max(1, CamHeight);
    bool portrait = sh > sw;
    double picW = portrait ? Math.Min(cw, ch) : Math.Max(cw, ch);
    double picH = portrait ? Math.Max(cw, ch) : Math.Min(cw, ch);
    double scale = FillScreen ? Math.Max(sw / picW, sh / picH) : Math.Min(sw / picW, sh / picH);
    double focal = cw * scale;  // in screen pixels
    double n = ProjectionNear, f = ProjectionFar;
    float[] pm = new float[16];
    pm[0] = (float)(2.0 * focal / sw);
    pm[5] = (float)(-2.0 * focal / sh);
    pm[10] = (float)((f + n) / (f - n));
    pm[11] = 1f;
    pm[14] = (float)(-2.0 * f * n / (f - n));
    vecFlt ret = new vecFlt();
    foreach (float v in pm) ret.Add(v);
    return ret;
  }

  // Markers

  public static void MILThread_LoadFrame(int FrameSetIdx, string FileName, string RegionFileName, int CubeFaceIdx, int Threshold, bool IsPoster) {
    MILThread_LoadFrame(FrameSetIdx, FileName, RegionFileName, CubeFaceIdx, Threshold, IsPoster, false, null);
  }

  public static void MILThread_LoadFrame(int FrameSetIdx, string FileName, string RegionFileName, int CubeFaceIdx, int Threshold, bool IsPoster, bool IsAsset) {
    MILThread_LoadFrame(FrameSetIdx, FileName, RegionFileName, CubeFaceIdx, Threshold, IsPoster, IsAsset, null);
  }

  /// <summary>
  /// Registers a page picture with frame set FrameSetIdx (frame sets up to it are made as needed),
  /// decoding it. An empty FileName only makes the frame set (NFT-based tracking takes its pictures
  /// from the options' NFTBasedDB). The sub-markers are copied.
  /// </summary>
  public static void MILThread_LoadFrame(int FrameSetIdx, string FileName, string RegionFileName, int CubeFaceIdx, int Threshold, bool IsPoster, bool IsAsset, vecSubMarker SubMarkers) {
    if (FrameSetIdx < 0) throw new ArgumentOutOfRangeException("FrameSetIdx", FrameSetIdx, "frame set index must not be negative");
    milpcEngine e = E;
    while (e.FrameSets.Count <= FrameSetIdx) e.FrameSets.Add(new milpcFrameSet());
    if (string.IsNullOrEmpty(FileName)) return;
    milpcPage page = new milpcPage {
      Path = FileName, Region = RegionFileName, CubeFaceIdx = CubeFaceIdx, Threshold = Threshold,
      IsPoster = IsPoster, IsAsset = IsAsset, Picture = e.Picture(FileName)
    };
    if (SubMarkers != null) {
      for (int n = 0; n < SubMarkers.Count; n++) {
        tellalorSubMarker s = SubMarkers[n];
        page.SubMarkers.Add(new tellalorSubMarker { roiX = s.roiX, roiY = s.roiY, roiWidth = s.roiWidth, roiHeight = s.roiHeight, pageIndex = s.pageIndex });
      }
    }
    e.FrameSets[FrameSetIdx].Pages.Add(page);
  }

  public static void MILThread_SetNFTSize(int MaxPixels, float Scale) {
    E.NFTSizeMaxPixels = MaxPixels;
    E.NFTSizeScale = Scale;
  }

  public static void MILThread_SetTopFaceThreshold(int Threshold) {
    E.TopFaceThreshold = Threshold;
  }

  // Calibration

  public static void MILThread_Calibrate(CalibTransform Transform) {
    E.Calibration = (float[])Transform.Data.Clone();
  }

  public static CalibTransform MILThread_GetCalibTransform() {
    CalibTransform ret = new CalibTransform();
    Array.Copy(E.Calibration, ret.Data, 16);
    return ret;
  }

  // Frames

  /// <summary>
  /// Processes one camera frame when the engine runs with frame tracking on (IsNew true, one
  /// result per registered frame set, in frame-set order); otherwise IsNew is false. Each frame set
  /// finds the picture of its own that the camera picture matches; recognition and QR/barcode
  /// decoding, while they run, read the same picture.
  /// </summary>
  public static void MILThread_RequestImg(milTrackResults Results) {
    milpcEngine e = E;
    if (!e.Running || !e.RunFrameTrack) {
      Results.IsNew = false;
      return;
    }
    // No picture, or a file that holds none: the camera sees nothing, so nothing is found.
    milpcPicture seen = milpcPINVOKE.CameraPicture == null ? null : milpcPicture.Load(milpcPINVOKE.CameraPicture);
    float[] grey = seen == null ? null : seen.Grey(0f, 0f, 1f, 1f);
    milpcTrackOptionsState opts = milpcPINVOKE.GlobalOptions;
    Results.IsNew = true;
    Results.Vec.Clear();
    for (int n = 0; n < e.FrameSets.Count; n++) Results.Vec.Add(FindFrameSet(e, n, milpcPicture.Best(grey, Targets(e, n, opts))));
    milpcTarget recognised = e.RunRecognition ? milpcPicture.Best(grey, Listed(e, opts.Recognizer.Pictures)) : null;
    Results.RecognitionID = recognised == null ? -1 : recognised.PageIdx;
    Results.QRID.Clear();
    Results.BarcodeID.Clear();
    if (seen != null && (e.RunQRDecode || e.RunBarcodeDecode)) {
      bool qr;
      string code = seen.Code(out qr);
      vecUChar id = qr ? Results.QRID : Results.BarcodeID;
      if (code != null && (qr ? e.RunQRDecode : e.RunBarcodeDecode)) {
        foreach (byte b in Encoding.UTF8.GetBytes(code)) id.Add(b);
      }
    }
    Results.VidReg.Clear();
    Results.Faces.Results.Clear();
    Results.GyroStabDisplacement = new milPoint3D();
    Results.Stats = new tellalorNFTStats();
    Results.Face3D.Found = false;
    // A requested pose calibration completes with this frame; the calibration in effect stays
    // the result (MILThread_GetCalibTransform).
    if (opts.PoseCalibration) opts.PoseCalibration = false;
  }

  /// <summary>
  /// What frame set n looks for: its pages (the sub-markers' parts of them where they have them),
  /// or, for frame set 0 while NFT-based tracking is on, the NFT-based database's pictures.
  /// </summary>
  private static IEnumerable<milpcTarget> Targets(milpcEngine e, int n, milpcTrackOptionsState opts) {
    if (n == 0 && opts.TrackBit(TRACKOPT_ENABLE_TRACK_NFT_BASED)) return Listed(e, opts.NFTBasedDB.Entries.ConvertAll(x => x.Path));
    List<milpcTarget> targets = new List<milpcTarget>();
    List<milpcPage> pages = e.FrameSets[n].Pages;
    for (int p = 0; p < pages.Count; p++) {
      if (pages[p].SubMarkers.Count == 0) targets.Add(new milpcTarget { Picture = pages[p].Picture, PageIdx = p, CubeFaceIdx = pages[p].CubeFaceIdx });
      foreach (tellalorSubMarker s in pages[p].SubMarkers) {
        targets.Add(new milpcTarget { Picture = pages[p].Picture, X = s.roiX, Y = s.roiY, Width = s.roiWidth, Height = s.roiHeight, PageIdx = s.pageIndex, CubeFaceIdx = pages[p].CubeFaceIdx });
      }
    }
    return targets;
  }

  /// <summary>
  /// Whole pictures, each reporting its place in the list as its index.
  /// </summary>
  private static IEnumerable<milpcTarget> Listed(milpcEngine e, List<string> paths) {
    for (int i = 0; i < paths.Count; i++) yield return new milpcTarget { Picture = e.Picture(paths[i]), PageIdx = i };
  }

  /// <summary>
  /// The result of frame set n, found when a target matched. The found part faces the camera
  /// square-on and upright (no rotation: its x right, y down as the camera's), centred on its axis at the distance at which its width fills the camera
  /// picture's width across the screen (the focal length being the camera width, as
  /// MILThread_GetProjection has it); tracker units are the picture's pixels. Each cube face takes
  /// the pose of the face seen, which is the one on top.
  /// </summary>
  private static milFrameSetResult FindFrameSet(milpcEngine e, int n, milpcTarget found) {
    milFrameSetResult r = new milFrameSetResult();
    if (found == null) return r;
    int width = Math.Max(1, (int)(found.Picture.Width * found.Width)), height = Math.Max(1, (int)(found.Picture.Height * found.Height));
    bool portrait = e.Orientation == milOrientiation.MIL_ORI_PORTRAIT || e.Orientation == milOrientiation.MIL_ORI_PORTRAIT_UPSIDE_DOWN;
    double z = (double)width * e.Width / (portrait ? Math.Min(e.Width, e.Height) : Math.Max(e.Width, e.Height));
    r.FoundFlag = true;
    r.PageIdx = found.PageIdx;
    r.MarkerSize.Add(new milSize { Width = width, Height = height });
    r.FrameT = new milPose { Pos = new milPoint3D { Z = z }, Rot = new milQuaternion { r = 1.0 } };
    foreach (milpcPage page in e.FrameSets[n].Pages) r.MarkerT.Add(r.FrameT);
    r.MarkerEvents.TopFace = found.CubeFaceIdx;
    // The corners as the camera projects them, in camera pixels: top left first, clockwise.
    double u = e.Width * width / 2.0 / z, v = e.Width * height / 2.0 / z;
    int[] sx = { -1, 1, 1, -1 }, sy = { -1, -1, 1, 1 };
    for (int c = 0; c < 4; c++) r.Corners.Add(new milPoint2D { x = e.Width / 2.0 + sx[c] * u, y = e.Height / 2.0 + sy[c] * v });
    return r;
  }

  /// <summary>
  /// No depth sensor: the buffer is left as it is.
  /// </summary>
  public static void MILThread_RequestDepthLayerPtr(byte[] Buffer, int Width) {
  }

  /// <summary>
  /// Nothing is in-painted: the mask is left as it is.
  /// </summary>
  public static void MILThread_RequestMarkerInPaintMaskPtr(IntPtr Mask) {
  }

  // Run flags

  public static void MILThread_SetRunFrameTrack(bool Run) { E.RunFrameTrack = Run; }
  public static void MILThread_SetRunVideoRegion(bool Run) { E.RunVideoRegion = Run; }
  public static void MILThread_SetRunQRDecode(bool Run) { E.RunQRDecode = Run; }
  public static void MILThread_SetRunBarcodeDecode(bool Run) { E.RunBarcodeDecode = Run; }
  public static void MILThread_SetRunFaceTrack(bool Run) { E.RunFaceTrack = Run; }
  public static void MILThread_SetRunGyroStab(bool Run) { E.RunGyroStab = Run; }
  public static void MILThread_SetRunNFTStats(bool Run) { E.RunNFTStats = Run; }
  public static void MILThread_SetRunFace3DTrack(bool Run) { E.RunFace3DTrack = Run; }
  public static void MILThread_SetRunMarkerInPaint(bool Run) { E.RunMarkerInPaint = Run; }
  public static void MILThread_SetRunGyroTracking(bool Run) { E.RunGyroTracking = Run; }
  public static void MILThread_SetRunFlowTracking(bool Run) { E.RunFlowTracking = Run; }
  public static void MILThread_SetRunRecognition(bool Run) { E.RunRecognition = Run; }

  public static bool MILThread_IsRunningVideoRegion() { return E.Running && E.RunVideoRegion; }
  public static bool MILThread_IsRunningQRDecode() { return E.Running && E.RunQRDecode; }
  public static bool MILThread_IsRunningBarcodeDecode() { return E.Running && E.RunBarcodeDecode; }
  public static bool MILThread_IsRunningFaceTrack() { return E.Running && E.RunFaceTrack; }
  public static bool MILThread_IsRunningGyroStab() { return E.Running && E.RunGyroStab; }
  public static bool MILThread_IsRunningNFTStats() { return E.Running && E.RunNFTStats; }
  public static bool MILThread_IsRunningFace3DTrack() { return E.Running && E.RunFace3DTrack; }
  public static bool MILThread_IsRunningMarkerInPaint() { return E.Running && E.RunMarkerInPaint; }
  public static bool MILThread_IsRunningRecognition() { return E.Running && E.RunRecognition; }

  // Parameters of the trackers that need a sensor or vision this stand-in lacks: stored; those
  // trackers find nothing.

  public static void MILThread_SetVidRegDebug(bool Debug) { E.VidRegDebug = Debug; }
  public static void MILThread_SetFaceDebug(bool Debug) { E.FaceDebug = Debug; }
  public static void MILThread_SetNFTStatsThreshold(int Threshold) { E.NFTStatsThreshold = Threshold; }
  public static void MILThread_SetNFTStatsROI(int X, int Y, int Width, int Height) { E.NFTStatsROI = new int[] { X, Y, Width, Height }; }
  public static void MILThread_SetNFTStatsDebug(bool Debug) { E.NFTStatsDebug = Debug; }
  public static void MILThread_Face3DSetFilterWeight(float Weight) { E.Face3DFilterWeight = Weight; }
  public static void MILThread_Face3DSetDebug(bool Debug) { E.Face3DDebug = Debug; }
  public static void MILThread_SetMarkerInPaintExpand(float Expand) { E.MarkerInPaintExpand = Expand; }
  public static void MILThread_SetMarkerInPaintRadius(float Radius) { E.MarkerInPaintRadius = Radius; }
  public static void MILThread_SetMarkerInPaintGetMaskOnly(bool MaskOnly) { E.MarkerInPaintGetMaskOnly = MaskOnly; }
  public static void MILThread_SetMarkerInPaintDebug(bool Debug) { E.MarkerInPaintDebug = Debug; }
  public static void MILThread_SetFlowTrackingDebug(bool Debug) { E.FlowTrackingDebug = Debug; }
  public static void MILThread_SetUpdateBGModel(bool Update) { E.UpdateBGModel = Update; }
  public static void MILThread_GyroUpdate(float X, float Y, float Z, float W) { E.GyroQuat = new float[] { X, Y, Z, W }; }

  // No face is tracked, so there is nothing to reset or retrain.
  public static void MILThread_Face3DReset() { }
  public static void MILThread_Face3DSmoothReset() { }
  public static void MILThread_FaceRetrain() { }

  // NFT XML loading and training: nothing is queued.
  public static bool MILThread_NFTXMLShouldLoadPoll() { return false; }
  public static bool MILThread_NFTXMLLoadPoll() { return false; }
  public static bool MILThread_NFTXMLShouldTrainPoll() { return false; }
  public static bool MILThread_NFTXMLTrainPoll() { return false; }

  // GPS and movie player

  public static bool MIL_GPSIsRunning() {
    return false;
  }

  /// <summary>
  /// No GPS fix: the location is left as it is.
  /// </summary>
  public static void MIL_GPSGetLoc(milGPSLoc Loc) {
  }

  /// <summary>
  /// Loads a movie file: ready to play when the file exists, otherwise no movie (stopped).
  /// </summary>
  public static void MIL_MoviePlayerLoad(string FileName) {
    bool found = !string.IsNullOrEmpty(FileName) && File.Exists(FileName);
    E.MovieFile = found ? FileName : null;
    E.MovieStatus = found ? VideoStatus.VID_STATUS_READY : VideoStatus.VID_STATUS_STOPPED;
  }

  public static void MIL_MoviePlayerPlay() {
    if (E.MovieFile != null) E.MovieStatus = VideoStatus.VID_STATUS_PLAYING;
  }

  public static void MIL_MoviePlayerPause() {
    if (E.MovieStatus == VideoStatus.VID_STATUS_PLAYING) E.MovieStatus = VideoStatus.VID_STATUS_PAUSED;
  }

  public static VideoStatus MIL_MoviePlayerGetStatus() {
    return E.MovieStatus;
  }
}
