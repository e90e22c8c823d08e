// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.NordeRa.Win {

using System;
using System.Runtime.InteropServices;

public partial class SytavelWin_modulePINVOKE {
  /// <summary>
  /// Each declaration binds one export of the native library ceewin by its EntryPoint name. The
  /// HandleRef first argument keeps the calling wrapper reachable until the native call returns, so
  /// a finalizer cannot delete the object during the call.
  /// </summary>
  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_OpenGLContextSpecWin_colorBitsCount")]
  public static extern byte OpenGLContextSpecWin_colorBitsCount(HandleRef jarg1);

  /// <summary>
  /// The return is marshaled as one byte (U1), where zero reads as false and any other value as
  /// true; every bool-returning import here carries the same attribute.
  /// </summary>
  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_OpenGLContextSpecWin_multiSampling")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OpenGLContextSpecWin_multiSampling(HandleRef jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_OpenGLContextSpecWin_needsWGLExtensions")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OpenGLContextSpecWin_needsWGLExtensions(HandleRef jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_OpenGLContextSpecWin_samplesCount")]
  public static extern int OpenGLContextSpecWin_samplesCount(HandleRef jarg1);

  /// <summary>
  /// The color bit count crosses as a byte in both directions, so an int above 255 needs a cast to
  /// be passed, and an unchecked cast keeps only the low eight bits, for example 256 becomes 0.
  /// </summary>
  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_OpenGLContextSpecWin_setColorBitsCount")]
  public static extern void OpenGLContextSpecWin_setColorBitsCount(HandleRef jarg1, byte jarg2);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_OpenGLContextSpecWin_setDefault")]
  public static extern void OpenGLContextSpecWin_setDefault(HandleRef jarg1);

  /// <summary>
  /// The two setMultiSampling exports differ only by the trailing int, which __SWIG_1 leaves out.
  /// </summary>
  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_OpenGLContextSpecWin_setMultiSampling__SWIG_0")]
  public static extern void OpenGLContextSpecWin_setMultiSampling__SWIG_0(HandleRef jarg1, bool jarg2, int jarg3);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_OpenGLContextSpecWin_setMultiSampling__SWIG_1")]
  public static extern void OpenGLContextSpecWin_setMultiSampling__SWIG_1(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// The upcast exports take and return raw IntPtr values, so they can be called before any wrapper
  /// object exists, while castFromBaseClass takes a handle and returns a raw pointer the caller has
  /// to wrap.
  /// </summary>
  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWin32_SWIGUpcast")]
  public static extern IntPtr ViewerWin32_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWin32_castFromBaseClass")]
  public static extern IntPtr ViewerWin32_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// createOpenGLContext comes in two arities, with __SWIG_1 omitting the final HandleRef; it and
  /// the shared and software variants report their outcome only through their one-byte bool return.
  /// </summary>
  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWin32_createOpenGLContext__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerWin32_createOpenGLContext__SWIG_0(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWin32_createOpenGLContext__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerWin32_createOpenGLContext__SWIG_1(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWin32_createSharedOpenGLContext")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerWin32_createSharedOpenGLContext(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWin32_createSoftwareOpenGLContext")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerWin32_createSoftwareOpenGLContext(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWin32_deleteOpenGLContext")]
  public static extern void ViewerWin32_deleteOpenGLContext(HandleRef jarg1);

  /// <summary>
  /// supportsHardwareOpenGL, WinComponent_isInitialized and WinComponent_version take no object
  /// handle, so they can be called with no wrapper instance at all.
  /// </summary>
  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWin32_supportsHardwareOpenGL")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerWin32_supportsHardwareOpenGL(int jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWin32_swapBuffers")]
  public static extern void ViewerWin32_swapBuffers(HandleRef jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWindowed_SWIGUpcast")]
  public static extern IntPtr ViewerWindowed_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWindowed_castFromBaseClass")]
  public static extern IntPtr ViewerWindowed_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWindowed_create")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerWindowed_create(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWindowed_destroy")]
  public static extern void ViewerWindowed_destroy(HandleRef jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWindowed_setPosition")]
  public static extern void ViewerWindowed_setPosition(HandleRef jarg1, int jarg2, int jarg3, int jarg4, int jarg5);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_ViewerWindowed_setView")]
  public static extern void ViewerWindowed_setView(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_WinComponent_initialize")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool WinComponent_initialize(HandleRef jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_WinComponent_isInitialized")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool WinComponent_isInitialized();

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_WinComponent_version")]
  public static extern uint WinComponent_version();

  /// <summary>
  /// The version string comes back as a raw IntPtr, so the marshaler neither converts nor frees it;
  /// the caller reads the text from the pointer.
  /// </summary>
  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_WinComponent_versionString")]
  public static extern IntPtr WinComponent_versionString();

  /// <summary>
  /// Each delete_ export matches a new_ export below. The wrappers in this program call delete_
  /// only for a non-zero, owned handle and clear the ownership flag first, so one wrapper deletes
  /// its native object at most once.
  /// </summary>
  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_delete_OpenGLContextSpecWin")]
  public static extern void delete_OpenGLContextSpecWin(HandleRef jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_delete_ViewerWin32")]
  public static extern void delete_ViewerWin32(HandleRef jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_delete_ViewerWindowed")]
  public static extern void delete_ViewerWindowed(HandleRef jarg1);

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_delete_WinComponent")]
  public static extern void delete_WinComponent(HandleRef jarg1);

  /// <summary>
  /// Each new_ export returns a raw pointer with no wrapper around it yet; in this program's
  /// wrapper classes, the cMemoryOwn flag given to the constructor decides whether that wrapper
  /// later calls delete_.
  /// </summary>
  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_new_OpenGLContextSpecWin")]
  public static extern IntPtr new_OpenGLContextSpecWin();

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_new_ViewerWin32")]
  public static extern IntPtr new_ViewerWin32();

  [DllImport("ceewin", EntryPoint="CSharp_SytavelWin_module_new_ViewerWindowed")]
  public static extern IntPtr new_ViewerWindowed();

  /// <summary>
  /// The pending exception is kept in a ThreadStatic field, so each thread has its own slot. Set
  /// overwrites any earlier value, Pending tests for non-null, and Retrieve returns the value and
  /// clears it, so a second Retrieve gives null.
  /// </summary>
  public class SWIGPendingException : Exception {
    [ThreadStatic] private static Exception pendingException;
    public SWIGPendingException(string message) : base(message) {}
    public static bool Pending { get { return pendingException != null; } }
    public static void Set(Exception e) { pendingException = e; }
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
