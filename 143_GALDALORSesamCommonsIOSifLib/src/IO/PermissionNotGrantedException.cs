using System;

namespace GALDALOR.Sesam.Commons.IO.SifLib.IO
{
    /// <summary>
    /// Thrown when a stream is used without the right to read or write its file.
    /// </summary>
    public class PermissionNotGrantedException : Exception
    {
        public PermissionNotGrantedException(string message)
            : base(message)
        {
        }
    }
}
