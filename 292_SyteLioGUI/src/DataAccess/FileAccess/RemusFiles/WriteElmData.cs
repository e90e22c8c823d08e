/*
 * Writes sections in the text layout read by ReadElmData. The file has a description line taken
 * from the file name, a second placeholder line the reader skips, then one line per section. If
 * any section is invalid, the other sections are still written, but the file is then deleted and
 * false returned.
 */
using System;
using System.Collections.Generic;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Materials;
using SyteLio.GUI.Model.Sections;
using System.IO;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    internal static class WriteElmData
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(WriteElmData));
        
        public static bool WriteDataToElmFile(List<Section> sections, string fileName)
        {
            // An empty list returns false before any file is opened, so an existing file is left
            // untouched.
            if (sections.Count == 0)
            {
                logger.Info("No section data found.  Unable to create file {0}", fileName);
                return false;
            }

            var description = Path.GetFileNameWithoutExtension(fileName);
            bool noEarlyExit = true;

            using (var file = new System.IO.StreamWriter(fileName))
            {
                file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "{0}", description));

                // second line is numbers to create gradient plot
                file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "line2"));

                foreach (var section in sections)
                {
                    if (!section.IsValid)
                    {
                        logger.Error("Invalid section \"{0}\" cannot be saved", section.Name);
                        logger.Info("Invalid section data found.  Unable to create file {0}", fileName);
                        noEarlyExit = false;
                        continue;
                    }

                    double coatingFactor;
                    // The fourth column holds a different quantity depending on the material: an
                    // anode's current, zero for an insulator, or the coating factor otherwise.
                    if (section.Material.IsAnode()) { coatingFactor = section.Current; }
                    else if (section.Material.IsInsulator()) { coatingFactor = 0; }
                    else { coatingFactor = section.CoatingFactor; }

                    int materialId = section.Material.ID;
                    // XYMaterial IDs get an offset of 300, so 2 becomes 302; ReadElmData removes
                    // it for values 301 to 399.
                    if (DataStore.Instance.Materials[materialId] is XYMaterial) materialId += 300;

                    // Only the first element range of each section is written.
                    file.WriteLine(string.Format(GlobalConstants.DefaultCulture, " {0,7} {1,7} {2,7} {3,12:E4} {4}",
                                                 section.Elements[0].Item1, section.Elements[0].Item2,
                                                 materialId,
                                                 coatingFactor, section.Name));
                }
            }

            if (noEarlyExit)
            {
                logger.Info("Section data successfully written to file {0}", fileName);
                return true;
            }

            // delete the invalid file
            if (File.Exists(fileName))
            {
                // A failed delete is logged at trace level only, and the method still returns
                // false.
                try
                {
                    File.Delete(fileName);
                }
                catch (Exception ex)
                {
                    logger.Trace("Exception caught deleting file. {0}", ex.ToString());
                }
            }
            return false;
        }
    }
}
