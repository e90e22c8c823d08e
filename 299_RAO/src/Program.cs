/*
 * Runs a four-step pipeline over one input file and logs to RAO.log in the input folder. Arguments
 * give the input folder, the input file, an optional one-character list separator (comma by
 * default) and an optional output folder (the input folder by default). One DataStorage object
 * carries these settings and the logger through every step. A fatal error after reading or after
 * the Accrib step ends the run once the log is flushed.
 */
using System;
using System.IO;
using GALDALOR.Sesam.Commons.RAO.Analysis;
using GALDALOR.Sesam.Commons.RAO.IO;

namespace RAO
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string inputFileDirectory = args[0];
            Char iofilesinlists = ',';
            // Returns before the logger exists, so a missing input folder leaves no log.
            if (!Directory.Exists(inputFileDirectory))
                return;

            StreamWriter logger = new StreamWriter(string.Format("{0}\\RAO.log", inputFileDirectory));

            string inputFile = args[1];
            string fatigueBinFile = string.Empty;
            // The argument count picks the layout: {dir, file, ;} uses ';' and writes into dir,
            // while {dir, file, out} keeps ',' and writes into out.
            switch (args.Length)
            {
                case 2:
                    fatigueBinFile = args[0];
                    break;
                case 3:
                    if (args[2].Length == 1)
                    {
                        iofilesinlists = Convert.ToChar(args[2]);
                        fatigueBinFile = args[0];
                    }
                    else
                    {
                        fatigueBinFile = args[2];
                    }
                    break;
                case 4:
                    iofilesinlists = Convert.ToChar(args[2]);
                    fatigueBinFile = args[3];
                    break;
            }
            // An output folder that does not exist fails this check and ends the run.
            if (!Directory.Exists(fatigueBinFile))
            {
                string message = "The output file directory does not exist: " + fatigueBinFile;
                logger.WriteLine(message);
                logger.Flush();
                return;
            }
            DataStorage d = new DataStorage(inputFileDirectory, inputFile, iofilesinlists, fatigueBinFile, logger);
            // Each step reads the shared storage from a static property, so it is set just before
            // that step's call.
            ReadRAOInputFile.DataStorage = d;
            ReadRAOInputFile.ReadAndParseInputFile();
            if (d.FatalErrorOccurred)
            {
                d.Logger.Flush();
                return;
            }

            Accrib.DataStorage = d;
            Accrib.AccribCalc();
            if (d.FatalErrorOccurred)
            {
                d.Logger.Flush();
                return;
            }

            WriteLFEMFile.DataStorage = d;
            WriteLFEMFile.Write();

            Sesinp.DataStorage = d;
            Sesinp.SestraInput();

            d.Logger.Flush();
        }
    }
}
