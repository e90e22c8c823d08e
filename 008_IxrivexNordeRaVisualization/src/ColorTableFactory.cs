/*
 * Gives access to native color tables through two static methods, each returning a new Color3fArr
 * that owns its native array; disposing or finalizing that array frees the memory. An instance
 * holds only a handle and an ownership flag, and Dispose deletes the native object once, when
 * owned, then zeroes the handle.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public class ColorTableFactory : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ColorTableFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ColorTableFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ColorTableFactory() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_ColorTableFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static Color3fArr colorTableArray(ColorTableFactory.ColorTable colorTable, uint colorCount) {
    // The enum is passed as its ordinal int, counting from NORMAL at 0: BLUE_RED is sent as 2 and
    // METAL_CASTING as 10. Reordering or inserting members therefore changes which table the
    // native side picks.
    Color3fArr ret = new Color3fArr(SytavelVisualization_modulePINVOKE.ColorTableFactory_colorTableArray((int)colorTable, colorCount), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color3fArr interpolateColorArray(Color3fArr colorArray, uint targetColorCount) {
    // A null colorArray reaches the native side as a zero handle.
    Color3fArr ret = new Color3fArr(SytavelVisualization_modulePINVOKE.ColorTableFactory_interpolateColorArray(Color3fArr.getCPtr(colorArray), targetColorCount), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates a native factory owned by this wrapper, so Dispose or the finalizer deletes it.
  /// </summary>
  public ColorTableFactory() : this(SytavelVisualization_modulePINVOKE.new_ColorTableFactory(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public enum ColorTable {
    NORMAL,
    BLACK_WHITE,
    BLUE_RED,
    BLUE_GREEN,
    YELLOW_RED,
    GREEN_YELLOW_RED,
    RED_YELLOW,
    THERMAL_1,
    THERMAL_2,
    THERMAL_3,
    METAL_CASTING
  }

}

}
