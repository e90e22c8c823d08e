/*
 * Parses a WADAM listing file in one pass in its constructor. It records the final program status,
 * whether input errors were reported, and the text of each error and warning block. A block starts
 * after a line containing its marker and collects the trimmed following lines. The next blank line
 * closes the block, which is added only if non-empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GALDALOR.Sesam.Commons.ExecutionModel
{
    public class WadamLisFile
    {
        /// <summary>
        /// The whole file is read here, so it must exist; File.ReadLines throws otherwise.
        /// </summary>
        public WadamLisFile(string path)
        {
            Errors = new List<string>();
            Warnings = new List<string>();
            Status = ExecutionStatus.None;

            StringBuilder errorBuilder = null;
            StringBuilder warningBuilder = null;

            foreach (string line in File.ReadLines(path))
            {
                // WADAM outputs a page break character to the file, so the string becomes '1' followed by the rest of the line (breaking any line-matches)
                if (line == "1") continue;

                // Status takes the last end marker found, so a later marker overrides an earlier
                // one.
                if (line.Contains("P R O G R A M   N O R M A L  E N D"))
                    Status = ExecutionStatus.ProgramNormalEnd;

                if (line.Contains("A B N O R M A L    P R O G R A M    E N D"))
                    Status = ExecutionStatus.AbnormalProgramEnd;

                if (line.Contains("I N P U T    E R R O R S    D E T E C T E D"))
                    InputErrorsDetected = true;

                // Collection is checked before the start markers below, so the marker line itself
                // never enters its own block.
                if (errorBuilder != null)
                {
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        string errorString = errorBuilder.ToString().Trim();

                        if (!string.IsNullOrWhiteSpace(errorString))
                            Errors.Add(errorString);

                        errorBuilder = null;
                    }
                    else
                        errorBuilder.AppendLine(line.Trim());
                }

                if (warningBuilder != null)
                {
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        string warningString = warningBuilder.ToString().Trim();

                        if (!string.IsNullOrWhiteSpace(warningString))
                            Warnings.Add(warningString);

                        warningBuilder = null;
                    }
                    else
                        warningBuilder.AppendLine(line.Trim());
                }

                if (line.Contains("*** ERROR ***"))
                    errorBuilder = new StringBuilder();

                if (line.Contains("* WARNING *"))
                    warningBuilder = new StringBuilder();
            }
        }

        /// <summary>
        /// None remains when neither end marker appears in the file.
        /// </summary>
        public enum ExecutionStatus
        {
            None,
            ProgramNormalEnd,
            AbnormalProgramEnd
        }

        /// <summary>
        /// Errors and warnings keep file order; each entry is one block joined by line breaks.
        /// </summary>
        public IList<string> Errors { get; private set; }
        public bool InputErrorsDetected { get; private set; }

        public ExecutionStatus Status { get; private set; }

        public IList<string> Warnings { get; private set; }
    }
}
