/*
 * Runs the load application from the command line. The first argument names an input file whose
 * settings are read and checked, logging is directed to the folder of the result file, and the
 * local FEM model is translated when needed. Main then calls LoadApplier's ReadDataSources,
 * MapElements, CreateNodeLines, ApplyLoads and WriteResultingFemFile in that order, and the first
 * two must return true for the rest to run. TranslateFem writes a shifted copy of the FEM file to
 * the temp folder, and that copy is both read by SifApiReader and passed to SifApiWriter as its
 * source. Setting errors are printed to the console and wait for a key, while exceptions raised
 * inside the try block are logged through Logger.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.SifWrapper;
using GALDALOR.Nauticus.Hull.LMLA;
using System.Reflection;
using System.Xml;
using log4net.Config;

namespace GALDALOR.Obrezo.Hull.LMLA
{
    class Program
    {
        /// <summary>
        /// Bad arguments or settings return early without logging, because logging is configured
        /// only after both checks pass.
        /// </summary>
        static void Main(string[] args)
        {
            if (!CheckInputFile(args))
            {
                return;
            }

            string sinFileName;
            string femFileName;
            string resFileName;
            double distTol;
            double angleTol;
            Vector translation;
            bool distribute;
            double temperatureGradient;
            bool distributeTemperature;
            bool distribute_support;
            string supportContactSurfaceSet;
            string loadsForState;
            string supportType;
            double frictionCoefficient;
            string cargoTankSet;
            bool waveLoadAnalysis;

            // Parsing runs before the try block below, so a numeric value that cannot be read ends
            // the program with that exception.
            if (!ReadInputFile(args[0], out sinFileName, out femFileName, out resFileName, out distTol, out angleTol, out translation, out distribute, 
                out temperatureGradient, out distributeTemperature, out distribute_support, out supportContactSurfaceSet, out loadsForState, out supportType, out frictionCoefficient, out cargoTankSet, out waveLoadAnalysis))
            {
                return;
            }

            // Log files go next to the result file. For a bare result name Path.GetDirectoryName
            // returns an empty string, and the combined log path becomes relative to the working
            // directory.
            ConfigureLogging(Path.GetDirectoryName(resFileName));
            // Logger is silent while Verbocity is 0, so this turns on every message that follows.
            Logger.Verbocity = 1;

            LoadApplier loadApplier = new LoadApplier(GetProgramIdentificationStrings(), distTol, angleTol, translation, distribute, temperatureGradient, distributeTemperature, distribute_support, supportContactSurfaceSet, loadsForState, supportType, frictionCoefficient, cargoTankSet, waveLoadAnalysis);
            try
            {
                loadApplier.LogInputData(femFileName, sinFileName);
                // This runs inside the try so that a GCOORD line too short for its fixed columns
                // is caught and logged. A zero translation returns the original path unchanged.
                string femFileNameWithAppliedTranslation = TranslateFem(translation, femFileName);

                Logger.Info(loadApplier, "Initializing reader for FEM and SIN files...");
                // Writing happens inside both using blocks, so the readers stay open until the
                // result file is written and are disposed afterwards.
                using (SifApiReader reader = new SifApiReader(femFileNameWithAppliedTranslation, true))
                {
                    using (SifApiReader cargoReader = new SifApiReader(sinFileName, true))
                    {
                        Logger.Info(loadApplier, "FEM and SIN files are read successfully.");

                        // Each step runs only if the previous one returned true; a false result
                        // ends the run with no message from Main.
                        if (loadApplier.ReadDataSources(reader, cargoReader))
                        {
                            if (loadApplier.MapElements())
                            {
                                loadApplier.CreateNodeLines();
                                // Apply nodal and elemental forces.
                                loadApplier.ApplyLoads();

                                // The writer takes the same, possibly translated, FEM file as its
                                // source and writes resFileName, so the result carries the
                                // translated coordinates.
                                using (SifApiWriter writer = new SifApiWriter(femFileNameWithAppliedTranslation, resFileName, waveLoadAnalysis))
                                {
                                    loadApplier.WriteResultingFemFile(writer);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is logged, at Info level, and the exception does not propagate,
                // so the process ends normally.
                Logger.Info(loadApplier, e.Message);
            }
        }

        /// <summary>
        /// Loads LMLA.config from the user's application data folder, seeding it the first time
        /// from the copy beside the executable. It then redirects the log file path of every file
        /// element into outputPath and applies the result from memory, so the file on disk keeps
        /// its original paths.
        /// </summary>
        private static void ConfigureLogging(string outputPath)
        {
            string applicationAppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LMLA");
            if (!Directory.Exists(applicationAppDataFolder))
            {
                Directory.CreateDirectory(applicationAppDataFolder);
            }
            string applicationAppDataFile = Path.Combine(applicationAppDataFolder, "LMLA.config");

            FileInfo fileInfo;
            // An existing copy in application data takes precedence, so edits there override the
            // file beside the executable, which only seeds it.
            if (File.Exists(applicationAppDataFile))
            {
                fileInfo = new FileInfo(applicationAppDataFile);
            }
            else
            {
                fileInfo = new FileInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LMLA.config"));
                if (fileInfo.Exists)
                {
                    fileInfo.CopyTo(applicationAppDataFile);
                }
                // If neither file exists, this names a missing file and Load below throws
                // FileNotFoundException outside Main's try block.
                fileInfo = new FileInfo(applicationAppDataFile);
            }

            // Create XmlDocument object
            XmlDocument configurationXmlDocument = new XmlDocument();
            configurationXmlDocument.Load(fileInfo.FullName);

            // Modify log file path
            // Locate Log file element
            XmlNodeList nodeList = configurationXmlDocument.GetElementsByTagName("file");
            foreach (XmlNode lognode in nodeList)
            {
                // Only the file name of each value is kept and placed in outputPath: a value of
                // logs\LMLA.log with outputPath results becomes results\LMLA.log. Each file
                // element must have a value attribute.
                lognode.Attributes["value"].Value = Path.Combine(outputPath, Path.GetFileName(lognode.Attributes["value"].Value));
            }

            //Reconfigure log4net

            using (MemoryStream stream = new MemoryStream())
            {
                configurationXmlDocument.Save(stream);
                // Save leaves the stream at its end; rewinding lets XmlConfigurator read the whole
                // document.
                stream.Position = 0;
                XmlConfigurator.Configure(stream);
            }
        }

        /// <summary>
        /// If the first argument does not exist as a file, inform the user and return.
        /// </summary>
        private static bool CheckInputFile(string[] args)
        {
            // Both failures wait for a key press before returning false, and Main then exits.
            if (args.Length == 0)
            {
                Console.WriteLine("No input file is specified. Please give input file name as argument.");
                Console.WriteLine("Example: GALDALOR.Obrezo.Hull.LocalModelLoadApplier.exe C:\\Test\\LMLA_input.txt");
                Console.WriteLine("");
                Console.WriteLine("Press any key to continue");
                Console.ReadKey();
                return false;
            }
            string fileName = args[0];
            if (!File.Exists(fileName))
            {
                Console.WriteLine("Could not find specified input file: " + fileName);
                // Only args[0] is used; extra arguments alongside a missing file suggest an
                // unquoted path that was split at its spaces.
                if (args.Length > 1)
                {
                    Console.WriteLine("If the file name contains spaces, please give the file name using \"<file name>\"");
                    Console.WriteLine("Example: GALDALOR.Obrezo.Hull.LocalModelLoadApplier.exe \"C:\\Test case\\LMLA input.txt\"");
                }
                Console.WriteLine("");
                Console.WriteLine("Press any key to continue");
                Console.ReadKey();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps FEMCommands_LMLA.ReadLMLAInputFile and then checks the values, printing a message
        /// for each problem found.
        /// </summary>
        private static bool ReadInputFile(string fileName,
            out string sinFileName, out string femFileName, out string resFileName, out double distTol, out double angleTol, out Vector translation, out bool distribute,
            out double temperatureGradient, out bool distributeTemperature, out bool distribute_support, out string supportContactSurfaceSet, out string loadsForState, out string supportType, out double frictionCoefficient,
            out string cargoTankSet, out bool waveLoadAnalysis
            )
        {
            if (!FEMCommands_LMLA.ReadLMLAInputFile(fileName, out sinFileName, out femFileName, out resFileName, out distTol, out angleTol, out translation, out distribute,
                out temperatureGradient, out distributeTemperature, out distribute_support, out supportContactSurfaceSet, out loadsForState, out supportType, out frictionCoefficient, out cargoTankSet, out waveLoadAnalysis))
            {
                return false;
            }

            // Checks go on after a failure so that every problem is printed in one run. The result
            // file name is not checked here.
            bool inputOk = true;
            if (sinFileName == "")
            {
                Console.WriteLine("Input SIN file from cargo hold analysis was not found in input file");
                Console.WriteLine("Please enter --glo_sin=<file name> in the input file");
                inputOk = false;
            }
            else if (!System.IO.File.Exists(sinFileName))
            {
                Console.WriteLine("Was not able to find Input SIN file from cargo hold analysis: " + sinFileName);
                Console.WriteLine("Please check --glo_sin=<file name> in the input file");
                inputOk = false;
            }

            if (femFileName == "")
            {
                Console.WriteLine("Input FEM file for local model without loads was not found in input file");
                Console.WriteLine("Please enter --loc_fem=<file name> in the input file");
                inputOk = false;
            }
            else if (!System.IO.File.Exists(femFileName))
            {
                Console.WriteLine("Was not able to find Input FEM file for local model without loads: " + femFileName);
                Console.WriteLine("Please check --loc_fem=<file name> in the input file");
                inputOk = false;
            }

            // distTol defaults to 0.0, so a file without --tol fails here. angleTol and
            // temperatureGradient default to 20.0 and 500.0 and pass when absent.
            if (distTol <= 0.0)
            {
                Console.WriteLine("Tolerance for mapping local model elements to global model is less or equal to zero");
                Console.WriteLine("Please check --tol=<tolerance> in the input file");
                inputOk = false;
            }

            if (angleTol <= 0.0)
            {
                Console.WriteLine("Angular tolerance for mapping local model elements to global model is less or equal to zero");
                Console.WriteLine("Please check --angleTol=<tolerance> in the input file");
                inputOk = false;
            }
            if (temperatureGradient <= 0.0)
            {
                Console.WriteLine("Temperature gradient is less or equal to zero, which is not correct");
                Console.WriteLine("Please check --temperatureGradient = <temperatureGradient> in the input file");
                inputOk = false;
            }

            // The key wait happens once, after all messages have been printed.
            if (!inputOk)
            {
                Console.WriteLine("");
                Console.WriteLine("Press any key to continue");
                Console.ReadKey();
            }
            return inputOk;
        }

        /// <summary>
        /// Builds four lines, each led by eight spaces: date and time in the current culture's
        /// short formats, program and build number, platform, and user name.
        /// </summary>
        public static List<string> GetProgramIdentificationStrings()
        {
            string padS = new String(' ', 8);
            DateTime date = DateTime.Now;

            List<string> pitext = new List<string>();

            // Reflects whether the operating system is 64-bit, not the bitness of this process.
            string cpu = "x86 ";
            if (Environment.Is64BitOperatingSystem)
            {
                cpu = "x64 ";
            }

            pitext.Add(padS + "DATE:     " + date.ToShortDateString() + "          TIME:          " + date.ToShortTimeString());
            pitext.Add(padS + "PROGRAM:  LMLA                VERSION:       " + VerNum.HullBuildNo());
            pitext.Add(padS + "COMPUTER: " + cpu + Environment.OSVersion.Platform.ToString());
            pitext.Add(padS + "USER:     " + Environment.UserName);
            return pitext;
        }

        /// <summary>
        /// Take local model without loads, translate it's nodes and save the result in a temporary file.
        /// Return the file name of the temporary file.
        /// </summary>
        private static string TranslateFem(Vector _translation, string _localFemFileName)
        {
            // Each component is compared against an absolute 1E-12; a zero translation returns the
            // input path and writes no temporary file.
            double tol = 1.0E-12;

            if (Math.Abs(_translation.x) < tol && Math.Abs(_translation.y) < tol && Math.Abs(_translation.z) < tol)
            {
                return _localFemFileName;
            }

            string sDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // A fixed name in the temp folder, overwritten on each run that translates.
            string tempFileName = Path.Combine(Path.GetTempPath(), "Translated.fem");

            using (StreamReader reader = new StreamReader(_localFemFileName))
            {
                using (StreamWriter writer = new StreamWriter(tempFileName, false))
                {
                    while (!reader.EndOfStream)
                    {
                        string line = reader.ReadLine();
                        // Only lines starting with GCOORD are rewritten; every other line is
                        // copied as it is.
                        if (line.StartsWith("GCOORD"))
                        {
                            // Fixed columns: characters 0–24 hold the identifier, and the three
                            // coordinates sit at 25–39, 41–55 and 57–71 with one separator
                            // character between them. A line shorter than 72 characters throws
                            // ArgumentOutOfRangeException, and anything after column 71 is dropped
                            // when the line is rebuilt.
                            string id = line.Substring(0, 25);
                            string comp1 = line.Substring(25, 15);
                            string comp2 = line.Substring(41, 15);
                            string comp3 = line.Substring(57, 15);

                            double comp1d = 0.0;
                            double comp2d = 0.0;
                            double comp3d = 0.0;
                            // Fields use '.', which is swapped for the current culture's decimal
                            // separator before the culture-sensitive TryParse. A field that fails
                            // to parse stays 0.0, so its new value is just the translation
                            // component.
                            double.TryParse(comp1.Replace(".", sDecimalSeparator), out comp1d);
                            double.TryParse(comp2.Replace(".", sDecimalSeparator), out comp2d);
                            double.TryParse(comp3.Replace(".", sDecimalSeparator), out comp3d);

                            comp1d += _translation.x;
                            comp2d += _translation.y;
                            comp3d += _translation.z;

                            // E8 gives one digit, eight decimals and a three-digit exponent;
                            // removing index 12 drops the first exponent digit so the number fits
                            // 15 characters. Example: 12.5 gives 1.25000000E+001, then
                            // 1.25000000E+01, padded to " 1.25000000E+01". A minus sign shifts
                            // that digit to index 13. The dropped digit is 0 for exponents from
                            // -99 to 99.
                            if (comp1d < 0.0)
                            {
                                comp1 = (comp1d.ToString("E8")).Remove(13, 1).Replace(sDecimalSeparator, ".").PadLeft(15, ' ');
                            }
                            else
                            {
                                comp1 = (comp1d.ToString("E8")).Remove(12, 1).Replace(sDecimalSeparator, ".").PadLeft(15, ' ');
                            }

                            if (comp2d < 0.0)
                            {
                                comp2 = (comp2d.ToString("E8")).Remove(13, 1).Replace(sDecimalSeparator, ".").PadLeft(15, ' ');
                            }
                            else
                            {
                                comp2 = (comp2d.ToString("E8")).Remove(12, 1).Replace(sDecimalSeparator, ".").PadLeft(15, ' ');
                            }

                            if (comp3d < 0.0)
                            {
                                comp3 = (comp3d.ToString("E8")).Remove(13, 1).Replace(sDecimalSeparator, ".").PadLeft(15, ' ');
                            }
                            else
                            {
                                comp3 = (comp3d.ToString("E8")).Remove(12, 1).Replace(sDecimalSeparator, ".").PadLeft(15, ' ');
                            }
                            // The rebuilt line puts a space at columns 40 and 56, whatever stood
                            // there before.
                            line = id + comp1 + " " + comp2 + " " + comp3;
                        }
                        writer.WriteLine(line);
                    }
                    reader.Close();
                    writer.Close();
                }
            }

            return tempFileName;
        }
    }
}
