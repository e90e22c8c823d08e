/*
 * Creates the map file interpreter from the map file name, the log writer and the debug and
 * local-stress flags, returned as its interface.
 */
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public static class MapFileInterpreterFactory
    {
        public static IMapFileInterpreter Create(string mapFileName, StreamWriter logFile, bool writeDbg, bool usingLocalStresses)
        {
            return new MapFileInterpreter(mapFileName, logFile, writeDbg, usingLocalStresses);
        }
    }
}
