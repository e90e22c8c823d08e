/*
 * Reads cards into a list of card lists, either with two optional flags or from a given
 * ISifReader.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IResultFileReader {
        List<List<ISifCard>> Read(bool femOnSiu = false, bool bResultReader = false);
        List<List<ISifCard>> ReadSifBasic(ISifReader reader);
    }
}
