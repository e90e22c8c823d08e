/*
 * Lets a managed subclass supply a viewer's callbacks for redraw requests, for making the OpenGL
 * context current and checking it, and for the default framebuffer object. The public constructor
 * creates the native object from an OpenGLContextGroup and then connects directors. For each of
 * the five callbacks, reflection checks whether the runtime type overrides the virtual method, and
 * only then is a delegate passed to native code. The virtual methods' own bodies call the native
 * implementations. Disposal clears the ownership flag shared with Viewer before calling its
 * Dispose, so only delete_ViewerUIFramework runs.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

public class ViewerUIFramework : Viewer {
  internal new HandleRef swigCPtr;

  /// <summary>
  /// The Viewer base gets the upcast pointer in its own handle, and this class keeps the original
  /// pointer in a hiding field; both are zeroed on disposal. This constructor does not connect
  /// directors, so wrappers built from a raw pointer register no callbacks.
  /// </summary>
  internal ViewerUIFramework(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.ViewerUIFramework_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ViewerUIFramework obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewerUIFramework() {
    Dispose();
  }

  /// <summary>
  /// swigCMemOwn is the field declared in Viewer. Clearing it here makes base.Dispose skip
  /// delete_Viewer and only zero the base handle.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_ViewerUIFramework(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public ViewerUIFramework(OpenGLContextGroup contextGroup) : this(SytavelVisualization_modulePINVOKE.new_ViewerUIFramework(OpenGLContextGroup.getCPtr(contextGroup)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // Connection happens after the pending-exception check, so a failed native construction throws
    // before any delegate is registered.
    SwigDirectorConnect();
  }

  public delegate void SwigDelegateViewerUIFramework_0();
  public delegate void SwigDelegateViewerUIFramework_1();
  public delegate bool SwigDelegateViewerUIFramework_2();
  public delegate bool SwigDelegateViewerUIFramework_3();
  public delegate uint SwigDelegateViewerUIFramework_4();

  /// <summary>
  /// Each signature array is empty because all five callbacks take no parameters, which makes the
  /// reflection lookup match the parameterless method.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] {  };
  private SwigDelegateViewerUIFramework_0 swigDelegate0;
  private static Type[] swigMethodTypes1 = new Type[] {  };
  private SwigDelegateViewerUIFramework_1 swigDelegate1;
  private static Type[] swigMethodTypes2 = new Type[] {  };
  private SwigDelegateViewerUIFramework_2 swigDelegate2;
  private static Type[] swigMethodTypes3 = new Type[] {  };
  private SwigDelegateViewerUIFramework_3 swigDelegate3;
  private static Type[] swigMethodTypes4 = new Type[] {  };
  private SwigDelegateViewerUIFramework_4 swigDelegate4;

  /// <summary>
  /// A delegate is created only for methods the runtime type overrides; the others stay null and
  /// are passed to native code as null. For a subclass that overrides only doMakeCurrent,
  /// swigDelegate2 is set and the other four arguments are null. The delegates live in instance
  /// fields, so they stay referenced as long as this object does.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("doRequestRedraw", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateViewerUIFramework_0(SwigDirectordoRequestRedraw);
    if (SwigDerivedClassHasMethod("doRequestImmediateRedraw", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateViewerUIFramework_1(SwigDirectordoRequestImmediateRedraw);
    if (SwigDerivedClassHasMethod("doMakeCurrent", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateViewerUIFramework_2(SwigDirectordoMakeCurrent);
    if (SwigDerivedClassHasMethod("doIsCurrent", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateViewerUIFramework_3(SwigDirectordoIsCurrent);
    if (SwigDerivedClassHasMethod("doGetDefaultFramebufferObject", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateViewerUIFramework_4(SwigDirectordoGetDefaultFramebufferObject);
    SytavelVisualization_modulePINVOKE.ViewerUIFramework_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4);
  }

  /// <summary>
  /// GetMethod searches public and non-public instance methods of the actual runtime type. An
  /// override reports its subclass as DeclaringType and yields true; a method not overridden
  /// reports ViewerUIFramework itself, and IsSubclassOf returns false for a type's own class.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ViewerUIFramework));
    return hasDerivedMethod;
  }

  /// <summary>
  /// The delegates bind to these private methods, which make virtual calls, so a native callback
  /// reaches the subclass override.
  /// </summary>
  private void SwigDirectordoRequestRedraw() {
    doRequestRedraw();
  }

  private void SwigDirectordoRequestImmediateRedraw() {
    doRequestImmediateRedraw();
  }

  private bool SwigDirectordoMakeCurrent() {
    return doMakeCurrent();
  }

  private bool SwigDirectordoIsCurrent() {
    return doIsCurrent();
  }

  private uint SwigDirectordoGetDefaultFramebufferObject() {
    return doGetDefaultFramebufferObject();
  }

  /// <summary>
  /// When not overridden, the body calls the native ViewerUIFramework_doRequestRedraw directly. An
  /// override can still call base.doRequestRedraw to reach it.
  /// </summary>
  protected virtual void doRequestRedraw() {
    SytavelVisualization_modulePINVOKE.ViewerUIFramework_doRequestRedraw(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  protected virtual void doRequestImmediateRedraw() {
    SytavelVisualization_modulePINVOKE.ViewerUIFramework_doRequestImmediateRedraw(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  protected virtual bool doMakeCurrent() {
    bool ret = SytavelVisualization_modulePINVOKE.ViewerUIFramework_doMakeCurrent(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  protected virtual bool doIsCurrent() {
    bool ret = SytavelVisualization_modulePINVOKE.ViewerUIFramework_doIsCurrent(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  protected virtual uint doGetDefaultFramebufferObject() {
    uint ret = SytavelVisualization_modulePINVOKE.ViewerUIFramework_doGetDefaultFramebufferObject(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  protected bool initializeComponentInternalOpenGL() {
    bool ret = SytavelVisualization_modulePINVOKE.ViewerUIFramework_initializeComponentInternalOpenGL(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  protected void shutdownComponentInternalOpenGL() {
    SytavelVisualization_modulePINVOKE.ViewerUIFramework_shutdownComponentInternalOpenGL(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Wrapped as owned with no zero-pointer check, so every call returns a new, non-null OpenGLInfo.
  /// </summary>
  protected OpenGLInfo openGLInfo() {
    OpenGLInfo ret = new OpenGLInfo(SytavelVisualization_modulePINVOKE.ViewerUIFramework_openGLInfo(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
