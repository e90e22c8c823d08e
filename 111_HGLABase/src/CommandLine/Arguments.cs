/*
 * Holds the command-line options that the CommandLine library fills in from the attributes on each
 * property, with property initializers supplying defaults. After parsing, the caller runs
 * Validate. It checks the required values, resolves the hold text through CargoHoldRegion and
 * creates the output folder if it is missing. It returns every problem as one multi-line string,
 * which is empty when all checks pass. GetUsage builds the help screen from the same attributes,
 * so option names and help text stay in one place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CommandLine;
using CommandLine.Text;

namespace HGLA.Base.CommandLine
{
    public sealed class Arguments
    {
        /// <summary>
        /// Default values; the Density, Precision, PrintPrecision and Verbosity initializers read
        /// these constants.
        /// </summary>
        public const double DefaultOffset = 0d;
        public const bool DefaultDetailedExports = false;
        public const double DefaultDensity = 7.85;
        public const string DefaultExportFem = "Yes";
        public const int DefaultPrecision = 50;
        public const int DefaultPrintPrecision = 2;
        public const int DefaultVerbosity = 1;

        public Arguments()
        {
        }

        /// <summary>
        /// Runs every check and does not stop at the first failure, so one run reports all bad
        /// options. It can also create the output folder on disk as a side effect.
        /// </summary>
        public string Validate()
        {
            var validationSummary = new StringBuilder();
                   
           // The blank check must come first, because the CargoHoldRegion getter calls Trim and
           // would throw NullReferenceException on a null value.
           if (string.IsNullOrWhiteSpace(CargoHoldReg))
            {
                validationSummary.AppendLine(@"Problem with -h or --hold: You need to specify cargo hold region.");
            }
            else
            {
                try
                {
                    // The property is read only to trigger its InvalidDataException on
                    // unrecognised text; the resolved value is discarded.
                    var region = CargoHoldRegion;
                }
                catch (InvalidDataException)
                {
                    validationSummary.AppendLine(@"Problem with -h or --hold: You need to specify valid cargo hold region.");
                }
            }
                   
            // File.Exists is false for a missing file, so a wrong path and an empty value give the
            // same message.
            if (string.IsNullOrWhiteSpace(InputFilePath) || !File.Exists(InputFilePath))
            {
                validationSummary.AppendLine(@"Problem with -f or --fem: You need to specify path to a Fem file for adjustment.");
            }

            if (string.IsNullOrWhiteSpace(OutputPath))
            {
                validationSummary.AppendLine(@"Problem with -o or --output_path: You need to specify output path to a folder where output files will be stored.");
            }
            else if (!Directory.Exists(OutputPath))
            {
                try
                {
                    // CreateDirectory also creates any missing parent folders, so a nested new
                    // path such as out/run1 is accepted.
                    Directory.CreateDirectory(OutputPath);
                }
                catch (Exception ex)
                {
                    // Only ArgumentException and IOException become validation messages; any other
                    // exception is rethrown to the caller unchanged.
                    if (ex is ArgumentException || ex is IOException)
                    {
                        validationSummary.AppendLine(@"Problem with -o or --output_path: Your path is illegal or point to location that you have no access rights to.");
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(RuleLoadFile) || !File.Exists(RuleLoadFile))
            {
                validationSummary.AppendLine(@"Problem with -r, --rule_loads: You need to specify path to a xml file where target definitions are located.");
            }

            // Zr is nullable so that an omitted value can be told apart from a given 0, which is
            // valid.
            if (!Zr.HasValue)
            {
                validationSummary.AppendLine(@"Problem with -z_r: You need to specify vertical coordinate of torsional reference point. (0 for bulkers)");
            }


            // An empty string means every check passed; otherwise there is one line per problem.
            return validationSummary.ToString();
        }
    
        private bool IsOutsideMidship()
        {
            return !(CargoHoldRegion == CargoHoldRegion.Midship);
        }

        [Option("offset", Required = false, HelpText = "Offset in [m] between FE model and ship analysis data.")]
        public double Offset { get; set; }

        [Option('h', "hold", Required = true, HelpText = "Cargo hold type: aft, midship and forward")]
        public string CargoHoldReg { get; set; }

        [Option('D', "detailed", Required = false, HelpText = "Default value is false. When true, results to *.csv file will be exported for every calculation position. When false, only results on positions on frames, bulkheads, and in between will be exported.")]
        public bool DetailedExports { get; set; }

        /// <summary>
        /// Nullable, so Validate can detect that the option was never supplied.
        /// </summary>
        [Option("z_r", Required = true, HelpText = "Vertical coordinate of torsional reference point. 0 for bulk carrier.")]
        public double? Zr { get; set; }

        /// <summary>
        /// Derived on every read from CargoHoldReg and never cached, so changing CargoHoldReg
        /// changes the result at once.
        /// </summary>
        public CargoHoldRegion CargoHoldRegion
        {
            get
            {
                // Matching ignores case and surrounding spaces; for example " Forward " becomes
                // "forward" and maps to CargoHoldRegion.Forward.
                switch (CargoHoldReg.Trim().ToLowerInvariant())
                {
                    case "aft":
                        return CargoHoldRegion.Aft;
                    case "midship":
                        return CargoHoldRegion.Midship;
                    // Both spellings resolve to the same region.
                    case "foreward":
                    case "forward":
                        return CargoHoldRegion.Forward;
                    case "aftmostcargohold":
                        return CargoHoldRegion.AftmostCargoHold;
                    case "foremostcargohold":
                        return CargoHoldRegion.ForemostCargoHold;
                    default:
                        // Validate catches this exception type and turns it into a message.
                        throw new InvalidDataException( " You need to specify valid cargo hold area for adjustment.");
                }
            }
        }

        /// <summary>
        /// The option value is split on single spaces and each part is kept as a string, not
        /// converted to a number.
        /// </summary>
        [OptionList('b', "blk", Required = true, Separator = ' ', HelpText = "Bulkhead positions in model coordinates. Use space ' '  as a delimiter.")]
        public IList<string> BlksPos { get; set; } = DefaultBlksPos;

        public static readonly string[] DefaultBlksPos = null;

        /// <summary>
        /// Defaults to DefaultDensity.
        /// </summary>
        [Option('d', "density", HelpText = "Density of steel to be used in calculations [t/m^3].")]
        public double Density { get; set; } = DefaultDensity;

        /// <summary>
        /// Holds free text, with "Yes" or "No" as described in the help; it defaults to "Yes".
        /// </summary>
        [Option('n', "fem_file", Required = false, HelpText = "Yes - HGLA will export an adjusted FEM file (T1.FEM). No - HGLA will not export an adjusted FEM file.")]
        public string ExportFem { get; set; } = "Yes";

        [Option('l', "loads_fem_file", Required = false, HelpText = "Yes - HGLA will export the applied adjustments to a new FEM file (L1.FEM). No - HGLA will not export a FEM file with adjustments.")]
        public string ExportLoadsFem { get; set; } = "Yes";

        [Option('f', "fem", Required = true, HelpText = "Input FEM file path with fem model, sets and local loads applied.")]
        public string InputFilePath { get; set; } = string.Empty;

        [Option("use_new_hgla_gui", Required = false, HelpText = "Whether user is using new hgla guil after GeniE v8.12.")]
        public string Use_new_hgla_gui { get; set; } = string.Empty;

        [Option('o', "output_path", Required = true, HelpText = "Output path were application will export log files, charts, updated FEM model.")]
        public string OutputPath { get; set; } = string.Empty;

        /// <summary>
        /// Precision in millimetres used in arithmetic, defaulting to DefaultPrecision.
        /// </summary>
        [Option('m', "model_precision", HelpText = "Modeling precision [mm] - precision to be used in arithmetic’s.")]
        public int Precision { get; set; } = DefaultPrecision;

        [Option('p', "print_precision", HelpText = "Print precision, describes how many numeric characters will be printed after decimal point.")]
        public int PrintPrecision { get; set; } = DefaultPrintPrecision;

        [Option('s', "ship", Required = false, HelpText = "Input ship data *.xml file path with ship main dimensions and ship type data defined.")]
        public string ShipFilePath { get; set; } = string.Empty;

        [Option('r', "rule_loads", Required = true, HelpText = "Input RuleLoads.xml file path with rule load targets applied from MELVENIX Nauticus Hull.")]
        public string RuleLoadFile { get; set; } = string.Empty;

        [Option('v', "verbosity", HelpText = "Verbosity - defines how output should be reported. 0 = no console, no log file, no charts, no debug info (slightly speeds up execution). 1 =    console,    log file,    charts, no debug info (default). 2 =    console,    log file,    charts,    debug info (for developers, exports debug data to additional files)")]
        public int Verbosity { get; set; } = DefaultVerbosity;


        /// <summary>
        /// Static, so all instances share one heading; only GetUsage reads it.
        /// </summary>
        private static readonly HeadingInfo HeadingInfo = new HeadingInfo("Hull Girder Load Adjuster", Env.Version);

        /// <summary>
        /// The HelpOption attribute lets the library call this method to print the usage screen.
        /// </summary>
        [HelpOption(HelpText = "Dispaly this help screen.")]
        public string GetUsage()
        {
            var help = new HelpText(HeadingInfo)
                           {
                               AdditionalNewLineAfterOption = true,
                               Copyright =
                                   new CopyrightInfo("Contoso Marine", 2013)
                           };
            help.AddPreOptionsLine("This software is a component of MELVENIX Nauticus system.");
            help.AddPreOptionsLine("Same license as for MELVENIX Nauticus is to be applied.");

            // Adds every attributed option of this instance, including its HelpText.
            help.AddOptions(this);
            // HelpText converts implicitly to string here.
            return help;
        }

        /// <summary>
        /// The internal setter means only code in the same assembly can change these names.
        /// </summary>
        public string HglaHgbeName { get; internal set; } = "hgla_hgbe";

        public string HglaHgseName { get; internal set; } = "hgla_hgse";
    }
}
