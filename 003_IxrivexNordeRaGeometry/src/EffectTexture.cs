/*
 * Wraps a native texture effect so managed code can attach an image to a part and set how it is
 * sampled and lit. Each constructor gets a native pointer, the base Effect gets its upcast form,
 * and this class keeps the original for its own calls. Every property access goes straight to
 * native code with no managed copy kept. After each native call a pending native error is rethrown
 * as a managed exception. Dispose releases the native object only while this wrapper owns it.
 */
namespace Ixrivex.NordeRa.Geometry {
	
using System;
using System.Runtime.InteropServices;


/// <summary>
/// A texture effect
///
/// A part equipped with this effect is drawn with a texture attached.
/// </summary>
public class EffectTexture : Effect {
  /// <summary>
  /// Points at the native texture effect itself; the base class holds the upcast pointer
  /// separately, so both must refer to the same object.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object; getters that only borrow a
  /// pointer pass false.
  /// </summary>
  public EffectTexture(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectTexture_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper gives a zero handle, so native calls receive a null pointer rather than a
  /// managed NullReferenceException.
  /// </summary>
  public static HandleRef getCPtr(EffectTexture obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

    /// <summary>
    /// If the wrapper is never disposed explicitly, the finalizer runs the same cleanup.
    /// </summary>
    ~EffectTexture() {
    Dispose();
  }
  /// <summary>
  /// The lock and the zero-handle check make repeated calls harmless: after the first call the
  /// handle is zero and no native delete happens again.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is cleared before the delete, so a second pass can never free the
        // same native object twice.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectTexture(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Values are sent to native code as their integer positions, so NEAREST is 0 and
  /// LINEAR_MIPMAP_LINEAR is 5; reordering members changes what is sent.
  /// </summary>
  public enum SamplerFilter {
    NEAREST,
    LINEAR,
    NEAREST_MIPMAP_NEAREST,
    LINEAR_MIPMAP_NEAREST,
    NEAREST_MIPMAP_LINEAR,
    LINEAR_MIPMAP_LINEAR
  }

  /// <summary>
  /// Sent as integers by position as well: REPEAT is 0 and MIRRORED_REPEAT is 3.
  /// </summary>
  public enum SamplerWrapMode {
    REPEAT,
    CLAMP_TO_EDGE,
    CLAMP_TO_BORDER,
    MIRRORED_REPEAT
  }

  public EffectTexture() : this(TorveFen_modulePINVOKE.new_EffectTexture__SWIG_0(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds the effect around an existing image; if native code records an error, the constructor
  /// throws instead of returning a half-made wrapper.
  /// </summary>
  public EffectTexture(Image textureImage) : this(TorveFen_modulePINVOKE.new_EffectTexture__SWIG_1(Image.getCPtr(textureImage)), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Gives null when the native cast returns a zero pointer, so callers can test an Effect for this
  /// type; a match is wrapped as owning and gets its own reference.
  /// </summary>
  public static EffectTexture castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectTexture_castFromBaseClass(Effect.getCPtr(baseClass));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectTexture ret = (cPtr == IntPtr.Zero) ? null : new EffectTexture(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Returns a new owning wrapper around the native copy, with its own added reference, independent
  /// of this one.
  /// </summary>
  public EffectTexture clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectTexture_clone(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectTexture ret = (cPtr == IntPtr.Zero) ? null : new EffectTexture(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public Image Image {
    set {
      TorveFen_modulePINVOKE.EffectTexture_Image_set(swigCPtr, Image.getCPtr(value));
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = TorveFen_modulePINVOKE.EffectTexture_Image_get(swigCPtr);
      // Wrapped with ownership false, so disposing the returned Image never deletes the image this
      // effect still uses.
      Image ret = (cPtr == IntPtr.Zero) ? null : new Image(cPtr, false);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public EffectTexture.SamplerWrapMode WrapMode {
    set {
      // Passed as its integer value, relying on the enum order above.
      TorveFen_modulePINVOKE.EffectTexture_WrapMode_set(swigCPtr, (int)value);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      EffectTexture.SamplerWrapMode ret = (EffectTexture.SamplerWrapMode)TorveFen_modulePINVOKE.EffectTexture_WrapMode_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Used when the texture is drawn smaller than its size; it takes the same filter set as
  /// MagnificationFilter.
  /// </summary>
  public EffectTexture.SamplerFilter MinifyingFilter {
    set {
      TorveFen_modulePINVOKE.EffectTexture_MinifyingFilter_set(swigCPtr, (int)value);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      EffectTexture.SamplerFilter ret = (EffectTexture.SamplerFilter)TorveFen_modulePINVOKE.EffectTexture_MinifyingFilter_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public EffectTexture.SamplerFilter MagnificationFilter {
    set {
      TorveFen_modulePINVOKE.EffectTexture_MagnificationFilter_set(swigCPtr, (int)value);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      EffectTexture.SamplerFilter ret = (EffectTexture.SamplerFilter)TorveFen_modulePINVOKE.EffectTexture_MagnificationFilter_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color4f BorderColor {
    set {
      TorveFen_modulePINVOKE.EffectTexture_BorderColor_set(swigCPtr, Color4f.getCPtr(value));
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = TorveFen_modulePINVOKE.EffectTexture_BorderColor_get(swigCPtr);
      // Unlike Image, the returned color wrapper owns its native object and frees it on Dispose.
      Color4f ret = (cPtr == IntPtr.Zero) ? null : new Color4f(cPtr, true);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Plain float passed through unchanged; no range is checked on the managed side.
  /// </summary>
  public float AmbientIntensity {
    set {
      TorveFen_modulePINVOKE.EffectTexture_AmbientIntensity_set(swigCPtr, value);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = TorveFen_modulePINVOKE.EffectTexture_AmbientIntensity_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float SpecularIntensity {
    set {
      TorveFen_modulePINVOKE.EffectTexture_SpecularIntensity_set(swigCPtr, value);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = TorveFen_modulePINVOKE.EffectTexture_SpecularIntensity_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
