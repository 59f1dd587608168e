// Stand-in for the tracking SDK's binding: the result structures MILThread_RequestImg fills
// (milTrackResults with one milFrameSetResult per registered frame set, and what the other
// trackers report).

/// <summary>
/// Pixel size (marker size, camera resolution).
/// </summary>
public class milSize {
  public int Width { get; set; }
  public int Height { get; set; }
}

public class milPoint2D {
  public double x { get; set; }
  public double y { get; set; }
}

public class milPoint3D {
  public double X { get; set; }
  public double Y { get; set; }
  public double Z { get; set; }
}

/// <summary>
/// Rotation quaternion; r is the real part.
/// </summary>
public class milQuaternion {
  public double r { get; set; }
  public double i { get; set; }
  public double j { get; set; }
  public double k { get; set; }
}

/// <summary>
/// A pose in the tracker's camera frame (x right, y down, z forward).
/// </summary>
public class milPose {
  public milPoint3D Pos { get; set; } = new milPoint3D();
  public milQuaternion Rot { get; set; } = new milQuaternion();
}

public class milMarkerEvents {
  /// <summary>
  /// Indices of the cubes near this one.
  /// </summary>
  public vecInt CubeIndexNearEvent { get; set; } = new vecInt();
  /// <summary>
  /// The cube face on top, -1 when none.
  /// </summary>
  public int TopFace { get; set; } = -1;
}

/// <summary>
/// What one processed frame found of one registered frame set.
/// </summary>
public class milFrameSetResult {
  public bool FoundFlag { get; set; }
  /// <summary>
  /// Page index of the found picture (a sub-marker's pageIndex when it has one), -1 when none.
  /// </summary>
  public int PageIdx { get; set; } = -1;
  public vecSize MarkerSize { get; set; } = new vecSize();
  public milMarkerEvents MarkerEvents { get; set; } = new milMarkerEvents();
  /// <summary>
  /// One pose per cube face.
  /// </summary>
  public vecPose MarkerT { get; set; } = new vecPose();
  public milPose FrameT { get; set; } = new milPose();
  public bool FingerActivatedFlag { get; set; }
  public milPoint2D FingerPos { get; set; } = new milPoint2D();
  public int FingerRegionIdx { get; set; } = -1;
  /// <summary>
  /// The found picture's four corners in camera pixels.
  /// </summary>
  public vecPoint2D Corners { get; set; } = new vecPoint2D();
}

public class tellalorVidActivatedRegion {
  public int SequenceIdx { get; set; }
  public int RegionIdx { get; set; }
  public int Dir { get; set; }
}

public class tellalorFaceResult {
  public int ID { get; set; }
  public milPoint2D Pos { get; set; } = new milPoint2D();
  public double Size { get; set; }
  public milPoint3D Pos3D { get; set; } = new milPoint3D();
}

public class tellalorFaceResults {
  public vecFaceResult Results { get; set; } = new vecFaceResult();
}

public class tellalorNFTStats {
  public int Matches { get; set; }
  public double Coverage { get; set; }
  public double Overall { get; set; }
}

public class tellalorFace3DResult {
  /// <summary>
  /// Number of landmark points of the 3D face model.
  /// </summary>
  public const int NumPoints = 29;

  public bool Found { get; set; }
  public milPoint3D Pos { get; set; } = new milPoint3D();
  public milQuaternion Rot { get; set; } = new milQuaternion();
  public vecPoint3D Face3DPts { get; set; } = NewPoints();

  private static vecPoint3D NewPoints() {
    vecPoint3D pts = new vecPoint3D();
    for (int n = 0; n < NumPoints; n++) pts.Add(new milPoint3D());
    return pts;
  }
}

/// <summary>
/// Everything one MILThread_RequestImg call reports. IsNew is false when no frame was processed.
/// </summary>
public class milTrackResults {
  public bool IsNew { get; set; }
  public vecResult Vec { get; set; } = new vecResult();
  /// <summary>
  /// Recognizer model line of the recognised picture, -1 when none.
  /// </summary>
  public int RecognitionID { get; set; } = -1;
  public vecUChar QRID { get; set; } = new vecUChar();
  public vecUChar BarcodeID { get; set; } = new vecUChar();
  public vecVidActivatedRegion VidReg { get; set; } = new vecVidActivatedRegion();
  public tellalorFaceResults Faces { get; set; } = new tellalorFaceResults();
  public milPoint3D GyroStabDisplacement { get; set; } = new milPoint3D();
  public tellalorNFTStats Stats { get; set; } = new tellalorNFTStats();
  public tellalorFace3DResult Face3D { get; set; } = new tellalorFace3DResult();
}
