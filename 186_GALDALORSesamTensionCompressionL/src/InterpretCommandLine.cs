/*
 * Turns command-line arguments into "KEY=value" control strings by pairing each dash-marked
 * keyword with the argument that follows it; a pending INPUTFILE key sets Filename instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.TensionCompression.Library
{
    public class InterpretCommandLine
    {
        public InterpretCommandLine(IEnumerable<string> arguments)
        {
            ControlData = new List<string>();
            string cache = String.Empty;
            foreach (var argument in arguments)
            {
                // A dash only starts a key when no key is pending, so a value that contains a dash
                // is still taken as the value; e.g. "-FolderPath", "C:\x" gives "FolderPath=C:\x".
                if (argument.Contains("-") && cache == String.Empty)
                {
                    cache = argument.Replace("-", String.Empty);
                }
                else if (TensionCompressionConstants.IsKeyWord(cache))
                {
                    ControlData.Add(cache + "=" + argument.Trim());
                    cache = String.Empty;
                }
                else if (cache.Trim().ToUpperInvariant() == "INPUTFILE")
                {
                    Filename = argument.Trim();
                    cache = String.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the control data.
        /// </summary>
        /// <value>The control data.</value>
        public List<string> ControlData { get; private set; }

        public string Filename { get; private set; }
    }
}
