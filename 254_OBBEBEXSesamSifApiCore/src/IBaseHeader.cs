using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Some base header stuff
    /// </summary>
    public interface IBaseHeader
    {
        string Name { get; }
        /// <summary>
        /// Decodes from the byte array starting at the given offset.
        /// </summary>
        void Create(ref byte[] headerAreaBytes, int start);
        void Write(StreamWriter sw);
    }
}
