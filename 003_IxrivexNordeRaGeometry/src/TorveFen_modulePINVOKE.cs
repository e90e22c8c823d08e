// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.NordeRa.Geometry {

using System;
using System.Runtime.InteropServices;

public partial class TorveFen_modulePINVOKE {
  /// <summary>
  /// The runtime loads "ceegeometry" when any of these entry points is first called, adding the
  /// platform's prefix and extension, such as ceegeometry.dll or libceegeometry.so. The generator
  /// calls return raw pointers to data objects. Ownership is decided only when managed code wraps
  /// them, and a wrapper built without ownership never calls a delete on them.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataGenerator_createBox")]
  public static extern IntPtr DataGenerator_createBox(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The trailing argument is unsigned, so a count computed as an int must not be negative: -3 cast
  /// to uint arrives as 4294967293. The three doubles go by value in the order shown.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataGenerator_createCylinder")]
  public static extern IntPtr DataGenerator_createCylinder(HandleRef jarg1, double jarg2, double jarg3, HandleRef jarg4, double jarg5, uint jarg6);

  /// <summary>
  /// Takes only the input handle, unlike the box, cylinder and sphere calls, which add further
  /// arguments.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataGenerator_createLineSegments")]
  public static extern IntPtr DataGenerator_createLineSegments(HandleRef jarg1);

  /// <summary>
  /// A double and an unsigned count follow the input handle, and the same wrap on negative values
  /// applies to the count.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataGenerator_createSphere")]
  public static extern IntPtr DataGenerator_createSphere(HandleRef jarg1, double jarg2, uint jarg3);

  /// <summary>
  /// Four native overloads share the createTriangles name and differ only in their arguments: one
  /// handle, one handle plus a double, two handles, or two handles plus a double. The __SWIG_0 to
  /// __SWIG_3 suffixes give each its own entry point.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataGenerator_createTriangles__SWIG_0")]
  public static extern IntPtr DataGenerator_createTriangles__SWIG_0(HandleRef jarg1, double jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataGenerator_createTriangles__SWIG_1")]
  public static extern IntPtr DataGenerator_createTriangles__SWIG_1(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataGenerator_createTriangles__SWIG_2")]
  public static extern IntPtr DataGenerator_createTriangles__SWIG_2(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataGenerator_createTriangles__SWIG_3")]
  public static extern IntPtr DataGenerator_createTriangles__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Upcasts take a plain IntPtr rather than a HandleRef because they run inside constructor
  /// argument lists, before the wrapper exists. The DataIndexedPolylines constructor passes its raw
  /// pointer here and hands the result to Data's constructor. The returned base pointer can differ
  /// in value from the input when the native class has more than one base.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataIndexedPolylines_SWIGUpcast")]
  public static extern IntPtr DataIndexedPolylines_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Serves the same role for triangles: the DataIndexedTriangles wrapper keeps the original
  /// pointer in its own field while Data keeps the converted one, so the two fields may hold
  /// different addresses for one object.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataIndexedTriangles_SWIGUpcast")]
  public static extern IntPtr DataIndexedTriangles_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The point count comes back unsigned; read it as uint or long so that counts above int.MaxValue
  /// do not turn negative.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataPoints_PointCount_get")]
  public static extern uint DataPoints_PointCount_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataPoints_SWIGUpcast")]
  public static extern IntPtr DataPoints_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Works in the opposite direction to the upcasts: from a handle to a base object, it returns a
  /// pointer typed as DataPoints. That object may already be owned by another wrapper, so wrapping
  /// this result as owned would give it two deleters.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataPoints_castFromBaseClass")]
  public static extern IntPtr DataPoints_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Takes only the data handle and returns nothing, so there is no count of removed items to
  /// check.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataPoints_removeAll")]
  public static extern void DataPoints_removeAll(HandleRef jarg1);

  /// <summary>
  /// The vertices arrive as a handle to a native array object, so the marshaller copies nothing in
  /// this declaration.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataPoints_setVertices")]
  public static extern void DataPoints_setVertices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns a raw pointer to the vertex array; any wrapper for it decides ownership, as with every
  /// IntPtr result here.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataPoints_vertices")]
  public static extern IntPtr DataPoints_vertices(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleFan_SWIGUpcast")]
  public static extern IntPtr DataTriangleFan_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Triangle fans and strips expose the same six calls as DataPoints, with the same argument
  /// shapes: upcast, count, downcast, removeAll, and a vertex getter and setter.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleFan_TriangleCount_get")]
  public static extern uint DataTriangleFan_TriangleCount_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleFan_castFromBaseClass")]
  public static extern IntPtr DataTriangleFan_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleFan_removeAll")]
  public static extern void DataTriangleFan_removeAll(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleFan_setVertices")]
  public static extern void DataTriangleFan_setVertices(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleFan_vertices")]
  public static extern IntPtr DataTriangleFan_vertices(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleStrip_SWIGUpcast")]
  public static extern IntPtr DataTriangleStrip_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleStrip_TriangleCount_get")]
  public static extern uint DataTriangleStrip_TriangleCount_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleStrip_castFromBaseClass")]
  public static extern IntPtr DataTriangleStrip_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleStrip_removeAll")]
  public static extern void DataTriangleStrip_removeAll(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleStrip_setVertices")]
  public static extern void DataTriangleStrip_setVertices(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_DataTriangleStrip_vertices")]
  public static extern IntPtr DataTriangleStrip_vertices(HandleRef jarg1);

  /// <summary>
  /// Called from the Data constructor; its result goes to RefCountedObject, so the base class
  /// stores the converted pointer while Data stores the pointer it was given.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Data_SWIGUpcast")]
  public static extern IntPtr Data_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Float arguments and results are 32-bit IEEE singles passed by value. No range check happens
  /// here, so any value, including NaN, reaches the native setter unchanged.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectColor_AmbientIntensity_get")]
  public static extern float EffectColor_AmbientIntensity_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectColor_AmbientIntensity_set")]
  public static extern void EffectColor_AmbientIntensity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// The color comes back as a raw pointer rather than a value, so nothing is marshalled, and
  /// wrapping it and choosing ownership is the caller's job.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectColor_Color_get")]
  public static extern IntPtr EffectColor_Color_get(HandleRef jarg1);

  /// <summary>
  /// The new color is passed by handle, and the HandleRef keeps its wrapper reachable until the
  /// native call has returned.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectColor_Color_set")]
  public static extern void EffectColor_Color_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Each effect class has an upcast that takes IntPtr for its constructor chain and a
  /// castFromBaseClass that takes HandleRef for the reverse direction; the first needs no live
  /// wrapper, the second does.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectColor_SWIGUpcast")]
  public static extern IntPtr EffectColor_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectColor_SpecularIntensity_get")]
  public static extern float EffectColor_SpecularIntensity_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectColor_SpecularIntensity_set")]
  public static extern void EffectColor_SpecularIntensity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Casts from the base effect handle to a color effect pointer; as a bare IntPtr, the result
  /// carries no ownership information of its own.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectColor_castFromBaseClass")]
  public static extern IntPtr EffectColor_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Returns a raw pointer from the clone entry point; like any IntPtr result here, it is freed
  /// only if the wrapping code marks it as owned.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectColor_clone")]
  public static extern IntPtr EffectColor_clone(HandleRef jarg1);

  /// <summary>
  /// Eye lift, halo and polygon offset have no value accessors here, only the upcast, cast and
  /// clone calls and an argument-free constructor.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectEyeLift_SWIGUpcast")]
  public static extern IntPtr EffectEyeLift_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectEyeLift_castFromBaseClass")]
  public static extern IntPtr EffectEyeLift_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectEyeLift_clone")]
  public static extern IntPtr EffectEyeLift_clone(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackColor_AmbientIntensity_get")]
  public static extern float EffectFrontAndBackColor_AmbientIntensity_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackColor_AmbientIntensity_set")]
  public static extern void EffectFrontAndBackColor_AmbientIntensity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// The front and back colors have getters only; the one way to change them through these entry
  /// points is setColor, which takes both colors in a single call.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackColor_BackColor_get")]
  public static extern IntPtr EffectFrontAndBackColor_BackColor_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackColor_FrontColor_get")]
  public static extern IntPtr EffectFrontAndBackColor_FrontColor_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackColor_SWIGUpcast")]
  public static extern IntPtr EffectFrontAndBackColor_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackColor_SpecularIntensity_get")]
  public static extern float EffectFrontAndBackColor_SpecularIntensity_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackColor_SpecularIntensity_set")]
  public static extern void EffectFrontAndBackColor_SpecularIntensity_set(HandleRef jarg1, float jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackColor_castFromBaseClass")]
  public static extern IntPtr EffectFrontAndBackColor_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackColor_clone")]
  public static extern IntPtr EffectFrontAndBackColor_clone(HandleRef jarg1);

  /// <summary>
  /// Takes three handles: the effect, then two colors. Because HandleRefs are untyped, swapping the
  /// two color arguments still compiles.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackColor_setColor")]
  public static extern void EffectFrontAndBackColor_setColor(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Like the colors, the two opacities have getters but no separate setters; setOpacity sets both
  /// together.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackOpacity_BackOpacity_get")]
  public static extern float EffectFrontAndBackOpacity_BackOpacity_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackOpacity_FrontOpacity_get")]
  public static extern float EffectFrontAndBackOpacity_FrontOpacity_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackOpacity_SWIGUpcast")]
  public static extern IntPtr EffectFrontAndBackOpacity_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackOpacity_castFromBaseClass")]
  public static extern IntPtr EffectFrontAndBackOpacity_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackOpacity_clone")]
  public static extern IntPtr EffectFrontAndBackOpacity_clone(HandleRef jarg1);

  /// <summary>
  /// Returns a native pointer instead of nothing, unlike the void intensity setters. The lighting,
  /// line-width, opacity and point-size setters have the same shape, and the declaration lets the
  /// caller ignore the result.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectFrontAndBackOpacity_setOpacity")]
  public static extern IntPtr EffectFrontAndBackOpacity_setOpacity(HandleRef jarg1, float jarg2, float jarg3);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectHalo_SWIGUpcast")]
  public static extern IntPtr EffectHalo_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectHalo_castFromBaseClass")]
  public static extern IntPtr EffectHalo_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectHalo_clone")]
  public static extern IntPtr EffectHalo_clone(HandleRef jarg1);

  /// <summary>
  /// Reads a one-byte bool through U1, while the setter below sends its bool with default
  /// marshalling as four bytes, so the two directions use different widths.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectLighting_Lighting_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool EffectLighting_Lighting_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectLighting_Lighting_set")]
  public static extern IntPtr EffectLighting_Lighting_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectLighting_SWIGUpcast")]
  public static extern IntPtr EffectLighting_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectLighting_castFromBaseClass")]
  public static extern IntPtr EffectLighting_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectLighting_clone")]
  public static extern IntPtr EffectLighting_clone(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectLineWidth_SWIGUpcast")]
  public static extern IntPtr EffectLineWidth_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The width is unsigned in both directions; a negative int cast to uint wraps, so -1 becomes
  /// 4294967295.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectLineWidth_Width_get")]
  public static extern uint EffectLineWidth_Width_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectLineWidth_Width_set")]
  public static extern IntPtr EffectLineWidth_Width_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectLineWidth_castFromBaseClass")]
  public static extern IntPtr EffectLineWidth_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectLineWidth_clone")]
  public static extern IntPtr EffectLineWidth_clone(HandleRef jarg1);

  /// <summary>
  /// A single float opacity, separate from the front and back pair of EffectFrontAndBackOpacity.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectOpacity_Opacity_get")]
  public static extern float EffectOpacity_Opacity_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectOpacity_Opacity_set")]
  public static extern IntPtr EffectOpacity_Opacity_set(HandleRef jarg1, float jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectOpacity_SWIGUpcast")]
  public static extern IntPtr EffectOpacity_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectOpacity_castFromBaseClass")]
  public static extern IntPtr EffectOpacity_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectOpacity_clone")]
  public static extern IntPtr EffectOpacity_clone(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectPointSize_SWIGUpcast")]
  public static extern IntPtr EffectPointSize_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Point size follows the same unsigned get and set pattern as line width.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectPointSize_Size_get")]
  public static extern uint EffectPointSize_Size_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectPointSize_Size_set")]
  public static extern IntPtr EffectPointSize_Size_set(HandleRef jarg1, uint jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectPointSize_castFromBaseClass")]
  public static extern IntPtr EffectPointSize_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectPointSize_clone")]
  public static extern IntPtr EffectPointSize_clone(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectPolygonOffset_SWIGUpcast")]
  public static extern IntPtr EffectPolygonOffset_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectPolygonOffset_castFromBaseClass")]
  public static extern IntPtr EffectPolygonOffset_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectPolygonOffset_clone")]
  public static extern IntPtr EffectPolygonOffset_clone(HandleRef jarg1);

  /// <summary>
  /// Textures carry their own ambient and specular intensities, separate from the color effects,
  /// with the same float get and set calls.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_AmbientIntensity_get")]
  public static extern float EffectTexture_AmbientIntensity_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_AmbientIntensity_set")]
  public static extern void EffectTexture_AmbientIntensity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// The border color and the image both come back as raw pointers and go in as handles, as with
  /// the color effect.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_BorderColor_get")]
  public static extern IntPtr EffectTexture_BorderColor_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_BorderColor_set")]
  public static extern void EffectTexture_BorderColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_Image_get")]
  public static extern IntPtr EffectTexture_Image_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_Image_set")]
  public static extern void EffectTexture_Image_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Filters and wrap mode cross as plain ints, so any managed enum for them is cast, and only its
  /// numeric values, not its names, reach native code.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_MagnificationFilter_get")]
  public static extern int EffectTexture_MagnificationFilter_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_MagnificationFilter_set")]
  public static extern void EffectTexture_MagnificationFilter_set(HandleRef jarg1, int jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_MinifyingFilter_get")]
  public static extern int EffectTexture_MinifyingFilter_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_MinifyingFilter_set")]
  public static extern void EffectTexture_MinifyingFilter_set(HandleRef jarg1, int jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_SWIGUpcast")]
  public static extern IntPtr EffectTexture_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_SpecularIntensity_get")]
  public static extern float EffectTexture_SpecularIntensity_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_SpecularIntensity_set")]
  public static extern void EffectTexture_SpecularIntensity_set(HandleRef jarg1, float jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_WrapMode_get")]
  public static extern int EffectTexture_WrapMode_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_WrapMode_set")]
  public static extern void EffectTexture_WrapMode_set(HandleRef jarg1, int jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_castFromBaseClass")]
  public static extern IntPtr EffectTexture_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_EffectTexture_clone")]
  public static extern IntPtr EffectTexture_clone(HandleRef jarg1);

  /// <summary>
  /// The effect type is also a plain int. Turning a base Effect into a specific type through one of
  /// the castFromBaseClass calls works on pointers only, so no type check happens on the managed
  /// side.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Effect_EffectType_get")]
  public static extern int Effect_EffectType_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Effect_SWIGUpcast")]
  public static extern IntPtr Effect_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Initialization takes one handle and reports success as a one-byte bool, while the
  /// isInitialized, version and versionString queries take no handle at all.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryComponent_initialize")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool GeometryComponent_initialize(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryComponent_isInitialized")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool GeometryComponent_isInitialized();

  /// <summary>
  /// An unsigned 32-bit value; read as an int, values from 2^31 upward turn negative.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryComponent_version")]
  public static extern uint GeometryComponent_version();

  /// <summary>
  /// A raw pointer, not a string: declaring it as IntPtr stops the runtime from freeing the buffer
  /// with CoTaskMemFree, as it would for a string return.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryComponent_versionString")]
  public static extern IntPtr GeometryComponent_versionString();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_PartCount_get")]
  public static extern uint GeometryModel_PartCount_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_SWIGUpcast")]
  public static extern IntPtr GeometryModel_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The model transformation comes back as a raw pointer and goes in by handle; the part-level
  /// transformation uses the same pair of calls.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_Transformation_get")]
  public static extern IntPtr GeometryModel_Transformation_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_Transformation_set")]
  public static extern void GeometryModel_Transformation_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Both the model and the part go by HandleRef, so neither wrapper can be finalized while the
  /// native call is running.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_addPart")]
  public static extern void GeometryModel_addPart(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_castFromBaseClass")]
  public static extern IntPtr GeometryModel_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Returns a one-byte bool through U1, like every bool result declared here.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_hasPart")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool GeometryModel_hasPart(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes two handles and returns a one-byte bool. Because HandleRef carries no type, nothing on
  /// this side checks what the second handle points to.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_internal_exportGeometry")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool GeometryModel_internal_exportGeometry(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns a raw pointer; as with every IntPtr result here, this declaration does not free it.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_modelInfo")]
  public static extern IntPtr GeometryModel_modelInfo(HandleRef jarg1);

  /// <summary>
  /// Indices and counts in the model calls are uint: part takes one, partIndex returns one, and
  /// PartCount and renderedPartCount report sizes in the same type.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_part")]
  public static extern IntPtr GeometryModel_part(HandleRef jarg1, uint jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_partIndex")]
  public static extern uint GeometryModel_partIndex(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes five arguments: three handles, a bool sent as four bytes by default marshalling, and a
  /// final handle. The result is a one-byte bool.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_polygonIntersect")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool GeometryModel_polygonIntersect(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, bool jarg4, HandleRef jarg5);

  /// <summary>
  /// The two ray picks differ in shape: this one takes two signed ints after the model, and the
  /// next takes a handle in their place. Both end with further handles and return a one-byte bool.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_rayIntersect__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool GeometryModel_rayIntersect__SWIG_0(HandleRef jarg1, int jarg2, int jarg3, HandleRef jarg4, HandleRef jarg5);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_rayIntersect__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool GeometryModel_rayIntersect__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// After the model come two signed ints, two unsigned ints, a handle, a bool and a final handle.
  /// All four integers are 32 bits wide, so swapping one pair for the other compiles without
  /// warning, and the unsigned pair cannot carry negative values.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_regionIntersect")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool GeometryModel_regionIntersect(HandleRef jarg1, int jarg2, int jarg3, uint jarg4, uint jarg5, HandleRef jarg6, bool jarg7, HandleRef jarg8);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_removeAllParts")]
  public static extern void GeometryModel_removeAllParts(HandleRef jarg1);

  /// <summary>
  /// Removal takes the part by handle. When the caller gets that handle from a getCPtr helper, a
  /// null part arrives here as a zero pointer.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_removePart")]
  public static extern void GeometryModel_removePart(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_renderedPartCount")]
  public static extern uint GeometryModel_renderedPartCount(HandleRef jarg1);

  /// <summary>
  /// The bool is sent as a four-byte value by default marshalling, and there is no other argument
  /// besides the model.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_GeometryModel_update")]
  public static extern void GeometryModel_update(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// The intersection point and the item index both have getters and setters; the point crosses as
  /// a pointer or a handle, the index as uint.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_HitItem_IntersectionPoint_get")]
  public static extern IntPtr HitItem_IntersectionPoint_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_HitItem_IntersectionPoint_set")]
  public static extern void HitItem_IntersectionPoint_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_HitItem_ItemIndex_get")]
  public static extern uint HitItem_ItemIndex_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_HitItem_ItemIndex_set")]
  public static extern void HitItem_ItemIndex_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// HitItem exposes its part through part and setPart rather than a _get and _set pair, and the
  /// getter still returns a raw pointer.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_HitItem_part")]
  public static extern IntPtr HitItem_part(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_HitItem_setPart")]
  public static extern void HitItem_setPart(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The effect count is unsigned; effect takes an index of the same type, and effectIndex returns
  /// one.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_EffectCount_get")]
  public static extern uint PartSettings_EffectCount_get(HandleRef jarg1);

  /// <summary>
  /// The Intersectable and Visible flags read back as one-byte bools through U1 but are written
  /// with default four-byte bool marshalling.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_Intersectable_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartSettings_Intersectable_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_Intersectable_set")]
  public static extern void PartSettings_Intersectable_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_SWIGUpcast")]
  public static extern IntPtr PartSettings_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_Visible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartSettings_Visible_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_Visible_set")]
  public static extern void PartSettings_Visible_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Eleven getters follow, one per effect class that has its own castFromBaseClass here, each
  /// returning a raw pointer.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectColor")]
  public static extern IntPtr PartSettings_activeEffectColor(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectEyeLift")]
  public static extern IntPtr PartSettings_activeEffectEyeLift(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectFrontAndBackColor")]
  public static extern IntPtr PartSettings_activeEffectFrontAndBackColor(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectFrontAndBackOpacity")]
  public static extern IntPtr PartSettings_activeEffectFrontAndBackOpacity(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectHalo")]
  public static extern IntPtr PartSettings_activeEffectHalo(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectLighting")]
  public static extern IntPtr PartSettings_activeEffectLighting(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectLineWidth")]
  public static extern IntPtr PartSettings_activeEffectLineWidth(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectOpacity")]
  public static extern IntPtr PartSettings_activeEffectOpacity(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectPointSize")]
  public static extern IntPtr PartSettings_activeEffectPointSize(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectPolygonOffset")]
  public static extern IntPtr PartSettings_activeEffectPolygonOffset(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_activeEffectTexture")]
  public static extern IntPtr PartSettings_activeEffectTexture(HandleRef jarg1);

  /// <summary>
  /// Effects are added and removed by handle and looked up by uint index; removeAllEffects takes
  /// only the settings handle.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_addEffect")]
  public static extern void PartSettings_addEffect(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_effect")]
  public static extern IntPtr PartSettings_effect(HandleRef jarg1, uint jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_effectIndex")]
  public static extern uint PartSettings_effectIndex(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_removeAllEffects")]
  public static extern void PartSettings_removeAllEffects(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_PartSettings_removeEffect")]
  public static extern void PartSettings_removeEffect(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Bounding box, settings and transformation all come back as raw pointers, and only the
  /// transformation has a setter.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_BoundingBox_get")]
  public static extern IntPtr Part_BoundingBox_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_SWIGUpcast")]
  public static extern IntPtr Part_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_Settings_get")]
  public static extern IntPtr Part_Settings_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_Transformation_get")]
  public static extern IntPtr Part_Transformation_get(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_Transformation_set")]
  public static extern void Part_Transformation_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Part_data returns the untyped data pointer, and the five calls after it return pointers for
  /// the typed wrappers. One example is the DataIndexedPolylines constructor, which upcasts its
  /// pointer before giving it to Data.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_data")]
  public static extern IntPtr Part_data(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_dataIndexedPolylines")]
  public static extern IntPtr Part_dataIndexedPolylines(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_dataIndexedTriangles")]
  public static extern IntPtr Part_dataIndexedTriangles(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_dataPoints")]
  public static extern IntPtr Part_dataPoints(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_dataTriangleFan")]
  public static extern IntPtr Part_dataTriangleFan(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_dataTriangleStrip")]
  public static extern IntPtr Part_dataTriangleStrip(HandleRef jarg1);

  /// <summary>
  /// Data and texture coordinates are set by handle, so only the addresses of the objects behind
  /// them reach native code, with no conversion.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_setData")]
  public static extern void Part_setData(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_setTextureCoordinates")]
  public static extern void Part_setTextureCoordinates(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_Part_textureCoordinates")]
  public static extern IntPtr Part_textureCoordinates(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_TextureCoordinates_SWIGUpcast")]
  public static extern IntPtr TextureCoordinates_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The coordinate array comes back as a pointer and is replaced through a handle, the same shape
  /// as the vertex calls of the data classes.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_TextureCoordinates_coordinates")]
  public static extern IntPtr TextureCoordinates_coordinates(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_TextureCoordinates_setCoordinates")]
  public static extern void TextureCoordinates_setCoordinates(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Called from Data.Dispose only while the wrapper still owns the memory. Derived data wrappers
  /// call their own delete first and clear the shared ownership flag, so an owned
  /// DataIndexedTriangles never reaches this entry point.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_Data")]
  public static extern void delete_Data(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_DataGenerator")]
  public static extern void delete_DataGenerator(HandleRef jarg1);

  /// <summary>
  /// Called by DataIndexedPolylines.Dispose. Running it twice on one pointer would free the object
  /// twice, so Dispose clears the flag first and zeroes its handle right after.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_DataIndexedPolylines")]
  public static extern void delete_DataIndexedPolylines(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_DataIndexedTriangles")]
  public static extern void delete_DataIndexedTriangles(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_DataPoints")]
  public static extern void delete_DataPoints(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_DataTriangleFan")]
  public static extern void delete_DataTriangleFan(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_DataTriangleStrip")]
  public static extern void delete_DataTriangleStrip(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_Effect")]
  public static extern void delete_Effect(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectColor")]
  public static extern void delete_EffectColor(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectEyeLift")]
  public static extern void delete_EffectEyeLift(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectFrontAndBackColor")]
  public static extern void delete_EffectFrontAndBackColor(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectFrontAndBackOpacity")]
  public static extern void delete_EffectFrontAndBackOpacity(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectHalo")]
  public static extern void delete_EffectHalo(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectLighting")]
  public static extern void delete_EffectLighting(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectLineWidth")]
  public static extern void delete_EffectLineWidth(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectOpacity")]
  public static extern void delete_EffectOpacity(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectPointSize")]
  public static extern void delete_EffectPointSize(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectPolygonOffset")]
  public static extern void delete_EffectPolygonOffset(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_EffectTexture")]
  public static extern void delete_EffectTexture(HandleRef jarg1);

  /// <summary>
  /// Every class with a delete here has exactly one entry point for it, taking only the handle, and
  /// the managed wrappers must call it at most once per native object.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_GeometryComponent")]
  public static extern void delete_GeometryComponent(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_GeometryModel")]
  public static extern void delete_GeometryModel(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_HitItem")]
  public static extern void delete_HitItem(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_Part")]
  public static extern void delete_Part(HandleRef jarg1);

  /// <summary>
  /// Called by PartPtrArr.Dispose; PartPtrArr declares its own swigCMemOwn field instead of using
  /// one from a base class.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_PartPtrArr")]
  public static extern void delete_PartPtrArr(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_PartSettings")]
  public static extern void delete_PartSettings(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_delete_TextureCoordinates")]
  public static extern void delete_TextureCoordinates(HandleRef jarg1);

  /// <summary>
  /// The __SWIG_0 constructors take no arguments, while the __SWIG_1 variants take a handle or
  /// values to start from. Both return raw pointers, which the wrapper must mark as owned for
  /// Dispose to free them.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_DataPoints__SWIG_0")]
  public static extern IntPtr new_DataPoints__SWIG_0();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_DataPoints__SWIG_1")]
  public static extern IntPtr new_DataPoints__SWIG_1(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_DataTriangleFan__SWIG_0")]
  public static extern IntPtr new_DataTriangleFan__SWIG_0();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_DataTriangleFan__SWIG_1")]
  public static extern IntPtr new_DataTriangleFan__SWIG_1(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_DataTriangleStrip__SWIG_0")]
  public static extern IntPtr new_DataTriangleStrip__SWIG_0();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_DataTriangleStrip__SWIG_1")]
  public static extern IntPtr new_DataTriangleStrip__SWIG_1(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectColor__SWIG_0")]
  public static extern IntPtr new_EffectColor__SWIG_0();

  /// <summary>
  /// Builds from one handle, while the front-and-back variant takes two.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectColor__SWIG_1")]
  public static extern IntPtr new_EffectColor__SWIG_1(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectEyeLift")]
  public static extern IntPtr new_EffectEyeLift();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectFrontAndBackColor__SWIG_0")]
  public static extern IntPtr new_EffectFrontAndBackColor__SWIG_0();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectFrontAndBackColor__SWIG_1")]
  public static extern IntPtr new_EffectFrontAndBackColor__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectFrontAndBackOpacity__SWIG_0")]
  public static extern IntPtr new_EffectFrontAndBackOpacity__SWIG_0();

  /// <summary>
  /// Takes two floats by value, in the same order as setOpacity.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectFrontAndBackOpacity__SWIG_1")]
  public static extern IntPtr new_EffectFrontAndBackOpacity__SWIG_1(float jarg1, float jarg2);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectHalo")]
  public static extern IntPtr new_EffectHalo();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectLighting__SWIG_0")]
  public static extern IntPtr new_EffectLighting__SWIG_0();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectLighting__SWIG_1")]
  public static extern IntPtr new_EffectLighting__SWIG_1(bool jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectLineWidth__SWIG_0")]
  public static extern IntPtr new_EffectLineWidth__SWIG_0();

  /// <summary>
  /// The starting width is unsigned, so the same wrap applies: an int of -2 becomes 4294967294.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectLineWidth__SWIG_1")]
  public static extern IntPtr new_EffectLineWidth__SWIG_1(uint jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectOpacity__SWIG_0")]
  public static extern IntPtr new_EffectOpacity__SWIG_0();

  /// <summary>
  /// The starting opacity is a float passed by value, with no range check here.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectOpacity__SWIG_1")]
  public static extern IntPtr new_EffectOpacity__SWIG_1(float jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectPointSize__SWIG_0")]
  public static extern IntPtr new_EffectPointSize__SWIG_0();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectPointSize__SWIG_1")]
  public static extern IntPtr new_EffectPointSize__SWIG_1(uint jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectPolygonOffset")]
  public static extern IntPtr new_EffectPolygonOffset();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectTexture__SWIG_0")]
  public static extern IntPtr new_EffectTexture__SWIG_0();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_EffectTexture__SWIG_1")]
  public static extern IntPtr new_EffectTexture__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// The model, hit item, part settings and default part constructors take no arguments; each
  /// returns a raw pointer, leaving ownership to the wrapper.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_GeometryModel")]
  public static extern IntPtr new_GeometryModel();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_HitItem")]
  public static extern IntPtr new_HitItem();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_PartSettings")]
  public static extern IntPtr new_PartSettings();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_Part__SWIG_0")]
  public static extern IntPtr new_Part__SWIG_0();

  /// <summary>
  /// HandleRef keeps the argument's wrapper alive only for the duration of this call; keeping it
  /// alive afterwards is up to the caller.
  /// </summary>
  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_Part__SWIG_1")]
  public static extern IntPtr new_Part__SWIG_1(HandleRef jarg1);

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_TextureCoordinates__SWIG_0")]
  public static extern IntPtr new_TextureCoordinates__SWIG_0();

  [DllImport("ceegeometry", EntryPoint="CSharp_TorveFen_module_new_TextureCoordinates__SWIG_1")]
  public static extern IntPtr new_TextureCoordinates__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// A distinct class from the one in the export module, so the two keep separate per-thread slots,
  /// and an exception set in one is never seen by the other's Retrieve.
  /// </summary>
  public class SWIGPendingException : Exception {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, starting at null; an initializer here would run
    /// only on the first thread to touch the class.
    /// </summary>
    [ThreadStatic] private static Exception pendingException;
    /// <summary>
    /// The constructor only sets the message; the pending slot is static and separate from any
    /// instance.
    /// </summary>
    public SWIGPendingException(string message) : base(message) {}
    /// <summary>
    /// Reports only whether this thread has something pending and does not clear it.
    /// </summary>
    public static bool Pending { get { return pendingException != null; } }
    /// <summary>
    /// A second Set before Retrieve replaces the first exception.
    /// </summary>
    public static void Set(Exception e) { pendingException = e; }
    /// <summary>
    /// Returns the pending exception and clears the slot, so a second call on the same thread
    /// returns null.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
