/*
 * Prepares a panel buckling run: it reads ship info, stores the ship type and rule version as the
 * analysis arguments, and seeds an empty hull settings file with a minimal BucklingSettings
 * document naming the rule edition. A file that already has content is left unchanged, and the
 * file must already exist, since it is opened without being created.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Commands;
using System.IO;
using System.Text;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model
{
    static class PanelBucklingStartUpSpecialities
    {
        internal static void AddRuleVersionToPanelBuckling(string hullfile, SingleAnalysis analysis)
        {
            string shipType;
            int ruleVersion;
            double lpp;
            RCA_Commands.GetShipInfo(out shipType, out ruleVersion, out lpp);
            // For ship type "CSR" and version 3 the arguments become " CSR 3", with a leading
            // space.
            var extendedArguments = " " + shipType + " " + ruleVersion;
            analysis.Arguments = extendedArguments;

            using (var fileStream = File.Open(hullfile, FileMode.Open))
            {
                if (fileStream.Length == 0)
                { 
                    AddLineToStream(fileStream, "<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    AddLineToStream(fileStream, "<BucklingSettings xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
                    var v = string.Empty;
                    // Tested first, so a ship matching both branches gets the MELVENIX edition;
                    // matching neither leaves the element empty.
                    if (shipType.Contains("RV5") || analysis.LongDescription.Contains("MELVENIX") || shipType.Contains("MOU") || shipType.Contains("HSL"))
                    {
                        v = "MELVENIX rules, " + RuleEditionsGALRETO.ShortText((RuleEditionsGALRETO_HEnum)ruleVersion);
                    }
                    else if (shipType.Contains("CSR") || analysis.LongDescription.Contains("CSR"))
                    {
                        // The ampersand is pre-escaped because the lines are written as raw text,
                        // not through an XML writer.
                        v = "CSR BC &amp; OT, " + RuleEditionsCSR_H.ShortText((RuleEditionsCSR_HEnum)ruleVersion);
                    }
                    AddLineToStream(fileStream, "  <RuleVersion>" + v + "</RuleVersion>");
                    AddLineToStream(fileStream, "</BucklingSettings>");
                }
            }
        }

        private static void AddLineToStream(FileStream fileStream, string line)
        {
            line += "\r\n";
            // GetBytes emits no byte order mark even with the BOM flag set, so the file starts
            // directly with the XML declaration; each line ends in CRLF.
            byte[] arrtowrite = new UTF8Encoding(true).GetBytes(line);
            fileStream.Write(arrtowrite, 0, arrtowrite.Length);
        }
    }
}
