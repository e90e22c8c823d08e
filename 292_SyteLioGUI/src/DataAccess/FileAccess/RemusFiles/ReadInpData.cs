/*
 * Builds solver control settings from a keyword file in which each setting is a line beginning
 * with an asterisk. A fresh AnalysisControl supplies the defaults, and each recognised line
 * overrides one property. A missing file, an unreadable file or an absent keyword therefore just
 * leaves the defaults in place. Keywords are matched on their first six characters, so full words
 * written by WriteInpData, such as *iterations, hit the shortened case labels. The handled
 * problems are only logged or ignored.
 */
using System;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.AnalysisControl;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    internal static class ReadInpData
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(ReadInpData));

        public static AnalysisControl ReadDataFromInpFile(string fileName)
        {
            // The settings object is created first so every early return still hands back
            // defaults.
            var analysisControl = new AnalysisControl();

            if (!System.IO.File.Exists(fileName))
            {
                logger.Warning("No control data found. No file: {0}. Default solver control data will be used.", fileName);
                return analysisControl;
            }

            var lines = FileAccessUtilities.ReadAllLines(fileName);
            if (lines == null)
            {
                logger.Warning("Unable to read data from file {0}. Default control data will be used.", fileName);
                return analysisControl;
            }

            foreach (var line in lines)
            {
                //ignore empty lines, and comment lines;
                if (line.Length == 0 || line.StartsWith("!")) { continue; }

                if (!line.StartsWith("*"))
                {
                    logger.Warning("Unrecognised solver parameter line \"{0}\" in file {1}.  This line will be ignored.", line, fileName);
                    continue;
                }

                // Appending a space guarantees at least two items, so items[1] exists even for a
                // bare keyword such as *iccprun. The split is on single spaces without removing
                // empty entries. A value must therefore follow its keyword after exactly one
                // space; with two spaces, items[1] is empty.
                string[] items = (line + " ").Split(' ');

                // Example: "*iterations 50" gives "*itera". "*iccprun" and "*iccptol" share five
                // characters and are told apart by the sixth. Matching is case-sensitive, so
                // "*Title" falls to the default case.
                var paramName = items[0].Length < 6 ? items[0] : items[0].Substring(0, 6);
                switch (paramName)
                {
                    case "*title":
                        // Every token after the keyword is rejoined with single spaces. TrimEnd
                        // removes the trailing space, including the one left by the appended
                        // blank.
                        var tempTitle = "";
                        for (var i = 1; i < items.Length; i++)
                        {
                            tempTitle += items[i] + " ";
                        }
                        analysisControl.Title = tempTitle.TrimEnd();
                        break;

                    case "*conve":
                        // Numeric keywords read only items[1], and a value that does not parse
                        // leaves the default untouched.
                        var converge = FileAccessUtilities.GetDoubleFromString(items[1]);
                        if (!converge.HasValue) { logger.Warning("Invalid parameter value.  Parameter will be ignored.", line); break; }
                        analysisControl.DeltaLimit = converge.Value;
                        break;

                    case "*hydro":
                        var hydrogen = FileAccessUtilities.GetDoubleFromString(items[1]);
                        if (!hydrogen.HasValue) { break; }
                        analysisControl.Hydrogen = hydrogen.Value;
                        break;

                    case "*feedb":
                        var feedback = FileAccessUtilities.GetDoubleFromString(items[1]);
                        if (!feedback.HasValue) { break; }
                        analysisControl.Feedback = feedback.Value;
                        break;

                    case "*iccpt":
                        var iccpInitiationTolerance = FileAccessUtilities.GetDoubleFromString(items[1]);
                        if (!iccpInitiationTolerance.HasValue) { break; }
                        analysisControl.IccpInitiationTolerance = iccpInitiationTolerance.Value;
                        break;

                    case "*psmsc":
                        var psmsc = FileAccessUtilities.GetDoubleFromString(items[1]);
                        if (!psmsc.HasValue) { break; }
                        analysisControl.PhysicalScaleModellingFactor = psmsc.Value;
                        break;

                    case "*matre":
                        var matRef = FileAccessUtilities.GetDoubleFromString(items[1]);
                        if (!matRef.HasValue) { break; }
                        analysisControl.MaterialReferencePotential = matRef.Value;
                        break;

                    case "*itera":
                        // Integer keywords go through the integer parser, so a value such as
                        // "50.5" is not taken.
                        var iterations = FileAccessUtilities.GetIntFromString(items[1]);
                        if (!iterations.HasValue) { break; }
                        analysisControl.Iterations =  iterations.Value;
                        break;

                    case "*pinno":
                        var pin = FileAccessUtilities.GetIntFromString(items[1]);
                        if (!pin.HasValue) { break; }
                        analysisControl.Pinnode =  pin.Value;
                        break;

                    case "*iccpr":
                        // Flag keywords switch their option on by presence alone. The file has no
                        // way to switch one off, so an absent keyword keeps the default.
                        analysisControl.IccpRun = true;
                        break;

                    case "*adapt":
                        analysisControl.AdaptiveFeedback = true;
                        break;

                    case "*inter":
                        analysisControl.Interior = true;
                        break;

                    case "*noflu":        // Default setting not being used
                        analysisControl.NoFluxBalance = true;
                        break;

                    case "*xdato":         // not in GUI at this time
                        analysisControl.IterationDatOutput = true;
                        break;

                    case "*xvtfo":         // not in GUI at this time
                        analysisControl.IterationVtfOutput = true;
                        break;

                    default:
                        // Here continue has the same effect as break, since nothing follows the
                        // switch inside the loop.
                        logger.Warning("Unrecognised solver parameter {0} in file {1}.  This parameter will not be used.", items[0], fileName);
                        continue;
                }
            }

            logger.Info("Finished reading solver control data from file: {0}", fileName);
            return analysisControl;
        }
    }
}
