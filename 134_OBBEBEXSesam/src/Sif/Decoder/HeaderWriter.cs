using System.Collections.Generic;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Collects the header records and writes them at the start of the SIN file.
    /// </summary>
    public class HeaderWriter : IHeaderWriter
    {
        private readonly List<byte> _header = new List<byte>();

        public int HeaderLength => _header.Count;

        public void AddDataToHeader(List<byte> listOfHeaderData)
        {
            _header.AddRange(listOfHeaderData);
        }

        public void Write(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            stream.Write(_header.ToArray(), 0, _header.Count);
            stream.Flush();
        }
    }
}
