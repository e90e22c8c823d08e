/*
 * Tests a Wadam analysis through the input file it writes and through its validation rules.
 * Prepare drives the analysis's non-public execution model, which writes the input file into the
 * analysis's folder. Two tests read that file back card by card: the control, environment, wave
 * and added-mass cards for a plain setup, and the HYDTDENS card for a partly filled tank. Card and
 * WriteBox build small box geometries in the same fixed-width card layout. The Error helpers run
 * DataAnnotations validation on single properties to show which combinations of settings are
 * refused. Each test instance works in its own temporary folder, which is removed on Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.Analysis.Tests
{
    public class WadamAnalysisTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, so tests never share files. Tests that write element
        /// files create the folder themselves.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "wadam214_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Some tests never create the folder, so its existence is checked before the recursive
            // delete.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        // Runs the analysis's own execution model as Execute does, past the licence gate (which refuses here); through
        // reflection, as a subclass finds no private validation method when its settings change.
        internal static void Prepare(WadamAnalysis analysis)
        {
            // Argument array for GetExecutionModel. Reflection writes the method's output
            // arguments back into it, leaving the task in model[0] and the execution context in
            // model[1].
            var model = new object[] { null, null, true };
            typeof(WadamAnalysis).GetMethod("GetExecutionModel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(analysis, model);
            // Order matters: the context exists only after GetExecutionModel. ExecutionStarting
            // receives that context before the task runs, and the task then runs in a Scope made
            // of itself and the same context.
            typeof(WadamAnalysis).GetMethod("ExecutionStarting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(analysis, new[] { model[1] });
            ((IExecutableTask)model[0]).Execute(new Scope((IExecutableTask)model[0], model[1]), model[1]);
        }

        [Fact]
        public void AWadamAnalysisWritesItsControlWaveAndMassCardsIntoItsInputFile()
        {
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            var location = new Location { Gravity = Acceleration.StandardGravity, WaterDepth = 100 * Length.Metre, WaterDensity = 1025 * Density.KilogramPerCubicMetre };
            var condition = new LoadingCondition { Location = location };
            var mass = new MassModel(condition, "Mass1")
            {
                MassModelType = MassModelType.UserSpecified, UserSpecifiedMass = 1000 * Mass.Kilogram,
                UserSpecifiedCenterOfGravityX = 5 * Length.Metre, UserSpecifiedCenterOfGravityY = 0 * Length.Metre, UserSpecifiedCenterOfGravityZ = -1 * Length.Metre
            };
            // Periods of 5 to 10 s in 5 s steps give two periods. Directions of 0 to 90 degrees in
            // 45 degree steps give three. These are the counts the HYDWAVE card reports.
            var frequencies = new FrequencySet { Type = FrequencySetType.Period };
            frequencies.WavePeriodItems.Add(new TimeInterval(5 * Time.Second, 10 * Time.Second, 5 * Time.Second));
            var directions = new DirectionSet();
            directions.Items.Add(new AngleInterval(0 * Angle.Degree, 90 * Angle.Degree, 45 * Angle.Degree));
            var environment = new FrequencyDomainCondition { FrequencySet = frequencies, DirectionSet = directions };
            // DataPreparation on and ExecuteAnalysis off mean Prepare only writes the input file.
            // The flags set here are what the WADAMA1 values are compared against.
            var analysis = new WadamAnalysis(new AnalysesFolder(workspace, "Analyses"), "Wadam1")
            {
                LoadingCondition = condition, EnvironmentCondition = environment, DataPreparation = true, ExecuteAnalysis = false,
                DataCheckOnly = true, UseSaveRestart = false, LoadTransfer = false, WaveDriftDamping = false, CalculateDriftForces = true,
                UseRollDamping = true, UseStochasticLinearization = true, GlobalResponseFiles = false
            };

            Prepare(analysis);

            // Exactly one input file is reported: WADAM1.FEM in the analysis's physical path.
            var input = Path.Combine(analysis.GetPhysicalPath(), "WADAM1.FEM");
            Assert.Equal(new[] { input }, analysis.GetInputFiles());
            var lines = File.ReadAllLines(input);
            // ADDMASS rows are space-separated rather than fixed-width, so they are checked apart
            // from the cards.
            var cards = lines.Where(l => !l.StartsWith("ADDMASS")).ToArray();
            // Every card line: an 8-wide name field, then four 16-wide exponent fields.
            Assert.All(cards, l => Assert.Matches(@"^[A-Z0-9 ]{8}( [ -]\d\.\d{8}E[+-]\d\d){4}$", l));
            // Empty names are continuation lines of the card above them: WADAMA1 takes five lines
            // and HYDWAVE two.
            Assert.Equal(new[] { "IWADAM", "WADAMA1", "", "", "", "", "WADAMA2", "WADAMA3", "HYDWAVE", "", "IEND" }, cards.Select(l => l.Substring(0, 8).Trim()));
            // Reads four 16-wide numbers starting at column 8 of each given line and joins them.
            // Passing a card together with its continuation lines therefore yields all of its
            // fields in order.
            double[] Fields(params string[] card) => card.SelectMany(l => Enumerable.Range(0, 4).Select(k => double.Parse(l.Substring(8 + 16 * k, 16), CultureInfo.InvariantCulture))).ToArray();
            Assert.Equal(new double[] { 0, 0, 0, 0 }, Fields(cards[0]));
            // Data check only, no restart, no sections, no wave drift damping, no load transfer, no damping matrices,
            // no global response files, no symmetry, drift by far-field integration; roll damping by stochastic linearisation.
            var a1 = Fields(cards.Skip(1).Take(5).ToArray());
            // Only the first 14 of WADAMA1's 20 fields are compared.
            Assert.Equal(new double[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 2, 2, 0, 0, 0 }, a1.Take(14));
            // WADAMA2 carries the location's water depth of 100 m, water density of 1025 and
            // standard gravity of 9.80665, then a fourth value of 1.
            Assert.Equal(new double[] { 100, 1025, 9.80665, 1 }, Fields(cards[6]));
            // Period set: two periods (5, 10 s) and three directions (0, 45, 90 degrees).
            Assert.Equal(new double[] { 0, 2, 3, 5, 10, 0, 45, 90 }, Fields(cards[8], cards[9]));
            // The last line of the file is IEND with four zero fields, in the exact spacing the
            // cards use.
            Assert.Equal("IEND      0.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00", lines.Last());

            // One body: six ADDMASS rows of its 6x6 block, surge row M, 0, 0, 0, M zG, -M yG; heave row M at (3,3), -M xG at (3,5).
            var rows = lines.Where(l => l.StartsWith("ADDMASS")).Select(l => l.Split(' ')).ToArray();
            Assert.Equal(6, rows.Length);
            Assert.All(rows, r => Assert.Equal(new[] { "ADDMASS", "1" }, r.Take(2)));
            // Surge row with M = 1000 kg, zG = -1 m and yG = 0, so M zG = -1000 and -M yG = 0.
            Assert.Equal(new[] { 1000.0, 0, 0, 0, -1000, 0 }, rows[0].Skip(3).Select(v => double.Parse(v, CultureInfo.InvariantCulture)));
            // Heave row: index 5 is column 3, holding M = 1000, and index 7 is column 5, holding
            // -M xG = -1000 x 5 = -5000.
            Assert.Equal(1000.0, double.Parse(rows[2][5], CultureInfo.InvariantCulture));
            Assert.Equal(-5000.0, double.Parse(rows[2][7], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes one card in the fixed-width layout. The name is padded to 8, and each value is
        /// written in invariant E8 notation, right-aligned to 16. After every fourth value a new
        /// line starts, indented by 8 blanks, so GELMNT1's eight values take two lines and BEUSLO's
        /// nine take three.
        /// </summary>
        private static string Card(string ident, params double[] fields)
        {
            var text = new System.Text.StringBuilder(ident.PadRight(8));
            for (int i = 0; i < fields.Length; i++)
                text.Append(i > 0 && i % 4 == 0 ? System.Environment.NewLine + new string(' ', 8) : "").Append(fields[i].ToString("E8", CultureInfo.InvariantCulture).PadLeft(16));
            return text.AppendLine().ToString();
        }

        // The loading condition's own hydrostatic update, as the workspace runs it (without its render request).
        private class EvaluatedCondition : LoadingCondition
        {
            public EvaluatedCondition(CompositeConcept parent, string name) : base(parent, name) { }

            /// <summary>
            /// Exposes the protected Update, so the hydrostatic evaluation can run here with no
            /// cancellation once the element models are loaded.
            /// </summary>
            public void Evaluate() => Update(System.Threading.CancellationToken.None);
        }

        // A box of quadrilateral panels, x0 to x1 long, 4 m wide (y = -2 to 2), from z = 0 to 4, as load case 1.
        private string WriteBox(string file, double x0, double x1)
        {
            // The file starts with an IDENT card, followed by the eight nodes, each as a GNODE and
            // a GCOORD card.
            var fem = new System.Text.StringBuilder(Card("IDENT", 1, 1, 3));
            // Nodes 1 to 4 lie at z = 0 and nodes 5 to 8 at z = 4. Within each set, x runs x0, x1,
            // x1, x0 and y runs -2, -2, 2, 2, so for a box from 0 to 10, node 3 is at (10, 2, 0).
            for (int i = 0; i < 8; i++)
                fem.Append(Card("GNODE", i + 1, i + 1, 6, 123456)).Append(Card("GCOORD", i + 1, i % 4 == 0 || i % 4 == 3 ? x0 : x1, i % 4 < 2 ? -2 : 2, i < 4 ? 0 : 4));
            // Six faces, each given as four node numbers: bottom, top, then the four sides.
            var faces = new[] { new[] { 1, 4, 3, 2 }, new[] { 5, 6, 7, 8 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 4, 8, 7 }, new[] { 4, 1, 5, 8 } };
            // Face i becomes element 100 + i with internal number i + 1, followed by a BEUSLO card
            // that places that element in load case 1.
            for (int i = 0; i < faces.Length; i++)
                fem.Append(Card("GELMNT1", 100 + i, i + 1, 24, 0, faces[i][0], faces[i][1], faces[i][2], faces[i][3]))
                   .Append(Card("BEUSLO", 1, 3, 0, 0, i + 1, 1, 0, 1, 1.0));
            var path = Path.Combine(folder, file);
            // WriteAllText needs the folder to exist, so every test that calls WriteBox creates it
            // first.
            File.WriteAllText(path, fem.ToString());
            return path;
        }

        [Fact]
        public void APartlyFilledTankGetsAHydtdensCardWithItsFreeSurfaceAndTheStaticGradientOfTheLocationsGravity()
        {
            // A box hull 10 x 4 x 4 m floating at z = 1 (global z = input z - 1) with a tank x = 4 to 6 (16 m3) half
            // filled with 800 kg/m3 oil: its free surface at input z = 2, global z = 1, above the tank's centre (5, 0);
            // with the fluid's dynamics left out, the static gradient -rho g = -800 x 9.81 = -7848 along z.
            Directory.CreateDirectory(folder);
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            var hydro = new HydroModel(new HydroModelsFolder(workspace, "HydroModels"), "Hydro");
            var models = new ModelsFolder(workspace, "Models");
            // The hull spans x = 0 to 10 and the tank x = 4 to 6, both 4 m wide and 4 m high. The
            // tank therefore holds 2 x 4 x 4 = 32 m3, and filling it halfway gives 16 m3.
            var hull = new ElementModel { Name = "Box", FileName = WriteBox("BoxT1.FEM", 0, 10) };
            var tank = new ElementModel { Name = "Tank", FileName = WriteBox("TankT1.FEM", 4, 6) };
            ((ICompositeConcept)models).Add(hull);
            ((ICompositeConcept)models).Add(tank);
            // The panel model takes the hull as its geometry, and the compartment model takes the
            // tank, whose load case 1 panels form the compartment "Tank".
            new PanelModel(hydro, "Panels") { ElementModel = hull };
            var compartments = new CompartmentModel(hydro, "Compartments") { ElementModel = tank };
            compartments.Compartments.Add(new Compartment { LoadCaseNumber = 1, CompartmentName = "Tank" });
            var location = new Location { Gravity = 9.81 * Acceleration.MetrePerSecondSquared, WaterDepth = 100 * Length.Metre, WaterDensity = 1025 * Density.KilogramPerCubicMetre, AirDensity = 1.2 * Density.KilogramPerCubicMetre };
            var condition = new EvaluatedCondition(new LoadingConditions(hydro, "LoadingConditions"), "LC")
            {
                Location = location, WaterLineZ = 1 * Length.Metre, HeelAngle = 0 * Angle.Degree, TrimAngle = 0 * Angle.Degree
            };
            // Load case number 1 matches the compartment's, which is what ties this filling to the
            // tank.
            var content = new CompartmentContent { LoadCaseNumber = 1 };
            new CompartmentContents(condition, "Contents").Contents.Add(content);
            content.ActualFillingFraction = 50 * Fraction.Percent;
            content.ActualFluidDensity = 800 * Density.KilogramPerCubicMetre;
            var frequencies = new FrequencySet { Type = FrequencySetType.Period };
            frequencies.WavePeriodItems.Add(new TimeInterval(5 * Time.Second, 10 * Time.Second, 5 * Time.Second));
            var directions = new DirectionSet();
            directions.Items.Add(new AngleInterval(0 * Angle.Degree, 90 * Angle.Degree, 45 * Angle.Degree));
            var analysis = new WadamAnalysis(new AnalysesFolder(workspace, "Analyses"), "Wadam1")
            {
                LoadingCondition = condition, EnvironmentCondition = new FrequencyDomainCondition { FrequencySet = frequencies, DirectionSet = directions },
                DataPreparation = true, ExecuteAnalysis = false, DataCheckOnly = true, IncludeDynamicsOfInternalFluid = false
            };
            ((IWorkspace)workspace).InitializeWorkspace(new CrossCurvesAnalysisTests.MessagesOnly());
            // The workspace is initialised before loading, and both models are loaded before the
            // condition evaluates. The hydrostatic update and then Prepare therefore see loaded
            // geometry.
            hull.Load();
            tank.Load();
            condition.Evaluate();

            Prepare(analysis);

            var lines = File.ReadAllLines(Path.Combine(analysis.GetPhysicalPath(), "WADAM1.FEM"));
            // The card's place in the file is not fixed, so it is found by name. start is -1 when
            // the card is absent.
            var start = Array.FindIndex(lines, l => l.StartsWith("HYDTDENS"));
            Assert.True(start >= 0);
            // Three lines of four fields give twelve values, of which the first ten are checked.
            var card = lines.Skip(start).Take(3).SelectMany(l => Enumerable.Range(0, 4).Select(k => double.Parse(l.Substring(8 + 16 * k, 16), CultureInfo.InvariantCulture))).ToArray();
            // Tank 1, partly filled (2), 800 kg/m3; static (0), zero pressure at (5, 0, 1); gradient (0, 0, -7848).
            Assert.Equal(new double[] { 1, 2, 800, 0 }, card.Take(4));
            // Rounding to six decimals absorbs floating-point error from the hydrostatic
            // calculation.
            Assert.Equal(new double[] { 5, 0, 1 }, card.Skip(4).Take(3).Select(v => Math.Round(v, 6)));
            Assert.Equal(new double[] { 0, 0, -7848 }, card.Skip(7).Take(3).Select(v => Math.Round(v, 6)));
            // The same gravity as the file's environment card.
            Assert.Contains(lines, l => l.StartsWith("WADAMA2") && Math.Abs(double.Parse(l.Substring(40, 16), CultureInfo.InvariantCulture) - 9.81) < 1e-9);
        }

        [Fact]
        public void ARunThatPreparesNoInputAndRunsNothingOrRunsWadamWithoutAnInputFileIsRefused()
        {
            // Validates only ExecuteAnalysis and returns its single error message, or null if
            // there is none. SingleOrDefault throws if the property yields two errors.
            string Error(WadamAnalysis analysis)
            {
                var results = new List<ValidationResult>();
                Validator.TryValidateProperty(analysis.ExecuteAnalysis, new ValidationContext(analysis) { MemberName = nameof(WadamAnalysis.ExecuteAnalysis) }, results);
                return results.SingleOrDefault()?.ErrorMessage;
            }

            Assert.Null(Error(new WadamAnalysis()));
            Assert.Contains("BothOff", Error(new WadamAnalysis { DataPreparation = false, ExecuteAnalysis = false }));
            // DataPreparation is off and ExecuteAnalysis stays at its default, so the run has no
            // input file to read. It is refused with NoInputFiles rather than BothOff.
            Assert.Contains("NoInputFiles", Error(new WadamAnalysis { DataPreparation = false }));
            Assert.Null(Error(new WadamAnalysis { DataPreparation = true, ExecuteAnalysis = true }));
        }

        /// <summary>
        /// Reads the named property by reflection and validates its current value. Messages
        /// containing "Required" are skipped, so each check sees only the rule it targets, and null
        /// means no such error.
        /// </summary>
        private static string Error(WadamAnalysis analysis, string property)
        {
            var results = new List<ValidationResult>();
            var value = typeof(WadamAnalysis).GetProperty(property).GetValue(analysis);
            Validator.TryValidateProperty(value, new ValidationContext(analysis) { MemberName = property }, results);
            return results.Select(r => r.ErrorMessage).FirstOrDefault(m => !m.Contains("Required"));
        }

        [Fact]
        public void AWadamAnalysisMadeInAWorkspaceWithItsServicesKeepsItsStructureModelWhichMustBeLoaded()
        {
            Directory.CreateDirectory(folder);
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            var structure = new ElementModel { Name = "Structure", FileName = WriteBox("StructureT1.FEM", 0, 10) };
            ((ICompositeConcept)new ModelsFolder(workspace, "Models")).Add(structure);
            ((IWorkspace)workspace).InitializeWorkspace(new CrossCurvesAnalysisTests.MessagesOnly());

            // Made as the Command window's script makes it: attached, it is validated.
            var analysis = new WadamAnalysis(new AnalysesFolder(workspace, "Analyses"), "Wadam1") { StructureModel = new Reference<IElementModelConcept>(structure) };

            Assert.Same(structure, analysis.StructureModel.Value);
            // The reference holds the structure model, yet it is refused until the model's
            // elements are loaded. After Load, the same check passes.
            Assert.Contains("InvalidElementModel", Error(analysis, nameof(WadamAnalysis.StructureModel)));
            structure.Load();
            Assert.Null(Error(analysis, nameof(WadamAnalysis.StructureModel)));
        }

        [Fact]
        public void AWadamAnalysisKeepsItsDragLinearisationSettingsAndANewOneCreatesAllLoadCasesFromTheFirst()
        {
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            ((IWorkspace)workspace).InitializeWorkspace(new CrossCurvesAnalysisTests.MessagesOnly());

            var analysis = new WadamAnalysis(new AnalysesFolder(workspace, "Analyses"), "Wadam1")
            {
                UseMorisonModel = true, DragMethod = DragMethod.Stochastic, MotionReferencePointType = MotionReferencePointType.InputSystemCoordinates
            };

            // The stochastic drag linearisation iterates to its convergence criteria, which must be above zero.
            Assert.True(analysis.IsTranslationalConvergenceCriteriaEnabled && !analysis.IsDragVelocityEnabled);
            // The criterion starts at a value that fails this rule, and 1 percent passes.
            Assert.Contains("ValueShouldGreaterThanZero", Error(analysis, nameof(WadamAnalysis.TranslationalConvergenceCriteria)));
            analysis.TranslationalConvergenceCriteria = 1 * Fraction.Percent;
            Assert.Null(Error(analysis, nameof(WadamAnalysis.TranslationalConvergenceCriteria)));
            Assert.Equal(MotionReferencePointType.InputSystemCoordinates, analysis.MotionReferencePointType);
            // The load transfer starts from load case 1 with its detailed options collapsed.
            Assert.Null(Error(analysis, nameof(WadamAnalysis.LoadTransferFirstLoadCase)));
            Assert.False(analysis.IsStaticGravityVisible || analysis.IsDynamicLoadChildOptionsVisible);
        }

        [Fact]
        public void WadamLiteRefusesWhatItCannotRunAndRollDampingNeedsAFreeRoll()
        {
            // Every other option Wadam Lite refuses is switched off. LoadTransfer alone therefore
            // causes the first error, and SumFrequencies alone causes the second.
            var lite = new WadamAnalysis { UseWadamLite = true, UseMorisonModel = false, IncludeBiDirectionalWaves = false, WaveDriftDamping = false, IncludeForwardSpeed = false, LoadTransfer = true };
            Assert.Contains("WadamLiteNotDoesNotAllowLoadTransfer", Error(lite, nameof(WadamAnalysis.UseWadamLite)));
            lite.LoadTransfer = false;
            Assert.Null(Error(lite, nameof(WadamAnalysis.UseWadamLite)));
            lite.SumFrequencies = true;
            Assert.Contains("WadamLiteNotDoesNotAllowSecondOrderCalculation", Error(lite, nameof(WadamAnalysis.UseWadamLite)));

            // Roll damping is checked from both properties. It is refused with a fixed boundary,
            // refused again with free modes while roll is not free, and accepted once FreeRoll is
            // set.
            var roll = new WadamAnalysis { UseRollDamping = true, HydroModelBoundaryType = BoundaryType.Fixed };
            Assert.Contains("RollDampingNotAllowedWithFixedBoundaryType", Error(roll, nameof(WadamAnalysis.UseRollDamping)));
            Assert.Contains("RollDampingNotAllowedWithFixedBoundaryType", Error(roll, nameof(WadamAnalysis.HydroModelBoundaryType)));
            roll.HydroModelBoundaryType = BoundaryType.SpecifyFreeModes;
            Assert.Contains("RollDampingNotAllowedWithFixedRollMode", Error(roll, nameof(WadamAnalysis.UseRollDamping)));
            roll.FreeRoll = true;
            Assert.Null(Error(roll, nameof(WadamAnalysis.UseRollDamping)));
        }

        [Fact]
        public void StochasticRollDampingNeedsASeaStateAndNoQuadraticDampingAndDriftForcesNeedAnIntegration()
        {
            // Errors appear one at a time: first the quadratic coefficients, then the missing sea
            // state, and none once both are resolved.
            var roll = new WadamAnalysis { UseRollDamping = true, UseStochasticLinearization = true, UseGlobalQuadraticCoefficients = true };
            Assert.Contains("StochasticLinearizationPlusQuadraticDamping", Error(roll, nameof(WadamAnalysis.UseStochasticLinearization)));
            roll.UseGlobalQuadraticCoefficients = false;
            Assert.Contains("SeaStateNotSpecified", Error(roll, nameof(WadamAnalysis.UseStochasticLinearization)));
            roll.SeaState = new SeaState();
            Assert.Null(Error(roll, nameof(WadamAnalysis.UseStochasticLinearization)));

            // With both integration methods off, drift forces are refused, and turning far-field
            // integration on clears the error.
            var drift = new WadamAnalysis { CalculateDriftForces = true, PressureOrControlSurfaceIntegration = false, FarFieldIntegration = false };
            Assert.Contains("DriftForceCalculationRequiresIntegration", Error(drift, nameof(WadamAnalysis.CalculateDriftForces)));
            drift.FarFieldIntegration = true;
            Assert.Null(Error(drift, nameof(WadamAnalysis.CalculateDriftForces)));
        }
}
}
