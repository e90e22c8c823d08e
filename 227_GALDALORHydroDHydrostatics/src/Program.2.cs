/*
 * Runs a hydrostatic analysis from the command line. It reads an XML load case and writes a
 * listing file beside it that holds the input data, an optional balancing history, an optional GZ
 * curve and the final hydrostatic results; each table is also saved as a semicolon-separated CSV.
 * If the named load case file does not exist, a new one is built from command-line options and
 * saved instead, and no analysis runs. While a run is active, Execute points Console output at the
 * listing writer, so every report helper writes into the listing through plain Console.WriteLine
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.IO;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.Core;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Licensing;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Acceleration = QuantityTypes.Acceleration;
using Density = QuantityTypes.Density;
using Fraction = QuantityTypes.Fraction;
using Mass = QuantityTypes.Mass;
using Position3D = GALDALOR.Sesam.Commons.Quantities.Position3D;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.HydroD.Hydrostatics
{
    public class Program
    {
        /// <summary>
        /// Deserializes a load case with the shared static serializer. Directory is assigned after
        /// deserialization, so it holds the folder of the file that was read. Malformed XML throws,
        /// and Execute catches and reports the exception.
        /// </summary>
        public static LoadCase ReadLoadCase(string path)
        {
            // CloseInput makes disposing the reader also close the stream that File.OpenRead
            // opened.
            using (var reader = XmlReader.Create(File.OpenRead(path), new XmlReaderSettings {CloseInput = true}))
            {
                var lc = (LoadCase) Serializer.Deserialize(reader);
                lc.Directory = Path.GetDirectoryName(path);
                return lc;
            }
        }

        /// <summary>
        /// Writes the load case as indented XML. File.Create overwrites an existing file, and
        /// CloseOutput closes that stream when the writer is disposed.
        /// </summary>
        public static void SaveLoadCase(LoadCase lc, string path)
        {
            using (var writer = XmlWriter.Create(File.Create(path), new XmlWriterSettings {Indent = true, CloseOutput = true}))
                Serializer.Serialize(writer, lc);
        }

        /// <summary>
        /// Validates the options, generates or reads the load case, then runs in this order: input
        /// echo, optional balancing, optional GZ sampling, final results. It returns a distinct
        /// exit code for a missing option, a generated file, a caught exception and success.
        /// </summary>
        public ExitCode Execute(IEnumerable<string> args)
        {
            // Makes Angle quantities format in degrees in the output that follows.
            UnitProvider.Default.TrySetDisplayUnit<Angle>("°");
            License.Checker = new LicenseChecker();
            var cl = new CommandLine(args);

            // With no loadcase option the value stays null, which the whitespace check below
            // rejects before any file is touched.
            var loadCaseFile = cl.GetValue("loadcase", (string) null);
            var balance = cl.GetValue("balance", false);
            var gz = cl.GetValue("gz", false);
            var initialize = cl.GetValue("fillfrombuoyancy", false);
            var adjustCompartments = cl.GetValue("adjustCompartments", false);

            Console.WriteLine(GetType().Assembly.GetProgramHeader());

            if (string.IsNullOrWhiteSpace(loadCaseFile))
            {
                Console.WriteLine("loadcase not specified.");
                return ExitCode.LoadCaseNotSpecified;
            }

            // When the path does not exist, a template load case is written to that path and the
            // run stops. A later run with the same path analyses the template.
            if (!File.Exists(loadCaseFile))
            {
                GenerateInputFile(loadCaseFile, cl);
                return ExitCode.LoadCaseGenerated;
            }

            // For example, case.xml gives case.lis in the same folder.
            string resFile = Path.ChangeExtension(loadCaseFile, ".lis");

            // This line is printed before redirection, so it reaches the original console and not
            // the listing.
            Console.WriteLine(@"Writing output to {0}", resFile);

            // The writer is stored in the lis field and is also owned by this using block, which
            // disposes it when the run ends, including after the early return from the catch.
            using (LisWriter file = (lis = new LisWriter(resFile) {WriteTotalExecutionTime = true, AutoFlush = true}))
            {
                var orgOut = Console.Out;
                // From here until the finally block, every Console.WriteLine goes into the listing
                // file.
                Console.SetOut(lis);
                try
                {
                    lis.WriteSesamHeader(this.GetType().Assembly, "Hydrostatics");
                    var loadcase = ReadLoadCase(loadCaseFile);
                    // Initialize runs before any report or solver step touches the load case.
                    loadcase.Initialize();

                    WriteInputData(loadcase);

                    Console.WriteLine();
                    Console.WriteLine(@"OUTPUT DATA");
                    Console.WriteLine(@"===========");
                    // Balance throws when equilibrium is not found. Control then jumps to the
                    // catch, which skips GZ sampling and the final results and returns the
                    // Exception code.
                    if (balance)
                        Balance(loadcase, loadCaseFile);

                    // When both flags are set, sampling runs after balancing on the same load case
                    // object.
                    if (gz)
                        CalculateGz(loadcase, loadCaseFile);

                    // Results are taken from the load case in its state after the optional steps
                    // above.
                    var re = loadcase.GetResults();
                    WriteLoadCaseInfo(re, loadCaseFile);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(@"ERROR: An exception occurred");
                    // Walks the InnerException chain from outermost to innermost and prints each
                    // message. The messages go into the listing, because Console is still
                    // redirected here.
                    while (ex != null)
                    {
                        Console.WriteLine(ex.Message);
                        ex = ex.InnerException;
                    }
                    return ExitCode.Exception;
                }
                finally
                {
                    // Restores the original console before the using block disposes the listing
                    // writer, so nothing further is written to a closed writer.
                    Console.SetOut(orgOut);
                }
            }

            // Reached only when no exception escaped the try block.
            return ExitCode.Ok;
        }

        /// <summary>
        /// Echoes the loaded input under fixed headings: environment, panel model statistics and
        /// bounds, superelement hierarchy, dry mass and COG, loading condition, and a table of
        /// compartment settings.
        /// </summary>
        private static void WriteInputData(LoadCase loadcase)
        {
            Console.WriteLine();
            Console.WriteLine(@"INPUT DATA");
            Console.WriteLine(@"==========");
            Console.WriteLine();

            Console.WriteLine(@"Environment");
            Console.WriteLine(@"  Water density: {0}", loadcase.WaterDensity);
            Console.WriteLine(@"  Gravity: {0}", loadcase.Gravity);
            Console.WriteLine();

            Console.WriteLine(@"Panel model");
            Console.WriteLine(@"  Nodes: {0}", loadcase.PanelModel.GetNumberOfNodes());
            Console.WriteLine(@"  Plates: {0}", loadcase.PanelModel.GetNumberOfPlates());
            Console.WriteLine(@"  Solids: {0}", loadcase.PanelModel.GetNumberOfSolids());
            Console.WriteLine(@"  XZ symmetry: {0}", loadcase.PanelModel.SymmetryXZ ? @"yes" : @"no");
            Console.WriteLine(@"  YZ symmetry: {0}", loadcase.PanelModel.SymmetryYZ ? @"yes" : @"no");
            Console.WriteLine(@"  Size X: {0:0.###}", loadcase.PanelModel.GetBounds().SizeX);
            Console.WriteLine(@"  Size Y: {0:0.###}", loadcase.PanelModel.GetBounds().SizeY);
            Console.WriteLine(@"  Size Z: {0:0.###}", loadcase.PanelModel.GetBounds().SizeZ);
            Console.WriteLine();

            Console.WriteLine(@"  Superelement hierarchy:");
            Console.WriteLine(loadcase.PanelModel.GetHierarchy("T", "    "));
            Console.WriteLine();

            Console.WriteLine(@"Mass model");
            Console.WriteLine(@"  Dry mass: {0}", loadcase.DryMass);
            Console.WriteLine(@"  Dry COG: {0}", loadcase.DryCenterOfGravity);

            // Exact comparison with zero. A zero dry mass only prints a warning; the run
            // continues.
            if (loadcase.DryMass.Value.Equals(0.0))
            {
                Console.WriteLine();
                Console.WriteLine(@"WARNING: Dry mass is not defined.");
            }
            Console.WriteLine();

            Console.WriteLine(@"Loading condition");
            Console.WriteLine(@"  Waterline: {0}", loadcase.WaterlineZ);
            Console.WriteLine(@"  Heel: {0:0.### deg}", loadcase.Heel);
            Console.WriteLine(@"  Trim: {0:0.### deg}", loadcase.Trim);
            Console.WriteLine();

            Console.WriteLine(@"Options");
            Console.WriteLine();

            Console.WriteLine(@"Compartment contents");
            Console.WriteLine(@"--------------------");
            Console.WriteLine();

            // With no compartments, a notice is printed and the method returns before building the
            // table.
            if (loadcase.Compartments.Count == 0)
            {
                Console.WriteLine(@"  No compartments loaded.");
                return;
            }

            // Each AddColumn takes a header, a description, a value selector, a unit label and, in
            // some calls, a number format. The table renders one row per compartment.
            var ct = new Table<Compartment>(loadcase.Compartments);
            ct.AddColumn("Id", "The load case number of the compartment", c => c.Id, "");
            // Fractions are scaled to percent for display, for example a permeability of 0.98
            // prints as 98.
            ct.AddColumn("IntactPerm", "The intact permability (0-100%) of the compartment",
                c => c.IntactPermeability*100.0, "[%]");
            ct.AddColumn("FloodedPerm", "The flooded permability (0-100%) of the compartment",
                c => c.FloodedPermeability*100.0, "[%]");
            ct.AddColumn("Filling", "The filling fraction (0-100%)", c => c.FillingFraction*100.0, "[%]");
            ct.AddColumn("DeckTank", "Specifies if the compartment is regarded as a deck tank",
                c => c.IsDeckTank ? "x" : string.Empty, "");
            ct.AddColumn("Intact", "The fluid density when the compartment is intact",
                c => c.IntactFluidDensity.ConvertTo(Density.KilogramPerCubicMetre), "[kg/m^3]");
            ct.AddColumn("Damaged", "The fluid density when the compartment is damaged",
                c => c.DamagedFluidDensity.ConvertTo(Density.KilogramPerCubicMetre), "[kg/m^3]");
            // This is the second column headed Damaged: the earlier one holds the damaged fluid
            // density, and this one marks damaged compartments with an x.
            ct.AddColumn("Damaged", "Specifies if the compartment is damaged", c => c.IsDamaged ? "x" : string.Empty,
                "");
            // The analysis compartment is cast to ICompartment to reach its openings, so the cast
            // throws if the object does not implement that interface.
            ct.AddColumn("Openings", "The openings connected to the compartment",
                c => ((ICompartment) c.GetAnalysisCompartment()).Openings.ListToString(", "), "");
            Console.WriteLine(ct.ToString());
        }

        /// <summary>
        /// Runs the dynamic solver toward equilibrium and records the load case results after every
        /// solver step through PostStepCallback. The recorded history is printed as a table and
        /// saved to CSV. The method then throws if no equilibrium was found, after the history has
        /// already been written.
        /// </summary>
        private void Balance(LoadCase loadcase, string loadCaseFile)
        {
            Console.WriteLine();
            Console.WriteLine(@"Balancing load case");
            Console.WriteLine(@"-------------------");
            Console.WriteLine();

            var solver = new DynamicHydrostaticSolver();
            // The stopwatch keeps running through table building and CSV writing, so the reported
            // milliseconds include that time as well as the solve.
            var sw = Stopwatch.StartNew();
            var results = new List<LoadCaseResults>();
            // Each callback appends a snapshot of the current load case results, giving one table
            // row per step, and always returns true.
            solver.PostStepCallback = r =>
            {
                var mr = loadcase.GetResults();
                results.Add(mr);
                return true;
            };

            var success = solver.FindEquilibrium(loadcase.AnalysisLoadCase, false);

            // The row count equals the number of callback invocations; if the solver takes no
            // steps, the table has only headers.
            var table = new Table<LoadCaseResults>(results);
            table.AddColumn("Zwl", "The waterline z-coordinate", r => r.WaterlineZ.ConvertTo(Length.Metre), "[m]",
                "0.0000");
            table.AddColumn("Heel", "The heel angle", r => r.Heel.ConvertTo(Angle.Degree), "[deg]", "0.000");
            table.AddColumn("Trim", "The trim angle", r => r.Trim.ConvertTo(Angle.Degree), "[deg]", "0.000");
            table.AddColumn("Disp", "The displacement (mass)", r => r.Displacement.ConvertTo(Mass.Kilogram), "[kg]",
                "0.00");
            table.AddColumn("Δx", "The COB-COG alignment error x-coordinate",
                r => r.XAlignmentError.ConvertTo(Length.Metre), "[m]", "0.0000");
            table.AddColumn("Δy", "The COB-COG alignment error y-coordinate",
                r => r.YAlignmentError.ConvertTo(Length.Metre), "[m]", "0.0000");
            table.AddColumn("ΔM", "The mass balance error", r => r.MassBalanceError.ConvertTo(Mass.Kilogram), "[kg]",
                "0.00");
            Console.WriteLine(table.ToString());

            // For example, case.xml gives case.BalancingResults.csv. An existing file is
            // overwritten.
            var tableFilePath = Path.ChangeExtension(loadCaseFile, ".BalancingResults.csv");
            using (var stream = File.Create(tableFilePath))
                table.WriteCsv(stream, ";");

            Console.WriteLine();
            Console.WriteLine(@"  The balancing results are written to: {0}", tableFilePath);
            Console.WriteLine();
            Console.WriteLine(@"  Equilibrium {0}found (in {1} ms).", success ? string.Empty : "not ",
                sw.ElapsedMilliseconds);
            // The exception propagates to the catch in Execute, so the listing ends with the error
            // message after the balancing history.
            if (!success)
                throw new InvalidOperationException("Equilibrium not found.");
        }

        /// <summary>
        /// Samples the righting-arm curve, prints it as a table and saves it to CSV. Heel and trim
        /// print as returned, while waterline, righting arm and moment are plain numbers that are
        /// multiplied by the load case's length or torque unit and then converted to metres or
        /// newton-metres.
        /// </summary>
        private void CalculateGz(LoadCase loadCase, string loadCaseFile)
        {
            Console.WriteLine();
            Console.WriteLine(@"Calculating GZ-curve");
            Console.WriteLine(@"--------------------");
            Console.WriteLine();

            // The load case is heeled about its rotation axis from upright to 90 degrees in 5 degree steps and
            // balanced at each angle (free to trim); the righting arm is in the load case's length unit.
            var sampler = new GzSampler {RotationAxis = loadCase.RotationAxis};
            // As in Balance, the elapsed time also covers table building and CSV writing.
            var sw = Stopwatch.StartNew();
            var resultSet = sampler.Sample(loadCase.AnalysisLoadCase, 0, 90, 5);

            var table = new Table<GzSampler.Result>(resultSet.Results);
            table.AddColumn("Angle", "The angle of rotation about the rotation axis", r => r.AngleOfRotation, "[deg]", "0.0");
            table.AddColumn("Heel", "The heel angle", r => r.Heel, "[deg]", "0.000");
            table.AddColumn("Trim", "The trim angle", r => r.Trim, "[deg]", "0.000");
            // For example, with a length unit of millimetres, a raw Zwl of 5000 becomes 5000 mm
            // and prints as 5.0000 m.
            table.AddColumn("Zwl", "The waterline z-coordinate", r => (r.Zwl*loadCase.LengthUnit).ConvertTo(Length.Metre),
                "[m]", "0.0000");
            table.AddColumn("GZ", "The righting arm", r => (r.RightingArm*loadCase.LengthUnit).ConvertTo(Length.Metre),
                "[m]", "0.0000");
            table.AddColumn("Moment", "The righting moment",
                r => (r.RightingMoment*loadCase.TorqueUnit).ConvertTo(Torque.NewtonMetre), "[Nm]", "0.0");
            Console.WriteLine(table.ToString());

            // For example, case.xml gives case.GzResults.csv, written as the balancing results are.
            var tableFilePath = Path.ChangeExtension(loadCaseFile, ".GzResults.csv");
            using (var stream = File.Create(tableFilePath))
                table.WriteCsv(stream, ";");

            Console.WriteLine();
            Console.WriteLine(@"  The GZ-curve is written to: {0}", tableFilePath);
            Console.WriteLine();
            Console.WriteLine(@"  GZ-curve calculated (in {0} ms).", sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Builds a template load case from command-line options, initializes it, applies default
        /// compartment values and saves it to the requested path. Execute then returns without
        /// analysing it.
        /// </summary>
        private void GenerateInputFile(string loadCaseFile, CommandLine cl)
        {
            Console.WriteLine(@"Load case file not found: {0}", Path.GetFullPath(loadCaseFile));

            var lc = new LoadCase
                     {
                         Directory = Path.GetDirectoryName(loadCaseFile),
                         IncludeBeamBuoyancy = false,
                     };

            // Model file options that are absent stay null and are stored as null file names.
            var panelModelFile = cl.GetValue("panelModel", (string) null);
            var compartmentModelFile = cl.GetValue("compartmentModel", (string) null);
            var morisonModelFile = cl.GetValue("morisonModel", (string) null);
            var massModelFile = cl.GetValue("massModel", (string) null);
            // Quantities are parsed with the invariant culture and unit suffixes, so a waterline
            // of 1.5m must use a dot as the decimal separator. The defaults are 0m, 0deg and 0deg.
            var waterlineZ = Length.Parse(cl.GetValue("waterline", @"0m"), CultureInfo.InvariantCulture);
            var heel = Angle.Parse(cl.GetValue("heel", @"0deg"), CultureInfo.InvariantCulture);
            var trim = Angle.Parse(cl.GetValue("trim", @"0deg"), CultureInfo.InvariantCulture);

            lc.PanelModel = new PanelModel {FileName = panelModelFile};
            lc.CompartmentModel = new CompartmentModel {FileName = compartmentModelFile};
            lc.MorisonModel = new MorisonModel {FileName = morisonModelFile};

            // The mass model is optional. When given, it is loaded as a FEM model and its mass
            // matrix supplies the dry mass and centre of gravity, scaled by the load case's mass
            // and length units.
            if (massModelFile != null)
            {
                var fem = new PanelModel {FileName = massModelFile};
                lc.LoadFem(fem, "mass model");
                var massMatrix = fem.GetModel().GetMassMatrix(null, null);
                lc.DryMass = massMatrix.Mass*lc.MassUnit;
                lc.DryCenterOfGravity = massMatrix.Center.ToPosition3D(lc.LengthUnit);
            }

            lc.WaterlineZ = waterlineZ;
            lc.Heel = heel;
            lc.Trim = trim;
            // Fixed defaults: rotation about the x axis, standard gravity of 9.80665 m/s² and a
            // water density of 1025 kg/m³.
            lc.RotationAxis = Vector3D.UnitX;
            lc.Gravity = 9.80665*Acceleration.MetrePerSecondSquared;
            lc.WaterDensity = 1025.0*Density.KilogramPerCubicMetre;

            // Initialize runs before the loop, and the loop then edits whatever compartments the
            // load case holds after it.
            lc.Initialize();

            foreach (var compartment in lc.Compartments)
            {
                // Every compartment gets the same values: flooded permeability 0.98, damaged fluid
                // density 1025 kg/m³ and intact fluid density 900 kg/m³. Its other settings are
                // not changed here.
                compartment.FloodedPermeability = 0.98 * Fraction.Frac;
                compartment.DamagedFluidDensity = 1025 * Density.KilogramPerCubicMetre;
                compartment.IntactFluidDensity = 900 * Density.KilogramPerCubicMetre;
            }

            SaveLoadCase(lc, loadCaseFile);

            Console.WriteLine(@"Generated new load case file:");
            Console.WriteLine(@"  {0}", Path.GetFullPath(loadCaseFile));
        }

        /// <summary>
        /// Prints the final hydrostatic results with per-field number formats, then a
        /// per-compartment result table that is also saved to CSV.
        /// </summary>
        private void WriteLoadCaseInfo(LoadCaseResults re, string loadCaseFile)
        {
            Console.WriteLine();
            Console.WriteLine(@"  Waterline Z: {0:0.####}", re.WaterlineZ);
            Console.WriteLine(@"  Heel: {0:0.##}", re.Heel);
            Console.WriteLine(@"  Trim: {0:0.##}", re.Trim);
            Console.WriteLine(@"  Yaw: {0:0.#}", re.Yaw);
            Console.WriteLine();
            Console.WriteLine(@"  Displacement: {0:0.#}", re.Displacement);
            Console.WriteLine(@"  Mass: {0:0.#}", re.Mass);
            Console.WriteLine(@"  Mass Balance Error: {0:0.#}", re.MassBalanceError);
            Console.WriteLine();
            Console.WriteLine(@"  Displacement Volume: {0:0.#}", re.DisplacementVolume);
            Console.WriteLine();
            Console.WriteLine(@"  Center Of Buoyancy: {0:0.#}", re.CenterOfBuoyancy);
            Console.WriteLine(@"  Center Of Gravity: {0:0.#}", re.CenterOfGravity);
            Console.WriteLine();
            Console.WriteLine(@"  X Alignment Error: {0:0.#}", re.XAlignmentError);
            Console.WriteLine(@"  Y Alignment Error: {0:0.#}", re.YAlignmentError);
            Console.WriteLine();
            Console.WriteLine(@"  Center Of Flotation: {0:0.#}", re.CenterOfFlotation);
            Console.WriteLine(@"  Waterline Area: {0:0.#}", re.WaterlineArea);
            Console.WriteLine();
            // The label is joined to a literal line feed, so the free surface correction value
            // starts on its own line. The stiffness and second-moment matrices below are printed
            // the same way.
            Console.WriteLine(@"  Free Surface Correction:" + '\n' + @"{0}", re.FreeSurfaceCorrection);
            Console.WriteLine(@"  Hydrostatic Potential: {0:0.####}", re.HydrostaticPotential);
            Console.WriteLine();
            Console.WriteLine(@"  Transverse Metacenter: {0:0.#}", re.TransverseMetacenter);
            Console.WriteLine(@"  Transverse Metacentric Height: {0:0.#}", re.TransverseMetacentricHeight);
            Console.WriteLine(@"  Longitudinal Metacenter: {0:0.#}", re.LongitudinalMetacenter);
            Console.WriteLine(@"  Longitudinal Metacentric Height: {0:0.#}", re.LongitudinalMetacentricHeight);
            Console.WriteLine();
            Console.WriteLine(@"  Righting Arm: {0:0.###}", re.RightingArm);
            Console.WriteLine(@"  Righting Moment: {0:0.###}", re.RightingMoment);
            Console.WriteLine();
            Console.WriteLine(@"  Rotational Stiffness:" + '\n' + @"{0:0.###}", re.RotationalStiffness);
            Console.WriteLine(@"  Second Moment Of Area:" + '\n' + @"{0:0.###}", re.SecondMomentOfArea);
            Console.WriteLine();
            Console.WriteLine(@"  Strong Axis: {0:0.###}", re.StrongAxis);
            Console.WriteLine(@"  Strong Rotational Stiffness: {0:0.###}", re.StrongRotationalStiffness);
            Console.WriteLine(@"  Weak Axis: {0:0.###}", re.WeakAxis);
            Console.WriteLine(@"  Weak Rotational Stiffness: {0:0.###}", re.WeakRotationalStiffness);
            Console.WriteLine();

            Console.WriteLine(@"Compartments");
            Console.WriteLine(@"------------");

            // Builds one row per compartment result.
            var rt = new Table<CompartmentResult>(re.CompartmentResults);
            rt.AddColumn("Id", "The loadcase number of the compartment", r => r.Id, "");
            // Unlike the input table, the filling fraction is printed as stored, without scaling
            // by 100, and has no unit label.
            rt.AddColumn("Fill", "The filling fraction (0-100%)", r => r.FillingFraction, "");
            rt.AddColumn("Volume", "The volume of the fluid in the compartment",
                r => r.FluidVolume.ConvertTo(Volume.CubicMetre), "[m^3]", "0.0");
            rt.AddColumn("Density", "The density of the fluid in the compartment",
                r => r.FluidDensity.ConvertTo(Density.KilogramPerCubicMetre), "[kg/m^3]");
            rt.AddColumn("Mass", "The mass of the fluid in the compartment",
                r => r.FluidMass.ConvertTo(Mass.Kilogram), "[kg]", "0.0");
            rt.AddColumn("COGx", "The COG x-coordinate of the fluid in the compartment",
                r => r.FluidCenterOfGravity.X.ConvertTo(Length.Metre), "[m]", "0.000");
            rt.AddColumn("COGy", "The COG y-coordinate of the fluid in the compartment",
                r => r.FluidCenterOfGravity.Y.ConvertTo(Length.Metre), "[m]", "0.000");
            rt.AddColumn("COGz", "The COG z-coordinate of the fluid in the compartment",
                r => r.FluidCenterOfGravity.Z.ConvertTo(Length.Metre), "[m]", "0.000");
            rt.AddColumn("FS Area", "The free surface area", r => r.FreeSurfaceArea.ConvertTo(Area.SquareMetre),
                "[m^2]", "0.00");
            rt.AddColumn("FSCx", "The free surface center x-coordinate",
                r => r.FreeSurfaceCenter.X.ConvertTo(Length.Metre), "[m]", "0.000");
            rt.AddColumn("FSCy", "The free surface center y-coordinate",
                r => r.FreeSurfaceCenter.Y.ConvertTo(Length.Metre), "[m]", "0.000");
            rt.AddColumn("FSCz", "The free surface center z-coordinate",
                r => r.FreeSurfaceCenter.Z.ConvertTo(Length.Metre), "[m]", "0.000");
            rt.AddColumn("FS z", "The free surface z-coordinate", r => r.FreeSurfaceZ.ConvertTo(Length.Metre), "[m]",
                "0.000");
            rt.AddColumn("Damaged", "Specifies if the compartment is damaged", r => r.IsDamaged ? "x" : String.Empty,
                "");
            rt.AddColumn("Flooded", "Specifies if the compartment is flooded by an opening",
                r => r.IsFloodedByOpening ? "x" : String.Empty, "");
            rt.AddColumn("Openings", "Specifies which openings are flooding the compartment",
                r => r.Openings.ListToString(", "), "");
            Console.WriteLine(rt.ToString());

            // For example, case.xml gives case.Compartments.csv. An existing file is overwritten.
            var crFile = Path.ChangeExtension(loadCaseFile, ".Compartments.csv");
            using (var stream = File.Create(crFile))
                rt.WriteCsv(stream, ";");

            Console.WriteLine(@"  The compartment results are written to: {0}", crFile);
            Console.WriteLine();
        }

        /// <summary>
        /// A single XmlSerializer instance is built once for the type and shared by ReadLoadCase
        /// and SaveLoadCase.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof (LoadCase));
        /// <summary>
        /// Set in Execute to the listing writer that Console is redirected to during a run.
        /// </summary>
        private LisWriter lis;
    }
}
