/// <summary>
/// Managed handle to a native pose transform, with the same ownership and dispose rules as
/// tellalorTrackOptions.
/// </summary>
public class tellalorTransform : System.IDisposable {
  /// <summary>
  /// Reset to a zero handle once Dispose runs, after which the members below pass that zero handle
  /// to native code.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal tellalorTransform(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Allocates a new native transform and owns it.
  /// </summary>
  public tellalorTransform() : this(milpcPINVOKE.new_tellalorTransform(), true) {
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(tellalorTransform obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~tellalorTransform() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          milpcPINVOKE.delete_tellalorTransform(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Read-only: each read creates a new non-owning double-pointer wrapper over the returned
  /// address, or returns null for zero. It keeps no reference to this transform.
  /// </summary>
  public SWIGTYPE_p_double Data {
    get {
      System.IntPtr cPtr = milpcPINVOKE.tellalorTransform_Data_get(swigCPtr);
      SWIGTYPE_p_double ret = (cPtr == System.IntPtr.Zero) ? null : new SWIGTYPE_p_double(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// Hands the vector to native code by handle, and a null vector is sent as a zero handle.
  /// </summary>
  public void Set(vecDbl D) {
    milpcPINVOKE.tellalorTransform_Set(swigCPtr, vecDbl.getCPtr(D));
    // A native error recorded during Set is rethrown here as a managed exception right after the
    // call.
    if (milpcPINVOKE.SWIGPendingException.Pending) throw milpcPINVOKE.SWIGPendingException.Retrieve();
  }

}
