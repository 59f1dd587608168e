// Stand-in for the tracking SDK's native library milpc: the state the native side would hold
// (the tracking engine, option blocks and their members), kept as managed objects that
// milpcPINVOKE hands out behind handles.
using System;
using System.Collections.Generic;

/// <summary>
/// A native object whose members are handed out by pointer. Each member gets one handle, the same
/// one every time, freed with the owner.
/// </summary>
internal abstract class milpcNativeObject {
  private readonly Dictionary<object, IntPtr> memberHandles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);

  internal IntPtr MemberHandle(object member) {
    lock (memberHandles) {
      IntPtr h;
      if (!memberHandles.TryGetValue(member, out h)) {
        h = milpcPINVOKE.Register(member);
        memberHandles[member] = h;
      }
      return h;
    }
  }

  internal void FreeMembers() {
    lock (memberHandles) {
      foreach (IntPtr h in memberHandles.Values) milpcPINVOKE.Free(h);
      memberHandles.Clear();
    }
  }
}

internal sealed class milpcTrackOptionsState : milpcNativeObject {
  internal static readonly milpcTrackOptionsState Defaults = new milpcTrackOptionsState();

  internal int TrackOptions, DebugOptions, TrackMode;
  internal double FilterRotWeight, FilterTransWeight;
  internal int AdaptThresBlockSize, AdaptThresParam1;
  internal double MarkerMinCrossCorr, FeatureQuality;
  internal int FeaturePtsMinDist, FeatureBlockSize;
  internal bool UseNormalFilter, UseFAST;
  internal double ExpandContour;
  internal int CannyThreshLow, CannyThreshHigh;
  internal int NFTFingerType, NFTFingerCBFramesToTrain;
  internal bool NFTFingerUseSkinColor, NFTFingerCBUpdateCB;
  internal int BCHSize;
  internal ulong BCHMinNumMarkers;
  internal bool UndistortValuesCalculated, UndistortMapCalculated;
  internal bool NFT3LayerSimulateTilts, NFT3LayerDetectHalfRes, NFT3LayerEnableAreaBasedFilter;
  internal bool PoseCalibration;
  internal float CubeDistSqThreshold;
  internal int NFTBasedMode, NFTBasedDBMinKeyPts;
  internal double QRLoadMinArea, MarkerLoadMinArea, GyroFilterWeight;
  internal int CubeTopIdx;
  internal bool MarkerFingerUseDeprecated, FeatureTrackUseDeprecated, IsColAR;

  // Members handed out by pointer (see milpcNativeObject.MemberHandle).
  internal readonly float[] IntrinsicParams = new float[9];
  internal readonly float[] DistortionParams = new float[5];
  internal readonly List<string> NFT3LayerSpecifyObjModelFileName = new List<string>();
  internal readonly List<object> BootStrap = new List<object>();
  internal readonly milpcNFTBasedDBState NFTBasedDB = new milpcNFTBasedDBState();
  internal readonly milpcVidRegParamsState VidRegParams = new milpcVidRegParamsState();
  internal readonly milpcFaceParamsState FaceParams = new milpcFaceParamsState();
  internal readonly milpcRecognitionState Recognizer = new milpcRecognitionState();

  internal bool TrackBit(int flag) { return (TrackOptions & flag) != 0; }
  internal bool DebugBit(int flag) { return (DebugOptions & flag) != 0; }
}

internal sealed class milpcTransformState : milpcNativeObject {
  internal readonly double[] Data = new double[16];
}

internal sealed class milpcNFTBasedDBEntry {
  internal tellalorNFTBasedMode Kind;
  internal string Path, QR;
  internal double Lat, Lon;
  internal bool IsAsset;
}

internal sealed class milpcNFTBasedDBState {
  internal readonly List<milpcNFTBasedDBEntry> Entries = new List<milpcNFTBasedDBEntry>();
  internal double GPSLoadThreshold, GPSUnloadThreshold;
  internal double CurrLat, CurrLon;

  internal void CopyFrom(milpcNFTBasedDBState o) {
    Entries.Clear();
    Entries.AddRange(o.Entries);
    GPSLoadThreshold = o.GPSLoadThreshold; GPSUnloadThreshold = o.GPSUnloadThreshold;
    CurrLat = o.CurrLat; CurrLon = o.CurrLon;
  }
}

internal sealed class milpcVidRegParamsState {
  internal int DiffThreshold, Threshold, Cooldown, FlowTrack;
  internal double MinPercent, MaxPercent;

  internal void CopyFrom(milpcVidRegParamsState o) {
    DiffThreshold = o.DiffThreshold; Threshold = o.Threshold; Cooldown = o.Cooldown; FlowTrack = o.FlowTrack;
    MinPercent = o.MinPercent; MaxPercent = o.MaxPercent;
  }
}

internal sealed class milpcFaceParamsState {
  internal int MinObjSize, MaxObjSize, MinNeighbours;
  internal float ScaleFactor, FaceAdjust;

  internal void CopyFrom(milpcFaceParamsState o) {
    MinObjSize = o.MinObjSize; MaxObjSize = o.MaxObjSize; MinNeighbours = o.MinNeighbours;
    ScaleFactor = o.ScaleFactor; FaceAdjust = o.FaceAdjust;
  }
}

/// <summary>
/// The recognizer's model: the pictures it recognises, the line number of each being its ID.
/// </summary>
internal sealed class milpcRecognitionState {
  internal string ModelPath;
  internal readonly List<string> Pictures = new List<string>();

  internal void CopyFrom(milpcRecognitionState o) {
    ModelPath = o.ModelPath;
    Pictures.Clear();
    Pictures.AddRange(o.Pictures);
  }
}

/// <summary>
/// One page picture registered with MILThread_LoadFrame.
/// </summary>
internal sealed class milpcPage {
  internal string Path, Region;
  internal int CubeFaceIdx, Threshold;
  internal bool IsPoster, IsAsset;
  internal milpcPicture Picture;
  internal readonly List<tellalorSubMarker> SubMarkers = new List<tellalorSubMarker>();
}

internal sealed class milpcFrameSet {
  internal readonly List<milpcPage> Pages = new List<milpcPage>();
}

/// <summary>
/// The tracking engine: what MILThread_Init was given, whether it runs, its run flags, the
/// registered frame sets and the calibration.
/// </summary>
internal sealed class milpcEngine {
  internal bool Initialised;
  internal ThreadMode Mode = ThreadMode.THREAD_AUTO;
  internal int Width = 480, Height = 360;
  internal float Fps = 30f;
  internal CameraPixelFormat PixelFormatIn, PixelFormatOut;
  internal tellalorVideoRegionMode VidRegMode;
  internal bool Mirror, RGBFrameSet;
  internal int CameraIndex;

  internal bool Running;
  internal bool RunFrameTrack, RunVideoRegion, RunQRDecode, RunBarcodeDecode, RunFaceTrack, RunGyroStab;
  internal bool RunNFTStats, RunFace3DTrack, RunMarkerInPaint, RunGyroTracking, RunFlowTracking, RunRecognition;

  internal milOrientiation Orientation;
  internal int CamTex;
  internal int TopFaceThreshold;
  internal int NFTSizeMaxPixels;
  internal float NFTSizeScale;
  internal bool VidRegDebug, FaceDebug, NFTStatsDebug, Face3DDebug, MarkerInPaintDebug, FlowTrackingDebug;
  internal int NFTStatsThreshold;
  internal int[] NFTStatsROI = new int[4];
  internal float Face3DFilterWeight;
  internal float MarkerInPaintExpand, MarkerInPaintRadius;
  internal bool MarkerInPaintGetMaskOnly;
  internal bool UpdateBGModel;
  internal float[] GyroQuat = new float[4];
  internal bool CameraForCode;
  internal string MovieFile;
  internal VideoStatus MovieStatus = VideoStatus.VID_STATUS_STOPPED;

  internal readonly List<milpcFrameSet> FrameSets = new List<milpcFrameSet>();
  internal float[] Calibration = Identity();
  internal IntPtr OptionsHandle;
  private readonly Dictionary<string, milpcPicture> pictures = new Dictionary<string, milpcPicture>();

  /// <summary>
  /// The registered picture in the file, decoded once; null when there is none.
  /// </summary>
  internal milpcPicture Picture(string path) {
    milpcPicture p;
    if (!pictures.TryGetValue(path, out p)) pictures[path] = p = milpcPicture.Load(path);
    return p;
  }

  internal static float[] Identity() {
    float[] m = new float[16];
    m[0] = m[5] = m[10] = m[15] = 1f;
    return m;
  }
}
