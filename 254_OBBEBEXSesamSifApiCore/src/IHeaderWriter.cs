/*
 * Collects header bytes through AddDataToHeader, writes them to a stream and reports the header
 * length.
 */
using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IHeaderWriter {
        int HeaderLength { get; }
        void AddDataToHeader(List<byte> listOfHeaderData);
        void Write(Stream stream);
    }
}
