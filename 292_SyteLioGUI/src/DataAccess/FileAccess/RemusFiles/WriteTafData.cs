using System.Collections.Generic;
using System.IO;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Materials;
using System.Linq;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    static internal class WriteTafData
    {
        public static bool WriteDataToTafFile(SortedDictionary<int, Material> materials, string fileName)
        {
            var tafelMaterials = materials.Values.Where(d => d is MTT).Cast<MTT>().ToList();
            return WriteDataToTafFile(tafelMaterials, fileName);
        }

        public static bool WriteDataToTafFile(List<MTT> tafelMaterials, string fileName)
        {
            // An empty set removes any existing file and returns false. ReadTafData then treats
            // the missing file as having no materials.
            if (tafelMaterials.Count == 0)
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                return false;
            }
            // The column line whose first token is IMAT marks where ReadTafData starts reading
            // materials.
            var lines = new string[]
            {
                "SyteLio electrochemical properties - Tafel parameters (taf) - file",
                "Values in V and A/sqft",
                " IMAT   E0  I0A  BA  ILA  I0C  BC  ILC  I0H  BH  Name",
                AllMaterialsAsString(tafelMaterials)
            };
            try
            {
                File.WriteAllLines(fileName, lines);
            }
            catch (System.Exception e)
            {
                logger.Error("Unable to write Tafel material info to file {0}.", fileName);
                logger.Error(e.Message);
                return false;
            }
            logger.Info("Tafel material data successfully written to file {0}", fileName);
            return true;
        }

        private static string AllMaterialsAsString(List<MTT> materials)
        {
            var returnValue = "";
            foreach (var mat in materials)
            {
                // The reader splits on spaces, so it relies on the space before each field to keep
                // the columns apart; the space counts in each column's width, so a value that fits
                // keeps its column. Each row ends in "\n", and WriteAllLines adds one more line
                // break after the joined string, which leaves a blank last line.
                returnValue += string.Format(GlobalConstants.DefaultCulture,
                    "{0,4} {1,7} {2,12} {3,9} {4,10} {5,12} {6,8} {7,11} {8,9} {9,5} {10,29}\n",
                    mat.ID, mat.P1, mat.P2, mat.P3, mat.P4, mat.P5, mat.P6, mat.P7, mat.P8, mat.P9, mat.Name);
            }
            return returnValue;
        }

        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(WriteTafData));
    }
}
