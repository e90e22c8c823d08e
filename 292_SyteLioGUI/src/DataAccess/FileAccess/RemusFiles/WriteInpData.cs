/*
 * Saves solver control settings as keyword lines that ReadInpData parses back. Value settings are
 * always written, while flag settings appear only when switched on. This matches the reader's rule
 * that a flag is on when its keyword is present. An IOException while writing is logged and
 * reported as false.
 */
using System;
using System.IO;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.AnalysisControl;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    internal static class WriteInpData
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(ReadInpData));

        public static bool WriteDataToInpFile(AnalysisControl controlData, string fileName)
        {
            try
            {
                using (var file = new StreamWriter(fileName))
                {
                    // write file header
                    file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "! SyteLio input parameters file {0}", DateTime.Now));
                    file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "*title {0}", controlData.Title));
                    // The reader matches only the first six characters, so *iterations is read as
                    // *itera and *converge as *conve.
                    file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "*iterations {0}", controlData.Iterations));
                    file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "*converge {0}", controlData.DeltaLimit));
                    file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "*hydrogen {0}", controlData.Hydrogen));
                    file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "*feedback {0}", controlData.Feedback));
                    file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "*psmscale {0}", controlData.PhysicalScaleModellingFactor));
                    file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "*matref {0}", controlData.MaterialReferencePotential));

                    if (controlData.NoFluxBalance) { file.WriteLine("*noflux"); }
                    if (controlData.IccpRun)
                    {
                        file.WriteLine("*iccprun");
                        // The tolerance is written only when an ICCP run is requested. The reader
                        // takes it from the "*iccpt" prefix of *iccptol.
                        file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "*iccptol {0}", controlData.IccpInitiationTolerance));
                    }
                    if (controlData.AdaptiveFeedback) { file.WriteLine("*adaptive"); }
                    if (controlData.Interior)
                    {
                        file.WriteLine("*interior");
                        // A pin node is written only in interior mode and only when non-zero, so 0
                        // stands for no pin node in the file.
                        if (controlData.Pinnode != 0)
                        {
                            file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "*pinnode {0}", controlData.Pinnode));
                        }
                    }
                    if (controlData.IterationDatOutput) { file.WriteLine("*xdatoutput"); }

                    if (controlData.IterationVtfOutput) { file.WriteLine("*xvtfoutput"); }

                    logger.Info("Solver control data successfully written to file {0}", fileName);
                }
            }
            catch (IOException e)
            {
                logger.Error("Error occurred when writing solver control data.", e.ToString());
                return false;
            }

            return true;
        }
    }
}
