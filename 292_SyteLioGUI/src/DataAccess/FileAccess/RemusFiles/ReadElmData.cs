/*
 * Reads section definitions from a whitespace-separated text file into a list of Section objects.
 * It then links each section to its material through the shared DataStore material table. After
 * two skipped lines, each line gives a start element, end element, material number, coating factor
 * and name. Malformed lines are logged and skipped without failing the load, while a repeated
 * section name fails it. The list is returned through the out parameter even when the result is
 * false.
 */
using System;
using System.Collections.Generic;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Materials;
using SyteLio.GUI.Model.Sections;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    internal static class ReadElmData
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(ReadElmData));

        public static bool ReadSectionDataFromElmFile(string fileName, out List<Section> sections)
        {
            if (!System.IO.File.Exists(fileName))
            {
                logger.Warning("Section data file not found. No file: {0}.", fileName);
                sections = null;
                return false;
            }

            bool noEarlyExit = true;
            // Unlike ReadDatData, a missing file is caught by the existence check above, so a null
            // here is logged only at debug level.
            var lines = FileAccessUtilities.ReadAllLines(fileName);
            if (lines == null)
            {
                logger.Debug("No Section data found.  Filename: {0}", fileName);
                sections = null;
                return false;
            }

            List<Section> sections2 = new List<Section>();

            // first line is file description.  skip
            // second line is numbers to create gradient plot.  skip
            for (int i = 2; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                {
                    logger.Warning("Possible issue with file - Empty line.  File {0}.", fileName);
                    continue;
                }

                //replace tab characters
                char tabChar = '\t';
                var tab = tabChar.ToString();
                // Tabs become spaces so the split below treats tab-separated and space-separated
                // columns alike.
                string line = lines[i].Replace(tab, " ");
                
                var delimiters = new char[] { ' ' };
                var parts = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 5) // 5 is valid count for non-coated
                {
                    logger.Warning("Possible issue with file {0}.", fileName);
                    logger.Warning("Line does not define a section.  Line {0}.", line);
                    continue; //not proper section data
                }


                // A line with any unparsable number among the first four columns is skipped, and
                // the load still counts as valid.
                int? startElement = FileAccessUtilities.GetIntFromString(parts[0]);
                int? endElement = FileAccessUtilities.GetIntFromString(parts[1]);
                int? material = FileAccessUtilities.GetIntFromString(parts[2]);

                var coatingFactor = FileAccessUtilities.GetDoubleFromString(parts[3]);
                if (!startElement.HasValue || !endElement.HasValue || !material.HasValue || !coatingFactor.HasValue)
                {
                    logger.Warning("Possible issue with file {0}.", fileName);
                    logger.Warning("Line does not define a section.  Line {0}.", line);
                    continue; //not proper section data
                }

                //Last part should be the name of the material. Only the material name consists of not whitespace
                var name = "";
                // All tokens from the fifth onward are joined with single spaces. A name may
                // contain spaces, but runs of whitespace collapse: "Hull   plate" is stored as
                // "Hull plate".
                for (int j = 4; j < parts.Length; j++)
                {
                    name += parts[j] + " ";
                }
                name = name.Trim();

                //sections cannot be split up, because why would they?
                bool foundDuplicate = false;
                // A repeated name fails the load, yet its element range is still appended to the
                // first section with that name. Reading carries on, so later lines are checked
                // too.
                foreach (var section in sections2)
                {
                    if (name.Equals(section.Name))
                    {
                        logger.Error("Section \"{0}\" defined more than once.", name);
                        logger.Error("Section {0} may have discontinuity in ElementIDs.  This is not permitted", name);
                        logger.Error("Invalid file {0}.", fileName);
                        noEarlyExit = false;
                        section.Elements.Add(new Tuple<int, int>(startElement.Value, endElement.Value));
                        foundDuplicate = true;
                        break;
                    }
                }

                if (!foundDuplicate)
                {
                    // Material numbers from 301 to 399 lose the 300 offset that WriteElmData adds
                    // for XYMaterial sections. For example, 302 becomes material 2.
                    if (material > 300 && material < 400)
                    {
                        material -= 300;
                    }
                    sections2.Add(new Section(startElement.Value, endElement.Value, material.Value, coatingFactor.Value, name));
                }
            }

            // Materials are looked up only after every line is read, and this runs even when the
            // load has failed.
            Section.SetSectionMaterials(sections2, DataStore.Instance.Materials);

            sections = sections2;
            if (noEarlyExit)
            {
                logger.Info("Section data successfully loaded from file {0}", fileName);
                return true;
            }

            return false; // invalid file    
        }
    }
}
