/*
 * Wraps a native mouse event holding x and y, a button bit mask and a modifier bit mask. Every
 * property reads the native object through SytavelVisualization_modulePINVOKE, and none can be set
 * after construction. ToString decodes the masks into a readable line.
 */
namespace Ixrivex.NordeRa.Visualization {
 using System;
 using System.Runtime.InteropServices;

public class MouseEvent : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native event.
  /// </summary>
  protected bool swigCMemOwn;

  public MouseEvent(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MouseEvent obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MouseEvent() {
    Dispose();
  }

  /// <summary>
  /// The lock serializes Dispose with the finalizer, and clearing ownership and the handle makes
  /// repeat calls harmless.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MouseEvent(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each use of X, Y, Buttons and Modifiers is a native call. Bits 0x01, 0x02 and 0x04 are named
  /// as buttons, and 0x10 and 0x20 as modifiers. Other set bits appear only in the number. For
  /// Buttons 5 and Modifiers 0x30 it yields "buttons=5(LeftButton MiddleButton ),
  /// modifiers=48(Shift Control )". A zero mask prints "No Button" or "No Modifier".
  /// </summary>
  public override string ToString() {
   string r;

   r = "x="+X+", y="+Y+", buttons="+Buttons+"(";
   if(Buttons == 0) r+= "No Button";
   if((Buttons & 0x01) == 0x01) r+= "LeftButton ";
   if((Buttons & 0x02) == 0x02) r+= "RightButton";
   if((Buttons & 0x04) == 0x04) r+= "MiddleButton ";
   r+= "), modifiers="+Modifiers+"(";
   if(Modifiers == 0) r+= "No Modifier";
   if((Modifiers & 0x10) == 0x10) r+= "Shift ";
   if((Modifiers & 0x20) == 0x20) r+= "Control ";
   r+= ")";
   return r;
}
/// <summary>
/// Creates an owned native event from the given values and throws if the native side reports an
/// error.
/// </summary>
public MouseEvent(int x, int y, int buttonsDown, int modifiersDown) : this(SytavelVisualization_modulePINVOKE.new_MouseEvent(x, y, buttonsDown, modifiersDown), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int X {
    get {
      int ret = SytavelVisualization_modulePINVOKE.MouseEvent_X_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int Y {
    get {
      int ret = SytavelVisualization_modulePINVOKE.MouseEvent_Y_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int Buttons {
    get {
      int ret = SytavelVisualization_modulePINVOKE.MouseEvent_Buttons_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int Modifiers {
    get {
      int ret = SytavelVisualization_modulePINVOKE.MouseEvent_Modifiers_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
