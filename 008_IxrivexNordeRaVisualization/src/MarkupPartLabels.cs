/*
 * Wraps a native collection of text labels anchored at 3d positions, so that managed code can add,
 * change and remove labels and control how they are drawn. Each method and property forwards to a
 * matching EltaRo_modulePINVOKE call, passing the handle held in swigCPtr. After the call it
 * checks SWIGPendingException and rethrows any exception the native side left pending. Instances
 * come from the constructors, which own a newly created native object, or from the static create,
 * createWithMarker and castFromBaseClass factories, which take ownership and call addRef on the
 * wrapper. Dispose, which the finalizer also reaches, deletes the native object only while this
 * wrapper owns it.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

/**
 * Object to draw labels on screen anchored with 3d positions.
 *
 * A label may have 2d pixel based offsets and the boxes that form text background
 * and border may be hidden.
 */
public class MarkupPartLabels : MarkupPart {
  /// <summary>
  /// Passed to native code as its int value, so the declaration order is part of the contract:
  /// DRAW_ONLY_VISIBLE is 0, DRAW_WITH_ZBUFFER_TEST is 1 and DRAW_WITHOUT_ZBUFFER_TEST is 2.
  /// Reordering members changes what native code receives, and the getters cast any int coming back
  /// into this type.
  /// </summary>
  public enum LabelDrawMode {
        /// Only show labels that are visible (which can be a little slow)
        DRAW_ONLY_VISIBLE,
        /// Show all labels test with zbuffer
        DRAW_WITH_ZBUFFER_TEST,
        /// Show all labels without zbuffer test
        DRAW_WITHOUT_ZBUFFER_TEST
  }

  /// <summary>
  /// Sent to and read from native code as an int in declaration order, so HORIZONTAL is 0,
  /// VERTICAL_UP is 1 and VERTICAL_DOWN is 2.
  /// </summary>
  public enum Orientation {
        /// Draw labels horizontally (default)
        HORIZONTAL,
        /// Draw labels vertically and read text from bottom and up
        VERTICAL_UP,
        /// Draw labels vertically and read text from top and down
        VERTICAL_DOWN
  }

  /// <summary>
  /// Crosses to native code as an int in declaration order: LEFT is 0, CENTER is 1, RIGHT is 2.
  /// </summary>
  public enum HorizontalTextAlignment {
        /// Text is oriented from the anchor, i.e. to the right
        LEFT,
        /// Text is centered around the anchor
        CENTER,
        /// Text is oriented to the left of the anchor
        RIGHT
  }

  /// <summary>
  /// Native pointer to this derived object, kept apart from the upcast pointer handed to the base
  /// class. Every call below passes it, and Dispose replaces it with a zero handle.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class gets the pointer converted by MarkupPartLabels_SWIGUpcast, and this class keeps
  /// the unconverted cPtr. cMemoryOwn decides whether Dispose deletes the native object.
  /// </summary>
  public MarkupPartLabels(IntPtr cPtr, bool cMemoryOwn) : base(EltaRo_modulePINVOKE.MarkupPartLabels_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so callers can pass null straight through to native
  /// code.
  /// </summary>
  public static HandleRef getCPtr(MarkupPartLabels obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Reaches the same cleanup as an explicit Dispose when the wrapper is collected without being
  /// disposed.
  /// </summary>
  ~MarkupPartLabels() {
    Dispose();
  }

  /// <summary>
  /// The lock keeps cleanup from running twice at once. The ownership flag is cleared before
  /// delete_MarkupPartLabels and the handle is then zeroed, so a second Dispose, for example from
  /// the finalizer after an explicit call, skips the delete. The finalizer is suppressed before
  /// base.Dispose releases the base part.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          EltaRo_modulePINVOKE.delete_MarkupPartLabels(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Appends the native label count, for example " - Label count=3" after the base text when three
  /// labels exist. This is a native call, so it needs an undisposed handle.
  /// </summary>
  public override string ToString()
  {
      return base.ToString() + " - Label count=" + Count;
  }

  /// <summary>
  /// Builds a default native object that this wrapper owns. A pending native exception is thrown
  /// here, after the wrapper fields are already set.
  /// </summary>
  public MarkupPartLabels() : this(EltaRo_modulePINVOKE.new_MarkupPartLabels__SWIG_0(), true) {
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The draw mode goes across as its int value and each colour as its handle. A null colour
  /// becomes a zero handle through Color3f.getCPtr.
  /// </summary>
  public MarkupPartLabels(MarkupPartLabels.LabelDrawMode labelDrawMode, Color3f textColor, Color3f borderColor, Color3f backgroundColor) : this(EltaRo_modulePINVOKE.new_MarkupPartLabels__SWIG_1((int)labelDrawMode, Color3f.getCPtr(textColor), Color3f.getCPtr(borderColor), Color3f.getCPtr(backgroundColor)), true) {
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same as the four-colour constructor with an extra marker colour, calling a separate native
  /// constructor.
  /// </summary>
  public MarkupPartLabels(MarkupPartLabels.LabelDrawMode labelDrawMode, Color3f textColor, Color3f borderColor, Color3f backgroundColor, Color3f markerColor) : this(EltaRo_modulePINVOKE.new_MarkupPartLabels__SWIG_2((int)labelDrawMode, Color3f.getCPtr(textColor), Color3f.getCPtr(borderColor), Color3f.getCPtr(backgroundColor), Color3f.getCPtr(markerColor)), true) {
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Integer offset values are passed unchanged. The getters below read each axis back separately.
  /// </summary>
  public void setAbsoluteOffset(int x, int y) {
    EltaRo_modulePINVOKE.MarkupPartLabels_setAbsoluteOffset(swigCPtr, x, y);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int absoluteOffsetX() {
    int ret = EltaRo_modulePINVOKE.MarkupPartLabels_absoluteOffsetX(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int absoluteOffsetY() {
    int ret = EltaRo_modulePINVOKE.MarkupPartLabels_absoluteOffsetY(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Stores a separate pair of double offsets next to the integer pair set by setAbsoluteOffset.
  /// How native drawing combines the two is not decided here.
  /// </summary>
  public void setRelativeOffset(double x, double y) {
    EltaRo_modulePINVOKE.MarkupPartLabels_setRelativeOffset(swigCPtr, x, y);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public double relativeOffsetX() {
    double ret = EltaRo_modulePINVOKE.MarkupPartLabels_relativeOffsetX(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double relativeOffsetY() {
    double ret = EltaRo_modulePINVOKE.MarkupPartLabels_relativeOffsetY(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Casts the native int back to Orientation without checking it is one of the three declared
  /// values.
  /// </summary>
  public MarkupPartLabels.Orientation orientation() {
    MarkupPartLabels.Orientation ret = (MarkupPartLabels.Orientation)EltaRo_modulePINVOKE.MarkupPartLabels_orientation(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sends the enum's int value, so VERTICAL_DOWN goes across as 2.
  /// </summary>
  public void setOrientation(MarkupPartLabels.Orientation direction) {
    EltaRo_modulePINVOKE.MarkupPartLabels_setOrientation(swigCPtr, (int)direction);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like orientation(), the native int is cast without a range check.
  /// </summary>
  public MarkupPartLabels.HorizontalTextAlignment horizontalTextAlignment() {
    MarkupPartLabels.HorizontalTextAlignment ret = (MarkupPartLabels.HorizontalTextAlignment)EltaRo_modulePINVOKE.MarkupPartLabels_horizontalTextAlignment(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setHorizontalTextAlignment(MarkupPartLabels.HorizontalTextAlignment alignment) {
    EltaRo_modulePINVOKE.MarkupPartLabels_setHorizontalTextAlignment(swigCPtr, (int)alignment);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when native code has no font. Otherwise it wraps the pointer with ownership and
  /// always calls addRef, because __release is fixed at false.
  /// </summary>
  public Font font() {
    IntPtr cPtr = EltaRo_modulePINVOKE.MarkupPartLabels_font(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    Font ret = (cPtr == IntPtr.Zero) ? null : new Font(cPtr, true);
    if (ret != null) {
      {
        bool __release = false;
        if (!__release) {
          ret.addRef();
        }
      }
    }
    return ret;
  }

  /// <summary>
  /// A null font becomes a zero handle through Font.getCPtr.
  /// </summary>
  public void setFont(Font labelFont) {
    EltaRo_modulePINVOKE.MarkupPartLabels_setFont(swigCPtr, Font.getCPtr(labelFont));
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Wraps the native pointer with the ownership flag false, unlike the colour property getters
  /// further down, which pass true. No null check is made on the returned pointer.
  /// </summary>
  public Color3f markerColor() {
    Color3f ret = new Color3f(EltaRo_modulePINVOKE.MarkupPartLabels_markerColor(swigCPtr), false);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setMarkerColor(Color3f color) {
    EltaRo_modulePINVOKE.MarkupPartLabels_setMarkerColor(swigCPtr, Color3f.getCPtr(color));
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Plain float pass-through. Accepted ranges are decided on the native side.
  /// </summary>
  public float markerPointSize() {
    float ret = EltaRo_modulePINVOKE.MarkupPartLabels_markerPointSize(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setMarkerPointSize(float pointSize) {
    EltaRo_modulePINVOKE.MarkupPartLabels_setMarkerPointSize(swigCPtr, pointSize);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reads the flag that setDrawMarker stores.
  /// </summary>
  public bool drawMarker() {
    bool ret = EltaRo_modulePINVOKE.MarkupPartLabels_drawMarker(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setDrawMarker(bool drawMarker) {
    EltaRo_modulePINVOKE.MarkupPartLabels_setDrawMarker(swigCPtr, drawMarker);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reads the flag that setOffsetLabelToFitInView stores.
  /// </summary>
  public bool offsetLabelToFitInView() {
    bool ret = EltaRo_modulePINVOKE.MarkupPartLabels_offsetLabelToFitInView(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setOffsetLabelToFitInView(bool offsetLabel) {
    EltaRo_modulePINVOKE.MarkupPartLabels_setOffsetLabelToFitInView(swigCPtr, offsetLabel);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The index is unsigned, so a negative value cannot be passed. The returned Str wraps the native
  /// pointer with ownership false.
  /// </summary>
  public Str text(uint index) {
    Str ret = new Str(EltaRo_modulePINVOKE.MarkupPartLabels_text(swigCPtr, index), false);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same indexing as text(uint). The Vec3d is wrapped with ownership false.
  /// </summary>
  public Vec3d position(uint index) {
    Vec3d ret = new Vec3d(EltaRo_modulePINVOKE.MarkupPartLabels_position(swigCPtr, index), false);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the unsigned width that native code reports for the label at the given index.
  /// </summary>
  public uint width(uint index) {
    uint ret = EltaRo_modulePINVOKE.MarkupPartLabels_width(swigCPtr, index);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the unsigned height that native code reports for the label at the given index.
  /// </summary>
  public uint height(uint index) {
    uint ret = EltaRo_modulePINVOKE.MarkupPartLabels_height(swigCPtr, index);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes position and text as handles and returns the unsigned value that native add reports. A
  /// null argument becomes a zero handle.
  /// </summary>
  public uint add(Vec3d position, Str text) {
    uint ret = EltaRo_modulePINVOKE.MarkupPartLabels_add(swigCPtr, Vec3d.getCPtr(position), Str.getCPtr(text));
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Replaces both the position and the text of an existing entry in one native call.
  /// </summary>
  public void set(uint index, Vec3d position, Str text) {
    EltaRo_modulePINVOKE.MarkupPartLabels_set(swigCPtr, index, Vec3d.getCPtr(position), Str.getCPtr(text));
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Removes one entry by index. Count reads the native total afterwards.
  /// </summary>
  public void remove(uint index) {
    EltaRo_modulePINVOKE.MarkupPartLabels_remove(swigCPtr, index);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Clears every entry in a single native call, after which Count returns whatever native code
  /// then reports.
  /// </summary>
  public void removeAll() {
    EltaRo_modulePINVOKE.MarkupPartLabels_removeAll(swigCPtr);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when native code gives back a zero pointer for the base object. Otherwise the new
  /// wrapper owns the pointer and addRef is always called, as in font().
  /// </summary>
  public static MarkupPartLabels castFromBaseClass(MarkupPart baseClass) {
    IntPtr cPtr = EltaRo_modulePINVOKE.MarkupPartLabels_castFromBaseClass(MarkupPart.getCPtr(baseClass));
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLabels ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLabels(cPtr, true);
    if (ret != null) {
      {
        bool __release = false;
        if (!__release) {
          ret.addRef();
        }
      }
    }
    return ret;
  }

  /// <summary>
  /// Creates a native object holding one label and returns it through the same null check,
  /// ownership and addRef steps as castFromBaseClass.
  /// </summary>
  public static MarkupPartLabels create(Vec3d position, Str text, MarkupPartLabels.LabelDrawMode drawMode) {
    IntPtr cPtr = EltaRo_modulePINVOKE.MarkupPartLabels_create(Vec3d.getCPtr(position), Str.getCPtr(text), (int)drawMode);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLabels ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLabels(cPtr, true);
    if (ret != null) {
      {
        bool __release = false;
        if (!__release) {
          ret.addRef();
        }
      }
    }
    return ret;
  }

  /// <summary>
  /// Same as create, with a marker colour passed as an extra handle.
  /// </summary>
  public static MarkupPartLabels createWithMarker(Vec3d position, Str text, Color3f markerColor, MarkupPartLabels.LabelDrawMode drawMode) {
    IntPtr cPtr = EltaRo_modulePINVOKE.MarkupPartLabels_createWithMarker(Vec3d.getCPtr(position), Str.getCPtr(text), Color3f.getCPtr(markerColor), (int)drawMode);
    if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLabels ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLabels(cPtr, true);
    if (ret != null) {
      {
        bool __release = false;
        if (!__release) {
          ret.addRef();
        }
      }
    }
    return ret;
  }

  /// <summary>
  /// Both accessors cross as int. The getter casts the result back without validating it.
  /// </summary>
  public MarkupPartLabels.LabelDrawMode DrawMode {
    set {
      EltaRo_modulePINVOKE.MarkupPartLabels_DrawMode_set(swigCPtr, (int)value);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      MarkupPartLabels.LabelDrawMode ret = (MarkupPartLabels.LabelDrawMode)EltaRo_modulePINVOKE.MarkupPartLabels_DrawMode_get(swigCPtr);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Unsigned count passed straight to native code. Its meaning for zero is defined there.
  /// </summary>
  public uint MaximumNumberOfLabelsToDraw {
    set {
      EltaRo_modulePINVOKE.MarkupPartLabels_MaximumNumberOfLabelsToDraw_set(swigCPtr, value);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = EltaRo_modulePINVOKE.MarkupPartLabels_MaximumNumberOfLabelsToDraw_get(swigCPtr);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The setter passes the colour's handle, with null becoming a zero handle. The getter returns
  /// null for a zero pointer, otherwise an owning wrapper, and builds that wrapper before checking
  /// for a pending exception.
  /// </summary>
  public Color3f TextColor {
    set {
      EltaRo_modulePINVOKE.MarkupPartLabels_TextColor_set(swigCPtr, Color3f.getCPtr(value));
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = EltaRo_modulePINVOKE.MarkupPartLabels_TextColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Follows the same set and get pattern as TextColor, including the owning wrapper and the null
  /// result for a zero pointer.
  /// </summary>
  public Color3f BackgroundColor {
    set {
      EltaRo_modulePINVOKE.MarkupPartLabels_BackgroundColor_set(swigCPtr, Color3f.getCPtr(value));
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = EltaRo_modulePINVOKE.MarkupPartLabels_BackgroundColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Follows the same set and get pattern as TextColor and BackgroundColor.
  /// </summary>
  public Color3f BorderColor {
    set {
      EltaRo_modulePINVOKE.MarkupPartLabels_BorderColor_set(swigCPtr, Color3f.getCPtr(value));
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = EltaRo_modulePINVOKE.MarkupPartLabels_BorderColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only, since labels change only through add, remove and removeAll. ToString also reads it.
  /// </summary>
  public uint Count {
    get {
      uint ret = EltaRo_modulePINVOKE.MarkupPartLabels_Count_get(swigCPtr);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Boolean pass-through to the native object.
  /// </summary>
  public bool DrawBackground {
    set {
      EltaRo_modulePINVOKE.MarkupPartLabels_DrawBackground_set(swigCPtr, value);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = EltaRo_modulePINVOKE.MarkupPartLabels_DrawBackground_get(swigCPtr);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Boolean pass-through, like DrawBackground.
  /// </summary>
  public bool DrawBorder {
    set {
      EltaRo_modulePINVOKE.MarkupPartLabels_DrawBorder_set(swigCPtr, value);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = EltaRo_modulePINVOKE.MarkupPartLabels_DrawBorder_get(swigCPtr);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Float pass-through. How the factor is applied is decided natively.
  /// </summary>
  public float EyeLiftFactor {
    set {
      EltaRo_modulePINVOKE.MarkupPartLabels_EyeLiftFactor_set(swigCPtr, value);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = EltaRo_modulePINVOKE.MarkupPartLabels_EyeLiftFactor_get(swigCPtr);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Float pass-through read back from native code, with no managed range check.
  /// </summary>
  public float BorderWidth {
    set {
      EltaRo_modulePINVOKE.MarkupPartLabels_BorderWidth_set(swigCPtr, value);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = EltaRo_modulePINVOKE.MarkupPartLabels_BorderWidth_get(swigCPtr);
      if (EltaRo_modulePINVOKE.SWIGPendingException.Pending) throw EltaRo_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
