/*
 * Loads the user-selected data type names from UserData.sifdef in the given folder and answers
 * membership queries against them. Names come from the lines between BEG:DATATYPES and
 * END:DATATYPES, trimmed and upper-cased, and any line containing '#' is skipped. When selection
 * is off or the file is missing, HasUserSpecifiedDataTypes is false and the set is not created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class UserDataTypes : IUserDataTypes
    {
        /// <summary>
        /// Null unless selection is on and UserData.sifdef exists.
        /// </summary>
        private readonly SortedSet<string> _userSpecifiedDataTypes;

        public UserDataTypes(string userFolder, bool processSelectedDataTypes)
        {
            HasUserSpecifiedDataTypes = processSelectedDataTypes;
            if (HasUserSpecifiedDataTypes)
            {
                var userData = new FileInfo(Path.Combine(userFolder, "UserData.sifdef"));
                if (userData.Exists)
                {
                    _userSpecifiedDataTypes = new SortedSet<string>();
                    ReadTheUserSpecifiedData(userData);
                }
                else
                {
                    HasUserSpecifiedDataTypes = false;
                }
            }
        }

        public bool HasUserSpecifiedDataTypes { get; }

        /// <summary>
        /// Exact, case-sensitive match against the stored names, which are upper-cased, so a
        /// lower-case name does not match.
        /// </summary>
        public bool IsUserSpecifiedDataType(string name)
        {
            return _userSpecifiedDataTypes.Contains(name);
        }

        private void ReadTheUserSpecifiedData(FileSystemInfo userDataSifdefInfo)
        {
            using (var sr = new StreamReader(userDataSifdefInfo.FullName))
            {
                var inDatatypeSection = false;
                while (!sr.EndOfStream)
                {
                    var line = sr.ReadLine();
                    Debug.Assert(line != null, "line != null");
                    // A '#' anywhere on the line skips the whole line, including a line that holds
                    // a section marker.
                    if (line.Contains("#"))
                    {
                        // comments
                        continue;
                    }
                    if(line.Contains("BEG:DATATYPES"))
                    {
                        inDatatypeSection = true;
                        continue;
                    }
                    if(line.Contains("END:DATATYPES"))
                    {
                        inDatatypeSection = false;
                        continue;
                    }
                    if (inDatatypeSection)
                    {
                        // Repeated names collapse into a single entry because the set ignores
                        // duplicates.
                        _userSpecifiedDataTypes.Add(line.Trim().ToUpperInvariant());
                    }
                }
            }
        }
    }
}
