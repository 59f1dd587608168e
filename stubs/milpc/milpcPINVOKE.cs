// Stand-in for the tracking SDK's binding: milpcPINVOKE, the entry points into the native library
// milpc. The "native side" here is managed state (milpcState.cs) behind handles; the host's part
// drives the camera device through CameraNames, CameraPicture and Reset.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static class milpcPINVOKE {
  /// <summary>
  /// The attached cameras' names, as MILThread_GetAvailableCameras lists them. Empty: no camera.
  /// </summary>
  public static List<string> CameraNames = new List<string> { "Camera 0" };

  /// <summary>
  /// Image file the camera sees from now on; null means it sees nothing.
  /// </summary>
  public static string CameraPicture;

  /// <summary>
  /// Returns the whole stand-in to its initial state: engine, options, handles, camera device.
  /// </summary>
  public static void Reset() {
    lock (handles) { handles.Clear(); }
    Engine = new milpcEngine();
    CameraNames = new List<string> { "Camera 0" };
    CameraPicture = null;
    SWIGPendingException.Retrieve();
  }

  internal static milpcEngine Engine = new milpcEngine();

  /// <summary>
  /// Handles are never reused, so a late finalizer of an old wrapper cannot free a newer object.
  /// </summary>
  private static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
  private static long lastHandle = 0x10000;

  internal static IntPtr Register(object state) {
    lock (handles) {
      lastHandle += 16;
      IntPtr h = new IntPtr(lastHandle);
      handles[h] = state;
      return h;
    }
  }

  internal static void Free(IntPtr h) {
    lock (handles) { handles.Remove(h); }
  }

  /// <summary>
  /// A zero, freed or foreign handle fails as the native dereference would.
  /// </summary>
  internal static T Deref<T>(IntPtr h) where T : class {
    object state = null;
    lock (handles) { if (h != IntPtr.Zero) handles.TryGetValue(h, out state); }
    T ret = state as T;
    if (ret == null) throw new NullReferenceException("milpc: null or freed " + typeof(T).Name + " handle");
    return ret;
  }

  internal static T Deref<T>(HandleRef h) where T : class {
    return Deref<T>(h.Handle);
  }

  /// <summary>
  /// The SDK's global options object (milpc.Options), made on first use.
  /// </summary>
  internal static IntPtr Options_get() {
    lock (handles) {
      if (Engine.OptionsHandle == IntPtr.Zero) Engine.OptionsHandle = Register(new milpcTrackOptionsState());
      return Engine.OptionsHandle;
    }
  }

  internal static milpcTrackOptionsState GlobalOptions {
    get { return Deref<milpcTrackOptionsState>(Options_get()); }
  }

  public static class SWIGPendingException {
    [ThreadStatic]
    private static Exception pendingException;

    public static bool Pending {
      get { return pendingException != null; }
    }

    /// <summary>
    /// Set replaces any exception already pending on this thread without complaint, unlike the
    /// class SWIG generates, which throws an ApplicationException when an earlier pending exception
    /// was never retrieved.
    /// </summary>
    internal static void Set(Exception e) {
      pendingException = e;
    }

    public static Exception Retrieve() {
      Exception e = pendingException;
      pendingException = null;
      return e;
    }
  }

  private static milpcTrackOptionsState O(HandleRef jarg1) { return Deref<milpcTrackOptionsState>(jarg1); }
  private static milpcTrackOptionsState D { get { return milpcTrackOptionsState.Defaults; } }

  // tellalorTrackOptions

  internal static IntPtr new_tellalorTrackOptions() { return Register(new milpcTrackOptionsState()); }

  internal static void delete_tellalorTrackOptions(HandleRef jarg1) {
    milpcTrackOptionsState s;
    lock (handles) {
      object o;
      handles.TryGetValue(jarg1.Handle, out o);
      s = o as milpcTrackOptionsState;
      handles.Remove(jarg1.Handle);
    }
    if (s != null) s.FreeMembers();
  }

  internal static void tellalorTrackOptions_UpdateTrackOptions(HandleRef jarg1, int jarg2, int jarg3) { O(jarg1).TrackOptions = jarg2; O(jarg1).DebugOptions = jarg3; }

  /// <summary>
  /// Resets the option words, so markers can be registered afresh.
  /// </summary>
  internal static void tellalorTrackOptions_Clear(HandleRef jarg1) { O(jarg1).TrackOptions = D.TrackOptions; O(jarg1).DebugOptions = D.DebugOptions; }

  // The shorter overloads give the omitted arguments the values of a fresh options object.
  internal static void tellalorTrackOptions_SetAdaptiveThresholdParam__SWIG_0(HandleRef jarg1, int jarg2, int jarg3) { O(jarg1).AdaptThresBlockSize = jarg2; O(jarg1).AdaptThresParam1 = jarg3; }
  internal static void tellalorTrackOptions_SetAdaptiveThresholdParam__SWIG_1(HandleRef jarg1, int jarg2) { tellalorTrackOptions_SetAdaptiveThresholdParam__SWIG_0(jarg1, jarg2, D.AdaptThresParam1); }
  internal static void tellalorTrackOptions_SetAdaptiveThresholdParam__SWIG_2(HandleRef jarg1) { tellalorTrackOptions_SetAdaptiveThresholdParam__SWIG_1(jarg1, D.AdaptThresBlockSize); }

  internal static void tellalorTrackOptions_SetFeatureTrackParam__SWIG_0(HandleRef jarg1, double jarg2, double jarg3, int jarg4, int jarg5, bool jarg6, bool jarg7) {
    milpcTrackOptionsState s = O(jarg1);
    s.MarkerMinCrossCorr = jarg2; s.FeatureQuality = jarg3; s.FeaturePtsMinDist = jarg4; s.FeatureBlockSize = jarg5;
    s.UseNormalFilter = jarg6; s.UseFAST = jarg7;
  }
  internal static void tellalorTrackOptions_SetFeatureTrackParam__SWIG_1(HandleRef jarg1, double jarg2, double jarg3, int jarg4, int jarg5, bool jarg6) { tellalorTrackOptions_SetFeatureTrackParam__SWIG_0(jarg1, jarg2, jarg3, jarg4, jarg5, jarg6, D.UseFAST); }
  internal static void tellalorTrackOptions_SetFeatureTrackParam__SWIG_2(HandleRef jarg1, double jarg2, double jarg3, int jarg4, int jarg5) { tellalorTrackOptions_SetFeatureTrackParam__SWIG_1(jarg1, jarg2, jarg3, jarg4, jarg5, D.UseNormalFilter); }
  internal static void tellalorTrackOptions_SetFeatureTrackParam__SWIG_3(HandleRef jarg1, double jarg2, double jarg3, int jarg4) { tellalorTrackOptions_SetFeatureTrackParam__SWIG_2(jarg1, jarg2, jarg3, jarg4, D.FeatureBlockSize); }
  internal static void tellalorTrackOptions_SetFeatureTrackParam__SWIG_4(HandleRef jarg1, double jarg2, double jarg3) { tellalorTrackOptions_SetFeatureTrackParam__SWIG_3(jarg1, jarg2, jarg3, D.FeaturePtsMinDist); }
  internal static void tellalorTrackOptions_SetFeatureTrackParam__SWIG_5(HandleRef jarg1, double jarg2) { tellalorTrackOptions_SetFeatureTrackParam__SWIG_4(jarg1, jarg2, D.FeatureQuality); }
  internal static void tellalorTrackOptions_SetFeatureTrackParam__SWIG_6(HandleRef jarg1) { tellalorTrackOptions_SetFeatureTrackParam__SWIG_5(jarg1, D.MarkerMinCrossCorr); }

  internal static void tellalorTrackOptions_SetLineFitParam__SWIG_0(HandleRef jarg1, double jarg2, int jarg3, int jarg4) { O(jarg1).ExpandContour = jarg2; O(jarg1).CannyThreshLow = jarg3; O(jarg1).CannyThreshHigh = jarg4; }
  internal static void tellalorTrackOptions_SetLineFitParam__SWIG_1(HandleRef jarg1, double jarg2, int jarg3) { tellalorTrackOptions_SetLineFitParam__SWIG_0(jarg1, jarg2, jarg3, D.CannyThreshHigh); }
  internal static void tellalorTrackOptions_SetLineFitParam__SWIG_2(HandleRef jarg1, double jarg2) { tellalorTrackOptions_SetLineFitParam__SWIG_1(jarg1, jarg2, D.CannyThreshLow); }
  internal static void tellalorTrackOptions_SetLineFitParam__SWIG_3(HandleRef jarg1) { tellalorTrackOptions_SetLineFitParam__SWIG_2(jarg1, D.ExpandContour); }

  internal static void tellalorTrackOptions_SetNFTFingerParam__SWIG_0(HandleRef jarg1, int jarg2, bool jarg3, int jarg4, bool jarg5) {
    milpcTrackOptionsState s = O(jarg1);
    s.NFTFingerType = jarg2; s.NFTFingerUseSkinColor = jarg3; s.NFTFingerCBFramesToTrain = jarg4; s.NFTFingerCBUpdateCB = jarg5;
  }
  internal static void tellalorTrackOptions_SetNFTFingerParam__SWIG_1(HandleRef jarg1, int jarg2, bool jarg3, int jarg4) { tellalorTrackOptions_SetNFTFingerParam__SWIG_0(jarg1, jarg2, jarg3, jarg4, D.NFTFingerCBUpdateCB); }
  internal static void tellalorTrackOptions_SetNFTFingerParam__SWIG_2(HandleRef jarg1, int jarg2, bool jarg3) { tellalorTrackOptions_SetNFTFingerParam__SWIG_1(jarg1, jarg2, jarg3, D.NFTFingerCBFramesToTrain); }
  internal static void tellalorTrackOptions_SetNFTFingerParam__SWIG_3(HandleRef jarg1, int jarg2) { tellalorTrackOptions_SetNFTFingerParam__SWIG_2(jarg1, jarg2, D.NFTFingerUseSkinColor); }
  internal static void tellalorTrackOptions_SetNFTFingerParam__SWIG_4(HandleRef jarg1) { tellalorTrackOptions_SetNFTFingerParam__SWIG_3(jarg1, D.NFTFingerType); }

  internal static void tellalorTrackOptions_SetBarcodeParams__SWIG_0(HandleRef jarg1, int jarg2, int jarg3) { O(jarg1).BCHSize = jarg2; O(jarg1).BCHMinNumMarkers = unchecked((ulong)jarg3); }
  internal static void tellalorTrackOptions_SetBarcodeParams__SWIG_1(HandleRef jarg1, int jarg2) { tellalorTrackOptions_SetBarcodeParams__SWIG_0(jarg1, jarg2, unchecked((int)D.BCHMinNumMarkers)); }
  internal static void tellalorTrackOptions_SetBarcodeParams__SWIG_2(HandleRef jarg1) { tellalorTrackOptions_SetBarcodeParams__SWIG_1(jarg1, D.BCHSize); }

  internal static void tellalorTrackOptions_SetCubeDistSqThreshold__SWIG_0(HandleRef jarg1, float jarg2) { O(jarg1).CubeDistSqThreshold = jarg2; }
  internal static void tellalorTrackOptions_SetCubeDistSqThreshold__SWIG_1(HandleRef jarg1) { tellalorTrackOptions_SetCubeDistSqThreshold__SWIG_0(jarg1, D.CubeDistSqThreshold); }

  internal static void tellalorTrackOptions_SetNFTBasedParams__SWIG_0(HandleRef jarg1, int jarg2, int jarg3) { O(jarg1).NFTBasedMode = jarg2; O(jarg1).NFTBasedDBMinKeyPts = jarg3; }
  internal static void tellalorTrackOptions_SetNFTBasedParams__SWIG_1(HandleRef jarg1, int jarg2) { tellalorTrackOptions_SetNFTBasedParams__SWIG_0(jarg1, jarg2, D.NFTBasedDBMinKeyPts); }
  internal static void tellalorTrackOptions_SetNFTBasedParams__SWIG_2(HandleRef jarg1) { tellalorTrackOptions_SetNFTBasedParams__SWIG_1(jarg1, D.NFTBasedMode); }

  /// <summary>
  /// Sets the OBJ model files of the 3-layer NFT (the list NFT3LayerSpecifyObjModelFileName reads).
  /// </summary>
  internal static void tellalorTrackOptions_SetNFT3LayerObjModelPath(HandleRef jarg1, HandleRef jarg2) {
    milpcTrackOptionsState s = O(jarg1);
    if (jarg2.Handle == IntPtr.Zero) {
      SWIGPendingException.Set(new ArgumentNullException("Model", "vecString const & type is null"));
      return;
    }
    List<string> model = Deref<List<string>>(jarg2);
    if (!ReferenceEquals(model, s.NFT3LayerSpecifyObjModelFileName)) {
      s.NFT3LayerSpecifyObjModelFileName.Clear();
      s.NFT3LayerSpecifyObjModelFileName.AddRange(model);
    }
  }

  internal static uint tellalorTrackOptions_GetTrackOptions(HandleRef jarg1) { return unchecked((uint)O(jarg1).TrackOptions); }
  internal static uint tellalorTrackOptions_GetDebugOptions(HandleRef jarg1) { return unchecked((uint)O(jarg1).DebugOptions); }

  internal static bool tellalorTrackOptions_TRACKOPT_IS_MIRROR(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_MIRROR); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_ADAPTIVETHRESHOLD(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_ADAPTIVETHRESHOLD); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_HIST_THRESHOLD(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_HIST_EQUALIZE); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_MODEL_BASED_THRESH(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_MODEL_BASED_THRESH); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_TRACK_NORMAL(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_TRACK_NORMAL); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_TRACK_NFT_BASED(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_TRACK_NFT_BASED); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_TRACK_FINGER(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_TRACK_FINGER); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_TRACK_OPTICAL_FLOW(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_TRACK_OPTICAL_FLOW); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_LINEFIT(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_LINEFIT); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_CAMCALIBFROMMARKER(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_CAMCALIBFROMMARKER); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_FINDDISTORTEDMARKER(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_FINDDISTORTEDMARKER); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_INVERT_MARKER_COLOR(HandleRef jarg1) { return O(jarg1).TrackBit(milpc.TRACKOPT_ENABLE_INVERT_MARKER_COLOR); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_ADAPTIVETHRESHOLD(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_ADAPTIVETHRESHOLD); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_HIST_EQUALIZED(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_HIST_EQUALIZE); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_MODEL_BASED_THRESH(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_MODEL_BASED_THRESH); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_TRACK_NORMAL(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_TRACK_NORMAL); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_TRACK_NFT_BASED(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_TRACK_NFT_BASED); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_TRACK_FINGER(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_TRACK_FINGER); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_FEATURETRACK(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_FEATURETRACK); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_LINEFIT(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_LINEFIT); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_CAMCALIBFROMMARKER(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_CAMCALIBFROMMARKER); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_FINDDISTORTEDMARKER(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_FINDDISTORTEDMARKER); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_CONTOURS(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_CONTOURS); }
  internal static bool tellalorTrackOptions_TRACKOPT_IS_DEBUG_CUBE_FACES(HandleRef jarg1) { return O(jarg1).DebugBit(milpc.TRACKOPT_ENABLE_DEBUG_CUBE_FACES); }

  internal static void tellalorTrackOptions_TrackOptions_set(HandleRef jarg1, int jarg2) { O(jarg1).TrackOptions = jarg2; }
  internal static int tellalorTrackOptions_TrackOptions_get(HandleRef jarg1) { return O(jarg1).TrackOptions; }
  internal static void tellalorTrackOptions_DebugOptions_set(HandleRef jarg1, int jarg2) { O(jarg1).DebugOptions = jarg2; }
  internal static int tellalorTrackOptions_DebugOptions_get(HandleRef jarg1) { return O(jarg1).DebugOptions; }
  internal static void tellalorTrackOptions_TrackMode_set(HandleRef jarg1, int jarg2) { O(jarg1).TrackMode = jarg2; }
  internal static int tellalorTrackOptions_TrackMode_get(HandleRef jarg1) { return O(jarg1).TrackMode; }
  internal static void tellalorTrackOptions_FilterRotWeight_set(HandleRef jarg1, double jarg2) { O(jarg1).FilterRotWeight = jarg2; }
  internal static double tellalorTrackOptions_FilterRotWeight_get(HandleRef jarg1) { return O(jarg1).FilterRotWeight; }
  internal static void tellalorTrackOptions_FilterTransWeight_set(HandleRef jarg1, double jarg2) { O(jarg1).FilterTransWeight = jarg2; }
  internal static double tellalorTrackOptions_FilterTransWeight_get(HandleRef jarg1) { return O(jarg1).FilterTransWeight; }
  internal static void tellalorTrackOptions_AdaptThresBlockSize_set(HandleRef jarg1, int jarg2) { O(jarg1).AdaptThresBlockSize = jarg2; }
  internal static int tellalorTrackOptions_AdaptThresBlockSize_get(HandleRef jarg1) { return O(jarg1).AdaptThresBlockSize; }
  internal static void tellalorTrackOptions_AdaptThresParam1_set(HandleRef jarg1, int jarg2) { O(jarg1).AdaptThresParam1 = jarg2; }
  internal static int tellalorTrackOptions_AdaptThresParam1_get(HandleRef jarg1) { return O(jarg1).AdaptThresParam1; }
  internal static void tellalorTrackOptions_MarkerMinCrossCorr_set(HandleRef jarg1, double jarg2) { O(jarg1).MarkerMinCrossCorr = jarg2; }
  internal static double tellalorTrackOptions_MarkerMinCrossCorr_get(HandleRef jarg1) { return O(jarg1).MarkerMinCrossCorr; }
  internal static void tellalorTrackOptions_FeatureQuality_set(HandleRef jarg1, double jarg2) { O(jarg1).FeatureQuality = jarg2; }
  internal static double tellalorTrackOptions_FeatureQuality_get(HandleRef jarg1) { return O(jarg1).FeatureQuality; }
  internal static void tellalorTrackOptions_FeaturePtsMinDist_set(HandleRef jarg1, int jarg2) { O(jarg1).FeaturePtsMinDist = jarg2; }
  internal static int tellalorTrackOptions_FeaturePtsMinDist_get(HandleRef jarg1) { return O(jarg1).FeaturePtsMinDist; }
  internal static void tellalorTrackOptions_FeatureBlockSize_set(HandleRef jarg1, int jarg2) { O(jarg1).FeatureBlockSize = jarg2; }
  internal static int tellalorTrackOptions_FeatureBlockSize_get(HandleRef jarg1) { return O(jarg1).FeatureBlockSize; }
  internal static void tellalorTrackOptions_UseNormalFilter_set(HandleRef jarg1, bool jarg2) { O(jarg1).UseNormalFilter = jarg2; }
  internal static bool tellalorTrackOptions_UseNormalFilter_get(HandleRef jarg1) { return O(jarg1).UseNormalFilter; }
  internal static void tellalorTrackOptions_UseFAST_set(HandleRef jarg1, bool jarg2) { O(jarg1).UseFAST = jarg2; }
  internal static bool tellalorTrackOptions_UseFAST_get(HandleRef jarg1) { return O(jarg1).UseFAST; }
  internal static void tellalorTrackOptions_ExpandContour_set(HandleRef jarg1, double jarg2) { O(jarg1).ExpandContour = jarg2; }
  internal static double tellalorTrackOptions_ExpandContour_get(HandleRef jarg1) { return O(jarg1).ExpandContour; }
  internal static void tellalorTrackOptions_CannyThreshLow_set(HandleRef jarg1, int jarg2) { O(jarg1).CannyThreshLow = jarg2; }
  internal static int tellalorTrackOptions_CannyThreshLow_get(HandleRef jarg1) { return O(jarg1).CannyThreshLow; }
  internal static void tellalorTrackOptions_CannyThreshHigh_set(HandleRef jarg1, int jarg2) { O(jarg1).CannyThreshHigh = jarg2; }
  internal static int tellalorTrackOptions_CannyThreshHigh_get(HandleRef jarg1) { return O(jarg1).CannyThreshHigh; }
  internal static void tellalorTrackOptions_NFTFingerType_set(HandleRef jarg1, int jarg2) { O(jarg1).NFTFingerType = jarg2; }
  internal static int tellalorTrackOptions_NFTFingerType_get(HandleRef jarg1) { return O(jarg1).NFTFingerType; }
  internal static void tellalorTrackOptions_NFTFingerUseSkinColor_set(HandleRef jarg1, bool jarg2) { O(jarg1).NFTFingerUseSkinColor = jarg2; }
  internal static bool tellalorTrackOptions_NFTFingerUseSkinColor_get(HandleRef jarg1) { return O(jarg1).NFTFingerUseSkinColor; }
  internal static void tellalorTrackOptions_NFTFingerCBFramesToTrain_set(HandleRef jarg1, int jarg2) { O(jarg1).NFTFingerCBFramesToTrain = jarg2; }
  internal static int tellalorTrackOptions_NFTFingerCBFramesToTrain_get(HandleRef jarg1) { return O(jarg1).NFTFingerCBFramesToTrain; }
  internal static void tellalorTrackOptions_NFTFingerCBUpdateCB_set(HandleRef jarg1, bool jarg2) { O(jarg1).NFTFingerCBUpdateCB = jarg2; }
  internal static bool tellalorTrackOptions_NFTFingerCBUpdateCB_get(HandleRef jarg1) { return O(jarg1).NFTFingerCBUpdateCB; }
  internal static void tellalorTrackOptions_BCHSize_set(HandleRef jarg1, int jarg2) { O(jarg1).BCHSize = jarg2; }
  internal static int tellalorTrackOptions_BCHSize_get(HandleRef jarg1) { return O(jarg1).BCHSize; }
  internal static void tellalorTrackOptions_BCHMinNumMarkers_set(HandleRef jarg1, ulong jarg2) { O(jarg1).BCHMinNumMarkers = jarg2; }
  internal static ulong tellalorTrackOptions_BCHMinNumMarkers_get(HandleRef jarg1) { return O(jarg1).BCHMinNumMarkers; }
  internal static void tellalorTrackOptions_UndistortValuesCalculated_set(HandleRef jarg1, bool jarg2) { O(jarg1).UndistortValuesCalculated = jarg2; }
  internal static bool tellalorTrackOptions_UndistortValuesCalculated_get(HandleRef jarg1) { return O(jarg1).UndistortValuesCalculated; }
  internal static void tellalorTrackOptions_UndistortMapCalculated_set(HandleRef jarg1, bool jarg2) { O(jarg1).UndistortMapCalculated = jarg2; }
  internal static bool tellalorTrackOptions_UndistortMapCalculated_get(HandleRef jarg1) { return O(jarg1).UndistortMapCalculated; }

  // Array members: the setter copies the pointed-to values in, the getter points into this object.
  internal static void tellalorTrackOptions_IntrinsicParams_set(HandleRef jarg1, HandleRef jarg2) { CopyFloats(Deref<float[]>(jarg2), O(jarg1).IntrinsicParams); }
  internal static IntPtr tellalorTrackOptions_IntrinsicParams_get(HandleRef jarg1) { milpcTrackOptionsState s = O(jarg1); return s.MemberHandle(s.IntrinsicParams); }
  internal static void tellalorTrackOptions_DistortionParams_set(HandleRef jarg1, HandleRef jarg2) { CopyFloats(Deref<float[]>(jarg2), O(jarg1).DistortionParams); }
  internal static IntPtr tellalorTrackOptions_DistortionParams_get(HandleRef jarg1) { milpcTrackOptionsState s = O(jarg1); return s.MemberHandle(s.DistortionParams); }

  private static void CopyFloats(float[] from, float[] to) {
    if (!ReferenceEquals(from, to)) Array.Copy(from, to, Math.Min(from.Length, to.Length));
  }

  internal static void tellalorTrackOptions_NFT3LayerSimulateTilts_set(HandleRef jarg1, bool jarg2) { O(jarg1).NFT3LayerSimulateTilts = jarg2; }
  internal static bool tellalorTrackOptions_NFT3LayerSimulateTilts_get(HandleRef jarg1) { return O(jarg1).NFT3LayerSimulateTilts; }
  internal static void tellalorTrackOptions_NFT3LayerDetectHalfRes_set(HandleRef jarg1, bool jarg2) { O(jarg1).NFT3LayerDetectHalfRes = jarg2; }
  internal static bool tellalorTrackOptions_NFT3LayerDetectHalfRes_get(HandleRef jarg1) { return O(jarg1).NFT3LayerDetectHalfRes; }
  internal static void tellalorTrackOptions_NFT3LayerEnableAreaBasedFilter_set(HandleRef jarg1, bool jarg2) { O(jarg1).NFT3LayerEnableAreaBasedFilter = jarg2; }
  internal static bool tellalorTrackOptions_NFT3LayerEnableAreaBasedFilter_get(HandleRef jarg1) { return O(jarg1).NFT3LayerEnableAreaBasedFilter; }

  // Object members: the setter copies the given object in (as a C++ assignment would), the getter
  // hands out the handle of the member itself.
  internal static void tellalorTrackOptions_NFT3LayerSpecifyObjModelFileName_set(HandleRef jarg1, HandleRef jarg2) {
    List<string> from = Deref<List<string>>(jarg2), to = O(jarg1).NFT3LayerSpecifyObjModelFileName;
    if (!ReferenceEquals(from, to)) { to.Clear(); to.AddRange(from); }
  }
  internal static IntPtr tellalorTrackOptions_NFT3LayerSpecifyObjModelFileName_get(HandleRef jarg1) { milpcTrackOptionsState s = O(jarg1); return s.MemberHandle(s.NFT3LayerSpecifyObjModelFileName); }

  internal static void tellalorTrackOptions_BootStrap_set(HandleRef jarg1, HandleRef jarg2) {
    List<object> from = Deref<List<object>>(jarg2), to = O(jarg1).BootStrap;
    if (!ReferenceEquals(from, to)) { to.Clear(); to.AddRange(from); }
  }
  internal static IntPtr tellalorTrackOptions_BootStrap_get(HandleRef jarg1) { milpcTrackOptionsState s = O(jarg1); return s.MemberHandle(s.BootStrap); }

  internal static void tellalorTrackOptions_PoseCalibration_set(HandleRef jarg1, bool jarg2) { O(jarg1).PoseCalibration = jarg2; }
  internal static bool tellalorTrackOptions_PoseCalibration_get(HandleRef jarg1) { return O(jarg1).PoseCalibration; }
  internal static void tellalorTrackOptions_CubeDistSqThreshold_set(HandleRef jarg1, float jarg2) { O(jarg1).CubeDistSqThreshold = jarg2; }
  internal static float tellalorTrackOptions_CubeDistSqThreshold_get(HandleRef jarg1) { return O(jarg1).CubeDistSqThreshold; }
  internal static void tellalorTrackOptions_NFTBasedMode_set(HandleRef jarg1, int jarg2) { O(jarg1).NFTBasedMode = jarg2; }
  internal static int tellalorTrackOptions_NFTBasedMode_get(HandleRef jarg1) { return O(jarg1).NFTBasedMode; }

  internal static void tellalorTrackOptions_NFTBasedDB_set(HandleRef jarg1, HandleRef jarg2) {
    milpcNFTBasedDBState from = Deref<milpcNFTBasedDBState>(jarg2), to = O(jarg1).NFTBasedDB;
    if (!ReferenceEquals(from, to)) to.CopyFrom(from);
  }
  internal static IntPtr tellalorTrackOptions_NFTBasedDB_get(HandleRef jarg1) { milpcTrackOptionsState s = O(jarg1); return s.MemberHandle(s.NFTBasedDB); }

  internal static void tellalorTrackOptions_NFTBasedDBMinKeyPts_set(HandleRef jarg1, int jarg2) { O(jarg1).NFTBasedDBMinKeyPts = jarg2; }
  internal static int tellalorTrackOptions_NFTBasedDBMinKeyPts_get(HandleRef jarg1) { return O(jarg1).NFTBasedDBMinKeyPts; }
  internal static void tellalorTrackOptions_QRLoadMinArea_set(HandleRef jarg1, double jarg2) { O(jarg1).QRLoadMinArea = jarg2; }
  internal static double tellalorTrackOptions_QRLoadMinArea_get(HandleRef jarg1) { return O(jarg1).QRLoadMinArea; }
  internal static void tellalorTrackOptions_MarkerLoadMinArea_set(HandleRef jarg1, double jarg2) { O(jarg1).MarkerLoadMinArea = jarg2; }
  internal static double tellalorTrackOptions_MarkerLoadMinArea_get(HandleRef jarg1) { return O(jarg1).MarkerLoadMinArea; }

  internal static void tellalorTrackOptions_VidRegParams_set(HandleRef jarg1, HandleRef jarg2) {
    milpcVidRegParamsState from = Deref<milpcVidRegParamsState>(jarg2), to = O(jarg1).VidRegParams;
    if (!ReferenceEquals(from, to)) to.CopyFrom(from);
  }
  internal static IntPtr tellalorTrackOptions_VidRegParams_get(HandleRef jarg1) { milpcTrackOptionsState s = O(jarg1); return s.MemberHandle(s.VidRegParams); }

  internal static void tellalorTrackOptions_FaceParams_set(HandleRef jarg1, HandleRef jarg2) {
    milpcFaceParamsState from = Deref<milpcFaceParamsState>(jarg2), to = O(jarg1).FaceParams;
    if (!ReferenceEquals(from, to)) to.CopyFrom(from);
  }
  internal static IntPtr tellalorTrackOptions_FaceParams_get(HandleRef jarg1) { milpcTrackOptionsState s = O(jarg1); return s.MemberHandle(s.FaceParams); }

  internal static void tellalorTrackOptions_GyroFilterWeight_set(HandleRef jarg1, double jarg2) { O(jarg1).GyroFilterWeight = jarg2; }
  internal static double tellalorTrackOptions_GyroFilterWeight_get(HandleRef jarg1) { return O(jarg1).GyroFilterWeight; }
  internal static void tellalorTrackOptions_CubeTopIdx_set(HandleRef jarg1, int jarg2) { O(jarg1).CubeTopIdx = jarg2; }
  internal static int tellalorTrackOptions_CubeTopIdx_get(HandleRef jarg1) { return O(jarg1).CubeTopIdx; }
  internal static void tellalorTrackOptions_MarkerFingerUseDeprecated_set(HandleRef jarg1, bool jarg2) { O(jarg1).MarkerFingerUseDeprecated = jarg2; }
  internal static bool tellalorTrackOptions_MarkerFingerUseDeprecated_get(HandleRef jarg1) { return O(jarg1).MarkerFingerUseDeprecated; }
  internal static void tellalorTrackOptions_FeatureTrackUseDeprecated_set(HandleRef jarg1, bool jarg2) { O(jarg1).FeatureTrackUseDeprecated = jarg2; }
  internal static bool tellalorTrackOptions_FeatureTrackUseDeprecated_get(HandleRef jarg1) { return O(jarg1).FeatureTrackUseDeprecated; }

  internal static void tellalorTrackOptions_Recognizer_set(HandleRef jarg1, HandleRef jarg2) {
    milpcRecognitionState from = Deref<milpcRecognitionState>(jarg2), to = O(jarg1).Recognizer;
    if (!ReferenceEquals(from, to)) to.CopyFrom(from);
  }
  internal static IntPtr tellalorTrackOptions_Recognizer_get(HandleRef jarg1) { milpcTrackOptionsState s = O(jarg1); return s.MemberHandle(s.Recognizer); }

  internal static void tellalorTrackOptions_IsColAR_set(HandleRef jarg1, bool jarg2) { O(jarg1).IsColAR = jarg2; }
  internal static bool tellalorTrackOptions_IsColAR_get(HandleRef jarg1) { return O(jarg1).IsColAR; }

  // tellalorTransform

  internal static IntPtr new_tellalorTransform() { return Register(new milpcTransformState()); }

  internal static void delete_tellalorTransform(HandleRef jarg1) {
    milpcTransformState s;
    lock (handles) {
      object o;
      handles.TryGetValue(jarg1.Handle, out o);
      s = o as milpcTransformState;
      handles.Remove(jarg1.Handle);
    }
    if (s != null) s.FreeMembers();
  }

  internal static IntPtr tellalorTransform_Data_get(HandleRef jarg1) { milpcTransformState s = Deref<milpcTransformState>(jarg1); return s.MemberHandle(s.Data); }

  /// <summary>
  /// Copies the 16 values of D into the transform.
  /// </summary>
  internal static void tellalorTransform_Set(HandleRef jarg1, HandleRef jarg2) {
    milpcTransformState s = Deref<milpcTransformState>(jarg1);
    if (jarg2.Handle == IntPtr.Zero) {
      SWIGPendingException.Set(new ArgumentNullException("D", "vecDbl const & type is null"));
      return;
    }
    List<double> d = Deref<List<double>>(jarg2);
    if (d.Count < s.Data.Length) {
      SWIGPendingException.Set(new ArgumentOutOfRangeException("D", d.Count, "a transform needs 16 values"));
      return;
    }
    d.CopyTo(0, s.Data, 0, s.Data.Length);
  }
}
