/*
 * Command-line entry point. It checks that an input file was given and exists, then reads the
 * model file names, set names and minimum friction coefficient from it. Next it sets up log4net
 * with log files beside the step-one SIN file and passes everything to CouplingForcesApplier. The
 * applier logs its input, reads sources and applies coupling forces, and the resulting FEM file is
 * written only when both of those steps return true. Input problems go to the console and wait for
 * a key before the program exits.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;
using log4net.Config;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace GALDALOR.Nauticus.Hull.TSCF {
	/// <summary>
	/// Members carry explicit, non-consecutive values, so an int cast to this enum that matches
	/// none of them still compiles and gives an unnamed value.
	/// </summary>
	public enum ElementType
	{
		CSTA = 3,
		LQUA = 9,
		TESS = 10,
		BEAS = 15,
		GSPR = 18,
		BTSS = 23,
		FQUS = 24,
		FTRS = 25,
		SCTS = 26,
		SCQS = 28,
	}

	class Program {
		#region Constructions/De-Constructions

		private static void Main (string[] args) {
			if (!CheckInputFile (args)) {
				return;
			}

			string cargoHoldModelFEMFile, cargoHoldModelSINFileStep1, cargoHoldModelSEMFileStep2, setSupports, setCargoTanks;
			double minFrictionCoeff;
			if (!ReadInputFile(args[0], out cargoHoldModelFEMFile, out cargoHoldModelSINFileStep1, out cargoHoldModelSEMFileStep2,
					out setSupports, out setCargoTanks, out minFrictionCoeff)) {
						return;
			}

			// Logging must be configured first, since the log file paths are rewritten to point
			// into the step-one SIN file's folder.
			ConfigureLogging (Path.GetDirectoryName(cargoHoldModelSINFileStep1));
			// Until this is set Logger drops every message.
			Logger.Verbocity = 1;
			// Set before the applier is constructed and before any of its reading starts.
			DisableLicenseCheck ();

			CouplingForcesApplier couplingForcesApplier = new CouplingForcesApplier (GetProgramIdentificationStrings (),
				cargoHoldModelFEMFile, cargoHoldModelSINFileStep1, cargoHoldModelSEMFileStep2,
				setSupports, setCargoTanks, minFrictionCoeff);
			try {
				couplingForcesApplier.LogInputData ();
				// Short-circuit evaluation: coupling forces are applied only if reading succeeded,
				// and nothing is written if either step returns false.
				if (couplingForcesApplier.ReadDataSources () && couplingForcesApplier.ApplyCouplingForces ()) {
					couplingForcesApplier.WriteResultingFemFile ();
				}
			}
			catch (Exception exception) {
				// Only the message is logged, at Info level, without a stack trace, and the
				// program then ends normally.
				Logger.Info (couplingForcesApplier, exception.Message);
			}
		}

		/// <summary>
		/// Uses a per-user copy of TSCF.config in the application data folder, seeding it from the
		/// executable's folder on first run. Every log4net file element's value is rewritten to
		/// keep its file name but sit in outputPath. The rewrite is saved back into the per-user
		/// copy before log4net loads and watches it. Example: value logs\tscf.log with outputPath
		/// C:\run becomes C:\run\tscf.log.
		/// </summary>
		private static void ConfigureLogging(string outputPath) {
			string userApplicationDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TSCF");
			if (!Directory.Exists(userApplicationDataPath)) {
				Directory.CreateDirectory(userApplicationDataPath);
			}
			string logConfigFile = Path.Combine(userApplicationDataPath, "TSCF.config");

			FileInfo fi;
			if (File.Exists(logConfigFile)) {
				fi = new FileInfo(logConfigFile);
			}
			else {
				fi = new FileInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "TSCF.config"));
				if (fi.Exists) {
					fi.CopyTo(logConfigFile);
				}
				// If neither copy exists, the Load call below throws, and because this runs
				// outside Main's try block the program stops.
				fi = new FileInfo(logConfigFile);
			}

			XmlDocument doc = new XmlDocument();
			doc.Load(fi.FullName);
			foreach (XmlNode node in doc.GetElementsByTagName("file")) {
				node.Attributes["value"].Value = Path.Combine(outputPath, Path.GetFileName(node.Attributes["value"].Value));
			}
			doc.Save(fi.FullName);
            log4net.Config.XmlConfigurator.ConfigureAndWatch(fi);
        }

		/// <summary>
		/// Only the first argument is used as the input file. More than one argument together with
		/// a missing file usually means a path with spaces was not quoted, hence the extra hint.
		/// </summary>
		private static bool CheckInputFile(string[] args) {
			if (args.Length == 0) {
				Console.WriteLine("No input file is specified. Please give input file name as argument.");
				Console.WriteLine("Example: GALDALOR.Nauticus.Hull.TankSupportCouplingForces.exe C:\\Test\\TSCF_input.txt");
				Console.WriteLine("");
				Console.WriteLine("Press any key to continue");
				Console.ReadKey();
				return false;
			}

			string tscfInput = args[0];
			if (!File.Exists(tscfInput)) {
				Console.WriteLine("Could not find specified input file: " + tscfInput);
				if (args.Length > 1) {
					Console.WriteLine("If the file name contains spaces, please give the file name using \"<file name>\"");
					Console.WriteLine("Example: GALDALOR.Nauticus.Hull.TankSupportCouplingForces.exe \"C:\\Test case\\TSCF_input.txt\"");
				}
				Console.WriteLine("");
				Console.WriteLine("Press any key to continue");
				Console.ReadKey();
				return false;
			}
			return true;
		}

		private static bool ReadInputFile(string tscfInputFile, out string cargoHoldModelFEMFile, out string cargoHoldModelSINFileStep1, out string cargoHoldModelSEMFileStep2, out string setSupports, out string setCargoTanks, out double minFrictionCoeff) {
			cargoHoldModelFEMFile = "";
			cargoHoldModelSINFileStep1 = "";
			cargoHoldModelSEMFileStep2 = "";
			setSupports = "";
			setCargoTanks = "";
			minFrictionCoeff = -1;
			// A false return from the parser ends the run without the checks below.
			if (!FEMCommands_TSCF.ReadTSCFInputFile(tscfInputFile, out cargoHoldModelFEMFile, out cargoHoldModelSINFileStep1, out cargoHoldModelSEMFileStep2,
					out setSupports, out setCargoTanks, out minFrictionCoeff)) {
						return false;
			}

			// Every check runs even after a failure, so all input problems are reported at once.
			bool inputOk = true;
			if (cargoHoldModelFEMFile == "") {
				Console.WriteLine("Input cargo hold model FEM file without coupling forces was not found in input file");
				Console.WriteLine("Please enter --source_fem=<file name> in the input file");
				inputOk = false;
			}
			else if (!File.Exists(cargoHoldModelFEMFile)) {
				Console.WriteLine("Was not able to find input cargo hold model FEM file without coupling forces: " + cargoHoldModelFEMFile);
				Console.WriteLine("Please check --source_fem=<file name> in the input file");
				inputOk = false;
			}

			if (cargoHoldModelSINFileStep1 == "") {
				Console.WriteLine("Input SIN file with results from first T/C analysis including load combinations relevant for coupling forces was not found in input file");
				Console.WriteLine("Please enter --step1_sin=<file name> in the input file");
				inputOk = false;
			}
			else if (!File.Exists(cargoHoldModelSINFileStep1)) {
				Console.WriteLine("Was not able to find Input SIN file with results from first T/C analysis including load combinations relevant for coupling forces: " + cargoHoldModelSINFileStep1);
				Console.WriteLine("Please check --step1_sin=<file name> in the input file");
				inputOk = false;
			}

			// The resulting FEM file is output, so only its presence in the input file is checked,
			// not whether it exists.
			if (cargoHoldModelSEMFileStep2 == "") {
				Console.WriteLine("Resulting FEM file including copuling forces was not found in input file");
				Console.WriteLine("Please enter --step2_fem=<file name> in the input file");
				inputOk = false;
			}

			if (setSupports == "") {
				Console.WriteLine("Set including truss elements representing vertical supports was not found in input file");
				Console.WriteLine("Please enter --set_supports=<set name> in the input file");
				inputOk = false;
			}

			if (setCargoTanks == "") {
				Console.WriteLine("Set including shell elements representing cargo tanks was not found in input file");
				Console.WriteLine("Please enter --set_cargoTanks=<set name> in the input file");
				inputOk = false;
			}

			// Zero is accepted; only negative values are rejected.
			if (minFrictionCoeff < 0) {
				Console.WriteLine("Minimum friction coefficient is less than zero");
				Console.WriteLine("Please check --min_friction=<friction coefficient> in the input file");
				inputOk = false;
			}

			if (!inputOk) {
				Console.WriteLine("");
				Console.WriteLine("Press any key to continue");
				Console.ReadKey();
			}
			return inputOk;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Builds four header lines, each indented by eight spaces, with date and time in the
		/// current culture's short formats.
		/// </summary>
		public static List<string> GetProgramIdentificationStrings() {
			String indent = new string(' ', 8);
			DateTime time = DateTime.Now;
			return new List<string> {
				indent + "DATE:     " + time.ToShortDateString() + "          TIME:          " + time.ToShortTimeString(),
				indent + "PROGRAM:  TSCF                VERSION:       " + VerNum.HullBuildNo(),
				indent + "COMPUTER: " + (Environment.Is64BitOperatingSystem ? "x64 " : "x86 ") + Environment.OSVersion.Platform,
				indent + "USER:     " + Environment.UserName
			};
		}

        #endregion

        #region Private methods

        /// <summary>
        /// Sets a static flag on the SIF stream factory, so it affects every stream created later
        /// in the process.
        /// </summary>
        private static void DisableLicenseCheck() {
			SifStreamFactory.SuppressLicenceCheck = "SuppressLicenceCheck";
		}

		#endregion
	}
}
