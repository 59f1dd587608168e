// Stand-in for the tracking SDK's binding: the std::vector wrappers (vecString, vecDbl, vecFlt,
// vecUChar, vecResult, ...). Each holds its elements as a managed list; a vector passed to the
// native side gets a handle to that list, and a wrapper built from a handle uses the same list.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class milpcVector<T> : milpcWrapper {
  private readonly List<T> items;

  internal milpcVector(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
    items = milpcPINVOKE.Deref<List<T>>(cPtr);
  }

  /// <summary>
  /// A new vector is registered with the native side only when it is first passed there.
  /// </summary>
  public milpcVector() {
    items = new List<T>();
  }

  internal static HandleRef getCPtr(milpcVector<T> obj) {
    if (obj == null) return new HandleRef(null, IntPtr.Zero);
    lock (obj) {
      if (obj.swigCPtr.Handle == IntPtr.Zero) {
        obj.swigCPtr = new HandleRef(obj, milpcPINVOKE.Register(obj.items));
        obj.swigCMemOwn = true;
      }
      return obj.swigCPtr;
    }
  }

  public int Count {
    get { return items.Count; }
  }

  public int Capacity {
    get { return items.Capacity; }
  }

  public T this[int index] {
    get { return items[index]; }
    set { items[index] = value; }
  }

  public void Add(T x) {
    items.Add(x);
  }

  public void Clear() {
    items.Clear();
  }
}

public class vecString : milpcVector<string> {
  internal vecString(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public vecString() {
  }

  internal static HandleRef getCPtr(vecString obj) {
    return milpcVector<string>.getCPtr(obj);
  }
}

public class vecDbl : milpcVector<double> {
  internal vecDbl(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public vecDbl() {
  }

  internal static HandleRef getCPtr(vecDbl obj) {
    return milpcVector<double>.getCPtr(obj);
  }
}

public class vecFlt : milpcVector<float> {
}

public class vecInt : milpcVector<int> {
}

/// <summary>
/// Bytes of a text the SDK hands back (camera names, QR and barcode contents).
/// </summary>
public class vecUChar : milpcVector<byte> {
}

public class vecSize : milpcVector<milSize> {
}

public class vecPoint2D : milpcVector<milPoint2D> {
}

public class vecPoint3D : milpcVector<milPoint3D> {
}

public class vecPose : milpcVector<milPose> {
}

public class vecResult : milpcVector<milFrameSetResult> {
}

public class vecSubMarker : milpcVector<tellalorSubMarker> {
}

public class vecVidActivatedRegion : milpcVector<tellalorVidActivatedRegion> {
}

public class vecFaceResult : milpcVector<tellalorFaceResult> {
}

/// <summary>
/// The NFT bootstrap list of an options object; its elements are not reached from managed code.
/// </summary>
public class vecNFTBootStrap : milpcWrapper {
  internal vecNFTBootStrap(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  internal static HandleRef getCPtr(vecNFTBootStrap obj) {
    return milpcWrapper.getCPtr(obj);
  }
}
