using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Reads a .MAP file.
    /// </summary>
    public class MapFileReader
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MapFileReader(string mapFileName)
        {
            // FullName resolves a relative name against the current directory. A missing file
            // throws when the StreamReader opens.
            var fileInfo = new FileInfo(mapFileName);
            MapFileData = new List<string>();

            using (var streamReader = new StreamReader(fileInfo.FullName))
            {
                // All lines are kept in memory in file order, blank lines included, because the
                // interpreter relies on the order.
                while (!streamReader.EndOfStream)
                {
                    MapFileData.Add(streamReader.ReadLine());
                }
            }
        }

        /// <summary>
        /// The lines in the .MAP file.
        /// </summary>
        public List<string> MapFileData { get; }
    }
}
