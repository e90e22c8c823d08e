using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.IO
{
    /// <summary>
    /// Used to transfrom lines with list of specified input to new lines
    /// </summary>
    public interface ILinesParser
    {
        /// <summary>
        /// Checks if rule is valid for collection of this lines
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        bool Matches(IEnumerable<string> lines);

        /// <summary>
        /// Applies parsing logic
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        IEnumerable<string> ParseLines(IEnumerable<string> lines);
    }
}
