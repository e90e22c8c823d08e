using SyteLio.GUI.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SyteLio.GUI.Model.Materials;
using SyteLio.GUI.Model.Mesh;

namespace SyteLio.GUI.DataAccess.FileAccess.SyteLioFiles
{
    /// <summary>
    /// Writes lookup-table materials in the MXY layout that ReadMxyData parses.
    /// </summary>
    public class WriteMxyData
    {
        public static bool WriteDataToMxyFile(SortedDictionary<int, Material> materials, String fileName)
        {
            var xyMaterials = new List<XYMaterial>();
            foreach (var md in materials)
            {
                var xym = md.Value as XYMaterial;
                if(xym != null)
                {
                    xyMaterials.Add(xym);
                }
            }
            if(xyMaterials.Count == 0)
            {
                return false;
            }
            return WriteDataToMxyFile(xyMaterials, fileName);
        }

        public static bool WriteDataToMxyFile(List<XYMaterial> materials, string fileName)
        {
            // An empty list returns false without creating or changing the file.
            if (materials.Count == 0)
            {
                return false;
            }
            using (var sw = new StreamWriter(fileName))
            {
                // The title line does not start with "ID", so the reader skips it.
                sw.WriteLine(string.Format(GlobalConstants.DefaultCulture, "SyteLio Potential - Current Density materials file {0}", DateTime.Now));
                foreach (var mat in materials)
                {
                    sw.WriteLine(string.Format(GlobalConstants.DefaultCulture, "ID {0}", mat.ID));
                    // The reader drops the first five characters, "Name ", to recover the name.
                    sw.WriteLine(string.Format(GlobalConstants.DefaultCulture, "Name {0}", mat.Name));
                    // Sorts each material's list in place by potential, so the caller sees the new
                    // order.
                    mat.PotentialToCurrentDensityData.Sort((a, b) => a.Potential.CompareTo(b.Potential));
                    foreach (var potenDensity in mat.PotentialToCurrentDensityData)
                    {
                        // Values are separated by a space and written with the default culture,
                        // matching the reader's split on spaces.
                        sw.WriteLine(string.Format(GlobalConstants.DefaultCulture, "{0} {1}",
                            potenDensity.Potential, potenDensity.CurrentDensity));
                    }
                }
            }

            logger.Info("Lookup Table Materials (Potential - Current) successfully written to file: {0}", fileName);
            return true;
        }

        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(WriteMxyData));
    }
}
