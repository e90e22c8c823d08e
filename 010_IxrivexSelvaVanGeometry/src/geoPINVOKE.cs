// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.SelvaVan.Geometry {

using System;
using System.Runtime.InteropServices;

public partial class geoPINVOKE {
  /// <summary>
  /// Every declaration here binds one export of the native library SelvaVan-12 by its EntryPoint
  /// name. The runtime resolves the library on the first call of any of them, so a missing library
  /// or export appears as DllNotFoundException or EntryPointNotFoundException at that call.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Data_BoundingBox_get")]
  public static extern IntPtr Data_BoundingBox_get(HandleRef jarg1);

  /// <summary>
  /// PartType comes back as a plain int and BoundingBox as a raw pointer, so any conversion to a
  /// managed type is left to the caller.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Data_PartType_get")]
  public static extern int Data_PartType_get(HandleRef jarg1);

  /// <summary>
  /// This call and Part_SWIGUpcast take and return raw IntPtr values instead of HandleRef, so they
  /// can run before a wrapper object exists, as in a constructor that passes a pointer to its base
  /// class.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Data_SWIGUpcast")]
  public static extern IntPtr Data_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The PartHitItemsArr entry points all take the array's HandleRef first, which keeps the wrapper
  /// alive until the call returns, so its finalizer cannot delete the native array mid-call.
  /// Elements are passed as HandleRef and positions as int.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_Add")]
  public static extern void PartHitItemsArr_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_AddRange")]
  public static extern void PartHitItemsArr_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_Clear")]
  public static extern void PartHitItemsArr_Clear(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_GetRange")]
  public static extern IntPtr PartHitItemsArr_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_Insert")]
  public static extern void PartHitItemsArr_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_InsertRange")]
  public static extern void PartHitItemsArr_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_RemoveAt")]
  public static extern void PartHitItemsArr_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_RemoveRange")]
  public static extern void PartHitItemsArr_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Repeat and GetRange return raw pointers to native arrays, so no wrapper owns the result until
  /// one is built around it with an ownership flag.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_Repeat")]
  public static extern IntPtr PartHitItemsArr_Repeat(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The two Reverse exports differ only in arity: __SWIG_0 passes just the handle, and __SWIG_1
  /// adds two int arguments. The PartPtrArr pair below follows the same split.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_Reverse__SWIG_0")]
  public static extern void PartHitItemsArr_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_Reverse__SWIG_1")]
  public static extern void PartHitItemsArr_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_SetRange")]
  public static extern void PartHitItemsArr_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// capacity and size return uint while every position argument is int, so a value above
  /// int.MaxValue cannot be passed back as a position without an explicit conversion.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_capacity")]
  public static extern uint PartHitItemsArr_capacity(HandleRef jarg1);

  /// <summary>
  /// getitem and getitemcopy share one signature, a handle and an int returning a raw pointer, and
  /// differ only in export name, so the wrapper decides which one to call.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_getitem")]
  public static extern IntPtr PartHitItemsArr_getitem(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_getitemcopy")]
  public static extern IntPtr PartHitItemsArr_getitemcopy(HandleRef jarg1, int jarg2);

  /// <summary>
  /// reserve takes a uint, so a negative amount cannot be expressed at this boundary. A caller
  /// holding an int needs a cast, and an unchecked cast of a negative int wraps to a large uint,
  /// for example -1 becomes 4294967295.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_reserve")]
  public static extern void PartHitItemsArr_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_setitem")]
  public static extern void PartHitItemsArr_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItemsArr_size")]
  public static extern uint PartHitItemsArr_size(HandleRef jarg1);

  /// <summary>
  /// The four PartHitItems accessors each take one handle and return a raw pointer, leaving the
  /// wrapping of the result to the caller.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItems_ItemIndexArr_get")]
  public static extern IntPtr PartHitItems_ItemIndexArr_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItems_part")]
  public static extern IntPtr PartHitItems_part(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItems_polylineSubIndexArr")]
  public static extern IntPtr PartHitItems_polylineSubIndexArr(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartHitItems_vertexIndexArr")]
  public static extern IntPtr PartHitItems_vertexIndexArr(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_Add")]
  public static extern void PartPtrArr_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_AddRange")]
  public static extern void PartPtrArr_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_Clear")]
  public static extern void PartPtrArr_Clear(HandleRef jarg1);

  /// <summary>
  /// Contains and Remove return a one-byte bool (U1), where nonzero means true, while IndexOf and
  /// LastIndexOf return a plain int.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_Contains")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartPtrArr_Contains(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_GetRange")]
  public static extern IntPtr PartPtrArr_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_IndexOf")]
  public static extern int PartPtrArr_IndexOf(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_Insert")]
  public static extern void PartPtrArr_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_InsertRange")]
  public static extern void PartPtrArr_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_LastIndexOf")]
  public static extern int PartPtrArr_LastIndexOf(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_Remove")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartPtrArr_Remove(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_RemoveAt")]
  public static extern void PartPtrArr_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_RemoveRange")]
  public static extern void PartPtrArr_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_Repeat")]
  public static extern IntPtr PartPtrArr_Repeat(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_Reverse__SWIG_0")]
  public static extern void PartPtrArr_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_Reverse__SWIG_1")]
  public static extern void PartPtrArr_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_SetRange")]
  public static extern void PartPtrArr_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_capacity")]
  public static extern uint PartPtrArr_capacity(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_getitem")]
  public static extern IntPtr PartPtrArr_getitem(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_getitemcopy")]
  public static extern IntPtr PartPtrArr_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_reserve")]
  public static extern void PartPtrArr_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_setitem")]
  public static extern void PartPtrArr_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartPtrArr_size")]
  public static extern uint PartPtrArr_size(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Part_SWIGUpcast")]
  public static extern IntPtr Part_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The delete_ exports take the wrapper's HandleRef. In this program's wrapper Dispose methods,
  /// such a call happens only when the handle is non-zero and the wrapper owns the memory, and the
  /// flag is cleared first so a second Dispose does not delete again.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_Data")]
  public static extern void delete_Data(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_Part")]
  public static extern void delete_Part(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_PartHitItems")]
  public static extern void delete_PartHitItems(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_PartHitItemsArr")]
  public static extern void delete_PartHitItemsArr(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_PartPtrArr")]
  public static extern void delete_PartPtrArr(HandleRef jarg1);

  /// <summary>
  /// The three new_PartHitItemsArr exports are overloads by argument: none, another array's handle,
  /// or an int. new_PartPtrArr has the same three forms.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_PartHitItemsArr__SWIG_0")]
  public static extern IntPtr new_PartHitItemsArr__SWIG_0();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_PartHitItemsArr__SWIG_1")]
  public static extern IntPtr new_PartHitItemsArr__SWIG_1(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_PartHitItemsArr__SWIG_2")]
  public static extern IntPtr new_PartHitItemsArr__SWIG_2(int jarg1);

  /// <summary>
  /// new_PartHitItems has two forms, one with no argument and one with a single HandleRef; each
  /// returns a raw pointer that a wrapper takes with its own ownership flag.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_PartHitItems__SWIG_0")]
  public static extern IntPtr new_PartHitItems__SWIG_0();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_PartHitItems__SWIG_1")]
  public static extern IntPtr new_PartHitItems__SWIG_1(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_PartPtrArr__SWIG_0")]
  public static extern IntPtr new_PartPtrArr__SWIG_0();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_PartPtrArr__SWIG_1")]
  public static extern IntPtr new_PartPtrArr__SWIG_1(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_PartPtrArr__SWIG_2")]
  public static extern IntPtr new_PartPtrArr__SWIG_2(int jarg1);

  /// <summary>
  /// This nested class is distinct from the one of the same name in other PINVOKE classes, so each
  /// has its own ThreadStatic slot, and a pending exception Set through one is not seen by the
  /// other's Pending or Retrieve.
  /// </summary>
  public class SWIGPendingException : Exception {
    [ThreadStatic] private static Exception pendingException;
    public SWIGPendingException(string message) : base(message) {}
    public static bool Pending { get { return pendingException != null; } }
    public static void Set(Exception e) { pendingException = e; }
    /// <summary>
    /// Retrieve reads and then clears the current thread's slot, so it returns each stored
    /// exception once; Set replaces an earlier one that was never retrieved.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
