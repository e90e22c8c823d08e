using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// Resolves activity folders below a vessel's folder.
    /// </summary>
    public static class LocalFileManager
    {
        /// <summary>
        /// return the hull subdirectory in the current vessel's folder
        /// </summary>
        /// <param name="vesselId">vesselId as specified in vessel data</param>
        /// <param name="subDir">production line maintained sub directory for hull data file storage</param>
        public static string GetLocalActivityFolder(string vesselId, string subDir)
        {
            return Path.Combine(HullPath.VesselDir(vesselId), subDir);
        }

        /// <summary>
        /// Compares a fulle filename with a path, and returns any sub-directories that form a common path for both, if any.
        /// Unlike standard relative path calculations, this method assumes that the subdirectories in both means the same and
        /// if any closing directories are required to form a relative path - these will be added.
        /// For example:
        /// Assume the source is     c:\temp\subdir\myfile.txt
        /// Assume the relDirectory  c:\temp\RuleCheckReport
        /// this method will return   ..\subdir\myfile.txt
        /// Note that it will not return this:
        ///                        RuleCheckReport\..\subdir\myfile.txt
        /// It prentends that RuleCheckReport and subdir have some relation, which is not the case here, the same is true
        /// with directories like Fatigue and ChartDatafiles which have lots of common sub-folders.
        /// </summary>
        /// <param name="fullFileName">The complete path and filename of the file we want to relate to a path</param>
        /// <param name="relDirectory">The directory we want to determine how to relate the source file to, to find it</param>
        /// <returns>Returns the part of the fullFileName that uniquely defines how to construct the path to that file incl it's file name</returns>
        public static string GetRelativePath(string fullFileName, string relDirectory)
        {

            // Split only on the primary separator; '/' in either path is not treated as a
            // separator.
            string[] fullFileParts = fullFileName.Split(Path.DirectorySeparatorChar);
            string[] directoryParts = relDirectory.TrimEnd(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);

            int index = 0;
            for (; index < fullFileParts.Length && index < directoryParts.Length; index++)
            {
                // Comparison ignores case, matching Windows path behaviour.
                if (fullFileParts[index].ToLower() != directoryParts[index].ToLower())
                {
                    break;
                }
            }
            // No common first segment (e.g. different drives) returns the full name unchanged.
            if (index < 1)
            {
                return fullFileName;
            }

            StringBuilder result = new StringBuilder();
            // One "..\" per remaining directory segment; for the summary example "RuleCheckReport"
            // gives one.
            for (int i = index; i < directoryParts.Length; i++)
            {
                result.Append(@"..\");
            }
            for (int i = index; i < fullFileParts.Length; i++)
            {
                result.Append(fullFileParts[i] + @"\");
            }

            // Drops the trailing backslash; if both paths are equal the builder is empty and
            // Remove throws.
            return result.Remove(result.Length - 1, 1).ToString();
        }
    }

}
