// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.SelvaVan.Visualization {

using System;
using System.Runtime.InteropServices;

public partial class visPINVOKE {
  /// <summary>
  /// Each entry binds a managed method to the exported function named in EntryPoint. A HandleRef
  /// argument keeps its managed wrapper reachable until the native call returns, so the object
  /// cannot be finalized and released in the middle of the call.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Background_BottomColor_get")]
  public static extern IntPtr Background_BottomColor_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Background_TopColor_get")]
  public static extern IntPtr Background_TopColor_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Background_createSingleColor")]
  public static extern IntPtr Background_createSingleColor(HandleRef jarg1);

  /// <summary>
  /// The two colour handles are passed in the order given. Like every IntPtr result here, the
  /// returned value is a raw native pointer, and it means nothing to managed code until a wrapper
  /// takes it over.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Background_createTopAndBottomColor")]
  public static extern IntPtr Background_createTopAndBottomColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Background_setSingleColor")]
  public static extern void Background_setSingleColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Background_setTopAndBottomColor")]
  public static extern void Background_setTopAndBottomColor(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Doubles cross the boundary by value without conversion; only the handle argument goes through
  /// HandleRef.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_CameraAnimation_setDuration")]
  public static extern void CameraAnimation_setDuration(HandleRef jarg1, double jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_CameraAnimation_setTargetFieldOfViewYDegrees")]
  public static extern void CameraAnimation_setTargetFieldOfViewYDegrees(HandleRef jarg1, double jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_CameraAnimation_setTargetOrthoHeight")]
  public static extern void CameraAnimation_setTargetOrthoHeight(HandleRef jarg1, double jarg2);

  /// <summary>
  /// MarshalAs U1 reads the native result as a single byte, with zero meaning false; without it the
  /// default four-byte BOOL marshalling would be used.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_CameraAnimation_updateCamera")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CameraAnimation_updateCamera(HandleRef jarg1);

  /// <summary>
  /// Upcast functions turn a derived-class pointer into the pointer of its base class. View's
  /// constructor passes its own pointer through View_SWIGUpcast before giving it to the base
  /// wrapper, so each wrapper level holds the pointer that matches its own type.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_CameraInputHandler_SWIGUpcast")]
  public static extern IntPtr CameraInputHandler_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_FarPlane_get")]
  public static extern double Camera_FarPlane_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_FieldOfViewYDegrees_get")]
  public static extern double Camera_FieldOfViewYDegrees_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_FrontPlaneFrustumHeight_get")]
  public static extern double Camera_FrontPlaneFrustumHeight_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_NearPlane_get")]
  public static extern double Camera_NearPlane_get(HandleRef jarg1);

  /// <summary>
  /// The projection comes back as a plain int, so here the native enumeration is only its numeric
  /// value.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_Projection_get")]
  public static extern int Camera_Projection_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_SWIGUpcast")]
  public static extern IntPtr Camera_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_ViewMatrix_get")]
  public static extern IntPtr Camera_ViewMatrix_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_ViewMatrix_set")]
  public static extern void Camera_ViewMatrix_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Viewport sizes are uint and positions are int, so a width or height read here is never
  /// negative, while a position can be.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_ViewportHeight_get")]
  public static extern uint Camera_ViewportHeight_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_ViewportPositionX_get")]
  public static extern int Camera_ViewportPositionX_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_ViewportPositionY_get")]
  public static extern int Camera_ViewportPositionY_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_ViewportWidth_get")]
  public static extern uint Camera_ViewportWidth_get(HandleRef jarg1);

  /// <summary>
  /// The three overloads differ only in how many trailing doubles they pass: two, one or none. The
  /// numeric suffix selects the native export that matches that argument count.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_computeFitViewEyePosition__SWIG_0")]
  public static extern IntPtr Camera_computeFitViewEyePosition__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5, double jarg6);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_computeFitViewEyePosition__SWIG_1")]
  public static extern IntPtr Camera_computeFitViewEyePosition__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_computeFitViewEyePosition__SWIG_2")]
  public static extern IntPtr Camera_computeFitViewEyePosition__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_disableAutoClip")]
  public static extern void Camera_disableAutoClip(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_enableAutoClipFixedNearDistance")]
  public static extern void Camera_enableAutoClipFixedNearDistance(HandleRef jarg1, double jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_enableAutoClipMinimumNearDistance")]
  public static extern void Camera_enableAutoClipMinimumNearDistance(HandleRef jarg1, double jarg2);

  /// <summary>
  /// As with the fit-view eye position, the two ortho overloads differ by one trailing double.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_fitViewOrtho__SWIG_0")]
  public static extern void Camera_fitViewOrtho__SWIG_0(HandleRef jarg1, HandleRef jarg2, double jarg3, HandleRef jarg4, HandleRef jarg5, double jarg6);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_fitViewOrtho__SWIG_1")]
  public static extern void Camera_fitViewOrtho__SWIG_1(HandleRef jarg1, HandleRef jarg2, double jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// The two fitView overloads likewise differ only by the final double.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_fitView__SWIG_0")]
  public static extern void Camera_fitView__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_fitView__SWIG_1")]
  public static extern void Camera_fitView__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_inputHandler")]
  public static extern IntPtr Camera_inputHandler(HandleRef jarg1);

  /// <summary>
  /// Window coordinates go in as ints, four here and two for rayFromWindowCoordinates. Both calls
  /// return raw pointers that the caller must wrap.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_planeFromWindowCoordinates")]
  public static extern IntPtr Camera_planeFromWindowCoordinates(HandleRef jarg1, int jarg2, int jarg3, int jarg4, int jarg5);

  /// <summary>
  /// project and unproject take two handles and report their outcome as a one-byte bool, with the
  /// same U1 marshalling as updateCamera.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_project")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Camera_project(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_rayFromWindowCoordinates")]
  public static extern IntPtr Camera_rayFromWindowCoordinates(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_rotateGlobalAxis")]
  public static extern void Camera_rotateGlobalAxis(HandleRef jarg1, double jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_rotateScreenAxis")]
  public static extern void Camera_rotateScreenAxis(HandleRef jarg1, double jarg2, int jarg3);

  /// <summary>
  /// Like setViewport, this call takes the position as two ints and the size as two uints.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_rubberbandZoom")]
  public static extern void Camera_rubberbandZoom(HandleRef jarg1, int jarg2, int jarg3, uint jarg4, uint jarg5);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_setFromLookAt")]
  public static extern void Camera_setFromLookAt(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_setInputHandler")]
  public static extern void Camera_setInputHandler(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_setProjectionAsOrtho")]
  public static extern void Camera_setProjectionAsOrtho(HandleRef jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_setProjectionAsPerspective")]
  public static extern void Camera_setProjectionAsPerspective(HandleRef jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_setViewport")]
  public static extern void Camera_setViewport(HandleRef jarg1, int jarg2, int jarg3, uint jarg4, uint jarg5);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_toLookAt")]
  public static extern void Camera_toLookAt(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Camera_unproject")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Camera_unproject(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The count is unsigned, so it can be zero but never negative.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_OpenGLContextGroup_ContextCount_get")]
  public static extern uint OpenGLContextGroup_ContextCount_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_OpenGLContextGroup_SWIGUpcast")]
  public static extern IntPtr OpenGLContextGroup_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_OpenGLContextGroup_info")]
  public static extern IntPtr OpenGLContextGroup_info(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_View_SWIGUpcast")]
  public static extern IntPtr View_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Each delete_ function frees the native object behind the handle. View.Dispose calls
  /// delete_View only while it owns the memory and then zeroes its handle, so that wrapper never
  /// frees the same object twice.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_Background")]
  public static extern void delete_Background(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_Camera")]
  public static extern void delete_Camera(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_CameraAnimation")]
  public static extern void delete_CameraAnimation(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_CameraInputHandler")]
  public static extern void delete_CameraInputHandler(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_OpenGLContextGroup")]
  public static extern void delete_OpenGLContextGroup(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_OpenGLInfo")]
  public static extern void delete_OpenGLInfo(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_View")]
  public static extern void delete_View(HandleRef jarg1);

  /// <summary>
  /// The two constructors differ by one handle argument, and each returns a raw pointer that a
  /// wrapper has to take over.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_Background__SWIG_0")]
  public static extern IntPtr new_Background__SWIG_0();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_Background__SWIG_1")]
  public static extern IntPtr new_Background__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Four handles are passed in order; the result is a raw pointer like the other constructors.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_CameraAnimation")]
  public static extern IntPtr new_CameraAnimation(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Font_SWIGUpcast")]
  public static extern IntPtr Font_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// createNormalFont takes no arguments, while createTrueTypeFont takes a handle and an unsigned
  /// size value.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Font_createNormalFont")]
  public static extern IntPtr Font_createNormalFont();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Font_createTrueTypeFont")]
  public static extern IntPtr Font_createTrueTypeFont(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_MarkupPart_SWIGUpcast")]
  public static extern IntPtr MarkupPart_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The value is passed as a handle to a native object, not as managed data.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_MarkupPart_Transformation_set")]
  public static extern void MarkupPart_Transformation_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_OverlayItem_SWIGUpcast")]
  public static extern IntPtr OverlayItem_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_MarkupPart")]
  public static extern void delete_MarkupPart(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_MarkupPart")]
  public static extern IntPtr new_MarkupPart();

  /// <summary>
  /// Carries an exception across a native call: Set stores it, Pending reports whether one is
  /// waiting, and Retrieve hands it out and empties the slot, so each stored exception is returned
  /// once.
  /// </summary>
  public class SWIGPendingException : Exception {
    /// <summary>
    /// ThreadStatic gives every thread its own slot, starting as null, so an exception set on one
    /// thread is never seen from another; Set(null) clears the slot.
    /// </summary>
    [ThreadStatic] private static Exception pendingException;
    public SWIGPendingException(string message) : base(message) {}
    public static bool Pending { get { return pendingException != null; } }
    public static void Set(Exception e) { pendingException = e; }
    /// <summary>
    /// On an empty slot Retrieve returns null.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
