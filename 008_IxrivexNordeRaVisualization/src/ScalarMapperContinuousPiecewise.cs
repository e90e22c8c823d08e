/*
 * Wraps a native piecewise continuous scalar mapper in a managed object that either owns or
 * borrows a native pointer. Each call goes through the module's P/Invoke class, and any exception
 * the native side left pending is rethrown here. Configuration goes through setup; the mapping
 * queries are answered natively. An object built with the parameterless constructor registers
 * delegates, so native calls to its virtual mapping methods can reach overrides in managed
 * subclasses. Each override uses reflection to choose between the native entry that can dispatch
 * back to managed code and the explicit one that cannot.
 */
namespace Ixrivex.NordeRa.Visualization {
using System;
using System.Runtime.InteropServices;

public class ScalarMapperContinuousPiecewise : ScalarMapperContinuousDomain {
  /// <summary>
  /// Native pointer as this class sees it; the base class keeps its own upcast copy. It is reset to
  /// a zero handle on Dispose, which turns a second Dispose into a no-op here.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base constructor gets the pointer converted by the native upcast function, while this
  /// class keeps the unconverted one. Wrappers made only through this constructor never call
  /// SwigDirectorConnect, so native calls on them do not reach managed overrides.
  /// </summary>
  public ScalarMapperContinuousPiecewise(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, which native code receives as a null pointer.
  /// </summary>
  public static HandleRef getCPtr(ScalarMapperContinuousPiecewise obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only for objects that were never disposed, because Dispose suppresses finalisation.
  /// </summary>
  ~ScalarMapperContinuousPiecewise() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native object only when this wrapper owns it. Ownership is cleared before the
  /// delete, and the lock serialises callers, so a repeated call cannot delete twice. base.Dispose
  /// is called afterwards for the base part.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_ScalarMapperContinuousPiecewise(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates and owns a new native object; the pending-exception check comes first, so a failed
  /// construction throws before any callbacks are registered.
  /// </summary>
  public ScalarMapperContinuousPiecewise() : this(SytavelVisualization_modulePINVOKE.new_ScalarMapperContinuousPiecewise(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    SwigDirectorConnect();
  }

  public double rangeMinimum() {
    double ret = SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_rangeMinimum(swigCPtr);
    // Native code cannot throw across the call boundary, so an error raised there is held as
    // pending and rethrown at this point, after every native call.
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double rangeMaximum() {
    double ret = SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_rangeMaximum(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both arrays travel as native pointers, and a null array is sent as a zero pointer.
  /// </summary>
  public void setup(Color3fArr colorsFromToArray, DoubleArr tickValuesArray) {
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_setup(swigCPtr, Color3fArr.getCPtr(colorsFromToArray), DoubleArr.getCPtr(tickValuesArray));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// If the runtime type overrides this method in a managed subclass, the explicit native entry is
  /// used, so a subclass calling base.mapToTextureCoordinate runs the native implementation instead
  /// of looping back into its own override. Otherwise the virtual entry is used. The returned
  /// pointer is wrapped with ownership set to true.
  /// </summary>
  public override Vec2f mapToTextureCoordinate(double scalarValue) {
    Vec2f ret = new Vec2f(SwigDerivedClassHasMethod("mapToTextureCoordinate", swigMethodTypes0) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_mapToTextureCoordinateSwigExplicitScalarMapperContinuousPiecewise(swigCPtr, scalarValue) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_mapToTextureCoordinate(swigCPtr, scalarValue), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Chooses the native entry the same way as mapToTextureCoordinate; the Color3f wraps the
  /// returned pointer as owning.
  /// </summary>
  public override Color3f mapToColor(double scalarValue) {
    Color3f ret = new Color3f(SwigDerivedClassHasMethod("mapToColor", swigMethodTypes1) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_mapToColorSwigExplicitScalarMapperContinuousPiecewise(swigCPtr, scalarValue) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_mapToColor(swigCPtr, scalarValue), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The image goes over as a pointer (null becomes zero), and the boolean comes straight back from
  /// native code.
  /// </summary>
  public override bool updateTexture(Image image) {
    bool ret = SwigDerivedClassHasMethod("updateTexture", swigMethodTypes2) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_updateTextureSwigExplicitScalarMapperContinuousPiecewise(swigCPtr, Image.getCPtr(image)) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_updateTexture(swigCPtr, Image.getCPtr(image));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Dispatched like the other overrides; the double is returned unchanged.
  /// </summary>
  public override double normalizedValue(double domainValue) {
    double ret = SwigDerivedClassHasMethod("normalizedValue", swigMethodTypes3) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_normalizedValueSwigExplicitScalarMapperContinuousPiecewise(swigCPtr, domainValue) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_normalizedValue(swigCPtr, domainValue);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double domainValue(double normalizedPosition) {
    double ret = SwigDerivedClassHasMethod("domainValue", swigMethodTypes4) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_domainValueSwigExplicitScalarMapperContinuousPiecewise(swigCPtr, normalizedPosition) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_domainValue(swigCPtr, normalizedPosition);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Asks native code to cast a generic ScalarMapper to this type. A zero pointer yields null;
  /// otherwise the new wrapper is marked as owning and addRef is called on it. It is built with the
  /// pointer constructor, so it has no callback connection.
  /// </summary>
  public static ScalarMapperContinuousPiecewise castFromBaseClass(ScalarMapper baseClass) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_castFromBaseClass(ScalarMapper.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    ScalarMapperContinuousPiecewise ret = (cPtr == IntPtr.Zero) ? null : new ScalarMapperContinuousPiecewise(cPtr, true);
    if (ret != null)
      ret.addRef();
    return ret;
  }

  /// <summary>
  /// One signature per native callback slot: objects cross as raw pointers, while doubles and bools
  /// cross as values. Slot 5 takes no argument because tickValuesHint has none.
  /// </summary>
  public delegate IntPtr SwigDelegateScalarMapperContinuousPiecewise_0(double scalarValue);
  public delegate IntPtr SwigDelegateScalarMapperContinuousPiecewise_1(double scalarValue);
  public delegate bool SwigDelegateScalarMapperContinuousPiecewise_2(IntPtr image);
  public delegate double SwigDelegateScalarMapperContinuousPiecewise_3(double domainValue);
  public delegate double SwigDelegateScalarMapperContinuousPiecewise_4(double normalizedPosition);
  public delegate IntPtr SwigDelegateScalarMapperContinuousPiecewise_5();

  /// <summary>
  /// Held in fields so the delegates stay reachable while this wrapper lives, since the garbage
  /// collector cannot see references kept by native code. A slot whose method is not overridden
  /// stays null.
  /// </summary>
  private SwigDelegateScalarMapperContinuousPiecewise_0 swigDelegate0;
  private SwigDelegateScalarMapperContinuousPiecewise_1 swigDelegate1;
  private SwigDelegateScalarMapperContinuousPiecewise_2 swigDelegate2;
  private SwigDelegateScalarMapperContinuousPiecewise_3 swigDelegate3;
  private SwigDelegateScalarMapperContinuousPiecewise_4 swigDelegate4;
  private SwigDelegateScalarMapperContinuousPiecewise_5 swigDelegate5;

  /// <summary>
  /// Creates a delegate only for each of the six methods a managed subclass overrides, then hands
  /// all six slots, nulls included, to native code in one call. For an instance of exactly this
  /// class, every slot is null.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("mapToTextureCoordinate", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateScalarMapperContinuousPiecewise_0(SwigDirectormapToTextureCoordinate);
    if (SwigDerivedClassHasMethod("mapToColor", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateScalarMapperContinuousPiecewise_1(SwigDirectormapToColor);
    if (SwigDerivedClassHasMethod("updateTexture", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateScalarMapperContinuousPiecewise_2(SwigDirectorupdateTexture);
    if (SwigDerivedClassHasMethod("normalizedValue", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateScalarMapperContinuousPiecewise_3(SwigDirectornormalizedValue);
    if (SwigDerivedClassHasMethod("domainValue", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateScalarMapperContinuousPiecewise_4(SwigDirectordomainValue);
    if (SwigDerivedClassHasMethod("tickValuesHint", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateScalarMapperContinuousPiecewise_5(SwigDirectortickValuesHint);
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuousPiecewise_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5);
  }

  /// <summary>
  /// Finds the method on the runtime type by name and exact parameter types, searching public and
  /// non-public instance members. IsSubclassOf is false for the same type, so a method declared by
  /// this class itself counts as not overridden.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ScalarMapperContinuousPiecewise));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Entry point for native code: runs the managed override and returns the raw handle of its
  /// result.
  /// </summary>
  private IntPtr SwigDirectormapToTextureCoordinate(double scalarValue) {
    return Vec2f.getCPtr(mapToTextureCoordinate(scalarValue)).Handle;
  }

  private IntPtr SwigDirectormapToColor(double scalarValue) {
    return Color3f.getCPtr(mapToColor(scalarValue)).Handle;
  }

  /// <summary>
  /// Wraps the incoming image without ownership (false), so disposing this temporary wrapper never
  /// deletes an image that native code passed in.
  /// </summary>
  private bool SwigDirectorupdateTexture(IntPtr image) {
    return updateTexture((image == IntPtr.Zero ? null : new Image(image, false)));
  }

  private double SwigDirectornormalizedValue(double domainValue) {
    return normalizedValue(domainValue);
  }

  private double SwigDirectordomainValue(double normalizedPosition) {
    return domainValue(normalizedPosition);
  }

  /// <summary>
  /// tickValuesHint is not declared in this class, so this reaches the inherited implementation or
  /// a subclass override.
  /// </summary>
  private IntPtr SwigDirectortickValuesHint() {
    return DoubleArr.getCPtr(tickValuesHint()).Handle;
  }

  /// <summary>
  /// Parameter lists for the reflection lookup, indexed like the delegates. They must match the
  /// override signatures exactly, or the lookup finds a different method or none.
  /// </summary>
  private static Type[] swigMethodTypes0;
  private static Type[] swigMethodTypes1;
  private static Type[] swigMethodTypes2;
  private static Type[] swigMethodTypes3;
  private static Type[] swigMethodTypes4;
  private static Type[] swigMethodTypes5;

  /// <summary>
  /// Runs once before the type is first used, so the lookups made in the instance constructor
  /// always see the arrays filled.
  /// </summary>
  static ScalarMapperContinuousPiecewise() {
    swigMethodTypes0 = new Type[] { typeof(double) };
    swigMethodTypes1 = new Type[] { typeof(double) };
    swigMethodTypes2 = new Type[] { typeof(Image) };
    swigMethodTypes3 = new Type[] { typeof(double) };
    swigMethodTypes4 = new Type[] { typeof(double) };
    swigMethodTypes5 = new Type[] { };
  }

}
}
