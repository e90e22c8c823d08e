/*
 * Extends IPointerTableAdmin with a Create that takes a SIN stream by reference, a list of results
 * headers and an nspi count.
 */
using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IPointerTableReader: IPointerTableAdmin {
        void Create(ref Stream sinFileStream, List<IResultsHeader> results, int nspi);
    }
}
