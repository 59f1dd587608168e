/// <summary>
/// Wraps one native tracking-options object so managed code can configure it, with every setter,
/// query and property forwarding straight to a milpcPINVOKE entry point along with the stored
/// handle. Nothing is cached on the managed side, so each read reflects the native state at the
/// moment of the call. A wrapper either owns its native object (public constructor) or only views
/// one (internal constructor with cMemoryOwn false). Only an owning wrapper deletes the object, at
/// most once, from Dispose or the finalizer. The Set* overload families push groups of related
/// settings, the TRACKOPT_IS_* methods query single conditions, and the properties read or write
/// individual native fields.
/// </summary>
public class tellalorTrackOptions : System.IDisposable {
  /// <summary>
  /// The native address paired with this wrapper. Because it is a HandleRef whose wrapper is this
  /// object, this object stays reachable for the length of each native call, so the finalizer
  /// cannot delete the native object while a call is still using it. Dispose replaces it with a
  /// zero handle.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper is responsible for deleting the native object. Dispose clears it
  /// before deleting, and it is protected so derived types can read or change ownership.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer without allocating. With cMemoryOwn true, deleting that
  /// pointer becomes this wrapper's job in Dispose. With false, the pointer is only viewed, as with
  /// the wrappers the property getters below create.
  /// </summary>
  internal tellalorTrackOptions(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Allocates a fresh native object and takes ownership of it, so it is deleted when this wrapper
  /// is disposed or finalized.
  /// </summary>
  public tellalorTrackOptions() : this(milpcPINVOKE.new_tellalorTrackOptions(), true) {
  }

  /// <summary>
  /// Gives other wrappers the handle to pass into native calls. A null wrapper maps to a zero
  /// handle instead of throwing, so native code receives a null pointer. A disposed wrapper also
  /// yields a zero handle, because Dispose resets swigCPtr.
  /// </summary>
  internal static System.Runtime.InteropServices.HandleRef getCPtr(tellalorTrackOptions obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Covers wrappers that are never disposed explicitly: the finalizer runs the same Dispose, so an
  /// owned native object is still freed when the wrapper is collected.
  /// </summary>
  ~tellalorTrackOptions() {
    Dispose();
  }

  /// <summary>
  /// After the first call the handle is zero, so later calls skip the delete and only repeat the
  /// SuppressFinalize. From then on every forwarding member passes a zero handle to native code.
  /// </summary>
  public virtual void Dispose() {
    // Locking the wrapper means two threads calling Dispose at the same time cannot both see a
    // non-zero handle and both issue the delete.
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        // A non-owning view only drops its handle; the native object it pointed to is left alone.
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so no later path through this method can issue
          // a second delete for the same pointer.
          swigCMemOwn = false;
          milpcPINVOKE.delete_tellalorTrackOptions(swigCPtr);
        }
        // The zero handle is what the check above and getCPtr use to recognise a disposed wrapper.
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      // This runs whether or not anything was freed, since once Dispose has run the finalizer has
      // nothing left to do.
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Passes the track and debug option words to native code in one call. The TRACKOPT_IS_* queries
  /// below read from the native object afterwards, not from these arguments.
  /// </summary>
  public void UpdateTrackOptions(int TrackOptions, int DebugOptions) {
    milpcPINVOKE.tellalorTrackOptions_UpdateTrackOptions(swigCPtr, TrackOptions, DebugOptions);
  }

  /// <summary>
  /// Clear acts only on the native object; this wrapper keeps its handle and its ownership flag.
  /// </summary>
  public void Clear() {
    milpcPINVOKE.tellalorTrackOptions_Clear(swigCPtr);
  }

  /// <summary>
  /// Each SetAdaptiveThresholdParam overload calls its own native entry point. A parameter that is
  /// left out is not sent at all, so its value is chosen on the native side. Every Set* overload
  /// family below follows the same pattern.
  /// </summary>
  public void SetAdaptiveThresholdParam(int BlockSize, int Param1) {
    milpcPINVOKE.tellalorTrackOptions_SetAdaptiveThresholdParam__SWIG_0(swigCPtr, BlockSize, Param1);
  }

  /// <summary>
  /// Only BlockSize is sent here; Param1 is not passed through this entry point.
  /// </summary>
  public void SetAdaptiveThresholdParam(int BlockSize) {
    milpcPINVOKE.tellalorTrackOptions_SetAdaptiveThresholdParam__SWIG_1(swigCPtr, BlockSize);
  }

  /// <summary>
  /// Sends no values, so both adaptive-threshold settings are left to the native entry point.
  /// </summary>
  public void SetAdaptiveThresholdParam() {
    milpcPINVOKE.tellalorTrackOptions_SetAdaptiveThresholdParam__SWIG_2(swigCPtr);
  }

  /// <summary>
  /// The seven overloads drop parameters from the right, so only trailing arguments can be omitted.
  /// For example, setting UseFAST means also passing MarkerMinCrossCorr, FeatureQuality,
  /// FeaturePtsMinDist, FeatureBlockSize and UseNormalFilter.
  /// </summary>
  public void SetFeatureTrackParam(double MarkerMinCrossCorr, double FeatureQuality, int FeaturePtsMinDist, int FeatureBlockSize, bool UseNormalFilter, bool UseFAST) {
    milpcPINVOKE.tellalorTrackOptions_SetFeatureTrackParam__SWIG_0(swigCPtr, MarkerMinCrossCorr, FeatureQuality, FeaturePtsMinDist, FeatureBlockSize, UseNormalFilter, UseFAST);
  }

  public void SetFeatureTrackParam(double MarkerMinCrossCorr, double FeatureQuality, int FeaturePtsMinDist, int FeatureBlockSize, bool UseNormalFilter) {
    milpcPINVOKE.tellalorTrackOptions_SetFeatureTrackParam__SWIG_1(swigCPtr, MarkerMinCrossCorr, FeatureQuality, FeaturePtsMinDist, FeatureBlockSize, UseNormalFilter);
  }

  public void SetFeatureTrackParam(double MarkerMinCrossCorr, double FeatureQuality, int FeaturePtsMinDist, int FeatureBlockSize) {
    milpcPINVOKE.tellalorTrackOptions_SetFeatureTrackParam__SWIG_2(swigCPtr, MarkerMinCrossCorr, FeatureQuality, FeaturePtsMinDist, FeatureBlockSize);
  }

  public void SetFeatureTrackParam(double MarkerMinCrossCorr, double FeatureQuality, int FeaturePtsMinDist) {
    milpcPINVOKE.tellalorTrackOptions_SetFeatureTrackParam__SWIG_3(swigCPtr, MarkerMinCrossCorr, FeatureQuality, FeaturePtsMinDist);
  }

  public void SetFeatureTrackParam(double MarkerMinCrossCorr, double FeatureQuality) {
    milpcPINVOKE.tellalorTrackOptions_SetFeatureTrackParam__SWIG_4(swigCPtr, MarkerMinCrossCorr, FeatureQuality);
  }

  /// <summary>
  /// MarkerMinCrossCorr is the only value that can be set alone through this family. To change
  /// FeatureQuality by itself, use the FeatureQuality property instead.
  /// </summary>
  public void SetFeatureTrackParam(double MarkerMinCrossCorr) {
    milpcPINVOKE.tellalorTrackOptions_SetFeatureTrackParam__SWIG_5(swigCPtr, MarkerMinCrossCorr);
  }

  /// <summary>
  /// With no arguments, the native entry point decides every feature-track value itself.
  /// </summary>
  public void SetFeatureTrackParam() {
    milpcPINVOKE.tellalorTrackOptions_SetFeatureTrackParam__SWIG_6(swigCPtr);
  }

  /// <summary>
  /// ExpandContour is a double while the two Canny thresholds are ints. Passing CannyThreshHigh
  /// requires passing CannyThreshLow too.
  /// </summary>
  public void SetLineFitParam(double ExpandContour, int CannyThreshLow, int CannyThreshHigh) {
    milpcPINVOKE.tellalorTrackOptions_SetLineFitParam__SWIG_0(swigCPtr, ExpandContour, CannyThreshLow, CannyThreshHigh);
  }

  public void SetLineFitParam(double ExpandContour, int CannyThreshLow) {
    milpcPINVOKE.tellalorTrackOptions_SetLineFitParam__SWIG_1(swigCPtr, ExpandContour, CannyThreshLow);
  }

  public void SetLineFitParam(double ExpandContour) {
    milpcPINVOKE.tellalorTrackOptions_SetLineFitParam__SWIG_2(swigCPtr, ExpandContour);
  }

  public void SetLineFitParam() {
    milpcPINVOKE.tellalorTrackOptions_SetLineFitParam__SWIG_3(swigCPtr);
  }

  /// <summary>
  /// Type is the first parameter and the only required one in every overload with arguments, so the
  /// UseSkinColor and CB* values can only be set together with a track type.
  /// </summary>
  public void SetNFTFingerParam(tellalorNFTFingerTrackType Type, bool UseSkinColor, int CBFramesToTrain, bool CBUpdateCB) {
    // The enum is sent as its underlying int value, which is how every enum parameter in this
    // class reaches native code.
    milpcPINVOKE.tellalorTrackOptions_SetNFTFingerParam__SWIG_0(swigCPtr, (int)Type, UseSkinColor, CBFramesToTrain, CBUpdateCB);
  }

  public void SetNFTFingerParam(tellalorNFTFingerTrackType Type, bool UseSkinColor, int CBFramesToTrain) {
    milpcPINVOKE.tellalorTrackOptions_SetNFTFingerParam__SWIG_1(swigCPtr, (int)Type, UseSkinColor, CBFramesToTrain);
  }

  public void SetNFTFingerParam(tellalorNFTFingerTrackType Type, bool UseSkinColor) {
    milpcPINVOKE.tellalorTrackOptions_SetNFTFingerParam__SWIG_2(swigCPtr, (int)Type, UseSkinColor);
  }

  public void SetNFTFingerParam(tellalorNFTFingerTrackType Type) {
    milpcPINVOKE.tellalorTrackOptions_SetNFTFingerParam__SWIG_3(swigCPtr, (int)Type);
  }

  /// <summary>
  /// The parameterless form sends nothing, including no track type.
  /// </summary>
  public void SetNFTFingerParam() {
    milpcPINVOKE.tellalorTrackOptions_SetNFTFingerParam__SWIG_4(swigCPtr);
  }

  /// <summary>
  /// Both values go through as int. The BCHMinNumMarkers property below is typed ulong, so a value
  /// read there needs a cast to be passed back through this method.
  /// </summary>
  public void SetBarcodeParams(int Size, int MinNumMarkers) {
    milpcPINVOKE.tellalorTrackOptions_SetBarcodeParams__SWIG_0(swigCPtr, Size, MinNumMarkers);
  }

  public void SetBarcodeParams(int Size) {
    milpcPINVOKE.tellalorTrackOptions_SetBarcodeParams__SWIG_1(swigCPtr, Size);
  }

  public void SetBarcodeParams() {
    milpcPINVOKE.tellalorTrackOptions_SetBarcodeParams__SWIG_2(swigCPtr);
  }

  /// <summary>
  /// The threshold is sent as a float. The parameterless overload calls a distinct native entry
  /// point, so it is not the same as passing 0.
  /// </summary>
  public void SetCubeDistSqThreshold(float Threshold) {
    milpcPINVOKE.tellalorTrackOptions_SetCubeDistSqThreshold__SWIG_0(swigCPtr, Threshold);
  }

  public void SetCubeDistSqThreshold() {
    milpcPINVOKE.tellalorTrackOptions_SetCubeDistSqThreshold__SWIG_1(swigCPtr);
  }

  /// <summary>
  /// Mode is cast to int for the native call, and MinKeyPts can only be given together with a Mode.
  /// </summary>
  public void SetNFTBasedParams(tellalorNFTBasedMode Mode, int MinKeyPts) {
    milpcPINVOKE.tellalorTrackOptions_SetNFTBasedParams__SWIG_0(swigCPtr, (int)Mode, MinKeyPts);
  }

  public void SetNFTBasedParams(tellalorNFTBasedMode Mode) {
    milpcPINVOKE.tellalorTrackOptions_SetNFTBasedParams__SWIG_1(swigCPtr, (int)Mode);
  }

  public void SetNFTBasedParams() {
    milpcPINVOKE.tellalorTrackOptions_SetNFTBasedParams__SWIG_2(swigCPtr);
  }

  /// <summary>
  /// Sends the vector by handle; a null vector becomes a zero handle through getCPtr.
  /// </summary>
  public void SetNFT3LayerObjModelPath(vecString Model) {
    milpcPINVOKE.tellalorTrackOptions_SetNFT3LayerObjModelPath(swigCPtr, vecString.getCPtr(Model));
    // The native call can record an exception instead of returning an error, and it is rethrown
    // here so it surfaces in managed code right after the call. This is the only method in this
    // class that checks for one.
    if (milpcPINVOKE.SWIGPendingException.Pending) throw milpcPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the option word as uint through its own native getter, whereas the TrackOptions
  /// property reads an int through a separate getter.
  /// </summary>
  public uint GetTrackOptions() {
    uint ret = milpcPINVOKE.tellalorTrackOptions_GetTrackOptions(swigCPtr);
    return ret;
  }

  public uint GetDebugOptions() {
    uint ret = milpcPINVOKE.tellalorTrackOptions_GetDebugOptions(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Each TRACKOPT_IS_* method asks the native object about one condition on every call. Nothing is
  /// cached here, so repeated calls cost a native transition each, and each result reflects
  /// whatever native state exists at that moment.
  /// </summary>
  public bool TRACKOPT_IS_MIRROR() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_MIRROR(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_ADAPTIVETHRESHOLD() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_ADAPTIVETHRESHOLD(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_HIST_THRESHOLD() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_HIST_THRESHOLD(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_MODEL_BASED_THRESH() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_MODEL_BASED_THRESH(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_TRACK_NORMAL() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_TRACK_NORMAL(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_TRACK_NFT_BASED() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_TRACK_NFT_BASED(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_TRACK_FINGER() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_TRACK_FINGER(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_TRACK_OPTICAL_FLOW() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_TRACK_OPTICAL_FLOW(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_LINEFIT() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_LINEFIT(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_CAMCALIBFROMMARKER() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_CAMCALIBFROMMARKER(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_FINDDISTORTEDMARKER() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_FINDDISTORTEDMARKER(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_INVERT_MARKER_COLOR() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_INVERT_MARKER_COLOR(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The TRACKOPT_IS_DEBUG_* queries work the same way: one native call per query and no managed
  /// state.
  /// </summary>
  public bool TRACKOPT_IS_DEBUG_ADAPTIVETHRESHOLD() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_ADAPTIVETHRESHOLD(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_HIST_EQUALIZED() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_HIST_EQUALIZED(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_MODEL_BASED_THRESH() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_MODEL_BASED_THRESH(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_TRACK_NORMAL() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_TRACK_NORMAL(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_TRACK_NFT_BASED() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_TRACK_NFT_BASED(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_TRACK_FINGER() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_TRACK_FINGER(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_FEATURETRACK() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_FEATURETRACK(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_LINEFIT() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_LINEFIT(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_CAMCALIBFROMMARKER() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_CAMCALIBFROMMARKER(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_FINDDISTORTEDMARKER() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_FINDDISTORTEDMARKER(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_CONTOURS() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_CONTOURS(swigCPtr);
    return ret;
  }

  public bool TRACKOPT_IS_DEBUG_CUBE_FACES() {
    bool ret = milpcPINVOKE.tellalorTrackOptions_TRACKOPT_IS_DEBUG_CUBE_FACES(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The properties from here on read and write single native fields directly. A setter forwards
  /// exactly the value given, with no range or consistency check on the managed side.
  /// </summary>
  public int TrackOptions {
    set {
      milpcPINVOKE.tellalorTrackOptions_TrackOptions_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_TrackOptions_get(swigCPtr);
      return ret;
    } 
  }

  public int DebugOptions {
    set {
      milpcPINVOKE.tellalorTrackOptions_DebugOptions_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_DebugOptions_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// TrackMode is a plain int here; no enum constrains which values can be stored.
  /// </summary>
  public int TrackMode {
    set {
      milpcPINVOKE.tellalorTrackOptions_TrackMode_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_TrackMode_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// The rotation and translation filter weights are separate doubles, and nothing here keeps them
  /// in any range or ties one to the other.
  /// </summary>
  public double FilterRotWeight {
    set {
      milpcPINVOKE.tellalorTrackOptions_FilterRotWeight_set(swigCPtr, value);
    } 
    get {
      double ret = milpcPINVOKE.tellalorTrackOptions_FilterRotWeight_get(swigCPtr);
      return ret;
    } 
  }

  public double FilterTransWeight {
    set {
      milpcPINVOKE.tellalorTrackOptions_FilterTransWeight_set(swigCPtr, value);
    } 
    get {
      double ret = milpcPINVOKE.tellalorTrackOptions_FilterTransWeight_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// These two fields can also be set together through SetAdaptiveThresholdParam. Assigning them
  /// one at a time here sends explicit values rather than leaving any to the native side.
  /// </summary>
  public int AdaptThresBlockSize {
    set {
      milpcPINVOKE.tellalorTrackOptions_AdaptThresBlockSize_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_AdaptThresBlockSize_get(swigCPtr);
      return ret;
    } 
  }

  public int AdaptThresParam1 {
    set {
      milpcPINVOKE.tellalorTrackOptions_AdaptThresParam1_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_AdaptThresParam1_get(swigCPtr);
      return ret;
    } 
  }

  public double MarkerMinCrossCorr {
    set {
      milpcPINVOKE.tellalorTrackOptions_MarkerMinCrossCorr_set(swigCPtr, value);
    } 
    get {
      double ret = milpcPINVOKE.tellalorTrackOptions_MarkerMinCrossCorr_get(swigCPtr);
      return ret;
    } 
  }

  public double FeatureQuality {
    set {
      milpcPINVOKE.tellalorTrackOptions_FeatureQuality_set(swigCPtr, value);
    } 
    get {
      double ret = milpcPINVOKE.tellalorTrackOptions_FeatureQuality_get(swigCPtr);
      return ret;
    } 
  }

  public int FeaturePtsMinDist {
    set {
      milpcPINVOKE.tellalorTrackOptions_FeaturePtsMinDist_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_FeaturePtsMinDist_get(swigCPtr);
      return ret;
    } 
  }

  public int FeatureBlockSize {
    set {
      milpcPINVOKE.tellalorTrackOptions_FeatureBlockSize_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_FeatureBlockSize_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// UseNormalFilter and UseFAST are the trailing values of SetFeatureTrackParam's longest
  /// overload, and setting them here avoids passing the four values before them.
  /// </summary>
  public bool UseNormalFilter {
    set {
      milpcPINVOKE.tellalorTrackOptions_UseNormalFilter_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_UseNormalFilter_get(swigCPtr);
      return ret;
    } 
  }

  public bool UseFAST {
    set {
      milpcPINVOKE.tellalorTrackOptions_UseFAST_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_UseFAST_get(swigCPtr);
      return ret;
    } 
  }

  public double ExpandContour {
    set {
      milpcPINVOKE.tellalorTrackOptions_ExpandContour_set(swigCPtr, value);
    } 
    get {
      double ret = milpcPINVOKE.tellalorTrackOptions_ExpandContour_get(swigCPtr);
      return ret;
    } 
  }

  public int CannyThreshLow {
    set {
      milpcPINVOKE.tellalorTrackOptions_CannyThreshLow_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_CannyThreshLow_get(swigCPtr);
      return ret;
    } 
  }

  public int CannyThreshHigh {
    set {
      milpcPINVOKE.tellalorTrackOptions_CannyThreshHigh_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_CannyThreshHigh_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// The setter casts the enum to int. The getter casts the returned int back without validation,
  /// so an int the enum does not define comes back as an unnamed enum value rather than an error.
  /// </summary>
  public tellalorNFTFingerTrackType NFTFingerType {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFTFingerType_set(swigCPtr, (int)value);
    } 
    get {
      tellalorNFTFingerTrackType ret = (tellalorNFTFingerTrackType)milpcPINVOKE.tellalorTrackOptions_NFTFingerType_get(swigCPtr);
      return ret;
    } 
  }

  public bool NFTFingerUseSkinColor {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFTFingerUseSkinColor_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_NFTFingerUseSkinColor_get(swigCPtr);
      return ret;
    } 
  }

  public int NFTFingerCBFramesToTrain {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFTFingerCBFramesToTrain_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_NFTFingerCBFramesToTrain_get(swigCPtr);
      return ret;
    } 
  }

  public bool NFTFingerCBUpdateCB {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFTFingerCBUpdateCB_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_NFTFingerCBUpdateCB_get(swigCPtr);
      return ret;
    } 
  }

  public int BCHSize {
    set {
      milpcPINVOKE.tellalorTrackOptions_BCHSize_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_BCHSize_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// This is the only ulong field in the class; mixing it with int values requires an explicit
  /// cast.
  /// </summary>
  public ulong BCHMinNumMarkers {
    set {
      milpcPINVOKE.tellalorTrackOptions_BCHMinNumMarkers_set(swigCPtr, value);
    } 
    get {
      ulong ret = milpcPINVOKE.tellalorTrackOptions_BCHMinNumMarkers_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// These two flags are ordinary stored bools on the managed side, and assigning one does not
  /// trigger any calculation here.
  /// </summary>
  public bool UndistortValuesCalculated {
    set {
      milpcPINVOKE.tellalorTrackOptions_UndistortValuesCalculated_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_UndistortValuesCalculated_get(swigCPtr);
      return ret;
    } 
  }

  public bool UndistortMapCalculated {
    set {
      milpcPINVOKE.tellalorTrackOptions_UndistortMapCalculated_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_UndistortMapCalculated_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Exposes an opaque float pointer, not an array. The getter wraps the native address without
  /// owning it and returns null when the address is zero.
  /// </summary>
  public SWIGTYPE_p_float IntrinsicParams {
    set {
      // The setter passes the wrapper's address to native code, and a null value becomes a zero
      // pointer.
      milpcPINVOKE.tellalorTrackOptions_IntrinsicParams_set(swigCPtr, SWIGTYPE_p_float.getCPtr(value));
    } 
    get {
      System.IntPtr cPtr = milpcPINVOKE.tellalorTrackOptions_IntrinsicParams_get(swigCPtr);
      SWIGTYPE_p_float ret = (cPtr == System.IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// Uses the same pointer handling as IntrinsicParams: a non-owning wrapper on read and a raw
  /// address on write.
  /// </summary>
  public SWIGTYPE_p_float DistortionParams {
    set {
      milpcPINVOKE.tellalorTrackOptions_DistortionParams_set(swigCPtr, SWIGTYPE_p_float.getCPtr(value));
    } 
    get {
      System.IntPtr cPtr = milpcPINVOKE.tellalorTrackOptions_DistortionParams_get(swigCPtr);
      SWIGTYPE_p_float ret = (cPtr == System.IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
      return ret;
    } 
  }

  public bool NFT3LayerSimulateTilts {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFT3LayerSimulateTilts_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_NFT3LayerSimulateTilts_get(swigCPtr);
      return ret;
    } 
  }

  public bool NFT3LayerDetectHalfRes {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFT3LayerDetectHalfRes_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_NFT3LayerDetectHalfRes_get(swigCPtr);
      return ret;
    } 
  }

  public bool NFT3LayerEnableAreaBasedFilter {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFT3LayerEnableAreaBasedFilter_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_NFT3LayerEnableAreaBasedFilter_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Returns a non-owning view of the native vector. Disposing it frees nothing, and it keeps no
  /// reference to this options object.
  /// </summary>
  public vecString NFT3LayerSpecifyObjModelFileName {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFT3LayerSpecifyObjModelFileName_set(swigCPtr, vecString.getCPtr(value));
    } 
    get {
      System.IntPtr cPtr = milpcPINVOKE.tellalorTrackOptions_NFT3LayerSpecifyObjModelFileName_get(swigCPtr);
      // A new wrapper is created on every read, so two reads give two distinct managed objects
      // over the same returned address.
      vecString ret = (cPtr == System.IntPtr.Zero) ? null : new vecString(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// The bootstrap vector follows the same non-owning, new-wrapper-per-read pattern, with null for
  /// a zero address.
  /// </summary>
  public vecNFTBootStrap BootStrap {
    set {
      milpcPINVOKE.tellalorTrackOptions_BootStrap_set(swigCPtr, vecNFTBootStrap.getCPtr(value));
    } 
    get {
      System.IntPtr cPtr = milpcPINVOKE.tellalorTrackOptions_BootStrap_get(swigCPtr);
      vecNFTBootStrap ret = (cPtr == System.IntPtr.Zero) ? null : new vecNFTBootStrap(cPtr, false);
      return ret;
    } 
  }

  public bool PoseCalibration {
    set {
      milpcPINVOKE.tellalorTrackOptions_PoseCalibration_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_PoseCalibration_get(swigCPtr);
      return ret;
    } 
  }

  public float CubeDistSqThreshold {
    set {
      milpcPINVOKE.tellalorTrackOptions_CubeDistSqThreshold_set(swigCPtr, value);
    } 
    get {
      float ret = milpcPINVOKE.tellalorTrackOptions_CubeDistSqThreshold_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// The enum is cast to int and back in the same way as NFTFingerType, with the same lack of
  /// validation on read.
  /// </summary>
  public tellalorNFTBasedMode NFTBasedMode {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFTBasedMode_set(swigCPtr, (int)value);
    } 
    get {
      tellalorNFTBasedMode ret = (tellalorNFTBasedMode)milpcPINVOKE.tellalorTrackOptions_NFTBasedMode_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// NFTBasedDB, VidRegParams, FaceParams and Recognizer all return a new non-owning wrapper per
  /// read, or null for a zero address. Their setters pass the given wrapper's handle, or a zero
  /// handle for null.
  /// </summary>
  public tellalorNFTBasedDB NFTBasedDB {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFTBasedDB_set(swigCPtr, tellalorNFTBasedDB.getCPtr(value));
    } 
    get {
      System.IntPtr cPtr = milpcPINVOKE.tellalorTrackOptions_NFTBasedDB_get(swigCPtr);
      tellalorNFTBasedDB ret = (cPtr == System.IntPtr.Zero) ? null : new tellalorNFTBasedDB(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// MinKeyPts can be set here independently, whereas SetNFTBasedParams accepts it only together
  /// with a Mode.
  /// </summary>
  public int NFTBasedDBMinKeyPts {
    set {
      milpcPINVOKE.tellalorTrackOptions_NFTBasedDBMinKeyPts_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_NFTBasedDBMinKeyPts_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// QRLoadMinArea and MarkerLoadMinArea are doubles forwarded unchanged in both directions.
  /// </summary>
  public double QRLoadMinArea {
    set {
      milpcPINVOKE.tellalorTrackOptions_QRLoadMinArea_set(swigCPtr, value);
    } 
    get {
      double ret = milpcPINVOKE.tellalorTrackOptions_QRLoadMinArea_get(swigCPtr);
      return ret;
    } 
  }

  public double MarkerLoadMinArea {
    set {
      milpcPINVOKE.tellalorTrackOptions_MarkerLoadMinArea_set(swigCPtr, value);
    } 
    get {
      double ret = milpcPINVOKE.tellalorTrackOptions_MarkerLoadMinArea_get(swigCPtr);
      return ret;
    } 
  }

  public tellalorVidRegParams VidRegParams {
    set {
      milpcPINVOKE.tellalorTrackOptions_VidRegParams_set(swigCPtr, tellalorVidRegParams.getCPtr(value));
    } 
    get {
      System.IntPtr cPtr = milpcPINVOKE.tellalorTrackOptions_VidRegParams_get(swigCPtr);
      tellalorVidRegParams ret = (cPtr == System.IntPtr.Zero) ? null : new tellalorVidRegParams(cPtr, false);
      return ret;
    } 
  }

  public tellalorFaceParams FaceParams {
    set {
      milpcPINVOKE.tellalorTrackOptions_FaceParams_set(swigCPtr, tellalorFaceParams.getCPtr(value));
    } 
    get {
      System.IntPtr cPtr = milpcPINVOKE.tellalorTrackOptions_FaceParams_get(swigCPtr);
      tellalorFaceParams ret = (cPtr == System.IntPtr.Zero) ? null : new tellalorFaceParams(cPtr, false);
      return ret;
    } 
  }

  public double GyroFilterWeight {
    set {
      milpcPINVOKE.tellalorTrackOptions_GyroFilterWeight_set(swigCPtr, value);
    } 
    get {
      double ret = milpcPINVOKE.tellalorTrackOptions_GyroFilterWeight_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// An int forwarded as is; the managed side enforces no index range.
  /// </summary>
  public int CubeTopIdx {
    set {
      milpcPINVOKE.tellalorTrackOptions_CubeTopIdx_set(swigCPtr, value);
    } 
    get {
      int ret = milpcPINVOKE.tellalorTrackOptions_CubeTopIdx_get(swigCPtr);
      return ret;
    } 
  }

  public bool MarkerFingerUseDeprecated {
    set {
      milpcPINVOKE.tellalorTrackOptions_MarkerFingerUseDeprecated_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_MarkerFingerUseDeprecated_get(swigCPtr);
      return ret;
    } 
  }

  public bool FeatureTrackUseDeprecated {
    set {
      milpcPINVOKE.tellalorTrackOptions_FeatureTrackUseDeprecated_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_FeatureTrackUseDeprecated_get(swigCPtr);
      return ret;
    } 
  }

  public tellalorRecognition Recognizer {
    set {
      milpcPINVOKE.tellalorTrackOptions_Recognizer_set(swigCPtr, tellalorRecognition.getCPtr(value));
    } 
    get {
      System.IntPtr cPtr = milpcPINVOKE.tellalorTrackOptions_Recognizer_get(swigCPtr);
      tellalorRecognition ret = (cPtr == System.IntPtr.Zero) ? null : new tellalorRecognition(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// Like every property above, this one touches only native state; the managed wrapper holds
  /// nothing but the handle and ownership flag.
  /// </summary>
  public bool IsColAR {
    set {
      milpcPINVOKE.tellalorTrackOptions_IsColAR_set(swigCPtr, value);
    } 
    get {
      bool ret = milpcPINVOKE.tellalorTrackOptions_IsColAR_get(swigCPtr);
      return ret;
    } 
  }

}
