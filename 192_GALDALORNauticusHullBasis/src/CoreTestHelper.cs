using System;
using System.Linq;
using System.IO;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// Provides aid to locate test data for running tests and check results.
    /// </summary>
    public static class CoreTestHelper
    {
        /// <summary>
        /// Provide a file path to a test data. If file path exists then the input path is returned.
        /// Otherwise a list of predefined paths with odd subnames will be iterated to locate test data.
        /// </summary>
        /// <param name="orgpath">A file path, e.g. file system location to file path for test data.</param>
        /// <returns>original path if exists or predefined path if found. If none is found the orginal path is returned.</returns>
        public static string TryFindTestData(string orgpath)
        {
            // An existing file or folder wins outright, so no repository search happens and
            // nothing is printed.
            if (File.Exists(orgpath) || Directory.Exists(orgpath)) return orgpath;
            foreach (string s in TryFindTestDataReposotories())
            {
                // Only the last path segment is searched for, so "a\b\data.nhm" and "x/data.nhm"
                // both look for "data.nhm" anywhere under each repository.
                string p = orgpath.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                // An empty last segment or a missing repository stops the whole search, not just
                // this repository, and the original path is returned.
                if (string.IsNullOrWhiteSpace(p) || !Directory.Exists(s)) break;
                string[] h2 = Directory.GetFiles(s, p, SearchOption.AllDirectories);
                // Files are tried first; folders with that name are only considered when no file
                // matches.
                if (h2.Length == 0) h2 = Directory.GetDirectories(s, p, SearchOption.AllDirectories);
                if (h2.Length == 1)
                {
                    Console.WriteLine("Found test data: " + h2[0]);
                    return h2[0];
                }
                // Several matches in one repository are treated as an error rather than picking
                // one, so test input stays unambiguous.
                if (h2.Length > 1)
                    throw new Exception("There are more than one possible source for requested test data.");
            }
            return orgpath;
        }

        /// <summary>
        /// Use to locate a path test data subfolder (subproject) that should contain all necesarry files to 
        /// make the test cases well defined and robust. Testing should allways take input file from this location
        /// to assure that the input is predefined and save for anny update that may be needed due to future changes.
        /// Never use input data from an actual project since that data often (or allways) will change affecting the results.
        /// </summary>
        /// <returns>A list of possible paths to any of the test data repository projects.</returns>
        public static string[] TryFindTestDataReposotories()
        {
            //path system enviroment variable
            try
            {
                // TestData may hold one folder containing Hull.TestData.* subfolders, or a list of
                // folders separated by ';' or ','.
                string path = Environment.GetEnvironmentVariable("TestData");
                if (string.IsNullOrEmpty(path)) path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                else
                {
                    Console.WriteLine("Got test data folder from environment variable 'TestData': " + path);
                    var q = Directory.Exists(path) ? Directory.GetDirectories(path, "Hull.TestData.*") : new string[0];
                    // When no Hull.TestData.* subfolder exists the variable is split as a list; a
                    // joined list is not itself a folder, so it is not searched.
                    if (q.Length > 0) return q;
                    else return path.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
                // Without the variable, the search starts at the folder of the running assembly
                // and walks upward.
                return TryFindTestDataDirectory("Hull.TestData.*", path);
            }
            catch { }
            // Any failure, such as an unreadable folder, gives an empty array, so TryFindTestData
            // falls back to the original path.
            return new string[0];
        }

        /// <summary>
        /// Locate projects with a given mask i.e. project name, starting from a given location.
        /// </summary>
        /// <param name="dir">Name of project, starting with string.</param>
        /// <param name="start">Path of running executable.</param>
        /// <returns>Locations of matching project roots or an empty array if none is found.</returns>
        private static string[] TryFindTestDataDirectory(string dir, string start)
        {
            DirectoryInfo fnd = new DirectoryInfo(start);
            while (fnd != null)
            { 
                // The nearest ancestor with a match wins; higher folders are not searched once one
                // level matches.
                var q = fnd.GetDirectories(dir);
                if (q.Length >= 1) return q.Select(p => p.FullName).ToArray();
                fnd = fnd.Parent;
            }
            return new string[0];
        }
    }
}
