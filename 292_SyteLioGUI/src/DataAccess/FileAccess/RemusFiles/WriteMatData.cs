using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Materials;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    /// <summary>
    /// Writes lookup-table materials to the fixed-column MAT format. Tafel materials are ignored,
    /// and materials with no points are left out.
    /// </summary>
    internal class WriteMatData
    {
        public static bool WriteDataToMatFile(SortedDictionary<int, Material> materials, String fileName)
        {
            var xyMaterials = new List<XYMaterial>();
            foreach (var md in materials)
            {
                var xym = md.Value as XYMaterial;
                if (xym != null)
                {
                    xyMaterials.Add(xym);
                }
            }
            // No file is created when there are no lookup-table materials, because the writer is
            // opened only after this check.
            if (xyMaterials.Count == 0)
            {
                return false;
            }

            using (var sw = new StreamWriter(fileName))
            {
                sw.WriteLine(string.Format(GlobalConstants.DefaultCulture, "SyteLio materials file {0}", DateTime.Now));
                foreach (var xym in xyMaterials)
                {
                    // Materials without points are skipped here, so on this path
                    // FormatMaterialHeader is only called for materials that have data.
                    if (xym.PotentialToCurrentDensityData == null || xym.PotentialToCurrentDensityData.Count == 0)
                    {
                        continue;
                    }

                    sw.WriteLine("MATERIAL: {0}", xym.Name);
                    String headerLine;
                    if (!FormatMaterialHeader(xym, out headerLine))
                    {
                        return false;
                    }
                    List<string> currentLines = null, potentialLines = null;
                    if(!FormatPotentialAndCurrentDensityLines(xym, out currentLines, out potentialLines))
                    {
                        return false;
                    }
                    sw.WriteLine(headerLine);
                    foreach (var currentLine in currentLines)
                    {
                        sw.WriteLine(currentLine);
                    }
                    foreach (var potentialLine in potentialLines)
                    {
                        sw.WriteLine(potentialLine);
                    }
                }
                // The -99 line, padded to three characters, closes the file after the last
                // material.
                var lastLine = string.Format(GlobalConstants.DefaultCulture, "{0,-3}", "-99");
                sw.WriteLine(lastLine);
                logger.Info("Lookup table materials successfully written to file {0}", fileName);
            }
            return true;
        }

        /// <summary>
        /// Builds the header: "-9", the name right-aligned in four characters, then the ID, the
        /// point count, 1 and 1, each in a three-character field. For example, "Steel" with ID 5
        /// and 12 points gives "-9 Stee  5 12  1  1".
        /// </summary>
        private static bool FormatMaterialHeader(XYMaterial material, out String line)
        {
            line = "Error in data";
            if (material.PotentialToCurrentDensityData == null || material.PotentialToCurrentDensityData.Count == 0)
            {
                return false;
            }

            // Names longer than four characters are cut to their first four. Shorter names are
            // padded on the left.
            var nameString = material.Name;
            if (nameString.Length > 4)
            {
                nameString = nameString.Substring(0, 4);
            }

            var materialID = material.ID;
            // IDs from 0 to 99 keep at least one space at the front of their three-character
            // field.
            if (materialID < 0 || materialID > 99)
            {
                logger.Error("Invalid material ID {0} for material {1}",
                    materialID, material.Name);
                return false;
            }
            line = string.Format(GlobalConstants.DefaultCulture, "{0,-3}{1,4}{2,3}{3,3}{4,3}{5,3}",
                "-9", nameString, materialID, material.PotentialToCurrentDensityData.Count,
                1, 1);
            return true;
        }

        /// <summary>
        /// Builds "-11" current lines of three points each and "-12" potential lines of seven
        /// values each, and keeps a final partial line. For example, 10 points give current lines
        /// of 3, 3, 3 and 1 points and potential lines of 7 and 3.
        /// </summary>
        private static bool FormatPotentialAndCurrentDensityLines(XYMaterial material, out List<string> currentLines, out List<string> potentialLines)
        {
            currentLines = new List<string>();
            potentialLines = new List<string>();
            if (material.PotentialToCurrentDensityData == null || material.PotentialToCurrentDensityData.Count == 0)
            {
                return false;
            }

            var pointIndex = 1;
            var lineElementCount = 0;
            var lineDoubleCount = 0;

            var currentLine = String.Format(GlobalConstants.DefaultCulture, "{0,-3}", "-11");
            var potLine = String.Format(GlobalConstants.DefaultCulture, "{0,-3}", "-12");
            // Sorts the caller's list in place, so the material keeps the ascending-potential
            // order after writing.
            material.PotentialToCurrentDensityData.Sort((a, b) => a.Potential.CompareTo(b.Potential));
            foreach (var dataPoint in material.PotentialToCurrentDensityData)
            {
                // Both values are multiplied by 1000, so 0.0025 becomes 2.5. The format has a
                // literal leading 0 and no integer digit placeholder, which gives a mantissa below
                // one: 2.5 is written as 0.25E1.
                double inputCurrent = 1000.0 * dataPoint.CurrentDensity;
                double inputPot = 1000.0 * dataPoint.Potential;
                // Each point takes 23 characters: its 1-based index and three 1s in
                // three-character fields, then the current in eleven. Three points plus the prefix
                // make a 72-character line.
                var currString = String.Format(GlobalConstants.DefaultCulture, "{0,3}{1,3}{2,3}{3,3}{4,11}",
                    pointIndex,1,1,1, inputCurrent.ToString(@"\0.####E0", GlobalConstants.DefaultCulture));
                currentLine += currString;
                // Seven eleven-character potentials plus the prefix make an 80-character line.
                var potString = String.Format(GlobalConstants.DefaultCulture, "{0,11}",
                    inputPot.ToString(@"\0.####E0", GlobalConstants.DefaultCulture));
                potLine += potString;
                ++lineElementCount;
                ++lineDoubleCount;
                ++pointIndex;
                if (lineElementCount == 3)
                {
                    currentLines.Add(currentLine);
                    currentLine = String.Format(GlobalConstants.DefaultCulture, "{0,-3}", "-11");
                    lineElementCount = 0;
                }
                if (lineDoubleCount == 7)
                {
                    potentialLines.Add(potLine);
                    potLine = String.Format(GlobalConstants.DefaultCulture, "{0,-3}", "-12");
                    lineDoubleCount = 0;                    
                }
            }

            if (lineElementCount > 0)
            {
                currentLines.Add(currentLine);
            }
            if (lineDoubleCount > 0)
            {
                potentialLines.Add(potLine);
            }
            return true;
        }

        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(WriteDatData));
   }
}
