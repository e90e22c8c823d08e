/*
 * Builds a small workspace around a floating box hull and checks how a stability analysis behaves
 * in it: its command action, its pickers and typed settings, and a run whose results reach the
 * results panel, the plots, a rule check and a reopened workspace. The constructor writes the hull
 * as a card file into a fresh temporary folder and loads it through an element model and a panel
 * model. It then adds a site, a loading condition carrying one point mass, and a heel angle range,
 * all of which the tests share. The RunAnalysis and RunStrength subclasses run an execution in
 * process, so results exist without going through the command path. Dispose deletes the folder.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.Analysis.Tests
{
    public class StabilityAnalysisJobsTests : IDisposable
    {
        // The box hull of ImoRuleCheckTests (10 x 4 m, keel at z = 0, deck at z = 4) floating at z = 1 with 40 t at z = 1.
        private readonly string folder = Path.Combine(Path.GetTempPath(), "saj214_" + Guid.NewGuid().ToString("N"));
        private readonly Workspace workspace = new Workspace { Name = "WS" };
        private readonly LoadingCondition condition;
        /// <summary>
        /// Filled in the constructor with one interval from 0 to 4 degrees in 2 degree steps, which
        /// the pickers test reads back as 0, 2 and 4.
        /// </summary>
        private readonly HeelAngles heelAngles = new HeelAngles();

        public StabilityAnalysisJobsTests()
        {
            Directory.CreateDirectory(folder);
            // Corners 1 to 4 form the keel at z = 0 and corners 5 to 8 the deck at z = 4, each set
            // listed round the 10 x 4 m rectangle.
            var corners = new[,] { { 0, -2, 0 }, { 10, -2, 0 }, { 10, 2, 0 }, { 0, 2, 0 }, { 0, -2, 4 }, { 10, -2, 4 }, { 10, 2, 4 }, { 0, 2, 4 } };
            // Each face lists 1-based corner numbers, ordered so that by the right-hand rule its
            // normal points out of the box: corners 1, 4, 3, 2 give (0, 4, 0) x (10, 4, 0) = (0,
            // 0, -40), pointing down through the keel.
            var faces = new[] { new[] { 1, 4, 3, 2 }, new[] { 5, 6, 7, 8 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 4, 8, 7 }, new[] { 4, 1, 5, 8 } };
            var fem = new StringBuilder(Card("IDENT", 1, 1, 3));
            // One node card and one coordinate card per corner, with node numbers matching the
            // 1-based corner numbers that the faces use.
            for (int i = 0; i < 8; i++)
                fem.Append(Card("GNODE", i + 1, i + 1, 6, 123456)).Append(Card("GCOORD", i + 1, corners[i, 0], corners[i, 1], corners[i, 2]));
            // Each face becomes an element numbered from 100, followed by a load card carrying its
            // 1-based face index; the other card fields are passed on as given.
            for (int i = 0; i < faces.Length; i++)
                fem.Append(Card("GELMNT1", 100 + i, i + 1, 24, 0, faces[i][0], faces[i][1], faces[i][2], faces[i][3]))
                   .Append(Card("BEUSLO", 1, 3, 0, 0, i + 1, 1, 0, 1, 1.0));
            File.WriteAllText(Path.Combine(folder, "BoxT1.FEM"), fem.ToString());

            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            // APx at 0 and FPx at 10 m span the box's full length.
            var hydro = new HydroModel(new HydroModelsFolder(workspace, "HydroModels"), "Hydro") { APx = 0 * Length.Metre, FPx = 10 * Length.Metre };
            var box = new ElementModel { Name = "Box", FileName = Path.Combine(folder, "BoxT1.FEM") };
            ((ICompositeConcept)new ModelsFolder(workspace, "Models")).Add(box);
            new PanelModel(hydro, "Panels") { ElementModel = box };
            ((IWorkspace)workspace).InitializeWorkspace(new Services());
            box.Load();
            // Gravity of 10 m/s² and water of 1000 kg/m³ keep the numbers round: at waterline z =
            // 1 the 10 x 4 m box displaces 40 m³, which is 40 t.
            var location = new Location(new EnvironmentFolder(workspace, "Environment"), "Site")
            {
                Gravity = 10 * Acceleration.MetrePerSecondSquared, WaterDepth = 100 * Length.Metre, WaterDensity = 1000 * Density.KilogramPerCubicMetre, AirDensity = 1.2 * Density.KilogramPerCubicMetre
            };
            condition = new LoadingCondition(new LoadingConditions(hydro, "LoadingConditions"), "LC")
            {
                Location = location, WaterLineZ = 1 * Length.Metre, HeelAngle = 0 * Angle.Degree, TrimAngle = 0 * Angle.Degree
            };
            // A single 40 t point mass at midlength on the centreline matches that displacement,
            // so the box is in balance at waterline z = 1 with no trim.
            var mass = new MassModel(condition, "Mass") { MassModelType = MassModelType.PointMassTable };
            mass.PointMasses.Add(new PointMass { X = 5 * Length.Metre, Y = 0 * Length.Metre, Z = 1 * Length.Metre, Mass = 40000 * Mass.Kilogram });
            heelAngles.Items.Add(new HeelAngleInterval(0 * Angle.Degree, 4 * Angle.Degree, 2 * Angle.Degree));
        }

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Writes one fixed-column card. The name is left-justified in 8 characters, then each
        /// value is written in exponent form with eight decimals, right-justified in 16 characters,
        /// four values to a line, with continuation lines starting with 8 spaces. For example, -2
        /// becomes -2.00000000E+000, exactly 16 characters, and a GELMNT1 card with eight values
        /// takes two lines.
        /// </summary>
        private static string Card(string ident, params double[] fields)
        {
            var text = new StringBuilder(ident.PadRight(8));
            for (int i = 0; i < fields.Length; i++)
            {
                // A new line starts before the 5th, 9th and later values, never before the first.
                if (i > 0 && i % 4 == 0)
                    text.AppendLine().Append(new string(' ', 8));
                // InvariantCulture keeps the decimal separator a dot whatever the machine's
                // locale.
                text.Append(fields[i].ToString("E8", CultureInfo.InvariantCulture).PadLeft(16));
            }
            return text.AppendLine().ToString();
        }

        // The workspace's messages and rendering, and the Command window's script and undo services in which Execute records its call.
        private class Services : GALDALOR.Commons.ComponentModel.IContainerFacade
        {
            private readonly object[] services;
            public Services()
            {
                var messages = new EventAggregator();
                var script = new JavaScriptBuilder(new ScriptingService(null));
                // Both script services share one builder instance, and the order of the array
                // decides which service a type lookup finds first.
                services = new object[] { messages, new RenderingService(messages), script, new UndoRedoService(script, null) };
            }
            /// <summary>
            /// Returns the first listed service assignable to T, or null when none is; every other
            /// overload always returns null.
            /// </summary>
            public T Resolve<T>() where T : class => services.OfType<T>().FirstOrDefault();
            public object Resolve(Type interfaceType) => null;
            public T TryResolve<T>() where T : class => null;
            public object TryResolve(Type interfaceType) => null;
            public T Resolve<T>(object serviceLifeTimeID) where T : class => null;
            public object Resolve(Type interfaceType, object serviceLifeTimeID) => null;
            public T TryResolve<T>(object serviceLifeTimeID) where T : class => null;
            public object TryResolve(Type interfaceType, object serviceLifeTimeID) => null;
            public void ReleaseServiceLifeTimeScope(object serviceLifeTimeID) { }
        }

        // What Execute runs past the licence check (which refuses here), its completion recording the run's hash.
        private class RunAnalysis : StabilityAnalysis
        {
            public RunAnalysis(CompositeConcept parent, string name) : base(parent, name) { }

            /// <summary>
            /// Does in one call what Execute does past its licence check: it builds the task and
            /// context, runs the task in a new scope, then hands the context to ExecutionCompleted,
            /// after which Results hold the run.
            /// </summary>
            public void Run()
            {
                GetExecutionModel(out var task, out var context);
                task.Execute(new Scope(task, context), context);
                ExecutionCompleted(context);
                // Marking the analysis executed and storing the hash of the model just run is what
                // lets a referring rule check report it as executed and up to date; a later
                // setting change gives a different hash.
                Executed = true;
                ExecutionModelHashCode = ComputeExecutionModelHashCode();
            }

            /// <summary>
            /// Exposes the protected hash so a test can compare it before and after a setting
            /// change.
            /// </summary>
            public long Hash() => ComputeExecutionModelHashCode();
        }

        /// <summary>
        /// Runs a strength analysis the same way but never sets Executed or a stored hash, which
        /// the strength test does not read.
        /// </summary>
        private class RunStrength : StrengthAnalysis
        {
            public RunStrength(CompositeConcept parent, string name) : base(parent, name) { }

            public void Run()
            {
                GetExecutionModel(out var task, out var context);
                task.Execute(new Scope(task, context), context);
                ExecutionCompleted(context);
            }
        }

        [Fact]
        public void TheExecuteActionRunsExecuteUpToItsLicenceCheck()
        {
            var analysis = new StabilityAnalysis(new AnalysesFolder(workspace, "Analyses"), "Stab1") { HydroModel = condition.GetHydroModel(), LoadingCondition = condition, HeelAngles = heelAngles };
            // Looks up the action by its name among those registered for the type; Single fails if
            // there is none or more than one.
            var action = ConceptAction.GetConceptActions(typeof(StabilityAnalysis)).Single(a => a.Name == "ExecuteCommand");
            var trace = new StringWriter();
            var listener = new TextWriterTraceListener(trace);
            // Trace listeners are global, so this one is removed in finally even if the action
            // throws, and later tests never write into this writer.
            Trace.Listeners.Add(listener);
            try
            {
                ((Action<StabilityAnalysis>)action.Action)(analysis);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            // The licence refusal written to the trace is the only outcome checked, since the run
            // stops there.
            Assert.Contains("License for HydroD missing.", trace.ToString());
        }

        [Fact]
        public void ThePickersListTheModelsChoicesAndTypedSettingsAreKept()
        {
            var hydro = condition.GetHydroModel();
            var damageCases = new DamageCases(hydro, "DamageCases");
            new DamageCase(damageCases, "DC1");
            var wind = new HeelingForceModel(hydro, "Wind");
            // Created with no parent, so it belongs to no hydro model: the model's list below
            // holds only Wind, although this one can still be assigned.
            var userWind = new HeelingForceModel();
            new UserDefinedWindHeelingMoments(userWind, "UserWind").Azimuths.Add(30 * Angle.Degree);
            var rule = new StabilityRule(new RulesFolder(workspace, "Rules"), "IMO");
            var analyses = new AnalysesFolder(workspace, "Analyses");
            var analysis = new StabilityAnalysis(analyses, "Stab1") { HydroModel = hydro, LoadingCondition = condition, DamageCases = damageCases, HeelAngles = heelAngles };
            analysis.AzimuthAngles.Add(90 * Angle.Degree);

            Assert.Equal(new[] { condition }, analysis.LoadingConditionList);
            Assert.Equal(new[] { "LC" }, analysis.LoadingConditionNames);
            Assert.Equal("LoadingConditions", analysis.LoadingConditionsList.Single().Name);
            Assert.Equal(new[] { damageCases }, analysis.DamageCasesList);
            Assert.Equal(new[] { "DC1" }, analysis.DamageCaseNames);
            Assert.Equal(new[] { wind }, analysis.HeelingForceModelList);
            // The rows its hydro model and one loading condition enable, and those a heeling force model enables.
            Assert.Equal(new[] { true, true, false, false }, new[] { analysis.HasSpecifiedHydroModel, analysis.LoadCaseDefinitionIsLoadingCondition, analysis.LoadCaseDefinitionIsLoadingConditions, analysis.HasSpecifiedHeelingForceModel });
            analysis.HeelingForceModel = userWind;
            Assert.True(analysis.HasSpecifiedHeelingForceModel);
            // The azimuth list starts with a null entry ahead of the single 30 degree azimuth of
            // the assigned model; values are rounded to 6 decimals to absorb unit conversion.
            Assert.Equal(new double?[] { null, 30 }, analysis.HeelingForceAzimuthList.Select(a => a.HasValue ? Math.Round(a.Value.ConvertTo(Angle.Degree), 6) : (double?)null));
            Assert.Equal(new[] { 0.0, 2, 4 }, analysis.AllHeelAngles.Select(a => Math.Round(a.ConvertTo(Angle.Degree), 6)));
            Assert.Equal(90, analysis.AllAzimuthAngles.Single().ConvertTo(Angle.Degree), 9);
            // A rule check in the same folder offers the rule from the Rules folder as an intact
            // rule, no damage rule, and the analysis beside it.
            var ruleCheck = new StabilityRuleCheck(analyses, "Check");
            Assert.Equal(new[] { rule }, ruleCheck.IntactStabilityRuleList);
            Assert.Empty(ruleCheck.DamageStabilityRuleList);
            Assert.Same(analysis, ruleCheck.StabilityAnalysisList.Single().Value);

            // Each typed setting is written and then read back in its own unit, to show the value
            // is kept as given.
            analysis.ShowFloatingPosition = true;
            analysis.FloatingPositionLoadingCondition = "LC";
            analysis.FloatingPositionHeelAngle = 2 * Angle.Degree;
            analysis.AxisLength = 5 * Length.Metre;
            Assert.True(analysis.ShowFloatingPosition);
            Assert.Equal("LC", analysis.FloatingPositionLoadingCondition);
            Assert.Equal(2, analysis.FloatingPositionHeelAngle.ConvertTo(Angle.Degree), 9);
            Assert.Equal(5, analysis.AxisLength.ConvertTo(Length.Metre), 9);

            // A Wadam analysis offers the sea states and environment conditions of its loading condition's location.
            var site = condition.GetLocation();
            var sea = new SeaState(site, "Sea");
            var waves = new FrequencyDomainCondition(site, "Waves");
            // Here the hydro model is given wrapped in a Reference, and the initializer's false
            // for EnableShrinkPlates is read back below.
            var wadam = new WadamAnalysis { HydroModel = new Reference<IHydroModel>(hydro), LoadingCondition = condition, EnableShrinkPlates = false };
            Assert.Equal(new[] { condition }, wadam.LoadingConditionList);
            Assert.Equal(new[] { sea }, wadam.SeaStateList);
            Assert.Equal(new IEnvironmentCondition[] { waves }, wadam.EnvironmentConditionList);
            Assert.False(wadam.EnableShrinkPlates);
        }

        [Fact]
        public void ARunsResultsShowInTheResultsPanelAndPlotsItsFilesAreListedAndItsRuleCheckFollowsIt()
        {
            var analyses = new AnalysesFolder(workspace, "Analyses");
            // FreeTrim starts as true so that switching it off later changes the execution model
            // hash.
            var analysis = new RunAnalysis(analyses, "Stab1") { HydroModel = condition.GetHydroModel(), LoadingCondition = condition, HeelAngles = heelAngles, FreeTrim = true };
            var ruleCheck = new StabilityRuleCheck(analyses, "Check");
            // The rule check refers to the analysis before it runs, so it first reports it as
            // neither executed nor up to date.
            ruleCheck.StabilityAnalyses.Add(analysis);
            IResultsProvider provider = analysis;
            Assert.Empty(provider.GetResults());
            Assert.False(ruleCheck.IsReferencedAnalysisExecuted);
            Assert.False(ruleCheck.AreResultsUpToDate);
            // The hull's model file is the analysis's input, and goes into the archive with it.
            var fem = Path.Combine(folder, "BoxT1.FEM");
            Assert.Equal(new[] { fem }, analysis.GetInputFiles());
            Assert.Equal(new[] { fem }, analysis.GetArchiveFiles());
            Assert.Empty(analysis.GetOutputFiles());

            analysis.Run();

            // One loading condition gives one load case result, which is both the single result
            // set and the item list of the Results tab and of the only plottable source.
            var loadCase = analysis.Results.LoadCaseResults.Single();
            var set = Assert.Single(provider.GetResults());
            Assert.Same(loadCase, set.Results);
            Assert.Same(loadCase.Results, analysis.GetDataSourcesByTab("Results", set.Title, null).Items);
            Assert.Same(loadCase.Results, analysis.GetPlottableDataSources().Single().Items);
            Assert.True(ruleCheck.IsReferencedAnalysisExecuted);
            Assert.True(ruleCheck.AreResultsUpToDate);
            // Another setting makes another run: the results are out of date.
            var hash = analysis.Hash();
            analysis.FreeTrim = false;
            Assert.NotEqual(hash, analysis.Hash());
            ((IUpdatable)analysis).Update(new IChangeable[0], System.Threading.CancellationToken.None);
            Assert.False(ruleCheck.AreResultsUpToDate);
        }

        [Fact]
        public void ARunsResultsAreReadBackFromItsFileWhenItsWorkspaceIsOpenedAgain()
        {
            var analysis = new RunAnalysis(new AnalysesFolder(workspace, "Analyses"), "Stab1") { HydroModel = condition.GetHydroModel(), LoadingCondition = condition, HeelAngles = heelAngles };

            analysis.Run();

            // The results file is stability.json in the analysis's physical path; it is its only
            // output and is also among its archive files.
            var file = Path.Combine(analysis.GetPhysicalPath(), "stability.json");
            Assert.Equal(new[] { file }, analysis.GetOutputFiles());
            Assert.Contains(file, analysis.GetArchiveFiles());
            // Opened again, the workspace's script makes the analysis anew, which reads its results from the file.
            var reopened = new Workspace { Name = "WS" };
            ((IWorkspace)reopened).SetFileName(Path.Combine(folder, "WS.hyd"));
            ((IWorkspace)reopened).InitializeWorkspace(new Services());
            var again = new StabilityAnalysis(new AnalysesFolder(reopened, "Analyses"), "Stab1");
            var run = analysis.Results.LoadCaseResults.Single();
            var read = Assert.Single(again.Results.LoadCaseResults);
            Assert.Equal(run.Name, read.Name);
            // Righting arms are compared in metres, row by row and exactly.
            Assert.Equal(run.Results.Select(r => r.RightingArm.ConvertTo(Length.Metre)), read.Results.Select(r => r.RightingArm.ConvertTo(Length.Metre)));
            Assert.Same(read.Results, again.GetDataSourcesByTab("Results", Assert.Single(((IResultsProvider)again).GetResults()).Title, null).Items);
        }

        [Fact]
        public void TheResultsPanelsGenerateTableFindsTheLoadsOfTheStrengthResultSetShownOnItsLoadsTab()
        {
            var hydro = condition.GetHydroModel();
            // A YZ section plane with an interval that starts and ends at x = 5 m, the box's
            // midlength.
            new LoadCrossSections(hydro, "Sections") { SectionPlaneType = SectionPlaneType.YZ }.Sections.Add(new LoadCrossSectionsInterval(5 * Length.Metre, 5 * Length.Metre, 1 * Length.Metre));
            var strength = new RunStrength(new AnalysesFolder(workspace, "Analyses"), "Strength") { HydroModel = hydro, LoadingCondition = condition };
            strength.Run();

            // As the panel asks: the id of the tab shown, and the titles of the result set and sub-set shown.
            var set = Assert.Single(((IResultsProvider)strength).GetResults());
            // Asks as the panel does, with the tab id Loads and the set's title; the source
            // returned holds the cross section load results and is named like the analysis's only
            // data source.
            var source = strength.GetDataSourcesByTab("Loads", set.Title, null);
            Assert.Same(((StrengthAnalysisResults)set.Results).LoadCrossSectionResults, source.Items);
            Assert.Equal(strength.GetDataSources().Single().Name, source.Name);
            // With no tab id the lookup returns null rather than a default source.
            Assert.Null(strength.GetDataSourcesByTab(null, set.Title, null));
        }
    }
}
