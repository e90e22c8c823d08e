namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Shell COM interfaces used by the native folder dialog calls.
  /// </summary>
  internal static class FileDialogNative
  {
    [ComImport, Guid("43826D1E-E718-42EE-BC55-A1E261C37BFE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IShellItem
    {
    }
  }
}
