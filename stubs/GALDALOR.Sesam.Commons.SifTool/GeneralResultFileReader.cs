// Stand-in for the Sesam result file reader (GALDALOR.Sesam, the SIN result file toolkit), which can't be had
// here. It is plain: no result file can be opened, so creating a reader fails as a missing file does.
using System.IO;

namespace GALDALOR.Sesam.Commons.SifTool
{
    public class GeneralResultFileReader
    {
        public GeneralResultFileReader(string pathFileName)
        {
            throw new FileNotFoundException("No Sesam result file toolkit is available to read the result file.", pathFileName);
        }
    }
}
