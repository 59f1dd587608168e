// Stand-in for the tracking SDK's binding: the wrappers of the option blocks an options object
// owns (NFT-based database, recognizer, video-region and face parameters, raw float/double
// arrays) and the small value types the scripts fill in (sub-marker, calibration, GPS location).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Common part of the wrappers over native objects reached through a handle.
/// </summary>
public abstract class milpcWrapper : IDisposable {
  protected HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal milpcWrapper() {
  }

  internal milpcWrapper(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(milpcWrapper obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal T State<T>() where T : class {
    return milpcPINVOKE.Deref<T>(swigCPtr);
  }

  ~milpcWrapper() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          milpcPINVOKE.Free(swigCPtr.Handle);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

/// <summary>
/// The NFT-based tracking database: pictures, QR-linked pictures and GPS-placed pictures.
/// </summary>
public class tellalorNFTBasedDB : milpcWrapper {
  internal tellalorNFTBasedDB(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  internal static HandleRef getCPtr(tellalorNFTBasedDB obj) {
    return milpcWrapper.getCPtr(obj);
  }

  public void SetGPSLoadThresholds(double LoadThreshold, double UnloadThreshold) {
    milpcNFTBasedDBState s = State<milpcNFTBasedDBState>();
    s.GPSLoadThreshold = LoadThreshold;
    s.GPSUnloadThreshold = UnloadThreshold;
  }

  public void AddNFT(string FileName, bool IsAsset) {
    State<milpcNFTBasedDBState>().Entries.Add(new milpcNFTBasedDBEntry { Kind = tellalorNFTBasedMode.TELLALOR_NFT_BASED_NFTDB, Path = FileName, IsAsset = IsAsset });
  }

  public void AddQR(string FileName, string QR, bool IsAsset) {
    State<milpcNFTBasedDBState>().Entries.Add(new milpcNFTBasedDBEntry { Kind = tellalorNFTBasedMode.TELLALOR_NFT_BASED_QR, Path = FileName, QR = QR, IsAsset = IsAsset });
  }

  public void AddGPSDD(string FileName, double LatDD, double LonDD, bool IsAsset) {
    State<milpcNFTBasedDBState>().Entries.Add(new milpcNFTBasedDBEntry { Kind = tellalorNFTBasedMode.TELLALOR_NFT_BASED_GPS, Path = FileName, Lat = LatDD, Lon = LonDD, IsAsset = IsAsset });
  }

  public void SetGPSCurrDD(double LatDD, double LonDD) {
    milpcNFTBasedDBState s = State<milpcNFTBasedDBState>();
    s.CurrLat = LatDD;
    s.CurrLon = LonDD;
  }

  /// <summary>
  /// Removes every entry; the GPS thresholds stay.
  /// </summary>
  public void Clear() {
    State<milpcNFTBasedDBState>().Entries.Clear();
  }
}

/// <summary>
/// The picture recognizer. Its model file lists the pictures it recognises, one path a line; the
/// line number (from 0) is the ID reported in milTrackResults.RecognitionID.
/// </summary>
public class tellalorRecognition : milpcWrapper {
  internal tellalorRecognition(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  internal static HandleRef getCPtr(tellalorRecognition obj) {
    return milpcWrapper.getCPtr(obj);
  }

  public void clearMarker() {
    milpcRecognitionState s = State<milpcRecognitionState>();
    s.ModelPath = null;
    s.Pictures.Clear();
  }

  /// <summary>
  /// Replaces the model with the file's pictures. A relative picture path is taken from the model
  /// file's folder. Returns false, leaving the model as it was, when the file cannot be read.
  /// </summary>
  public bool loadMarker(string FileName) {
    milpcRecognitionState s = State<milpcRecognitionState>();
    string[] lines;
    try {
      lines = File.ReadAllLines(FileName);
    } catch (IOException) {
      return false;
    } catch (UnauthorizedAccessException) {
      return false;
    }
    string folder = Path.GetDirectoryName(Path.GetFullPath(FileName));
    s.ModelPath = FileName;
    s.Pictures.Clear();
    foreach (string line in lines) {
      string p = line.Trim();
      s.Pictures.Add(p.Length == 0 || Path.IsPathRooted(p) ? p : Path.Combine(folder, p));
    }
    return true;
  }
}

public class tellalorVidRegParams : milpcWrapper {
  internal tellalorVidRegParams(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  internal static HandleRef getCPtr(tellalorVidRegParams obj) {
    return milpcWrapper.getCPtr(obj);
  }

  public void SetParamTrackMotion2(int DiffThreshold, double MinPercent, double MaxPercent, int Threshold, int Cooldown, int FlowTrack) {
    milpcVidRegParamsState s = State<milpcVidRegParamsState>();
    s.DiffThreshold = DiffThreshold; s.MinPercent = MinPercent; s.MaxPercent = MaxPercent;
    s.Threshold = Threshold; s.Cooldown = Cooldown; s.FlowTrack = FlowTrack;
  }
}

public class tellalorFaceParams : milpcWrapper {
  internal tellalorFaceParams(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  internal static HandleRef getCPtr(tellalorFaceParams obj) {
    return milpcWrapper.getCPtr(obj);
  }

  public void SetParams(int MinObjSize, int MaxObjSize, int MinNeighbours, float ScaleFactor, float FaceAdjust) {
    milpcFaceParamsState s = State<milpcFaceParamsState>();
    s.MinObjSize = MinObjSize; s.MaxObjSize = MaxObjSize; s.MinNeighbours = MinNeighbours;
    s.ScaleFactor = ScaleFactor; s.FaceAdjust = FaceAdjust;
  }
}

/// <summary>
/// Opaque pointer to native floats (the options' intrinsic and distortion parameters).
/// </summary>
public class SWIGTYPE_p_float {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_float(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_float() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_float obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

/// <summary>
/// Opaque pointer to native doubles (a transform's 16 values).
/// </summary>
public class SWIGTYPE_p_double {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_double(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_double() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_double obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

/// <summary>
/// Part of a page picture (ROI as fractions of the picture) and the page index it reports.
/// </summary>
public class tellalorSubMarker {
  public float roiX { get; set; }
  public float roiY { get; set; }
  public float roiWidth { get; set; }
  public float roiHeight { get; set; }
  public int pageIndex { get; set; }
}

/// <summary>
/// A 4x4 calibration transform, 16 values.
/// </summary>
public class CalibTransform {
  public float[] Data { get; } = new float[16];
}

public class milGPSLoc {
  public double Lat { get; set; }
  public double Lon { get; set; }
}
