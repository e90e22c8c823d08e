/*
 * Wraps the lines of one concept from the source script and takes the concept's name and type from
 * its first line. When the block opens with an elevations array, the leading "name = value;" lines
 * are folded into the last line, so the block becomes a single statement.
 */
using System;
using System.Collections.Generic;
namespace GALDALOR.HydroD.HydroD4JsTranslate
{
    public class ConceptBlock
    {
        public List<string> BlockLines { get; set; }
        public string ConceptName { get; set; }
        public string ConceptType { get; set; }

        public ConceptBlock(List<string> blockLines)
        {
            if (blockLines == null || blockLines.Count == 0)
            {
                throw new ArgumentException("There are no blockLines in the concept block.");
            }

            // Example: "e_elevations = Array(1,2);" followed by "w = Wave(e_elevations);" becomes
            // the one line "w = Wave(Array(1,2));". Every earlier line needs an "=" and a unique
            // name, or the indexing or Add throws.
            if (blockLines[0].Contains("_elevations = Array("))
            {
                BlockLines = new List<string>();

                Dictionary<string, string> replaceDict = new Dictionary<string, string>();
                for (int i = 0; i < blockLines.Count - 1; i++)
                {
                    var temp = blockLines[i].Replace(";", "").Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                    replaceDict.Add(temp[0].Trim(), temp[1].Trim());
                }

                string combinedLine = blockLines[blockLines.Count - 1];
                foreach (var kv in replaceDict)
                {
                    combinedLine = combinedLine.Replace(kv.Key, kv.Value);
                }

                BlockLines.Add(combinedLine);
            }
            else
            {
                BlockLines = blockLines;
            }

            // The line is parsed without trimming, so the first or combined line must match the
            // whole "name = Type(args);" pattern.
            var constructor = new Constructor(BlockLines[0]);
            if (constructor.IsValid)
            {
                ConceptType = constructor.ConceptType;
                ConceptName = constructor.ConceptName;
            }
            else
            {
                throw new InvalidOperationException("The concept constructor line is invalid.");
            }
        }

        public static readonly string Seperator = "// ***********************************************************";
    }
}
