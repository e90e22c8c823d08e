// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public partial class SytavelVisualization_modulePINVOKE {
  /// <summary>
  /// Every declaration here binds by its EntryPoint string, not by the C# method name, so a method
  /// can be renamed freely but the string must match the exported symbol exactly. The runtime
  /// resolves "ceevisualization" and each symbol on the first call, so a missing library or a
  /// misspelt entry point compiles cleanly and fails only then, with DllNotFoundException or
  /// EntryPointNotFoundException. HandleRef passes the native pointer and keeps its wrapper object
  /// reachable until the call returns. The returned IntPtr is a raw native address that the caller
  /// must wrap.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Background_BottomColor_get")]
  public static extern IntPtr Background_BottomColor_get(HandleRef jarg1);

  /// <summary>
  /// Like BottomColor_get, this returns a raw address rather than a copied value. Both colors are
  /// written only through createTopAndBottomColor or setTopAndBottomColor, since no setter for
  /// either field is declared.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Background_TopColor_get")]
  public static extern IntPtr Background_TopColor_get(HandleRef jarg1);

  /// <summary>
  /// This takes one handle where setSingleColor takes two, so the call needs no existing Background
  /// handle. The result is a bare pointer; nothing in this declaration says who releases it, and
  /// delete_Background is the matching release entry point.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Background_createSingleColor")]
  public static extern IntPtr Background_createSingleColor(HandleRef jarg1);

  /// <summary>
  /// This is the two-color counterpart of createSingleColor: two handles here against three for
  /// setTopAndBottomColor. Argument order follows the native signature, so swapping jarg1 and jarg2
  /// still compiles but passes the colors the other way round.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Background_createTopAndBottomColor")]
  public static extern IntPtr Background_createTopAndBottomColor(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This returns nothing, so a caller that needs the stored color afterwards must read it back
  /// through the color getters above.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Background_setSingleColor")]
  public static extern void Background_setSingleColor(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This takes three handles in a fixed order. HandleRef checks neither type nor null, so the
  /// wrong wrapper in a slot reaches native code unchanged.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Background_setTopAndBottomColor")]
  public static extern void Background_setTopAndBottomColor(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The duration travels as a plain double by value, with no unit conversion on this side. Its
  /// scale is whatever the native code expects.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraAnimation_setDuration")]
  public static extern void CameraAnimation_setDuration(HandleRef jarg1, double jarg2);

  /// <summary>
  /// This sets a target value as a double by value. Its paired setter, setTargetOrthoHeight, shares
  /// the same shape, so the compiler cannot catch a call to the wrong one.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraAnimation_setTargetFieldOfViewYDegrees")]
  public static extern void CameraAnimation_setTargetFieldOfViewYDegrees(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraAnimation_setTargetOrthoHeight")]
  public static extern void CameraAnimation_setTargetOrthoHeight(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The native function returns a one-byte bool. MarshalAs U1 makes the marshaler read exactly
  /// that byte, whereas default bool return marshaling reads a four-byte value and could pick up
  /// stray bytes. Every other bool-returning import in this class carries the same attribute for
  /// the same reason.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraAnimation_updateCamera")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CameraAnimation_updateCamera(HandleRef jarg1);

  /// <summary>
  /// Unlike almost every other import, this takes a bare IntPtr instead of a HandleRef, so nothing
  /// keeps a wrapper alive during the call. The caller must pass an address that is still valid and
  /// must not have released the object first.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_SWIGUpcast")]
  public static extern IntPtr CameraInputHandlerWalk_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// This takes a handle and gives back a raw address. The declaration does not say what the
  /// address is when the cast cannot be made, so a caller should check for IntPtr.Zero before
  /// wrapping it.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_castFromBaseClass")]
  public static extern IntPtr CameraInputHandlerWalk_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Nine delegate arguments are passed. The marshaler turns each into a native function pointer
  /// but does not keep the delegate alive after this call returns, so the caller must hold
  /// references to all nine for as long as native code may invoke them, or a collected delegate
  /// will be called. This variant returns an IntPtr, while the Zoom variant returns void.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_director_connect")]
  public static extern IntPtr CameraInputHandlerWalk_director_connect(HandleRef jarg1, Ixrivex.NordeRa.Visualization.CameraInputHandlerWalk.SwigDelegateCameraInputHandlerWalk_0 jarg2, Ixrivex.NordeRa.Visualization.CameraInputHandlerWalk.SwigDelegateCameraInputHandlerWalk_1 jarg3, Ixrivex.NordeRa.Visualization.CameraInputHandlerWalk.SwigDelegateCameraInputHandlerWalk_2 jarg4, Ixrivex.NordeRa.Visualization.CameraInputHandlerWalk.SwigDelegateCameraInputHandlerWalk_3 jarg5, Ixrivex.NordeRa.Visualization.CameraInputHandlerWalk.SwigDelegateCameraInputHandlerWalk_4 jarg6, Ixrivex.NordeRa.Visualization.CameraInputHandlerWalk.SwigDelegateCameraInputHandlerWalk_5 jarg7, Ixrivex.NordeRa.Visualization.CameraInputHandlerWalk.SwigDelegateCameraInputHandlerWalk_6 jarg8, Ixrivex.NordeRa.Visualization.CameraInputHandlerWalk.SwigDelegateCameraInputHandlerWalk_7 jarg9, Ixrivex.NordeRa.Visualization.CameraInputHandlerWalk.SwigDelegateCameraInputHandlerWalk_8 jarg10);

  /// <summary>
  /// For Walk this returns IntPtr, but the base CameraInputHandler version returns int. Code that
  /// handles the two handlers alike therefore cannot share one call path without converting the
  /// result.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_navigationTypeFromInputState")]
  public static extern IntPtr CameraInputHandlerWalk_navigationTypeFromInputState(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// This has the same signature as navigationTypeFromInputState, but it is a separate exported
  /// symbol. Both must exist in the library or the first call to the missing one fails.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_navigationTypeFromInputStateSwigExplicitCameraInputHandlerWalk")]
  public static extern IntPtr CameraInputHandlerWalk_navigationTypeFromInputStateSwigExplicitCameraInputHandlerWalk(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// The distance is a double passed by value. The base class exposes the same setting under a
  /// different name, setMinimumWalkTargetDistance, which also takes a double.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_setMinimumTargetDistance")]
  public static extern void CameraInputHandlerWalk_setMinimumTargetDistance(HandleRef jarg1, double jarg2);

  /// <summary>
  /// This first overload takes the handler handle and one event handle. The three-handle overload
  /// that follows adds one more handle, and which entry point is reached depends only on which
  /// declaration the caller uses.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelEventSwigExplicitCameraInputHandlerWalk__SWIG_0")]
  public static extern IntPtr CameraInputHandlerWalk_wheelEventSwigExplicitCameraInputHandlerWalk__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This is the three-handle form of the explicit wheel event. The extra handle sits last, so the
  /// first two arguments line up with the two-handle overload.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelEventSwigExplicitCameraInputHandlerWalk__SWIG_1")]
  public static extern IntPtr CameraInputHandlerWalk_wheelEventSwigExplicitCameraInputHandlerWalk__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// This two-handle wheel event returns a raw IntPtr rather than a bool. Its result must be
  /// wrapped or checked by the caller.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelEvent__SWIG_0")]
  public static extern IntPtr CameraInputHandlerWalk_wheelEvent__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This is the three-handle counterpart of wheelEvent__SWIG_0. As with the explicit pair, it
  /// differs only by the trailing handle.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelEvent__SWIG_1")]
  public static extern IntPtr CameraInputHandlerWalk_wheelEvent__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// This takes only the handle and returns an IntPtr. The explicit version below shares this
  /// signature.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelNavigationType")]
  public static extern IntPtr CameraInputHandlerWalk_wheelNavigationType(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerWalk_wheelNavigationTypeSwigExplicitCameraInputHandlerWalk")]
  public static extern IntPtr CameraInputHandlerWalk_wheelNavigationTypeSwigExplicitCameraInputHandlerWalk(HandleRef jarg1);

  /// <summary>
  /// This is the Zoom counterpart of the Walk upcast. It likewise takes a raw IntPtr, so the
  /// pointer must be live and no wrapper is kept reachable during the call.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_SWIGUpcast")]
  public static extern IntPtr CameraInputHandlerZoom_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Like the Walk cast, this returns a bare address, and the declaration says nothing about the
  /// failure case.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_castFromBaseClass")]
  public static extern IntPtr CameraInputHandlerZoom_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// This takes the same nine-delegate shape as the Walk handler but returns void. The same
  /// lifetime rule holds: every delegate must stay referenced by the caller while native code can
  /// still call it.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_director_connect")]
  public static extern void CameraInputHandlerZoom_director_connect(HandleRef jarg1, Ixrivex.NordeRa.Visualization.CameraInputHandlerZoom.SwigDelegateCameraInputHandlerZoom_0 jarg2, Ixrivex.NordeRa.Visualization.CameraInputHandlerZoom.SwigDelegateCameraInputHandlerZoom_1 jarg3, Ixrivex.NordeRa.Visualization.CameraInputHandlerZoom.SwigDelegateCameraInputHandlerZoom_2 jarg4, Ixrivex.NordeRa.Visualization.CameraInputHandlerZoom.SwigDelegateCameraInputHandlerZoom_3 jarg5, Ixrivex.NordeRa.Visualization.CameraInputHandlerZoom.SwigDelegateCameraInputHandlerZoom_4 jarg6, Ixrivex.NordeRa.Visualization.CameraInputHandlerZoom.SwigDelegateCameraInputHandlerZoom_5 jarg7, Ixrivex.NordeRa.Visualization.CameraInputHandlerZoom.SwigDelegateCameraInputHandlerZoom_6 jarg8, Ixrivex.NordeRa.Visualization.CameraInputHandlerZoom.SwigDelegateCameraInputHandlerZoom_7 jarg9, Ixrivex.NordeRa.Visualization.CameraInputHandlerZoom.SwigDelegateCameraInputHandlerZoom_8 jarg10);

  /// <summary>
  /// This returns IntPtr, matching the Walk handler and differing from the base class's int result.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_navigationTypeFromInputState")]
  public static extern IntPtr CameraInputHandlerZoom_navigationTypeFromInputState(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_navigationTypeFromInputStateSwigExplicitCameraInputHandlerZoom")]
  public static extern IntPtr CameraInputHandlerZoom_navigationTypeFromInputStateSwigExplicitCameraInputHandlerZoom(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// This setter returns an IntPtr. The caller therefore receives a native pointer back even though
  /// the call changes state.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_setRotationPoint")]
  public static extern IntPtr CameraInputHandlerZoom_setRotationPoint(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This is the explicit partner of setRotationPoint, with the same two handles and IntPtr result.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_setRotationPointSwigExplicitCameraInputHandlerZoom")]
  public static extern IntPtr CameraInputHandlerZoom_setRotationPointSwigExplicitCameraInputHandlerZoom(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This Zoom explicit overload is shaped like the Walk version: a handler handle plus one event
  /// handle.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelEventSwigExplicitCameraInputHandlerZoom__SWIG_0")]
  public static extern IntPtr CameraInputHandlerZoom_wheelEventSwigExplicitCameraInputHandlerZoom__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelEventSwigExplicitCameraInputHandlerZoom__SWIG_1")]
  public static extern IntPtr CameraInputHandlerZoom_wheelEventSwigExplicitCameraInputHandlerZoom__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// This declaration and the three-handle form below repeat the Walk pair symbol for symbol apart
  /// from the class part of the name. Copying one and editing it needs care to change the
  /// EntryPoint string too.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelEvent__SWIG_0")]
  public static extern IntPtr CameraInputHandlerZoom_wheelEvent__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelEvent__SWIG_1")]
  public static extern IntPtr CameraInputHandlerZoom_wheelEvent__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// This takes only the handle and returns an IntPtr, the same shape as the Walk handler's getter.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelNavigationType")]
  public static extern IntPtr CameraInputHandlerZoom_wheelNavigationType(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandlerZoom_wheelNavigationTypeSwigExplicitCameraInputHandlerZoom")]
  public static extern IntPtr CameraInputHandlerZoom_wheelNavigationTypeSwigExplicitCameraInputHandlerZoom(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_SWIGUpcast")]
  public static extern IntPtr CameraInputHandler_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The active navigation comes back as an int, the same type that navigationTypeFromInputState
  /// returns in the base class. No named type is applied here, so any meaning of the number is
  /// fixed by code outside this declaration.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_activeNavigation")]
  public static extern int CameraInputHandler_activeNavigation(HandleRef jarg1);

  /// <summary>
  /// This returns a raw address of a camera. Camera_inputHandler and Camera_setInputHandler give
  /// the reverse direction of the link.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_camera")]
  public static extern IntPtr CameraInputHandler_camera(HandleRef jarg1);

  /// <summary>
  /// This is the base handler's director hook with nine delegates and an IntPtr result. The
  /// delegate lifetime rule from the derived handlers applies unchanged.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_director_connect")]
  public static extern IntPtr CameraInputHandler_director_connect(HandleRef jarg1, Ixrivex.NordeRa.Visualization.CameraInputHandler.SwigDelegateCameraInputHandler_0 jarg2, Ixrivex.NordeRa.Visualization.CameraInputHandler.SwigDelegateCameraInputHandler_1 jarg3, Ixrivex.NordeRa.Visualization.CameraInputHandler.SwigDelegateCameraInputHandler_2 jarg4, Ixrivex.NordeRa.Visualization.CameraInputHandler.SwigDelegateCameraInputHandler_3 jarg5, Ixrivex.NordeRa.Visualization.CameraInputHandler.SwigDelegateCameraInputHandler_4 jarg6, Ixrivex.NordeRa.Visualization.CameraInputHandler.SwigDelegateCameraInputHandler_5 jarg7, Ixrivex.NordeRa.Visualization.CameraInputHandler.SwigDelegateCameraInputHandler_6 jarg8, Ixrivex.NordeRa.Visualization.CameraInputHandler.SwigDelegateCameraInputHandler_7 jarg9, Ixrivex.NordeRa.Visualization.CameraInputHandler.SwigDelegateCameraInputHandler_8 jarg10);

  /// <summary>
  /// This takes only the handle and returns nothing. Paired with startNavigation and
  /// updateNavigation, it is one of three calls that move navigation state without handing any
  /// state object across.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_endNavigation")]
  public static extern void CameraInputHandler_endNavigation(HandleRef jarg1);

  /// <summary>
  /// Mouse move reports a one-byte bool. Press and release below return IntPtr instead, so the
  /// three mouse calls cannot share one result type.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_mouseMoveEvent")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CameraInputHandler_mouseMoveEvent(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_mouseMoveEventSwigExplicitCameraInputHandler")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CameraInputHandler_mouseMoveEventSwigExplicitCameraInputHandler(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The int sits between the handler handle and the event handle. Passing the arguments out of
  /// order compiles whenever the types happen to line up, so keep the order int then HandleRef.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_mousePressEvent")]
  public static extern IntPtr CameraInputHandler_mousePressEvent(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_mousePressEventSwigExplicitCameraInputHandler")]
  public static extern IntPtr CameraInputHandler_mousePressEventSwigExplicitCameraInputHandler(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// This mirrors mousePressEvent: an int, then an event handle, and an IntPtr result.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_mouseReleaseEvent")]
  public static extern IntPtr CameraInputHandler_mouseReleaseEvent(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_mouseReleaseEventSwigExplicitCameraInputHandler")]
  public static extern IntPtr CameraInputHandler_mouseReleaseEventSwigExplicitCameraInputHandler(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// In this base class the navigation type is a plain int; the Walk and Zoom handlers declare it
  /// as IntPtr. The two int inputs travel by value unchanged.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_navigationTypeFromInputState")]
  public static extern int CameraInputHandler_navigationTypeFromInputState(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_navigationTypeFromInputStateSwigExplicitCameraInputHandler")]
  public static extern int CameraInputHandler_navigationTypeFromInputStateSwigExplicitCameraInputHandler(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// This takes only the handle. Its explicit counterpart below reads the same one-byte result.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_reverseZoom")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CameraInputHandler_reverseZoom(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_reverseZoomSwigExplicitCameraInputHandler")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CameraInputHandler_reverseZoomSwigExplicitCameraInputHandler(HandleRef jarg1);

  /// <summary>
  /// This getter returns an IntPtr. setRotationPoint, two declarations below, takes a handle and
  /// also returns an IntPtr.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_rotationPoint")]
  public static extern IntPtr CameraInputHandler_rotationPoint(HandleRef jarg1);

  /// <summary>
  /// The same double-valued setting appears on the Walk handler as setMinimumTargetDistance.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_setMinimumWalkTargetDistance")]
  public static extern void CameraInputHandler_setMinimumWalkTargetDistance(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_setRotationPoint")]
  public static extern IntPtr CameraInputHandler_setRotationPoint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_setRotationPointSwigExplicitCameraInputHandler")]
  public static extern IntPtr CameraInputHandler_setRotationPointSwigExplicitCameraInputHandler(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This takes three ints by value after the handle. updateNavigation takes two, so the extra
  /// leading argument here is the one not repeated during updates.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_startNavigation")]
  public static extern void CameraInputHandler_startNavigation(HandleRef jarg1, int jarg2, int jarg3, int jarg4);

  /// <summary>
  /// This takes two ints and reports a one-byte bool. The caller decides from that bool whether
  /// anything changed, because no other value is returned.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_updateNavigation")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CameraInputHandler_updateNavigation(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// These two explicit wheel overloads repeat the derived handlers' shapes: two handles, then
  /// three.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_wheelEventSwigExplicitCameraInputHandler__SWIG_0")]
  public static extern IntPtr CameraInputHandler_wheelEventSwigExplicitCameraInputHandler__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_wheelEventSwigExplicitCameraInputHandler__SWIG_1")]
  public static extern IntPtr CameraInputHandler_wheelEventSwigExplicitCameraInputHandler__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_wheelEvent__SWIG_0")]
  public static extern IntPtr CameraInputHandler_wheelEvent__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_wheelEvent__SWIG_1")]
  public static extern IntPtr CameraInputHandler_wheelEvent__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// This takes only the handle and returns an IntPtr, matching the Walk and Zoom versions of the
  /// same call.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_wheelNavigationType")]
  public static extern IntPtr CameraInputHandler_wheelNavigationType(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_CameraInputHandler_wheelNavigationTypeSwigExplicitCameraInputHandler")]
  public static extern IntPtr CameraInputHandler_wheelNavigationTypeSwigExplicitCameraInputHandler(HandleRef jarg1);

  /// <summary>
  /// Camera clip distances come back as doubles by value. No setter for FarPlane or NearPlane is
  /// declared; the projection setters below take three doubles instead.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_FarPlane_get")]
  public static extern double Camera_FarPlane_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_FieldOfViewYDegrees_get")]
  public static extern double Camera_FieldOfViewYDegrees_get(HandleRef jarg1);

  /// <summary>
  /// This height is a double read straight from native state, with no caching on this side, so
  /// consecutive reads see native changes at once.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_FrontPlaneFrustumHeight_get")]
  public static extern double Camera_FrontPlaneFrustumHeight_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_NearPlane_get")]
  public static extern double Camera_NearPlane_get(HandleRef jarg1);

  /// <summary>
  /// The projection is an int, set indirectly by setProjectionAsOrtho or setProjectionAsPerspective
  /// rather than by a setter.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_Projection_get")]
  public static extern int Camera_Projection_get(HandleRef jarg1);

  /// <summary>
  /// This takes a raw IntPtr, so the same liveness rule as the other upcasts applies.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_SWIGUpcast")]
  public static extern IntPtr Camera_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The getter returns a raw address while the setter takes a HandleRef. A caller round-tripping
  /// the matrix must wrap the returned pointer before passing it back.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_ViewMatrix_get")]
  public static extern IntPtr Camera_ViewMatrix_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_ViewMatrix_set")]
  public static extern void Camera_ViewMatrix_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Viewport width and height are uint while positions X and Y are int. This matches setViewport's
  /// int, int, uint, uint order, so the position may be negative but the size may not.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_ViewportHeight_get")]
  public static extern uint Camera_ViewportHeight_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_ViewportPositionX_get")]
  public static extern int Camera_ViewportPositionX_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_ViewportPositionY_get")]
  public static extern int Camera_ViewportPositionY_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_ViewportWidth_get")]
  public static extern uint Camera_ViewportWidth_get(HandleRef jarg1);

  /// <summary>
  /// This first overload takes four handles and two doubles. The two shorter overloads below each
  /// drop one trailing double, so all three share the same leading four handles.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_computeFitViewEyePosition__SWIG_0")]
  public static extern IntPtr Camera_computeFitViewEyePosition__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5, double jarg6);

  /// <summary>
  /// This has one double, the first of the two taken by __SWIG_0. Each overload is its own exported
  /// symbol, so all three must be present in the library.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_computeFitViewEyePosition__SWIG_1")]
  public static extern IntPtr Camera_computeFitViewEyePosition__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5);

  /// <summary>
  /// This takes handles only, with no numeric arguments, and returns an IntPtr.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_computeFitViewEyePosition__SWIG_2")]
  public static extern IntPtr Camera_computeFitViewEyePosition__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_disableAutoClip")]
  public static extern void Camera_disableAutoClip(HandleRef jarg1);

  /// <summary>
  /// This fixed-near variant and the minimum-near variant below take the same single double.
  /// disableAutoClip takes none, and the three are separate native calls with no shared state on
  /// this side.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_enableAutoClipFixedNearDistance")]
  public static extern void Camera_enableAutoClipFixedNearDistance(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_enableAutoClipMinimumNearDistance")]
  public static extern void Camera_enableAutoClipMinimumNearDistance(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Here a double sits between the handles: handle, handle, double, handle, handle, double. Keep
  /// this order exact, because a swapped double and HandleRef will not compile, but two swapped
  /// handles will.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_fitViewOrtho__SWIG_0")]
  public static extern void Camera_fitViewOrtho__SWIG_0(HandleRef jarg1, HandleRef jarg2, double jarg3, HandleRef jarg4, HandleRef jarg5, double jarg6);

  /// <summary>
  /// This drops the trailing double of __SWIG_0 and keeps the middle one.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_fitViewOrtho__SWIG_1")]
  public static extern void Camera_fitViewOrtho__SWIG_1(HandleRef jarg1, HandleRef jarg2, double jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// This takes four handles and one double; the next overload drops the double. Unlike the
  /// eye-position overloads, these return nothing.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_fitView__SWIG_0")]
  public static extern void Camera_fitView__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_fitView__SWIG_1")]
  public static extern void Camera_fitView__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_inputHandler")]
  public static extern IntPtr Camera_inputHandler(HandleRef jarg1);

  /// <summary>
  /// This takes four window-coordinate ints by value and returns an IntPtr.
  /// rayFromWindowCoordinates takes just two.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_planeFromWindowCoordinates")]
  public static extern IntPtr Camera_planeFromWindowCoordinates(HandleRef jarg1, int jarg2, int jarg3, int jarg4, int jarg5);

  /// <summary>
  /// This returns a one-byte bool and takes two extra handles. With no out parameter, the caller
  /// has only that bool to tell success from failure on this side.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_project")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Camera_project(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Two ints go in and an IntPtr comes out; there is no range check on this side.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_rayFromWindowCoordinates")]
  public static extern IntPtr Camera_rayFromWindowCoordinates(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Position is int and size is uint. An unchecked cast of a negative width such as (uint)(-1)
  /// reaches native code as 4294967295, not as an error, so check sizes before converting.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_rubberbandZoom")]
  public static extern void Camera_rubberbandZoom(HandleRef jarg1, int jarg2, int jarg3, uint jarg4, uint jarg5);

  /// <summary>
  /// This takes three handles after the camera handle. toLookAt below has the identical signature,
  /// so the compiler cannot catch a call to the wrong one of the pair.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_setFromLookAt")]
  public static extern void Camera_setFromLookAt(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// This stores a handler handle on the camera. Camera_inputHandler reads it back as an IntPtr,
  /// and the HandleRef keeps the handler's wrapper alive only during this call.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_setInputHandler")]
  public static extern void Camera_setInputHandler(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This takes three doubles by value. setProjectionAsPerspective has the same signature, so the
  /// two can be swapped without a compile error.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_setProjectionAsOrtho")]
  public static extern void Camera_setProjectionAsOrtho(HandleRef jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_setProjectionAsPerspective")]
  public static extern void Camera_setProjectionAsPerspective(HandleRef jarg1, double jarg2, double jarg3, double jarg4);

  /// <summary>
  /// This takes the same int, int, uint, uint order as the viewport getters, so the same
  /// unchecked-cast caution for the two sizes applies.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_setViewport")]
  public static extern void Camera_setViewport(HandleRef jarg1, int jarg2, int jarg3, uint jarg4, uint jarg5);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_toLookAt")]
  public static extern void Camera_toLookAt(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// This is the counterpart of project, with the same two handles and one-byte bool result.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Camera_unproject")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Camera_unproject(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The getter reads a one-byte bool. The setter below takes a bool parameter with no MarshalAs
  /// attribute.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Clipping_MustBeBehindAllPlanesToClip_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Clipping_MustBeBehindAllPlanesToClip_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Clipping_MustBeBehindAllPlanesToClip_set")]
  public static extern void Clipping_MustBeBehindAllPlanesToClip_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// The plane count is uint. plane, removePlane and setPlane take an index of the same unsigned
  /// type, and nothing on this side checks that index against this count.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Clipping_PlaneCount_get")]
  public static extern uint Clipping_PlaneCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Clipping_SWIGUpcast")]
  public static extern IntPtr Clipping_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// This adds a plane by handle. The plane count read afterwards comes from native code, not from
  /// any count kept here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Clipping_addPlane")]
  public static extern void Clipping_addPlane(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This takes the index as uint by value and returns an IntPtr. A wrong index passes straight to
  /// native code.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Clipping_plane")]
  public static extern IntPtr Clipping_plane(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// This takes only the handle. It is a separate native call, not a loop over removePlane, so
  /// nothing here iterates.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Clipping_removeAllPlanes")]
  public static extern void Clipping_removeAllPlanes(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Clipping_removePlane")]
  public static extern void Clipping_removePlane(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The index comes before the plane handle. The uint and HandleRef types keep the two from being
  /// swapped silently.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Clipping_setPlane")]
  public static extern void Clipping_setPlane(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// This takes a second handle and returns nothing.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Clipping_setupRayDistancesFilters")]
  public static extern void Clipping_setupRayDistancesFilters(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This is the only ColorTableFactory call taking no object handle: an int and a uint by value.
  /// It can run without a ColorTableFactory wrapper, even though new_ColorTableFactory and
  /// delete_ColorTableFactory exist.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ColorTableFactory_colorTableArray")]
  public static extern IntPtr ColorTableFactory_colorTableArray(int jarg1, uint jarg2);

  /// <summary>
  /// The source array arrives as a handle and the count as uint. The result is a raw IntPtr.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ColorTableFactory_interpolateColorArray")]
  public static extern IntPtr ColorTableFactory_interpolateColorArray(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The name comes back as an IntPtr, not a string, so no string marshaling or copying happens
  /// here. The caller must read the text from the pointer before the font it belongs to is
  /// released.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Font_Name_get")]
  public static extern IntPtr Font_Name_get(HandleRef jarg1);

  /// <summary>
  /// The point size is uint. TrueTypeFont_setPointSize takes the same type, and no setter is
  /// declared on Font itself.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Font_PointSize_get")]
  public static extern uint Font_PointSize_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Font_SWIGUpcast")]
  public static extern IntPtr Font_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// This takes no arguments at all, like createNormalFont. These factories need no existing
  /// object, and each returns a raw IntPtr.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Font_createLargeFont")]
  public static extern IntPtr Font_createLargeFont();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Font_createNormalFont")]
  public static extern IntPtr Font_createNormalFont();

  /// <summary>
  /// This takes a handle and a uint. new_TrueTypeFont has the same shape, while TrueTypeFont_create
  /// takes three handles instead.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Font_createTrueTypeFont")]
  public static extern IntPtr Font_createTrueTypeFont(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// This adds an item by handle. count and item then read from native storage, so the collection
  /// holds no C# copy.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItemCollection_add")]
  public static extern void MarkupModelHitItemCollection_add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItemCollection_count")]
  public static extern uint MarkupModelHitItemCollection_count(HandleRef jarg1);

  /// <summary>
  /// This takes a double and returns an IntPtr to another collection-shaped result. No filtering
  /// happens on this side.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItemCollection_firstItems")]
  public static extern IntPtr MarkupModelHitItemCollection_firstItems(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The index is uint, and no check against count() happens here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItemCollection_item")]
  public static extern IntPtr MarkupModelHitItemCollection_item(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The getter returns an IntPtr and the setter takes a HandleRef, the same asymmetry as the other
  /// point and color fields.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItem_IntersectionPoint_get")]
  public static extern IntPtr MarkupModelHitItem_IntersectionPoint_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItem_IntersectionPoint_set")]
  public static extern void MarkupModelHitItem_IntersectionPoint_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Part and sub-part indices are uint get and set pairs. PartIndex has the same type as
  /// MarkupModel_partIndex returns and MarkupModel_part accepts.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItem_PartIndex_get")]
  public static extern uint MarkupModelHitItem_PartIndex_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItem_PartIndex_set")]
  public static extern void MarkupModelHitItem_PartIndex_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItem_PartSubIndex_get")]
  public static extern uint MarkupModelHitItem_PartSubIndex_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItem_PartSubIndex_set")]
  public static extern void MarkupModelHitItem_PartSubIndex_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// This is a distance with method-style names rather than a _get and _set pair, but the same
  /// double by value each way.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItem_distanceAlongRay")]
  public static extern double MarkupModelHitItem_distanceAlongRay(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModelHitItem_setDistanceAlongRay")]
  public static extern void MarkupModelHitItem_setDistanceAlongRay(HandleRef jarg1, double jarg2);

  /// <summary>
  /// This is the part count of a markup model as uint. part(uint) and partIndex(handle) index into
  /// the same native list.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_PartCount_get")]
  public static extern uint MarkupModel_PartCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_SWIGUpcast")]
  public static extern IntPtr MarkupModel_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// This adds a part by handle. removePart takes the same two handles, and removeAllParts takes
  /// only the model handle.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_addPart")]
  public static extern void MarkupModel_addPart(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_castFromBaseClass")]
  public static extern IntPtr MarkupModel_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_isViewClippingIgnored")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupModel_isViewClippingIgnored(HandleRef jarg1);

  /// <summary>
  /// This returns an IntPtr. Model_modelInfo has the same shape, so model info can be read through
  /// either the derived or base entry point.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_modelInfo")]
  public static extern IntPtr MarkupModel_modelInfo(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_part")]
  public static extern IntPtr MarkupModel_part(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// This maps a part handle back to a uint index, the inverse of part(uint). The declaration gives
  /// no value for a part that is not present.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_partIndex")]
  public static extern uint MarkupModel_partIndex(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This takes three handles after the model and reports a one-byte bool.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_rayIntersectAllHits")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupModel_rayIntersectAllHits(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// The overloads differ in result type: this two-handle form returns a uint, while the
  /// three-handle form below returns a bool. A caller switching between them must change how it
  /// reads the result.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_rayIntersect__SWIG_0")]
  public static extern uint MarkupModel_rayIntersect__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// This adds a third handle and returns a one-byte bool instead of a uint.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_rayIntersect__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupModel_rayIntersect__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_removeAllParts")]
  public static extern void MarkupModel_removeAllParts(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_removePart")]
  public static extern void MarkupModel_removePart(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The setter takes a bool with no MarshalAs, while isViewClippingIgnored reads its result as a
  /// one-byte bool.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupModel_setIgnoreViewClipping")]
  public static extern void MarkupModel_setIgnoreViewClipping(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Arrow color is a get and set pair on a raw pointer and a HandleRef. Count_get is read-only.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_Color_get")]
  public static extern IntPtr MarkupPartArrows_Color_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_Color_set")]
  public static extern void MarkupPartArrows_Color_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_Count_get")]
  public static extern uint MarkupPartArrows_Count_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_SWIGUpcast")]
  public static extern IntPtr MarkupPartArrows_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Both add overloads have the same C# signature of three HandleRef arguments, so overload
  /// resolution cannot tell them apart. The caller must pick the entry point by name.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_add__SWIG_0")]
  public static extern void MarkupPartArrows_add__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// This is the second three-handle add. Only the EntryPoint string separates it from add__SWIG_0.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_add__SWIG_1")]
  public static extern void MarkupPartArrows_add__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_castFromBaseClass")]
  public static extern IntPtr MarkupPartArrows_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// This takes three handles and returns an IntPtr. add takes three handles too but returns
  /// nothing.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_create")]
  public static extern IntPtr MarkupPartArrows_create(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The arrow index is uint. startPosition has the same shape, and neither checks the index
  /// against Count_get here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_endPosition")]
  public static extern IntPtr MarkupPartArrows_endPosition(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_remove")]
  public static extern void MarkupPartArrows_remove(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_removeAll")]
  public static extern void MarkupPartArrows_removeAll(HandleRef jarg1);

  /// <summary>
  /// The index comes first, then two handles, matching the start and end position getters.
  /// Replacing one arrow therefore needs both positions.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_set")]
  public static extern void MarkupPartArrows_set(HandleRef jarg1, uint jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartArrows_startPosition")]
  public static extern IntPtr MarkupPartArrows_startPosition(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The fixed-size arrow keeps color, direction and position as raw pointer or handle pairs, with
  /// LengthInPixels as a double.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Color_get")]
  public static extern IntPtr MarkupPartFixedSizeArrow_Color_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Color_set")]
  public static extern void MarkupPartFixedSizeArrow_Color_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Direction_get")]
  public static extern IntPtr MarkupPartFixedSizeArrow_Direction_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Direction_set")]
  public static extern void MarkupPartFixedSizeArrow_Direction_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_LengthInPixels_get")]
  public static extern double MarkupPartFixedSizeArrow_LengthInPixels_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_LengthInPixels_set")]
  public static extern void MarkupPartFixedSizeArrow_LengthInPixels_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Subdivisions are uint. An unchecked negative int cast here arrives as a very large count.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_NumberOfSubDivisions_get")]
  public static extern uint MarkupPartFixedSizeArrow_NumberOfSubDivisions_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_NumberOfSubDivisions_set")]
  public static extern void MarkupPartFixedSizeArrow_NumberOfSubDivisions_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Position_get")]
  public static extern IntPtr MarkupPartFixedSizeArrow_Position_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_Position_set")]
  public static extern void MarkupPartFixedSizeArrow_Position_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_SWIGUpcast")]
  public static extern IntPtr MarkupPartFixedSizeArrow_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeArrow_castFromBaseClass")]
  public static extern IntPtr MarkupPartFixedSizeArrow_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// The image is a get and set pair on a raw pointer and a HandleRef. The C# side keeps no copy,
  /// so changes show up on the next read.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_Image_get")]
  public static extern IntPtr MarkupPartFixedSizeGlyph_Image_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_Image_set")]
  public static extern void MarkupPartFixedSizeGlyph_Image_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The pixel size is uint, so a cast from a negative int wraps to a large value instead of
  /// failing.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_PixelSizeLongestEdge_get")]
  public static extern uint MarkupPartFixedSizeGlyph_PixelSizeLongestEdge_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_PixelSizeLongestEdge_set")]
  public static extern void MarkupPartFixedSizeGlyph_PixelSizeLongestEdge_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_Position_get")]
  public static extern IntPtr MarkupPartFixedSizeGlyph_Position_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_Position_set")]
  public static extern void MarkupPartFixedSizeGlyph_Position_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_SWIGUpcast")]
  public static extern IntPtr MarkupPartFixedSizeGlyph_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeGlyph_castFromBaseClass")]
  public static extern IntPtr MarkupPartFixedSizeGlyph_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// The sphere's center, color, subdivisions and pixel radius follow the same get and set pattern
  /// as the arrow. new_MarkupPartFixedSizeSphere__SWIG_1 takes two handles, a double and a uint in
  /// that order.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_CenterPosition_get")]
  public static extern IntPtr MarkupPartFixedSizeSphere_CenterPosition_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_CenterPosition_set")]
  public static extern void MarkupPartFixedSizeSphere_CenterPosition_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_Color_get")]
  public static extern IntPtr MarkupPartFixedSizeSphere_Color_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_Color_set")]
  public static extern void MarkupPartFixedSizeSphere_Color_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_NumberOfSubDivisions_get")]
  public static extern uint MarkupPartFixedSizeSphere_NumberOfSubDivisions_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_NumberOfSubDivisions_set")]
  public static extern void MarkupPartFixedSizeSphere_NumberOfSubDivisions_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_RadiusInPixels_get")]
  public static extern double MarkupPartFixedSizeSphere_RadiusInPixels_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_RadiusInPixels_set")]
  public static extern void MarkupPartFixedSizeSphere_RadiusInPixels_set(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_SWIGUpcast")]
  public static extern IntPtr MarkupPartFixedSizeSphere_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartFixedSizeSphere_castFromBaseClass")]
  public static extern IntPtr MarkupPartFixedSizeSphere_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Eye-lift and polygon-offset factors are float, not double. Passing a double requires an
  /// explicit cast that rounds to single precision.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_EyeLiftFactor_get")]
  public static extern float MarkupPartInstancedGeometry_EyeLiftFactor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_EyeLiftFactor_set")]
  public static extern void MarkupPartInstancedGeometry_EyeLiftFactor_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// This getter reads a one-byte bool. The setter below passes a bool with no MarshalAs attribute.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_FixedPixelSize_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupPartInstancedGeometry_FixedPixelSize_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_FixedPixelSize_set")]
  public static extern void MarkupPartInstancedGeometry_FixedPixelSize_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// The primitive type is an int with no setter. It is written through setGeometry, which takes
  /// the same int first and then two handles.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_GeometryPrimitiveType_get")]
  public static extern int MarkupPartInstancedGeometry_GeometryPrimitiveType_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_PolygonOffsetFactor_get")]
  public static extern float MarkupPartInstancedGeometry_PolygonOffsetFactor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_PolygonOffsetFactor_set")]
  public static extern void MarkupPartInstancedGeometry_PolygonOffsetFactor_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_SWIGUpcast")]
  public static extern IntPtr MarkupPartInstancedGeometry_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_SingleColor_get")]
  public static extern IntPtr MarkupPartInstancedGeometry_SingleColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_SingleColor_set")]
  public static extern void MarkupPartInstancedGeometry_SingleColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This one-handle add and the two-handle add below differ by one trailing handle. instanceCount
  /// reflects either path.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_addInstance__SWIG_0")]
  public static extern void MarkupPartInstancedGeometry_addInstance__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_addInstance__SWIG_1")]
  public static extern void MarkupPartInstancedGeometry_addInstance__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_castFromBaseClass")]
  public static extern IntPtr MarkupPartInstancedGeometry_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// The indices and vertices getters each return an IntPtr into native data. These pair with the
  /// two handles passed to setGeometry.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_geometryIndices")]
  public static extern IntPtr MarkupPartInstancedGeometry_geometryIndices(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_geometryVertices")]
  public static extern IntPtr MarkupPartInstancedGeometry_geometryVertices(HandleRef jarg1);

  /// <summary>
  /// The instance count is uint. removeAllInstances takes only the handle and leaves no count on
  /// this side to reset.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_instanceCount")]
  public static extern uint MarkupPartInstancedGeometry_instanceCount(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_removeAllInstances")]
  public static extern void MarkupPartInstancedGeometry_removeAllInstances(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_setGeometry")]
  public static extern void MarkupPartInstancedGeometry_setGeometry(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// The color and transform arrays are set separately by handle. Nothing on this side checks that
  /// their lengths match instanceCount.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_setInstanceColorArray")]
  public static extern void MarkupPartInstancedGeometry_setInstanceColorArray(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartInstancedGeometry_setInstanceTransformArray")]
  public static extern void MarkupPartInstancedGeometry_setInstanceTransformArray(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Lines carry AlwaysVisible as a bool pair, Color as a pointer pair, and Count read-only,
  /// alongside float EyeLiftFactor and LineWidth.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_AlwaysVisible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupPartLines_AlwaysVisible_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_AlwaysVisible_set")]
  public static extern void MarkupPartLines_AlwaysVisible_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_Color_get")]
  public static extern IntPtr MarkupPartLines_Color_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_Color_set")]
  public static extern void MarkupPartLines_Color_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_Count_get")]
  public static extern uint MarkupPartLines_Count_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_EyeLiftFactor_get")]
  public static extern float MarkupPartLines_EyeLiftFactor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_EyeLiftFactor_set")]
  public static extern void MarkupPartLines_EyeLiftFactor_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_LineWidth_get")]
  public static extern float MarkupPartLines_LineWidth_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_LineWidth_set")]
  public static extern void MarkupPartLines_LineWidth_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_SWIGUpcast")]
  public static extern IntPtr MarkupPartLines_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// This three-handle add and the two-handle add below differ by one handle, not by a numeric
  /// argument.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_add__SWIG_0")]
  public static extern void MarkupPartLines_add__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_add__SWIG_1")]
  public static extern void MarkupPartLines_add__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_castFromBaseClass")]
  public static extern IntPtr MarkupPartLines_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// The create overloads form two families. __SWIG_0 takes handle, handle, float, bool, float;
  /// __SWIG_1 to __SWIG_3 each drop one trailing argument, leaving two handles at __SWIG_3.
  /// __SWIG_4 to __SWIG_7 repeat that pattern with one extra leading handle. Each is a distinct
  /// symbol that must be exported.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_0")]
  public static extern IntPtr MarkupPartLines_create__SWIG_0(HandleRef jarg1, HandleRef jarg2, float jarg3, bool jarg4, float jarg5);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_1")]
  public static extern IntPtr MarkupPartLines_create__SWIG_1(HandleRef jarg1, HandleRef jarg2, float jarg3, bool jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_2")]
  public static extern IntPtr MarkupPartLines_create__SWIG_2(HandleRef jarg1, HandleRef jarg2, float jarg3);

  /// <summary>
  /// This is the shortest of the first family, with two handles and no numeric arguments.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_3")]
  public static extern IntPtr MarkupPartLines_create__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This begins the second family with three handles, then float, bool, float. It has the same
  /// tail as __SWIG_0 and as new_MarkupPartLines__SWIG_1.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_4")]
  public static extern IntPtr MarkupPartLines_create__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, float jarg4, bool jarg5, float jarg6);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_5")]
  public static extern IntPtr MarkupPartLines_create__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, float jarg4, bool jarg5);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_6")]
  public static extern IntPtr MarkupPartLines_create__SWIG_6(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, float jarg4);

  /// <summary>
  /// This is the shortest of the second family: three handles and nothing else.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_create__SWIG_7")]
  public static extern IntPtr MarkupPartLines_create__SWIG_7(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_removeAll")]
  public static extern void MarkupPartLines_removeAll(HandleRef jarg1);

  /// <summary>
  /// This returns an IntPtr to the vertices. removeAll clears them on the native side, with no C#
  /// copy to update.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartLines_vertices")]
  public static extern IntPtr MarkupPartLines_vertices(HandleRef jarg1);

  /// <summary>
  /// Points mirror Lines field for field, except that PointSize replaces LineWidth; both sizes are
  /// float.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_AlwaysVisible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupPartPoints_AlwaysVisible_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_AlwaysVisible_set")]
  public static extern void MarkupPartPoints_AlwaysVisible_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_Color_get")]
  public static extern IntPtr MarkupPartPoints_Color_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_Color_set")]
  public static extern void MarkupPartPoints_Color_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_Count_get")]
  public static extern uint MarkupPartPoints_Count_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_EyeLiftFactor_get")]
  public static extern float MarkupPartPoints_EyeLiftFactor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_EyeLiftFactor_set")]
  public static extern void MarkupPartPoints_EyeLiftFactor_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_PointSize_get")]
  public static extern float MarkupPartPoints_PointSize_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_PointSize_set")]
  public static extern void MarkupPartPoints_PointSize_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_SWIGUpcast")]
  public static extern IntPtr MarkupPartPoints_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Both Points add overloads take the same two handles. Callers pick by name, since the C#
  /// signatures are identical.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_add__SWIG_0")]
  public static extern void MarkupPartPoints_add__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_add__SWIG_1")]
  public static extern void MarkupPartPoints_add__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_castFromBaseClass")]
  public static extern IntPtr MarkupPartPoints_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Unlike Lines, the Points create families have the same shapes: __SWIG_0 and __SWIG_4 both take
  /// handle, handle, float, bool, float. Only the EntryPoint separates them.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_0")]
  public static extern IntPtr MarkupPartPoints_create__SWIG_0(HandleRef jarg1, HandleRef jarg2, float jarg3, bool jarg4, float jarg5);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_1")]
  public static extern IntPtr MarkupPartPoints_create__SWIG_1(HandleRef jarg1, HandleRef jarg2, float jarg3, bool jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_2")]
  public static extern IntPtr MarkupPartPoints_create__SWIG_2(HandleRef jarg1, HandleRef jarg2, float jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_3")]
  public static extern IntPtr MarkupPartPoints_create__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This has the same C# signature as __SWIG_0. It reaches a different native symbol.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_4")]
  public static extern IntPtr MarkupPartPoints_create__SWIG_4(HandleRef jarg1, HandleRef jarg2, float jarg3, bool jarg4, float jarg5);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_5")]
  public static extern IntPtr MarkupPartPoints_create__SWIG_5(HandleRef jarg1, HandleRef jarg2, float jarg3, bool jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_6")]
  public static extern IntPtr MarkupPartPoints_create__SWIG_6(HandleRef jarg1, HandleRef jarg2, float jarg3);

  /// <summary>
  /// This is the last Points create, with two handles and the same signature as __SWIG_3.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_create__SWIG_7")]
  public static extern IntPtr MarkupPartPoints_create__SWIG_7(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_removeAll")]
  public static extern void MarkupPartPoints_removeAll(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartPoints_vertices")]
  public static extern IntPtr MarkupPartPoints_vertices(HandleRef jarg1);

  /// <summary>
  /// The text count and MaximumNumberOfLabelsToDraw are both uint. The label limit can be set while
  /// Count_get stays read-only.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_Count_get")]
  public static extern uint MarkupPartText3d_Count_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_EyeLiftFactor_get")]
  public static extern float MarkupPartText3d_EyeLiftFactor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_EyeLiftFactor_set")]
  public static extern void MarkupPartText3d_EyeLiftFactor_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_MaximumNumberOfLabelsToDraw_get")]
  public static extern uint MarkupPartText3d_MaximumNumberOfLabelsToDraw_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_MaximumNumberOfLabelsToDraw_set")]
  public static extern void MarkupPartText3d_MaximumNumberOfLabelsToDraw_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_SWIGUpcast")]
  public static extern IntPtr MarkupPartText3d_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_TextColor_get")]
  public static extern IntPtr MarkupPartText3d_TextColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_TextColor_set")]
  public static extern void MarkupPartText3d_TextColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Both add overloads return a uint. This one takes one extra handle, and __SWIG_1 takes four
  /// handles and a double.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_add__SWIG_0")]
  public static extern uint MarkupPartText3d_add__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This add has the same argument shape as create below: five handles in total and a trailing
  /// double. Only the EntryPoint and the uint versus IntPtr result tell them apart.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_add__SWIG_1")]
  public static extern uint MarkupPartText3d_add__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, double jarg6);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_castFromBaseClass")]
  public static extern IntPtr MarkupPartText3d_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// This takes five handles and one double and returns an IntPtr, where add__SWIG_1 of the same
  /// shape returns a uint.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_create")]
  public static extern IntPtr MarkupPartText3d_create(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, double jarg6);

  /// <summary>
  /// The font getter returns an IntPtr and setFont takes a HandleRef, the usual pointer-out,
  /// handle-in split.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_font")]
  public static extern IntPtr MarkupPartText3d_font(HandleRef jarg1);

  /// <summary>
  /// This takes a uint index, like set and textItem below, with no check against Count_get on this
  /// side.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_remove")]
  public static extern void MarkupPartText3d_remove(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_removeAll")]
  public static extern void MarkupPartText3d_removeAll(HandleRef jarg1);

  /// <summary>
  /// The index comes first, then one handle for the replacement item.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_set")]
  public static extern void MarkupPartText3d_set(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_setFont")]
  public static extern void MarkupPartText3d_setFont(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartText3d_textItem")]
  public static extern IntPtr MarkupPartText3d_textItem(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Triangles add Lighting as a bool and Opacity and PolygonOffsetFactor as floats to the shared
  /// Color, Count and EyeLiftFactor.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_Color_get")]
  public static extern IntPtr MarkupPartTriangles_Color_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_Color_set")]
  public static extern void MarkupPartTriangles_Color_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_Count_get")]
  public static extern uint MarkupPartTriangles_Count_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_EyeLiftFactor_get")]
  public static extern float MarkupPartTriangles_EyeLiftFactor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_EyeLiftFactor_set")]
  public static extern void MarkupPartTriangles_EyeLiftFactor_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_Lighting_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupPartTriangles_Lighting_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_Lighting_set")]
  public static extern void MarkupPartTriangles_Lighting_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_Opacity_get")]
  public static extern float MarkupPartTriangles_Opacity_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_Opacity_set")]
  public static extern void MarkupPartTriangles_Opacity_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_PolygonOffsetFactor_get")]
  public static extern float MarkupPartTriangles_PolygonOffsetFactor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_PolygonOffsetFactor_set")]
  public static extern void MarkupPartTriangles_PolygonOffsetFactor_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_SWIGUpcast")]
  public static extern IntPtr MarkupPartTriangles_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// This add takes four handles and the other takes two. These are separate native symbols.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_add__SWIG_0")]
  public static extern void MarkupPartTriangles_add__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_add__SWIG_1")]
  public static extern void MarkupPartTriangles_add__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_castFromBaseClass")]
  public static extern IntPtr MarkupPartTriangles_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// This create takes two handles and three floats. __SWIG_1 to __SWIG_3 each drop one trailing
  /// float, down to two handles only.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_create__SWIG_0")]
  public static extern IntPtr MarkupPartTriangles_create__SWIG_0(HandleRef jarg1, HandleRef jarg2, float jarg3, float jarg4, float jarg5);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_create__SWIG_1")]
  public static extern IntPtr MarkupPartTriangles_create__SWIG_1(HandleRef jarg1, HandleRef jarg2, float jarg3, float jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_create__SWIG_2")]
  public static extern IntPtr MarkupPartTriangles_create__SWIG_2(HandleRef jarg1, HandleRef jarg2, float jarg3);

  /// <summary>
  /// This is the two-handle create with no floats.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_create__SWIG_3")]
  public static extern IntPtr MarkupPartTriangles_create__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_removeAll")]
  public static extern void MarkupPartTriangles_removeAll(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPartTriangles_vertices")]
  public static extern IntPtr MarkupPartTriangles_vertices(HandleRef jarg1);

  /// <summary>
  /// Every markup part exposes a bounding box, an int priority, a transformation and a read-only
  /// int type.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPart_BoundingBox_get")]
  public static extern IntPtr MarkupPart_BoundingBox_get(HandleRef jarg1);

  /// <summary>
  /// Priority is a signed int get and set pair. Negative values pass through unchanged.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPart_Priority_get")]
  public static extern int MarkupPart_Priority_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPart_Priority_set")]
  public static extern void MarkupPart_Priority_set(HandleRef jarg1, int jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPart_SWIGUpcast")]
  public static extern IntPtr MarkupPart_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPart_Transformation_get")]
  public static extern IntPtr MarkupPart_Transformation_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPart_Transformation_set")]
  public static extern void MarkupPart_Transformation_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Type is an int with no setter, so it can only be read here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPart_Type_get")]
  public static extern int MarkupPart_Type_get(HandleRef jarg1);

  /// <summary>
  /// setVisible takes a plain bool, while visible reads a one-byte bool.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPart_setVisible")]
  public static extern void MarkupPart_setVisible(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupPart_visible")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupPart_visible(HandleRef jarg1);

  /// <summary>
  /// A 3D text item keeps direction, position, text and up vector as pointer and handle pairs, with
  /// TextHeight as a double.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupText3dItem_DirectionVector_get")]
  public static extern IntPtr MarkupText3dItem_DirectionVector_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupText3dItem_DirectionVector_set")]
  public static extern void MarkupText3dItem_DirectionVector_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupText3dItem_Position_get")]
  public static extern IntPtr MarkupText3dItem_Position_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupText3dItem_Position_set")]
  public static extern void MarkupText3dItem_Position_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupText3dItem_TextHeight_get")]
  public static extern double MarkupText3dItem_TextHeight_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupText3dItem_TextHeight_set")]
  public static extern void MarkupText3dItem_TextHeight_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The text comes back as an IntPtr and is set through a HandleRef, not a C# string. Either way
  /// the caller must wrap or read it.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupText3dItem_Text_get")]
  public static extern IntPtr MarkupText3dItem_Text_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupText3dItem_Text_set")]
  public static extern void MarkupText3dItem_Text_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupText3dItem_UpVector_get")]
  public static extern IntPtr MarkupText3dItem_UpVector_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MarkupText3dItem_UpVector_set")]
  public static extern void MarkupText3dItem_UpVector_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The model name getter returns an IntPtr while the setter takes a HandleRef, so setting a name
  /// needs a wrapped native string, not a C# string.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Model_BoundingBox_get")]
  public static extern IntPtr Model_BoundingBox_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Model_Name_get")]
  public static extern IntPtr Model_Name_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Model_Name_set")]
  public static extern void Model_Name_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Model_SWIGUpcast")]
  public static extern IntPtr Model_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Use2dPixelProjection is a bool pair: a one-byte read with MarshalAs U1 and a write with a
  /// plain bool.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Model_Use2dPixelProjection_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Model_Use2dPixelProjection_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Model_Use2dPixelProjection_set")]
  public static extern void Model_Use2dPixelProjection_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Model_modelInfo")]
  public static extern IntPtr Model_modelInfo(HandleRef jarg1);

  /// <summary>
  /// MouseEvent exposes only getters for its four int fields. These match the four ints that
  /// new_MouseEvent takes, though the declarations alone do not fix which constructor argument
  /// feeds which getter.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MouseEvent_Buttons_get")]
  public static extern int MouseEvent_Buttons_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MouseEvent_Modifiers_get")]
  public static extern int MouseEvent_Modifiers_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MouseEvent_X_get")]
  public static extern int MouseEvent_X_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_MouseEvent_Y_get")]
  public static extern int MouseEvent_Y_get(HandleRef jarg1);

  /// <summary>
  /// The context count is uint and read-only. OpenGLContextGroup_info returns an IntPtr.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OpenGLContextGroup_ContextCount_get")]
  public static extern uint OpenGLContextGroup_ContextCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OpenGLContextGroup_SWIGUpcast")]
  public static extern IntPtr OpenGLContextGroup_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OpenGLContextGroup_info")]
  public static extern IntPtr OpenGLContextGroup_info(HandleRef jarg1);

  /// <summary>
  /// Each of the four OpenGLInfo accessors returns an IntPtr, not a string. new_OpenGLInfo__SWIG_1
  /// takes four handles, one per value.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OpenGLInfo_backendDetails")]
  public static extern IntPtr OpenGLInfo_backendDetails(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OpenGLInfo_renderer")]
  public static extern IntPtr OpenGLInfo_renderer(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OpenGLInfo_vendor")]
  public static extern IntPtr OpenGLInfo_vendor(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OpenGLInfo_version")]
  public static extern IntPtr OpenGLInfo_version(HandleRef jarg1);

  /// <summary>
  /// The axis cross shows labels through a bool pair and colors its text through a pointer pair.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_AlwaysShowLabels_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayAxisCross_AlwaysShowLabels_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_AlwaysShowLabels_set")]
  public static extern void OverlayAxisCross_AlwaysShowLabels_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_SWIGUpcast")]
  public static extern IntPtr OverlayAxisCross_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_TextColor_get")]
  public static extern IntPtr OverlayAxisCross_TextColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_TextColor_set")]
  public static extern void OverlayAxisCross_TextColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_castFromBaseClass")]
  public static extern IntPtr OverlayAxisCross_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// This takes three label handles at once. The x, y and z label getters read them back one per
  /// call as IntPtr.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_setAxisLabels")]
  public static extern void OverlayAxisCross_setAxisLabels(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// Width and height are uint, like every other overlay setSize here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_setSize")]
  public static extern void OverlayAxisCross_setSize(HandleRef jarg1, uint jarg2, uint jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_xAxisLabel")]
  public static extern IntPtr OverlayAxisCross_xAxisLabel(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_yAxisLabel")]
  public static extern IntPtr OverlayAxisCross_yAxisLabel(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayAxisCross_zAxisLabel")]
  public static extern IntPtr OverlayAxisCross_zAxisLabel(HandleRef jarg1);

  /// <summary>
  /// The category count is read-only uint. categoryColor and categoryText take a uint index, and no
  /// check against this count happens here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_CategoryCount_get")]
  public static extern uint OverlayCategoryLegend_CategoryCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_LabelsOnLeftSide_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayCategoryLegend_LabelsOnLeftSide_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_LabelsOnLeftSide_set")]
  public static extern void OverlayCategoryLegend_LabelsOnLeftSide_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_SWIGUpcast")]
  public static extern IntPtr OverlayCategoryLegend_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_TextColor_get")]
  public static extern IntPtr OverlayCategoryLegend_TextColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_TextColor_set")]
  public static extern void OverlayCategoryLegend_TextColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_Title_get")]
  public static extern IntPtr OverlayCategoryLegend_Title_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_Title_set")]
  public static extern void OverlayCategoryLegend_Title_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Each category is added as two handles. removeAllCategories clears them all, and no
  /// single-category removal is declared.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_addCategory")]
  public static extern void OverlayCategoryLegend_addCategory(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_castFromBaseClass")]
  public static extern IntPtr OverlayCategoryLegend_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_categoryColor")]
  public static extern IntPtr OverlayCategoryLegend_categoryColor(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_categoryText")]
  public static extern IntPtr OverlayCategoryLegend_categoryText(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_removeAllCategories")]
  public static extern void OverlayCategoryLegend_removeAllCategories(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_setSize")]
  public static extern void OverlayCategoryLegend_setSize(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// This takes only the handle. setSize and setWidthToFitText both end up setting width on the
  /// native object.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayCategoryLegend_setWidthToFitText")]
  public static extern void OverlayCategoryLegend_setWidthToFitText(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_ForceUniformTickMarkSpacing_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayColorLegendContinuousDomain_ForceUniformTickMarkSpacing_get(HandleRef jarg1);

  /// <summary>
  /// This setter returns an IntPtr, as does LegendBarWidth_set below, unlike most _set imports,
  /// which return void.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_ForceUniformTickMarkSpacing_set")]
  public static extern IntPtr OverlayColorLegendContinuousDomain_ForceUniformTickMarkSpacing_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// The legend bar width is uint on read and on write.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_LegendBarWidth_get")]
  public static extern uint OverlayColorLegendContinuousDomain_LegendBarWidth_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_LegendBarWidth_set")]
  public static extern IntPtr OverlayColorLegendContinuousDomain_LegendBarWidth_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// No CharSet is given, so the default ANSI setting marshals this C# char as one byte. A
  /// character outside that single-byte range cannot round-trip unchanged.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_NumericFormat_get")]
  public static extern char OverlayColorLegendContinuousDomain_NumericFormat_get(HandleRef jarg1);

  /// <summary>
  /// The char parameter crosses as one byte under the default ANSI setting, the same as the getter
  /// above.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_NumericFormat_set")]
  public static extern void OverlayColorLegendContinuousDomain_NumericFormat_set(HandleRef jarg1, char jarg2);

  /// <summary>
  /// Precision is a signed int pair. Negative values reach native code as they are.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_NumericPrecision_get")]
  public static extern int OverlayColorLegendContinuousDomain_NumericPrecision_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_NumericPrecision_set")]
  public static extern void OverlayColorLegendContinuousDomain_NumericPrecision_set(HandleRef jarg1, int jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_SWIGUpcast")]
  public static extern IntPtr OverlayColorLegendContinuousDomain_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_ShowTickMarkLabels_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayColorLegendContinuousDomain_ShowTickMarkLabels_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_ShowTickMarkLabels_set")]
  public static extern void OverlayColorLegendContinuousDomain_ShowTickMarkLabels_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_TextColor_get")]
  public static extern IntPtr OverlayColorLegendContinuousDomain_TextColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_TextColor_set")]
  public static extern void OverlayColorLegendContinuousDomain_TextColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_TickMarksThroughLegendBar_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayColorLegendContinuousDomain_TickMarksThroughLegendBar_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_TickMarksThroughLegendBar_set")]
  public static extern void OverlayColorLegendContinuousDomain_TickMarksThroughLegendBar_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_Title_get")]
  public static extern IntPtr OverlayColorLegendContinuousDomain_Title_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_Title_set")]
  public static extern void OverlayColorLegendContinuousDomain_Title_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_castFromBaseClass")]
  public static extern IntPtr OverlayColorLegendContinuousDomain_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Clearing takes only the handle. setCustomLabels takes two handles and setTickValues takes two
  /// more.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_clearCustomLabels")]
  public static extern void OverlayColorLegendContinuousDomain_clearCustomLabels(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setCustomLabels")]
  public static extern void OverlayColorLegendContinuousDomain_setCustomLabels(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setSize")]
  public static extern void OverlayColorLegendContinuousDomain_setSize(HandleRef jarg1, uint jarg2, uint jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setTickMarkFont")]
  public static extern void OverlayColorLegendContinuousDomain_setTickMarkFont(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setTickValues")]
  public static extern void OverlayColorLegendContinuousDomain_setTickValues(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setTitleFont")]
  public static extern void OverlayColorLegendContinuousDomain_setTitleFont(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setWidthToFitText")]
  public static extern void OverlayColorLegendContinuousDomain_setWidthToFitText(HandleRef jarg1);

  /// <summary>
  /// This takes the scalar mapper handle and returns nothing. Native code reads whatever it needs
  /// from that mapper during the call.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setupFromScalarMapper")]
  public static extern void OverlayColorLegendContinuousDomain_setupFromScalarMapper(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This takes a uint and a handle. The logarithmic variant below has the identical signature, so
  /// the two can be swapped without a compile error.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setupNiceNumbersTickMarks")]
  public static extern void OverlayColorLegendContinuousDomain_setupNiceNumbersTickMarks(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_setupNiceNumbersTickMarksLogarithmic")]
  public static extern void OverlayColorLegendContinuousDomain_setupNiceNumbersTickMarksLogarithmic(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// Tick-mark and title fonts each read back as IntPtr and are set through HandleRef setters
  /// above.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_tickMarkFont")]
  public static extern IntPtr OverlayColorLegendContinuousDomain_tickMarkFont(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayColorLegendContinuousDomain_titleFont")]
  public static extern IntPtr OverlayColorLegendContinuousDomain_titleFont(HandleRef jarg1);

  /// <summary>
  /// The blending mode is read as int. Its setter takes an int but, unusually, returns an IntPtr.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayImage_BlendingMode_get")]
  public static extern int OverlayImage_BlendingMode_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayImage_BlendingMode_set")]
  public static extern IntPtr OverlayImage_BlendingMode_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// GlobalAlpha is a float pair. A double value must be cast down before it is passed.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayImage_GlobalAlpha_get")]
  public static extern float OverlayImage_GlobalAlpha_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayImage_GlobalAlpha_set")]
  public static extern void OverlayImage_GlobalAlpha_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayImage_Image_get")]
  public static extern IntPtr OverlayImage_Image_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayImage_Image_set")]
  public static extern void OverlayImage_Image_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayImage_SWIGUpcast")]
  public static extern IntPtr OverlayImage_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayImage_castFromBaseClass")]
  public static extern IntPtr OverlayImage_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayImage_setSize")]
  public static extern void OverlayImage_setSize(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Overlay item positions are int and sizes are uint, matching setAbsolutePosition and setSize
  /// below.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayItem_AbsolutePositionX_get")]
  public static extern int OverlayItem_AbsolutePositionX_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayItem_AbsolutePositionY_get")]
  public static extern int OverlayItem_AbsolutePositionY_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayItem_Height_get")]
  public static extern uint OverlayItem_Height_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayItem_SWIGUpcast")]
  public static extern IntPtr OverlayItem_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Visible is a bool pair: a one-byte read with MarshalAs U1 and a plain bool write.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayItem_Visible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayItem_Visible_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayItem_Visible_set")]
  public static extern void OverlayItem_Visible_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayItem_Width_get")]
  public static extern uint OverlayItem_Width_get(HandleRef jarg1);

  /// <summary>
  /// Two signed ints go in. Negative coordinates pass through, since no range is applied here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayItem_setAbsolutePosition")]
  public static extern void OverlayItem_setAbsolutePosition(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayItem_setSize")]
  public static extern void OverlayItem_setSize(HandleRef jarg1, uint jarg2, uint jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_SWIGUpcast")]
  public static extern IntPtr OverlayNavigationCube_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_TextColor_get")]
  public static extern IntPtr OverlayNavigationCube_TextColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_TextColor_set")]
  public static extern void OverlayNavigationCube_TextColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_castFromBaseClass")]
  public static extern IntPtr OverlayNavigationCube_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Two int window coordinates come first, then three handles, and the result is a one-byte bool.
  /// updateHighlight takes the same two ints with one handle.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_processSelection")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayNavigationCube_processSelection(HandleRef jarg1, int jarg2, int jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Three color handles are passed together, as setAxisLabels does for labels.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_setAxisArrowColors")]
  public static extern void OverlayNavigationCube_setAxisArrowColors(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_setAxisLabels")]
  public static extern void OverlayNavigationCube_setAxisLabels(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// The face is chosen by an int and the texture passed by handle. The call returns an IntPtr.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_setFaceTexture")]
  public static extern IntPtr OverlayNavigationCube_setFaceTexture(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_setFont")]
  public static extern void OverlayNavigationCube_setFont(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This takes two handles and returns nothing. No getter for the home setting is declared.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_setHome")]
  public static extern void OverlayNavigationCube_setHome(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_setSize")]
  public static extern void OverlayNavigationCube_setSize(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// This takes two ints and one handle and reports a one-byte bool. The caller has only that bool
  /// to go on.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayNavigationCube_updateHighlight")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayNavigationCube_updateHighlight(HandleRef jarg1, int jarg2, int jarg3, HandleRef jarg4);

  /// <summary>
  /// The text box mixes color pointer pairs with float opacity and border width, bool draw flags
  /// and an int alignment.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_BackgroundColor_get")]
  public static extern IntPtr OverlayTextBox_BackgroundColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_BackgroundColor_set")]
  public static extern void OverlayTextBox_BackgroundColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_BackgroundOpacity_get")]
  public static extern float OverlayTextBox_BackgroundOpacity_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_BackgroundOpacity_set")]
  public static extern void OverlayTextBox_BackgroundOpacity_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_BorderColor_get")]
  public static extern IntPtr OverlayTextBox_BorderColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_BorderColor_set")]
  public static extern void OverlayTextBox_BorderColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_BorderWidth_get")]
  public static extern float OverlayTextBox_BorderWidth_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_BorderWidth_set")]
  public static extern void OverlayTextBox_BorderWidth_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Both draw flags are read as one-byte bools and written as plain bools.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_DrawBackground_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayTextBox_DrawBackground_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_DrawBackground_set")]
  public static extern void OverlayTextBox_DrawBackground_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_DrawBorder_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayTextBox_DrawBorder_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_DrawBorder_set")]
  public static extern void OverlayTextBox_DrawBorder_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_SWIGUpcast")]
  public static extern IntPtr OverlayTextBox_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_TextColor_get")]
  public static extern IntPtr OverlayTextBox_TextColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_TextColor_set")]
  public static extern void OverlayTextBox_TextColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The alignment is an int pair with no named type applied here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_TextContentAlignment_get")]
  public static extern int OverlayTextBox_TextContentAlignment_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_TextContentAlignment_set")]
  public static extern void OverlayTextBox_TextContentAlignment_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The text is returned as an IntPtr and set through a HandleRef. setSizeToFitText then works
  /// from whatever text the native box holds.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_Text_get")]
  public static extern IntPtr OverlayTextBox_Text_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_Text_set")]
  public static extern void OverlayTextBox_Text_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_castFromBaseClass")]
  public static extern IntPtr OverlayTextBox_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_setFont")]
  public static extern void OverlayTextBox_setFont(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_setSize")]
  public static extern void OverlayTextBox_setSize(HandleRef jarg1, uint jarg2, uint jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_OverlayTextBox_setSizeToFitText")]
  public static extern void OverlayTextBox_setSizeToFitText(HandleRef jarg1);

  /// <summary>
  /// Automatic layout, disabling model items and debug info are bool pairs read with MarshalAs U1
  /// and written as plain bools.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_AutomaticLayoutOfModelItems_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Overlay_AutomaticLayoutOfModelItems_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_AutomaticLayoutOfModelItems_set")]
  public static extern void Overlay_AutomaticLayoutOfModelItems_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_DisableModelItems_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Overlay_DisableModelItems_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_DisableModelItems_set")]
  public static extern void Overlay_DisableModelItems_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// The item count is read-only uint. item, itemCorner, itemDirection and itemPosition all take a
  /// uint index with no check against it here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_ItemCount_get")]
  public static extern uint Overlay_ItemCount_get(HandleRef jarg1);

  /// <summary>
  /// The layout corner and direction are read-only ints. Both are written together through
  /// setModelItemsLayout, which takes the same two ints.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_ModelItemsLayoutCorner_get")]
  public static extern int Overlay_ModelItemsLayoutCorner_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_ModelItemsLayoutDirection_get")]
  public static extern int Overlay_ModelItemsLayoutDirection_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_SWIGUpcast")]
  public static extern IntPtr Overlay_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_ShowDebugInfo_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Overlay_ShowDebugInfo_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_ShowDebugInfo_set")]
  public static extern void Overlay_ShowDebugInfo_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// This adds an item handle with two ints and returns an IntPtr. itemCorner and itemDirection
  /// later return ints for each item by index.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_addItem")]
  public static extern IntPtr Overlay_addItem(HandleRef jarg1, HandleRef jarg2, int jarg3, int jarg4);

  /// <summary>
  /// This clear takes only the item handle, and the setter below adds two uint sizes.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_clearOverlayItemOverrideSize")]
  public static extern void Overlay_clearOverlayItemOverrideSize(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_item")]
  public static extern IntPtr Overlay_item(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_itemCorner")]
  public static extern int Overlay_itemCorner(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_itemDirection")]
  public static extern int Overlay_itemDirection(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Two window-coordinate ints map to an item pointer. The declaration gives no value for a miss.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_itemFromWindowCoordinates")]
  public static extern IntPtr Overlay_itemFromWindowCoordinates(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// This maps an item handle back to its uint index, the inverse of item(uint).
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_itemIndex")]
  public static extern uint Overlay_itemIndex(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The two out ints are passed as pointers that native code writes into. C# requires both to be
  /// definitely assigned after the call, so the caller always receives two values, whatever the
  /// index.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_itemPosition")]
  public static extern void Overlay_itemPosition(HandleRef jarg1, uint jarg2, out int jarg3, out int jarg4);

  /// <summary>
  /// The maximum height is a uint get and set pair, declared as method calls rather than as a _get
  /// and _set pair.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_maximumHeightAutomaticLayout")]
  public static extern uint Overlay_maximumHeightAutomaticLayout(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_removeAllItems")]
  public static extern void Overlay_removeAllItems(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_removeItem")]
  public static extern void Overlay_removeItem(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_setMaximumHeightAutomaticLayout")]
  public static extern void Overlay_setMaximumHeightAutomaticLayout(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The corner and direction ints go in together. They are read back separately through the two
  /// layout getters.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_setModelItemsLayout")]
  public static extern void Overlay_setModelItemsLayout(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_Overlay_setOverlayItemOverrideSize")]
  public static extern void Overlay_setOverlayItemOverrideSize(HandleRef jarg1, HandleRef jarg2, uint jarg3, uint jarg4);

  /// <summary>
  /// PerformanceInfo exposes each counter as a uint get and set pair and each timing as a double
  /// pair. A value set here is overwritten the next time native code fills the object.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_applyRenderStateCount_get")]
  public static extern uint PerformanceInfo_applyRenderStateCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_applyRenderStateCount_set")]
  public static extern void PerformanceInfo_applyRenderStateCount_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Draw and queue times are doubles by value, with no unit conversion on this side.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_averageTotalDrawTime_get")]
  public static extern double PerformanceInfo_averageTotalDrawTime_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_averageTotalDrawTime_set")]
  public static extern void PerformanceInfo_averageTotalDrawTime_set(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_buildRenderQueueTime_get")]
  public static extern double PerformanceInfo_buildRenderQueueTime_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_buildRenderQueueTime_set")]
  public static extern void PerformanceInfo_buildRenderQueueTime_set(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_computeVisiblePartsTime_get")]
  public static extern double PerformanceInfo_computeVisiblePartsTime_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_computeVisiblePartsTime_set")]
  public static extern void PerformanceInfo_computeVisiblePartsTime_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Primitive, part and rendering counts are uint. A counter that exceeds 4294967295 on the native
  /// side cannot fit here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_openGLPrimitiveCount_get")]
  public static extern uint PerformanceInfo_openGLPrimitiveCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_openGLPrimitiveCount_set")]
  public static extern void PerformanceInfo_openGLPrimitiveCount_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_renderEngineTime_get")]
  public static extern double PerformanceInfo_renderEngineTime_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_renderEngineTime_set")]
  public static extern void PerformanceInfo_renderEngineTime_set(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_renderedPartsCount_get")]
  public static extern uint PerformanceInfo_renderedPartsCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_renderedPartsCount_set")]
  public static extern void PerformanceInfo_renderedPartsCount_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_renderingCount_get")]
  public static extern uint PerformanceInfo_renderingCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_renderingCount_set")]
  public static extern void PerformanceInfo_renderingCount_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_shaderProgramChangesCount_get")]
  public static extern uint PerformanceInfo_shaderProgramChangesCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_shaderProgramChangesCount_set")]
  public static extern void PerformanceInfo_shaderProgramChangesCount_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_sortRenderQueueTime_get")]
  public static extern double PerformanceInfo_sortRenderQueueTime_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_sortRenderQueueTime_set")]
  public static extern void PerformanceInfo_sortRenderQueueTime_set(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_totalDrawTime_get")]
  public static extern double PerformanceInfo_totalDrawTime_get(HandleRef jarg1);

  /// <summary>
  /// Unlike every other PerformanceInfo setter, this one returns an IntPtr rather than void.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_totalDrawTime_set")]
  public static extern IntPtr PerformanceInfo_totalDrawTime_set(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_triangleCount_get")]
  public static extern uint PerformanceInfo_triangleCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_triangleCount_set")]
  public static extern void PerformanceInfo_triangleCount_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_vboCount_get")]
  public static extern uint PerformanceInfo_vboCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_vboCount_set")]
  public static extern void PerformanceInfo_vboCount_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// VBO memory is a double pair. The MB suffix comes from the native name, and no scaling happens
  /// here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_vboMemoryUsageMB_get")]
  public static extern double PerformanceInfo_vboMemoryUsageMB_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_vboMemoryUsageMB_set")]
  public static extern void PerformanceInfo_vboMemoryUsageMB_set(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_vertexCount_get")]
  public static extern uint PerformanceInfo_vertexCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_vertexCount_set")]
  public static extern void PerformanceInfo_vertexCount_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// This is the last PerformanceInfo pair, a uint counter like the others.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_visiblePartsCount_get")]
  public static extern uint PerformanceInfo_visiblePartsCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PerformanceInfo_visiblePartsCount_set")]
  public static extern void PerformanceInfo_visiblePartsCount_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_SWIGUpcast")]
  public static extern IntPtr PlaneLocator_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// PlaneLocator getters use method names, not _get and _set. Colors come back as IntPtr, while
  /// planeOpacity and maximumExtent are float and double.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_arrowColor")]
  public static extern IntPtr PlaneLocator_arrowColor(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_borderVisible")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PlaneLocator_borderVisible(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_centerPointColor")]
  public static extern IntPtr PlaneLocator_centerPointColor(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_maximumExtent")]
  public static extern double PlaneLocator_maximumExtent(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_normal")]
  public static extern IntPtr PlaneLocator_normal(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_planeColor")]
  public static extern IntPtr PlaneLocator_planeColor(HandleRef jarg1);

  /// <summary>
  /// Mouse move and release each take one event handle, while press takes two. Calls in a different
  /// order all compile, because no state is kept on this side.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_planeNavigationOnMouseMoveEvent")]
  public static extern void PlaneLocator_planeNavigationOnMouseMoveEvent(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Press adds a second handle after the event handle. This is the only PlaneLocator mouse call
  /// with three handles.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_planeNavigationOnMousePressEvent")]
  public static extern void PlaneLocator_planeNavigationOnMousePressEvent(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_planeNavigationOnMouseReleaseEvent")]
  public static extern void PlaneLocator_planeNavigationOnMouseReleaseEvent(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Opacity is float here, while the extent is double. A value moved between the two needs an
  /// explicit cast.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_planeOpacity")]
  public static extern float PlaneLocator_planeOpacity(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_point")]
  public static extern IntPtr PlaneLocator_point(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_setArrowColor")]
  public static extern void PlaneLocator_setArrowColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_setBorderVisible")]
  public static extern void PlaneLocator_setBorderVisible(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_setCenterPointColor")]
  public static extern void PlaneLocator_setCenterPointColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_setMaximumExtent")]
  public static extern void PlaneLocator_setMaximumExtent(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_setPlaneColor")]
  public static extern void PlaneLocator_setPlaneColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_setPlaneOpacity")]
  public static extern void PlaneLocator_setPlaneOpacity(HandleRef jarg1, float jarg2);

  /// <summary>
  /// The point is set through a handle and read back through point() as an IntPtr.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_setPoint")]
  public static extern void PlaneLocator_setPoint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_setSurfaceVisible")]
  public static extern void PlaneLocator_setSurfaceVisible(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// This takes two handles and returns nothing, so its outcome can only be seen through the
  /// getters.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_setup")]
  public static extern void PlaneLocator_setup(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_PlaneLocator_surfaceVisible")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PlaneLocator_surfaceVisible(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_SWIGUpcast")]
  public static extern IntPtr ScalarMapperContinuousDomain_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Version is a read-only uint. The ScalarMapperContinuousDomain declarations give no setter for
  /// it.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_Version_get")]
  public static extern uint ScalarMapperContinuousDomain_Version_get(HandleRef jarg1);

  /// <summary>
  /// This takes a second handle and reports a one-byte bool. belowRangeColor has the same shape,
  /// and each pairs with a set and a clear call below.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_aboveRangeColor")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapperContinuousDomain_aboveRangeColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_belowRangeColor")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapperContinuousDomain_belowRangeColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_castFromBaseClass")]
  public static extern IntPtr ScalarMapperContinuousDomain_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_clearAboveRangeColor")]
  public static extern void ScalarMapperContinuousDomain_clearAboveRangeColor(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_clearBelowRangeColor")]
  public static extern void ScalarMapperContinuousDomain_clearBelowRangeColor(HandleRef jarg1);

  /// <summary>
  /// Six delegates are passed for this mapper. As with the camera handlers, the caller must keep
  /// each delegate referenced for as long as native code may call it.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_director_connect")]
  public static extern void ScalarMapperContinuousDomain_director_connect(HandleRef jarg1, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousDomain.SwigDelegateScalarMapperContinuousDomain_0 jarg2, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousDomain.SwigDelegateScalarMapperContinuousDomain_1 jarg3, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousDomain.SwigDelegateScalarMapperContinuousDomain_2 jarg4, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousDomain.SwigDelegateScalarMapperContinuousDomain_3 jarg5, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousDomain.SwigDelegateScalarMapperContinuousDomain_4 jarg6, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousDomain.SwigDelegateScalarMapperContinuousDomain_5 jarg7);

  /// <summary>
  /// domainValue and normalizedValue each map a double to a double by value. Both are declared
  /// again on each concrete mapper below.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_domainValue")]
  public static extern double ScalarMapperContinuousDomain_domainValue(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_normalizedValue")]
  public static extern double ScalarMapperContinuousDomain_normalizedValue(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_setAboveRangeColor")]
  public static extern void ScalarMapperContinuousDomain_setAboveRangeColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_setBelowRangeColor")]
  public static extern void ScalarMapperContinuousDomain_setBelowRangeColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_setUndefinedColor")]
  public static extern void ScalarMapperContinuousDomain_setUndefinedColor(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This returns an IntPtr. Its explicit partner has the same single-handle signature.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_tickValuesHint")]
  public static extern IntPtr ScalarMapperContinuousDomain_tickValuesHint(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_tickValuesHintSwigExplicitScalarMapperContinuousDomain")]
  public static extern IntPtr ScalarMapperContinuousDomain_tickValuesHintSwigExplicitScalarMapperContinuousDomain(HandleRef jarg1);

  /// <summary>
  /// The undefined color is read as an IntPtr and set through setUndefinedColor with a HandleRef.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousDomain_undefinedColor")]
  public static extern IntPtr ScalarMapperContinuousDomain_undefinedColor(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_SWIGUpcast")]
  public static extern IntPtr ScalarMapperContinuousPiecewise_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_castFromBaseClass")]
  public static extern IntPtr ScalarMapperContinuousPiecewise_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// This is another six-delegate hook. The lifetime rule for marshaled delegates applies here as
  /// well.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_director_connect")]
  public static extern void ScalarMapperContinuousPiecewise_director_connect(HandleRef jarg1, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousPiecewise.SwigDelegateScalarMapperContinuousPiecewise_0 jarg2, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousPiecewise.SwigDelegateScalarMapperContinuousPiecewise_1 jarg3, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousPiecewise.SwigDelegateScalarMapperContinuousPiecewise_2 jarg4, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousPiecewise.SwigDelegateScalarMapperContinuousPiecewise_3 jarg5, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousPiecewise.SwigDelegateScalarMapperContinuousPiecewise_4 jarg6, Ixrivex.NordeRa.Visualization.ScalarMapperContinuousPiecewise.SwigDelegateScalarMapperContinuousPiecewise_5 jarg7);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_domainValue")]
  public static extern double ScalarMapperContinuousPiecewise_domainValue(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_domainValueSwigExplicitScalarMapperContinuousPiecewise")]
  public static extern double ScalarMapperContinuousPiecewise_domainValueSwigExplicitScalarMapperContinuousPiecewise(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Mapping a double to a color returns an IntPtr, as does mapping to a texture coordinate. Each
  /// has an explicit partner of the same shape.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_mapToColor")]
  public static extern IntPtr ScalarMapperContinuousPiecewise_mapToColor(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_mapToColorSwigExplicitScalarMapperContinuousPiecewise")]
  public static extern IntPtr ScalarMapperContinuousPiecewise_mapToColorSwigExplicitScalarMapperContinuousPiecewise(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_mapToTextureCoordinate")]
  public static extern IntPtr ScalarMapperContinuousPiecewise_mapToTextureCoordinate(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_mapToTextureCoordinateSwigExplicitScalarMapperContinuousPiecewise")]
  public static extern IntPtr ScalarMapperContinuousPiecewise_mapToTextureCoordinateSwigExplicitScalarMapperContinuousPiecewise(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_normalizedValue")]
  public static extern double ScalarMapperContinuousPiecewise_normalizedValue(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_normalizedValueSwigExplicitScalarMapperContinuousPiecewise")]
  public static extern double ScalarMapperContinuousPiecewise_normalizedValueSwigExplicitScalarMapperContinuousPiecewise(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The range bounds are read as doubles here. No setter is declared on the piecewise mapper;
  /// setup takes two handles instead.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_rangeMaximum")]
  public static extern double ScalarMapperContinuousPiecewise_rangeMaximum(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_rangeMinimum")]
  public static extern double ScalarMapperContinuousPiecewise_rangeMinimum(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_setup")]
  public static extern void ScalarMapperContinuousPiecewise_setup(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// This takes one handle after the mapper and reports a one-byte bool, the same shape on every
  /// mapper.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_updateTexture")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapperContinuousPiecewise_updateTexture(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuousPiecewise_updateTextureSwigExplicitScalarMapperContinuousPiecewise")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapperContinuousPiecewise_updateTextureSwigExplicitScalarMapperContinuousPiecewise(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// On ScalarMapperContinuous the range bounds are _get fields. setRange below writes both in one
  /// call, so they cannot be set one at a time here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_RangeMaximum_get")]
  public static extern double ScalarMapperContinuous_RangeMaximum_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_RangeMinimum_get")]
  public static extern double ScalarMapperContinuous_RangeMinimum_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_SWIGUpcast")]
  public static extern IntPtr ScalarMapperContinuous_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_castFromBaseClass")]
  public static extern IntPtr ScalarMapperContinuous_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// The continuous mapper's hook also takes six delegates, all of which must outlive any native
  /// use.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_director_connect")]
  public static extern void ScalarMapperContinuous_director_connect(HandleRef jarg1, Ixrivex.NordeRa.Visualization.ScalarMapperContinuous.SwigDelegateScalarMapperContinuous_0 jarg2, Ixrivex.NordeRa.Visualization.ScalarMapperContinuous.SwigDelegateScalarMapperContinuous_1 jarg3, Ixrivex.NordeRa.Visualization.ScalarMapperContinuous.SwigDelegateScalarMapperContinuous_2 jarg4, Ixrivex.NordeRa.Visualization.ScalarMapperContinuous.SwigDelegateScalarMapperContinuous_3 jarg5, Ixrivex.NordeRa.Visualization.ScalarMapperContinuous.SwigDelegateScalarMapperContinuous_4 jarg6, Ixrivex.NordeRa.Visualization.ScalarMapperContinuous.SwigDelegateScalarMapperContinuous_5 jarg7);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_domainValue")]
  public static extern double ScalarMapperContinuous_domainValue(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_domainValueSwigExplicitScalarMapperContinuous")]
  public static extern double ScalarMapperContinuous_domainValueSwigExplicitScalarMapperContinuous(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_mapToColor")]
  public static extern IntPtr ScalarMapperContinuous_mapToColor(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_mapToColorSwigExplicitScalarMapperContinuous")]
  public static extern IntPtr ScalarMapperContinuous_mapToColorSwigExplicitScalarMapperContinuous(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_mapToTextureCoordinate")]
  public static extern IntPtr ScalarMapperContinuous_mapToTextureCoordinate(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_mapToTextureCoordinateSwigExplicitScalarMapperContinuous")]
  public static extern IntPtr ScalarMapperContinuous_mapToTextureCoordinateSwigExplicitScalarMapperContinuous(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_normalizedValue")]
  public static extern double ScalarMapperContinuous_normalizedValue(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_normalizedValueSwigExplicitScalarMapperContinuous")]
  public static extern double ScalarMapperContinuous_normalizedValueSwigExplicitScalarMapperContinuous(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Colors at values arrive as two handles. Nothing here checks that the two collections have the
  /// same length.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_setColorsAtValues")]
  public static extern void ScalarMapperContinuous_setColorsAtValues(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The two setColors overloads take either a handle or an int. Only the EntryPoint separates
  /// their native targets.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_setColors__SWIG_0")]
  public static extern void ScalarMapperContinuous_setColors__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_setColors__SWIG_1")]
  public static extern void ScalarMapperContinuous_setColors__SWIG_1(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Minimum and maximum are two doubles passed in order. Swapping them compiles without complaint.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_setRange")]
  public static extern void ScalarMapperContinuous_setRange(HandleRef jarg1, double jarg2, double jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_updateTexture")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapperContinuous_updateTexture(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperContinuous_updateTextureSwigExplicitScalarMapperContinuous")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapperContinuous_updateTextureSwigExplicitScalarMapperContinuous(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_SWIGUpcast")]
  public static extern IntPtr ScalarMapperFilledContoursUniform_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_castFromBaseClass")]
  public static extern IntPtr ScalarMapperFilledContoursUniform_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Six delegates again. Only this mapper's nested delegate types are accepted.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_director_connect")]
  public static extern void ScalarMapperFilledContoursUniform_director_connect(HandleRef jarg1, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContoursUniform.SwigDelegateScalarMapperFilledContoursUniform_0 jarg2, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContoursUniform.SwigDelegateScalarMapperFilledContoursUniform_1 jarg3, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContoursUniform.SwigDelegateScalarMapperFilledContoursUniform_2 jarg4, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContoursUniform.SwigDelegateScalarMapperFilledContoursUniform_3 jarg5, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContoursUniform.SwigDelegateScalarMapperFilledContoursUniform_4 jarg6, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContoursUniform.SwigDelegateScalarMapperFilledContoursUniform_5 jarg7);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_domainValue")]
  public static extern double ScalarMapperFilledContoursUniform_domainValue(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_domainValueSwigExplicitScalarMapperFilledContoursUniform")]
  public static extern double ScalarMapperFilledContoursUniform_domainValueSwigExplicitScalarMapperFilledContoursUniform(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_mapToColor")]
  public static extern IntPtr ScalarMapperFilledContoursUniform_mapToColor(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_mapToColorSwigExplicitScalarMapperFilledContoursUniform")]
  public static extern IntPtr ScalarMapperFilledContoursUniform_mapToColorSwigExplicitScalarMapperFilledContoursUniform(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_mapToTextureCoordinate")]
  public static extern IntPtr ScalarMapperFilledContoursUniform_mapToTextureCoordinate(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_mapToTextureCoordinateSwigExplicitScalarMapperFilledContoursUniform")]
  public static extern IntPtr ScalarMapperFilledContoursUniform_mapToTextureCoordinateSwigExplicitScalarMapperFilledContoursUniform(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_normalizedValue")]
  public static extern double ScalarMapperFilledContoursUniform_normalizedValue(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_normalizedValueSwigExplicitScalarMapperFilledContoursUniform")]
  public static extern double ScalarMapperFilledContoursUniform_normalizedValueSwigExplicitScalarMapperFilledContoursUniform(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_rangeMaximum")]
  public static extern double ScalarMapperFilledContoursUniform_rangeMaximum(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_rangeMinimum")]
  public static extern double ScalarMapperFilledContoursUniform_rangeMinimum(HandleRef jarg1);

  /// <summary>
  /// Here the int overload also takes a uint and returns an IntPtr, while the handle overload
  /// returns void. The two setColors forms differ in both arguments and result.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_setColors__SWIG_0")]
  public static extern void ScalarMapperFilledContoursUniform_setColors__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_setColors__SWIG_1")]
  public static extern IntPtr ScalarMapperFilledContoursUniform_setColors__SWIG_1(HandleRef jarg1, int jarg2, uint jarg3);

  /// <summary>
  /// This uses the same two-double order as ScalarMapperContinuous_setRange.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_setRange")]
  public static extern void ScalarMapperFilledContoursUniform_setRange(HandleRef jarg1, double jarg2, double jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_tickValuesHint")]
  public static extern IntPtr ScalarMapperFilledContoursUniform_tickValuesHint(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_tickValuesHintSwigExplicitScalarMapperFilledContoursUniform")]
  public static extern IntPtr ScalarMapperFilledContoursUniform_tickValuesHintSwigExplicitScalarMapperFilledContoursUniform(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_updateTexture")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapperFilledContoursUniform_updateTexture(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContoursUniform_updateTextureSwigExplicitScalarMapperFilledContoursUniform")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapperFilledContoursUniform_updateTextureSwigExplicitScalarMapperFilledContoursUniform(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_SWIGUpcast")]
  public static extern IntPtr ScalarMapperFilledContours_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_castFromBaseClass")]
  public static extern IntPtr ScalarMapperFilledContours_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// The six-delegate hook for filled contours has the same lifetime rule for marshaled delegates.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_director_connect")]
  public static extern void ScalarMapperFilledContours_director_connect(HandleRef jarg1, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContours.SwigDelegateScalarMapperFilledContours_0 jarg2, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContours.SwigDelegateScalarMapperFilledContours_1 jarg3, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContours.SwigDelegateScalarMapperFilledContours_2 jarg4, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContours.SwigDelegateScalarMapperFilledContours_3 jarg5, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContours.SwigDelegateScalarMapperFilledContours_4 jarg6, Ixrivex.NordeRa.Visualization.ScalarMapperFilledContours.SwigDelegateScalarMapperFilledContours_5 jarg7);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_domainValue")]
  public static extern double ScalarMapperFilledContours_domainValue(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_domainValueSwigExplicitScalarMapperFilledContours")]
  public static extern double ScalarMapperFilledContours_domainValueSwigExplicitScalarMapperFilledContours(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_mapToColor")]
  public static extern IntPtr ScalarMapperFilledContours_mapToColor(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_mapToColorSwigExplicitScalarMapperFilledContours")]
  public static extern IntPtr ScalarMapperFilledContours_mapToColorSwigExplicitScalarMapperFilledContours(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_mapToTextureCoordinate")]
  public static extern IntPtr ScalarMapperFilledContours_mapToTextureCoordinate(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_mapToTextureCoordinateSwigExplicitScalarMapperFilledContours")]
  public static extern IntPtr ScalarMapperFilledContours_mapToTextureCoordinateSwigExplicitScalarMapperFilledContours(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_normalizedValue")]
  public static extern double ScalarMapperFilledContours_normalizedValue(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_normalizedValueSwigExplicitScalarMapperFilledContours")]
  public static extern double ScalarMapperFilledContours_normalizedValueSwigExplicitScalarMapperFilledContours(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_rangeMaximum")]
  public static extern double ScalarMapperFilledContours_rangeMaximum(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_rangeMinimum")]
  public static extern double ScalarMapperFilledContours_rangeMinimum(HandleRef jarg1);

  /// <summary>
  /// This filled-contour mapper sets colors at values by two handles. It declares no setRange; its
  /// range is read back through rangeMinimum and rangeMaximum.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_setColorsAtValues")]
  public static extern void ScalarMapperFilledContours_setColorsAtValues(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_tickValuesHint")]
  public static extern IntPtr ScalarMapperFilledContours_tickValuesHint(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_tickValuesHintSwigExplicitScalarMapperFilledContours")]
  public static extern IntPtr ScalarMapperFilledContours_tickValuesHintSwigExplicitScalarMapperFilledContours(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_updateTexture")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapperFilledContours_updateTexture(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapperFilledContours_updateTextureSwigExplicitScalarMapperFilledContours")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapperFilledContours_updateTextureSwigExplicitScalarMapperFilledContours(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapper_SWIGUpcast")]
  public static extern IntPtr ScalarMapper_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The base ScalarMapper hook takes three delegates, and three instance calls are declared for
  /// ScalarMapper: mapToColor, mapToTextureCoordinate and updateTexture.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapper_director_connect")]
  public static extern void ScalarMapper_director_connect(HandleRef jarg1, Ixrivex.NordeRa.Visualization.ScalarMapper.SwigDelegateScalarMapper_0 jarg2, Ixrivex.NordeRa.Visualization.ScalarMapper.SwigDelegateScalarMapper_1 jarg3, Ixrivex.NordeRa.Visualization.ScalarMapper.SwigDelegateScalarMapper_2 jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapper_mapToColor")]
  public static extern IntPtr ScalarMapper_mapToColor(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapper_mapToTextureCoordinate")]
  public static extern IntPtr ScalarMapper_mapToTextureCoordinate(HandleRef jarg1, double jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ScalarMapper_updateTexture")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarMapper_updateTexture(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The pass count is read-only uint. It has the same type as the argument to createDepthPeeling
  /// and createDepthPeelingFront.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TransparencyMode_DepthPeelingNumberOfPasses_get")]
  public static extern uint TransparencyMode_DepthPeelingNumberOfPasses_get(HandleRef jarg1);

  /// <summary>
  /// The transparency-mode factories take no object handle. createAuto, createSimple and
  /// createWeightedAverage take nothing, while the depth-peeling pair takes one uint.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TransparencyMode_createAuto")]
  public static extern IntPtr TransparencyMode_createAuto();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TransparencyMode_createDepthPeeling")]
  public static extern IntPtr TransparencyMode_createDepthPeeling(uint jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TransparencyMode_createDepthPeelingFront")]
  public static extern IntPtr TransparencyMode_createDepthPeelingFront(uint jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TransparencyMode_createSimple")]
  public static extern IntPtr TransparencyMode_createSimple();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TransparencyMode_createWeightedAverage")]
  public static extern IntPtr TransparencyMode_createWeightedAverage();

  /// <summary>
  /// The mode is read as an int, with no named type applied here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TransparencyMode_mode")]
  public static extern int TransparencyMode_mode(HandleRef jarg1);

  /// <summary>
  /// IsLoaded is a read-only one-byte bool. Nothing on this side retries or reports why loading did
  /// not happen.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TrueTypeFont_IsLoaded_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool TrueTypeFont_IsLoaded_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TrueTypeFont_SWIGUpcast")]
  public static extern IntPtr TrueTypeFont_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TrueTypeFont_castFromBaseClass")]
  public static extern IntPtr TrueTypeFont_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// This takes three handles and returns an IntPtr. new_TrueTypeFont takes a handle and a uint
  /// instead.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TrueTypeFont_create")]
  public static extern IntPtr TrueTypeFont_create(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The point size is uint, the same type Font_PointSize_get returns.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_TrueTypeFont_setPointSize")]
  public static extern void TrueTypeFont_setPointSize(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The view's bounding box, camera, clipping, overlay and transparency mode are all read-only raw
  /// pointers. Only HaloColor has a setter among these fields.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_BoundingBox_get")]
  public static extern IntPtr View_BoundingBox_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_Camera_get")]
  public static extern IntPtr View_Camera_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_Clipping_get")]
  public static extern IntPtr View_Clipping_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_HaloColor_get")]
  public static extern IntPtr View_HaloColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_HaloColor_set")]
  public static extern void View_HaloColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_IsDropShadowEnabled_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool View_IsDropShadowEnabled_get(HandleRef jarg1);

  /// <summary>
  /// The model count is uint. model(uint) and modelIndex(handle) work against the same native list.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_ModelCount_get")]
  public static extern uint View_ModelCount_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_Overlay_get")]
  public static extern IntPtr View_Overlay_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_SWIGUpcast")]
  public static extern IntPtr View_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_TransparencyMode_get")]
  public static extern IntPtr View_TransparencyMode_get(HandleRef jarg1);

  /// <summary>
  /// Models and second-pass models are added through separate calls, but removeModel and
  /// removeAllModels each have a single form.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_addModel")]
  public static extern void View_addModel(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_addSecondPassModel")]
  public static extern void View_addSecondPassModel(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// attachToViewer takes a viewer handle, and attachedViewer returns it as an IntPtr.
  /// detachFromViewer takes only the view.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_attachToViewer")]
  public static extern void View_attachToViewer(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_attachedViewer")]
  public static extern IntPtr View_attachedViewer(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_background")]
  public static extern IntPtr View_background(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_detachFromViewer")]
  public static extern void View_detachFromViewer(HandleRef jarg1);

  /// <summary>
  /// This takes a bool and returns a one-byte bool. IsDropShadowEnabled_get then reads the stored
  /// state separately.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_enableDropShadow")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool View_enableDropShadow(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Framebuffer data comes back as a raw IntPtr with no length. The caller must get the size some
  /// other way before reading from it.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_framebufferData")]
  public static extern IntPtr View_framebufferData(HandleRef jarg1);

  /// <summary>
  /// This takes a second handle and returns nothing. PerformanceInfo has a setter for every field
  /// and a constructor in new_PerformanceInfo.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_lastRenderingPerformanceInfo")]
  public static extern void View_lastRenderingPerformanceInfo(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_model")]
  public static extern IntPtr View_model(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_modelIndex")]
  public static extern uint View_modelIndex(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The region is given as int position and uint size, the same pattern as the viewport, plus one
  /// handle. The result is a one-byte bool.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_regionClosestVertex")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool View_regionClosestVertex(HandleRef jarg1, int jarg2, int jarg3, uint jarg4, uint jarg5, HandleRef jarg6);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_removeAllModels")]
  public static extern void View_removeAllModels(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_removeModel")]
  public static extern void View_removeModel(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This renderToImage takes explicit uint width and height before the image handle, while the
  /// second overload takes only the handle. Both report a one-byte bool.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_renderToImage__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool View_renderToImage__SWIG_0(HandleRef jarg1, uint jarg2, uint jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_renderToImage__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool View_renderToImage__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Rendering in the attached viewer and the two redraw requests each take only the view handle
  /// and return nothing.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_renderViewInAttachedViewer")]
  public static extern void View_renderViewInAttachedViewer(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_requestImmediateRedraw")]
  public static extern void View_requestImmediateRedraw(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_requestRedraw")]
  public static extern void View_requestRedraw(HandleRef jarg1);

  /// <summary>
  /// The background is set by handle and read back through View_background as an IntPtr.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_setBackground")]
  public static extern void View_setBackground(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_setModelOpenGLCapabilitiesFromView")]
  public static extern void View_setModelOpenGLCapabilitiesFromView(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_View_setTransparencyMode")]
  public static extern void View_setTransparencyMode(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ViewerUIFramework_SWIGUpcast")]
  public static extern IntPtr ViewerUIFramework_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The UI-framework hook takes five delegates. Each must stay referenced by the caller while
  /// native code may still call back through it.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ViewerUIFramework_director_connect")]
  public static extern void ViewerUIFramework_director_connect(HandleRef jarg1, Ixrivex.NordeRa.Visualization.ViewerUIFramework.SwigDelegateViewerUIFramework_0 jarg2, Ixrivex.NordeRa.Visualization.ViewerUIFramework.SwigDelegateViewerUIFramework_1 jarg3, Ixrivex.NordeRa.Visualization.ViewerUIFramework.SwigDelegateViewerUIFramework_2 jarg4, Ixrivex.NordeRa.Visualization.ViewerUIFramework.SwigDelegateViewerUIFramework_3 jarg5, Ixrivex.NordeRa.Visualization.ViewerUIFramework.SwigDelegateViewerUIFramework_4 jarg6);

  /// <summary>
  /// The framebuffer object id comes back as uint by value.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ViewerUIFramework_doGetDefaultFramebufferObject")]
  public static extern uint ViewerUIFramework_doGetDefaultFramebufferObject(HandleRef jarg1);

  /// <summary>
  /// Both context calls report a one-byte bool. The caller must check doMakeCurrent's result
  /// itself, because nothing here throws.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ViewerUIFramework_doIsCurrent")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerUIFramework_doIsCurrent(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ViewerUIFramework_doMakeCurrent")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerUIFramework_doMakeCurrent(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ViewerUIFramework_doRequestImmediateRedraw")]
  public static extern void ViewerUIFramework_doRequestImmediateRedraw(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ViewerUIFramework_doRequestRedraw")]
  public static extern void ViewerUIFramework_doRequestRedraw(HandleRef jarg1);

  /// <summary>
  /// This initialize call reports a one-byte bool. shutdownComponentInternalOpenGL below returns
  /// nothing, so only the start can signal failure on this side.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ViewerUIFramework_initializeComponentInternalOpenGL")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerUIFramework_initializeComponentInternalOpenGL(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ViewerUIFramework_openGLInfo")]
  public static extern IntPtr ViewerUIFramework_openGLInfo(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_ViewerUIFramework_shutdownComponentInternalOpenGL")]
  public static extern void ViewerUIFramework_shutdownComponentInternalOpenGL(HandleRef jarg1);

  /// <summary>
  /// This static factory takes no arguments and returns an IntPtr to a context group.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_VisualizationComponent_createOpenGLContextGroup")]
  public static extern IntPtr VisualizationComponent_createOpenGLContextGroup();

  /// <summary>
  /// This takes one handle and reports a one-byte bool. isInitialized below takes no handle, so it
  /// reads module-wide state.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_VisualizationComponent_initialize")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VisualizationComponent_initialize(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_VisualizationComponent_isInitialized")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VisualizationComponent_isInitialized();

  /// <summary>
  /// Like isInitialized, this takes no arguments and reads a one-byte bool.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_VisualizationComponent_isNoLicense")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VisualizationComponent_isNoLicense();

  /// <summary>
  /// The version comes as a uint, while versionString returns an IntPtr that the caller must read
  /// as text.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_VisualizationComponent_version")]
  public static extern uint VisualizationComponent_version();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_VisualizationComponent_versionString")]
  public static extern IntPtr VisualizationComponent_versionString();

  /// <summary>
  /// Each delete_ entry takes the object's handle and returns nothing. A HandleRef over a pointer
  /// already released would still be passed through unchanged.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_Background")]
  public static extern void delete_Background(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_Camera")]
  public static extern void delete_Camera(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_CameraAnimation")]
  public static extern void delete_CameraAnimation(HandleRef jarg1);

  /// <summary>
  /// The camera input handler and its Walk and Zoom forms each have their own delete entry,
  /// alongside their own constructors below.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_CameraInputHandler")]
  public static extern void delete_CameraInputHandler(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_CameraInputHandlerWalk")]
  public static extern void delete_CameraInputHandlerWalk(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_CameraInputHandlerZoom")]
  public static extern void delete_CameraInputHandlerZoom(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_Clipping")]
  public static extern void delete_Clipping(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_ColorTableFactory")]
  public static extern void delete_ColorTableFactory(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_Font")]
  public static extern void delete_Font(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupModel")]
  public static extern void delete_MarkupModel(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupModelHitItem")]
  public static extern void delete_MarkupModelHitItem(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupModelHitItemCollection")]
  public static extern void delete_MarkupModelHitItemCollection(HandleRef jarg1);

  /// <summary>
  /// Every markup part type has its own delete entry, so a part must be released through the entry
  /// that matches its type.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupPart")]
  public static extern void delete_MarkupPart(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupPartArrows")]
  public static extern void delete_MarkupPartArrows(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupPartFixedSizeArrow")]
  public static extern void delete_MarkupPartFixedSizeArrow(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupPartFixedSizeGlyph")]
  public static extern void delete_MarkupPartFixedSizeGlyph(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupPartFixedSizeSphere")]
  public static extern void delete_MarkupPartFixedSizeSphere(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupPartInstancedGeometry")]
  public static extern void delete_MarkupPartInstancedGeometry(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupPartLines")]
  public static extern void delete_MarkupPartLines(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupPartPoints")]
  public static extern void delete_MarkupPartPoints(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupPartText3d")]
  public static extern void delete_MarkupPartText3d(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupPartTriangles")]
  public static extern void delete_MarkupPartTriangles(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MarkupText3dItem")]
  public static extern void delete_MarkupText3dItem(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_Model")]
  public static extern void delete_Model(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_MouseEvent")]
  public static extern void delete_MouseEvent(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_OpenGLContextGroup")]
  public static extern void delete_OpenGLContextGroup(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_OpenGLInfo")]
  public static extern void delete_OpenGLInfo(HandleRef jarg1);

  /// <summary>
  /// The overlay and each overlay item type have their own delete entries.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_Overlay")]
  public static extern void delete_Overlay(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_OverlayAxisCross")]
  public static extern void delete_OverlayAxisCross(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_OverlayCategoryLegend")]
  public static extern void delete_OverlayCategoryLegend(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_OverlayColorLegendContinuousDomain")]
  public static extern void delete_OverlayColorLegendContinuousDomain(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_OverlayImage")]
  public static extern void delete_OverlayImage(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_OverlayItem")]
  public static extern void delete_OverlayItem(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_OverlayNavigationCube")]
  public static extern void delete_OverlayNavigationCube(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_OverlayTextBox")]
  public static extern void delete_OverlayTextBox(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_PerformanceInfo")]
  public static extern void delete_PerformanceInfo(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_PlaneLocator")]
  public static extern void delete_PlaneLocator(HandleRef jarg1);

  /// <summary>
  /// Each scalar mapper type has its own delete entry, from the base mapper to the filled-contour
  /// forms.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_ScalarMapper")]
  public static extern void delete_ScalarMapper(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_ScalarMapperContinuous")]
  public static extern void delete_ScalarMapperContinuous(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_ScalarMapperContinuousDomain")]
  public static extern void delete_ScalarMapperContinuousDomain(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_ScalarMapperContinuousPiecewise")]
  public static extern void delete_ScalarMapperContinuousPiecewise(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_ScalarMapperFilledContours")]
  public static extern void delete_ScalarMapperFilledContours(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_ScalarMapperFilledContoursUniform")]
  public static extern void delete_ScalarMapperFilledContoursUniform(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_TransparencyMode")]
  public static extern void delete_TransparencyMode(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_TrueTypeFont")]
  public static extern void delete_TrueTypeFont(HandleRef jarg1);

  /// <summary>
  /// The view, viewer, UI framework and component each get a delete entry.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_View")]
  public static extern void delete_View(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_Viewer")]
  public static extern void delete_Viewer(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_ViewerUIFramework")]
  public static extern void delete_ViewerUIFramework(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_VisualizationComponent")]
  public static extern void delete_VisualizationComponent(HandleRef jarg1);

  /// <summary>
  /// The mouse and wheel events each have a delete entry, and MouseEvent also has a constructor
  /// below.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_delete_WheelEvent")]
  public static extern void delete_WheelEvent(HandleRef jarg1);

  /// <summary>
  /// This first Background constructor takes no arguments, and the second takes one handle.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_Background__SWIG_0")]
  public static extern IntPtr new_Background__SWIG_0();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_Background__SWIG_1")]
  public static extern IntPtr new_Background__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// This takes four handles and returns an IntPtr. setDuration and the target setters then adjust
  /// the animation after construction.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_CameraAnimation")]
  public static extern IntPtr new_CameraAnimation(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_CameraInputHandler")]
  public static extern IntPtr new_CameraInputHandler();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_CameraInputHandlerWalk")]
  public static extern IntPtr new_CameraInputHandlerWalk();

  /// <summary>
  /// This Zoom constructor takes one bool, and __SWIG_1 takes none.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_CameraInputHandlerZoom__SWIG_0")]
  public static extern IntPtr new_CameraInputHandlerZoom__SWIG_0(bool jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_CameraInputHandlerZoom__SWIG_1")]
  public static extern IntPtr new_CameraInputHandlerZoom__SWIG_1();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_ColorTableFactory")]
  public static extern IntPtr new_ColorTableFactory();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupModel")]
  public static extern IntPtr new_MarkupModel();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupModelHitItem")]
  public static extern IntPtr new_MarkupModelHitItem();

  /// <summary>
  /// The hit collection can be built empty or from one handle.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupModelHitItemCollection__SWIG_0")]
  public static extern IntPtr new_MarkupModelHitItemCollection__SWIG_0();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupModelHitItemCollection__SWIG_1")]
  public static extern IntPtr new_MarkupModelHitItemCollection__SWIG_1(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartArrows__SWIG_0")]
  public static extern IntPtr new_MarkupPartArrows__SWIG_0();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartArrows__SWIG_1")]
  public static extern IntPtr new_MarkupPartArrows__SWIG_1(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeArrow__SWIG_0")]
  public static extern IntPtr new_MarkupPartFixedSizeArrow__SWIG_0();

  /// <summary>
  /// This arrow constructor takes handle, handle, double, handle in that order.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeArrow__SWIG_1")]
  public static extern IntPtr new_MarkupPartFixedSizeArrow__SWIG_1(HandleRef jarg1, HandleRef jarg2, double jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeGlyph__SWIG_0")]
  public static extern IntPtr new_MarkupPartFixedSizeGlyph__SWIG_0();

  /// <summary>
  /// This takes two handles and a uint, the same uint as PixelSizeLongestEdge.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeGlyph__SWIG_1")]
  public static extern IntPtr new_MarkupPartFixedSizeGlyph__SWIG_1(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeSphere__SWIG_0")]
  public static extern IntPtr new_MarkupPartFixedSizeSphere__SWIG_0();

  /// <summary>
  /// This takes two handles, a double and a uint: radius-in-pixels as double, then subdivisions as
  /// uint, matching the field types above.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartFixedSizeSphere__SWIG_1")]
  public static extern IntPtr new_MarkupPartFixedSizeSphere__SWIG_1(HandleRef jarg1, HandleRef jarg2, double jarg3, uint jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartInstancedGeometry__SWIG_0")]
  public static extern IntPtr new_MarkupPartInstancedGeometry__SWIG_0();

  /// <summary>
  /// This takes one handle and two floats, the float type of the instanced geometry's factors.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartInstancedGeometry__SWIG_1")]
  public static extern IntPtr new_MarkupPartInstancedGeometry__SWIG_1(HandleRef jarg1, float jarg2, float jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartLines__SWIG_0")]
  public static extern IntPtr new_MarkupPartLines__SWIG_0();

  /// <summary>
  /// This takes one handle, then float, bool, float, the same tail as
  /// MarkupPartLines_create__SWIG_0.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartLines__SWIG_1")]
  public static extern IntPtr new_MarkupPartLines__SWIG_1(HandleRef jarg1, float jarg2, bool jarg3, float jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartPoints__SWIG_0")]
  public static extern IntPtr new_MarkupPartPoints__SWIG_0();

  /// <summary>
  /// This is the Points counterpart of the Lines constructor, with the same handle, float, bool,
  /// float order.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartPoints__SWIG_1")]
  public static extern IntPtr new_MarkupPartPoints__SWIG_1(HandleRef jarg1, float jarg2, bool jarg3, float jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartText3d")]
  public static extern IntPtr new_MarkupPartText3d();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartTriangles__SWIG_0")]
  public static extern IntPtr new_MarkupPartTriangles__SWIG_0();

  /// <summary>
  /// This takes one handle and three floats, the same float tail as
  /// MarkupPartTriangles_create__SWIG_0.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupPartTriangles__SWIG_1")]
  public static extern IntPtr new_MarkupPartTriangles__SWIG_1(HandleRef jarg1, float jarg2, float jarg3, float jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MarkupText3dItem")]
  public static extern IntPtr new_MarkupText3dItem();

  /// <summary>
  /// This takes four ints by value. The getters read them back as Buttons, Modifiers, X and Y.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_MouseEvent")]
  public static extern IntPtr new_MouseEvent(int jarg1, int jarg2, int jarg3, int jarg4);

  /// <summary>
  /// OpenGLInfo has three constructors: none, four handles, and one handle.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OpenGLInfo__SWIG_0")]
  public static extern IntPtr new_OpenGLInfo__SWIG_0();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OpenGLInfo__SWIG_1")]
  public static extern IntPtr new_OpenGLInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OpenGLInfo__SWIG_2")]
  public static extern IntPtr new_OpenGLInfo__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// The axis cross and navigation cube constructors each take two handles.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OverlayAxisCross")]
  public static extern IntPtr new_OverlayAxisCross(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OverlayCategoryLegend__SWIG_0")]
  public static extern IntPtr new_OverlayCategoryLegend__SWIG_0();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OverlayCategoryLegend__SWIG_1")]
  public static extern IntPtr new_OverlayCategoryLegend__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The color legend is built from one handle. setupFromScalarMapper can later reconfigure it from
  /// another.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OverlayColorLegendContinuousDomain")]
  public static extern IntPtr new_OverlayColorLegendContinuousDomain(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OverlayImage__SWIG_0")]
  public static extern IntPtr new_OverlayImage__SWIG_0();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OverlayImage__SWIG_1")]
  public static extern IntPtr new_OverlayImage__SWIG_1(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OverlayNavigationCube")]
  public static extern IntPtr new_OverlayNavigationCube(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_OverlayTextBox")]
  public static extern IntPtr new_OverlayTextBox(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_PerformanceInfo")]
  public static extern IntPtr new_PerformanceInfo();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_PlaneLocator")]
  public static extern IntPtr new_PlaneLocator(HandleRef jarg1);

  /// <summary>
  /// Each scalar mapper has a no-argument constructor. Directors are attached afterwards through
  /// the director_connect entries.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_ScalarMapper")]
  public static extern IntPtr new_ScalarMapper();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_ScalarMapperContinuous")]
  public static extern IntPtr new_ScalarMapperContinuous();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_ScalarMapperContinuousPiecewise")]
  public static extern IntPtr new_ScalarMapperContinuousPiecewise();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_ScalarMapperFilledContours")]
  public static extern IntPtr new_ScalarMapperFilledContours();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_ScalarMapperFilledContoursUniform")]
  public static extern IntPtr new_ScalarMapperFilledContoursUniform();

  /// <summary>
  /// TransparencyMode has a no-argument constructor and a one-handle constructor, besides the
  /// static create factories.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_TransparencyMode__SWIG_0")]
  public static extern IntPtr new_TransparencyMode__SWIG_0();

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_TransparencyMode__SWIG_1")]
  public static extern IntPtr new_TransparencyMode__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// This takes one handle and a uint, the same shape as Font_createTrueTypeFont.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_TrueTypeFont")]
  public static extern IntPtr new_TrueTypeFont(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_View")]
  public static extern IntPtr new_View();

  /// <summary>
  /// The UI framework is built from one handle. Its five delegates are attached afterwards with
  /// director_connect.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_SytavelVisualization_module_new_ViewerUIFramework")]
  public static extern IntPtr new_ViewerUIFramework(HandleRef jarg1);

  /// <summary>
  /// Holds an exception per thread so it can be stored now and rethrown later. Set stores it,
  /// Pending reports whether one is waiting, and Retrieve hands it over and clears it. The
  /// message-only constructor builds an ordinary exception; the stored value is a separate static
  /// slot.
  /// </summary>
  public class SWIGPendingException : Exception {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an exception Set on one thread is invisible
    /// to Pending and Retrieve on any other. The slot starts null on every thread.
    /// </summary>
    [ThreadStatic] private static Exception pendingException;
    public SWIGPendingException(string message) : base(message) {}
    /// <summary>
    /// This is true exactly while the slot is non-null. Calling Set(null) therefore clears any
    /// pending exception.
    /// </summary>
    public static bool Pending { get { return pendingException != null; } }
    /// <summary>
    /// This overwrites the slot without looking at it. A second Set before Retrieve replaces the
    /// first exception, so only the last one survives.
    /// </summary>
    public static void Set(Exception e) { pendingException = e; }
    /// <summary>
    /// This reads the slot and then clears it, so a second Retrieve with no Set in between returns
    /// null. After Set(e), Retrieve returns e, and Pending becomes false.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
