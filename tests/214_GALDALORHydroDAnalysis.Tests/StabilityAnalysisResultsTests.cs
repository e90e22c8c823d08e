/*
 * Runs the stability analysis task directly on a box hull written to a temporary card file and
 * checks what comes out. The checks cover load case results and their rows, righting arms against
 * hand-worked hydrostatics, wind heeling arms and their crossing with the righting arm, rule
 * checks with a coded criterion and with a user-chosen one, and deck edge heights from a deck in a
 * hydro model. Each test builds a load case on the file, gets an execution context from a
 * RunAnalysis, executes a StabilityAnalysisTask on it, and passes the context to
 * ExecutionCompleted, after which the analysis's Results hold one load case result. Dispose
 * removes the folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Xunit;
using HeelRow = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults;

namespace GALDALOR.HydroD.Analysis.Tests
{
    public class StabilityAnalysisResultsTests : IDisposable
    {
        // A box hull 10 m long, 4 m wide, from z = -2 to 1 (six panels of the hydro pressure load case).
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sar214_" + Guid.NewGuid().ToString("N"));

        public StabilityAnalysisResultsTests()
        {
            Directory.CreateDirectory(folder);
            // Keel at z = -2 and deck at z = 1, so a 2 m draught puts the waterline at z = 0 with
            // 1 m of freeboard.
            var corners = new[,] { { 0, -2, -2 }, { 10, -2, -2 }, { 10, 2, -2 }, { 0, 2, -2 }, { 0, -2, 1 }, { 10, -2, 1 }, { 10, 2, 1 }, { 0, 2, 1 } };
            // Faces use 1-based corner numbers ordered so that the right-hand normal points
            // outwards; the side 1, 2, 6, 5, for example, gets a normal along -y.
            var faces = new[] { new[] { 1, 4, 3, 2 }, new[] { 5, 6, 7, 8 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 4, 8, 7 }, new[] { 4, 1, 5, 8 } };
            var fem = new StringBuilder(Card("IDENT", 1, 1, 3));
            for (int i = 0; i < 8; i++)
                fem.Append(Card("GNODE", i + 1, i + 1, 6, 123456)).Append(Card("GCOORD", i + 1, corners[i, 0], corners[i, 1], corners[i, 2]));
            for (int i = 0; i < faces.Length; i++)
                fem.Append(Card("GELMNT1", 100 + i, i + 1, 24, 0, faces[i][0], faces[i][1], faces[i][2], faces[i][3]))
                   .Append(Card("BEUSLO", 1, 3, 0, 0, i + 1, 1, 0, 1, 1.0));
            File.WriteAllText(Path.Combine(folder, "BoxT1.FEM"), fem.ToString());
        }

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Writes one fixed-column card: an 8-character name field, then exponent fields 16
        /// characters wide, four to a line, with continuation lines indented 8 spaces.
        /// </summary>
        private static string Card(string ident, params double[] fields)
        {
            var text = new StringBuilder(ident.PadRight(8));
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0 && i % 4 == 0)
                    text.AppendLine().Append(new string(' ', 8));
                text.Append(fields[i].ToString("E8", CultureInfo.InvariantCulture).PadLeft(16));
            }
            return text.AppendLine().ToString();
        }

        [Fact]
        public void LoadCaseResultsCarryTheAnalysisRowsWindHeelingAndAnalyzedPosition()
        {
            // The panel model's file is given as a bare name, with Directory pointing at the test
            // folder; the waterline and heel are set beforehand rather than computed.
            var loadCase = new LoadCase
            {
                Id = "LC1", Name = "LC1", Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" },
                WaterlineZ = -0.5 * Length.Metre, Heel = 2 * Angle.Degree, DryMass = 82000 * Mass.Kilogram
            };
            loadCase.Initialize();
            // Null is returned while no analysis context refers to this load case; the context
            // built next, with LoadCase set to it, is what the second call builds from.
            Assert.Null(StabilityAnalysisLoadCaseResults.CreateStabilityAnalysisLoadCaseResults(loadCase));

            var context = new StabilityAnalysisContext
            {
                Name = "Stab1", InitialConditionChoice = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisInitialCondition.Equilibrium,
                HeelingForces = new System.Collections.Generic.List<HeelingForceContext> { new HeelingForceContext { WindHeelingMomentsContext = new UserDefinedWindHeelingMomentsContext() } },
                LoadCase = loadCase
            };
            // One heel row and one wind moment, both at 10 degrees, are added to the context by
            // hand instead of by running the task.
            context.Results.Add(new HeelRow { RotationAngle = 10 * Angle.Degree, RightingArm = 0.3 * Length.Metre });
            context.WindHeelingResults.Add(new HeelingMomentResult { AngleOfRotation = 10 * Angle.Degree, HeelingMoment = 5000 * Torque.NewtonMetre });

            var results = new StabilityAnalysisResults();
            results.LoadCaseResults.Add(StabilityAnalysisLoadCaseResults.CreateStabilityAnalysisLoadCaseResults(loadCase));
            var r = results.LoadCaseResults.Single();

            Assert.Equal("LC1", r.Id);
            Assert.Equal(StabilityAnalysisInitialCondition.Equilibrium, r.InitialConditionChoice);
            var row = r.Results.Single();
            Assert.Equal(10, row.RotationAngle.ConvertTo(Angle.Degree), 9);
            Assert.Equal(0.3, row.RightingArm.ConvertTo(Length.Metre), 9);
            // ToGzResults carries the righting arm over unchanged.
            Assert.Equal(0.3, r.Results.Single().ToGzResults().RightingArm.ConvertTo(Length.Metre), 9);
            var wind = r.WindHeelingResults.Single();
            // Each wind result points back to the load case result that holds it.
            Assert.Same(r, wind.ParentLoadCaseResult);
            Assert.Equal(5000, wind.HeelingMoment.ConvertTo(Torque.NewtonMetre), 6);
            Assert.Equal(context.WindHeelingMoments.Single().Method, r.WindHeelingMomentMethod.Single());
            // The analyzed position is the load case's evaluated floating position.
            Assert.Equal(2, r.Heel.ConvertTo(Angle.Degree), 6);
            Assert.Equal(-0.5, r.WaterlineZ.ConvertTo(Length.Metre), 6);
        }

        [Fact]
        public void AStabilityAnalysisOfTheBoxGivesItsRightingArmsAtTheHeelAngles()
        {
            // Draft 2 m, KG 1.5 m: GM = 1 + 4/6 - 1.5 = 1/6 m, so GZ = GM sin(heel) at small angles (turning back
            // against a right-hand positive heel).
            var heelAngles = new GALDALOR.HydroD.HydroModeling.HeelAngles();
            // From 0 to 2 degrees in 1 degree steps, giving the three rows 0, 1 and 2 checked
            // below.
            heelAngles.Items.Add(new GALDALOR.HydroD.HydroModeling.HeelAngleInterval(0 * Angle.Degree, 2 * Angle.Degree, 1 * Angle.Degree));
            var analysis = new RunAnalysis(folder) { HeelAngles = heelAngles, FreeTrim = true };
            // 82 t with its centre of gravity at z = -0.5, which is 1.5 m above the keel at z =
            // -2; x = 5 m is midlength, so the box floats without trim.
            var loadCase = new LoadCase
            {
                Id = "LC1-", Name = "LC1-", Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" },
                DryMass = 82000 * Mass.Kilogram, DryCenterOfGravity = new Point3D(5, 0, -0.5).ToPosition3D(Length.Metre)
            };
            // Passing the load case as both LoadCase and Intact makes it an intact case, which the
            // rule context below confirms.
            var context = analysis.GetExecutionContext(new StabilityAnalysisLoadCase { LoadCase = loadCase, Intact = loadCase }, true);
            var task = new StabilityAnalysisTask();
            task.Execute(new GALDALOR.BRIX.TaskExecution.ExecutionModel.Scope(task, context), context);

            // ExecutionCompleted takes a collection of contexts, and one context gives one load
            // case result.
            analysis.Completed(new CompositeMessageContext<StabilityAnalysisContext> { context });
            var loadCaseResults = analysis.Results.LoadCaseResults.Single();
            var rows = loadCaseResults.Results;
            Assert.Same(rows, analysis.GetDataSourcesByTab("Results", "LC1-", null).Items);
            Assert.Equal(new[] { 0.0, 1, 2 }, rows.Select(r => Math.Round(r.RotationAngle.ConvertTo(Angle.Degree), 6)));
            foreach (var row in rows)
                Assert.Equal(-Math.Sin(row.RotationAngle.ConvertTo(Angle.Radian)) / 6, row.RightingArm.ConvertTo(Length.Metre), 4);

            // The rule check reads the rows as the rules do: GM, and GZ restoring a positive heel.
            var ruleContext = StabilityRuleCheck.CreateLoadCaseContext(new StabilityAnalysisLoadCase { LoadCase = loadCase, Intact = loadCase }, loadCaseResults);
            Assert.False(ruleContext.StabilityAnalysis.IsDamagedLoadCase);
            // GM reads as 1/6 = 0.167 m to 3 decimals, and the curve at 2 degrees gives
            // +sin(2°)/6, the sign turned round from the rows' negative arms.
            Assert.Equal(1.0 / 6, ruleContext.StabilityAnalysis.MetacentricHeight, 3);
            Assert.Equal(Math.Sin(2 * Math.PI / 180) / 6, ruleContext.StabilityAnalysis.RightingArmCurve.GetValue(2), 4);
            var rule = new GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRule { RuleId = "GM" };
            // MinimumGm requires 0.2 m, which is above the box's 1/6 m, so the judgement below
            // must fail.
            rule.AddCriterion<MinimumGm>();
            var ruleCheck = new StabilityRuleCheck
            {
                IntactStabilityRule = new StabilityRule { CriteriaSource = CriteriaSource.PredefinedCriteria, CriteriaList = new StabilityCriteriaList(rule) }
            };
            // The judged result names the rule check's intact rule, not the core rule passed in.
            var judged = ruleCheck.EvaluateLoadCase(ruleContext, loadCaseResults, rule);
            Assert.Same(ruleCheck.IntactStabilityRule.Value, judged.Rule);
            Assert.False(judged.AreStabilityCriteriaFulfilled);
        }

        [Fact]
        public void AWindHeelingMomentOfTheModelGivesEachHeelRowItsArmAndMeetsTheRightingArm()
        {
            // The box above with a constant user-defined wind heeling moment of 0.02 m x 82000 kg x g (rotation axis x): by
            // hand the wall-sided arm sin(heel) (1/6 + tan^2(heel)/3) is 0.02 m at 6.71 degrees.
            var moment = 0.02 * 82000 * 9.80665 * Torque.NewtonMetre;
            var heelingForceModel = new GALDALOR.HydroD.HydroModeling.HeelingForceModel { Name = "Wind" };
            var wind = new GALDALOR.HydroD.HydroModeling.UserDefinedWindHeelingMoments(heelingForceModel, "UserWind")
            {
                Type = GALDALOR.HydroD.HydroModeling.UserDefinedWindHeelingMomentsType.Azimuth
            };
            var table = new GALDALOR.HydroD.HydroModeling.UserDefinedWindHeelingMomentTable(wind, "Azimuth0") { RotationAxisAzimuthAngle = 0 * Angle.Degree };
            wind.WaterlineZs.Add(-1 * Length.Metre);
            wind.WaterlineZs.Add(1 * Length.Metre);
            wind.HeelAngles.Add(0 * Angle.Degree);
            wind.HeelAngles.Add(20 * Angle.Degree);
            // Waterlines down, heel angles across (the table takes the lists' sizes once it is in a workspace).
            table.ItemsAzimuth.AddRow();
            table.ItemsAzimuth.AddRow();
            table.ItemsAzimuth.AddColumn();
            table.ItemsAzimuth.AddColumn();
            // All four entries hold the same moment, so any lookup inside the -1 to 1 m waterlines
            // and the 0 to 20 degree heels gives that moment, as the check at 3 degrees below
            // shows.
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                    table.ItemsAzimuth[i][j] = moment;

            var heelAngles = new GALDALOR.HydroD.HydroModeling.HeelAngles();
            // Heel rows run every 2 degrees from 0 to 10, six in all, while the wind is evaluated
            // separately at 0, 5 and 10 degrees, giving the three wind results checked later.
            heelAngles.Items.Add(new GALDALOR.HydroD.HydroModeling.HeelAngleInterval(0 * Angle.Degree, 10 * Angle.Degree, 2 * Angle.Degree));
            var windAngles = new GALDALOR.HydroD.HydroModeling.HeelAngles();
            windAngles.Items.Add(new GALDALOR.HydroD.HydroModeling.HeelAngleInterval(0 * Angle.Degree, 10 * Angle.Degree, 5 * Angle.Degree));
            var analysis = new RunAnalysis(folder) { HeelAngles = heelAngles, FreeTrim = true, HeelingForceModel = heelingForceModel, HeelingForceAngles = windAngles };
            var loadCase = new LoadCase
            {
                Id = "LC1", Name = "LC1", Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" },
                DryMass = 82000 * Mass.Kilogram, DryCenterOfGravity = new Point3D(5, 0, -0.5).ToPosition3D(Length.Metre)
            };
            var context = analysis.GetExecutionContext(new StabilityAnalysisLoadCase { LoadCase = loadCase, Intact = loadCase }, true);
            Assert.Equal(new[] { 0.0, 5, 10 }, context.WindHeelAngles.Select(a => Math.Round(a.ConvertTo(Angle.Degree), 6)));
            var heelingForce = Assert.Single(context.HeelingForces);
            Assert.Equal(moment.ConvertTo(Torque.NewtonMetre), ((UserDefinedWindHeelingMomentsContext)heelingForce.WindHeelingMomentsContext)
                .Calculate(0 * Angle.Degree, 0 * Length.Metre, 3 * Angle.Degree).ConvertTo(Torque.NewtonMetre), 6);
            // The wind's structure model is the hull (the model's element model, which the heeling force model reads from file).
            heelingForce.StructureModel = new StructureModel(loadCase.PanelModel.GetModel());
            var task = new StabilityAnalysisTask();
            task.Execute(new GALDALOR.BRIX.TaskExecution.ExecutionModel.Scope(task, context), context);
            analysis.Completed(new CompositeMessageContext<StabilityAnalysisContext> { context });

            var results = analysis.Results.LoadCaseResults.Single();
            Assert.Equal(3, results.WindHeelingResults.Count);
            Assert.All(results.Results, r => Assert.Equal(0.02, r.HeelingArm.ConvertTo(Length.Metre), 4));
            // The constant 0.02 m arm crosses the rising righting arm once: at 6.71 degrees sin =
            // 0.1169 and tan² = 0.0138, so 0.1169 x (0.1667 + 0.0046) = 0.0200 m.
            Assert.Equal(6.7, Assert.Single(results.MomentInterceptions).ConvertTo(Angle.Degree), 1);
        }

        [Fact]
        public void AUserDefinedRuleJudgesTheBoxByTheChosenLibraryCriteriaWithItsParameterValues()
        {
            // The box's GM is 1/6 m: a required GM of 0.2 m fails it, 0.1 m passes it.
            var heelAngles = new GALDALOR.HydroD.HydroModeling.HeelAngles();
            heelAngles.Items.Add(new GALDALOR.HydroD.HydroModeling.HeelAngleInterval(0 * Angle.Degree, 2 * Angle.Degree, 1 * Angle.Degree));
            var analysis = new RunAnalysis(folder) { HeelAngles = heelAngles, FreeTrim = true };
            var loadCase = new LoadCase
            {
                Id = "LC1", Name = "LC1", Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" },
                DryMass = 82000 * Mass.Kilogram, DryCenterOfGravity = new Point3D(5, 0, -0.5).ToPosition3D(Length.Metre)
            };
            var stabilityLoadCase = new StabilityAnalysisLoadCase { LoadCase = loadCase, Intact = loadCase };
            var context = analysis.GetExecutionContext(stabilityLoadCase, true);
            var task = new StabilityAnalysisTask();
            task.Execute(new GALDALOR.BRIX.TaskExecution.ExecutionModel.Scope(task, context), context);
            analysis.Completed(new CompositeMessageContext<StabilityAnalysisContext> { context });
            var loadCaseResults = analysis.Results.LoadCaseResults.Single();

            // Custom criteria are picked by library and criterion name rather than by a coded
            // definition; the reference text reaches RuleReference unchanged.
            var userRule = new StabilityRule { Name = "MyRule", CriteriaSource = CriteriaSource.CustomCriteria, StabilityRuleReference = "Owner's rule 1" };
            userRule.StabilityCriteria.Add(new StabilityCriterion("IMOGeneralRule", "CheckInitialMetacentricHeight"));
            // The parameter is tied to its criterion by the criterion's name and carries a unit of
            // metres.
            var requiredGm = new StabilityCriterionParameter(GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Parameters.ParameterSelctor.P19, "CheckInitialMetacentricHeight") { ParameterValue = 0.2 };
            userRule.StabilityCriterionParameters.Add(requiredGm);
            Assert.Equal("m", requiredGm.Unit);
            Assert.Equal("Owner's rule 1", userRule.RuleReference);
            var ruleCheck = new StabilityRuleCheck { IntactStabilityRule = userRule };

            // Rebuilds the rule and reads the parameter values afresh on every call, so a changed
            // ParameterValue shows in the next judgement; it returns the single criterion result.
            GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.IStabilityCriterionResult Judge()
            {
                var rule = userRule.GetStabilityRule();
                Assert.Equal("MyRule", rule.RuleId);
                var ruleContext = StabilityRuleCheck.CreateLoadCaseContext(stabilityLoadCase, loadCaseResults);
                // The rule context carries the user's parameter values into the criterion
                // evaluation.
                ruleContext.CriterionParameterValues = userRule.GetCriterionParameterValues();
                var judged = ruleCheck.EvaluateLoadCase(ruleContext, loadCaseResults, rule);
                Assert.Same(userRule, judged.Rule);
                return Assert.Single(rule.EvaluateCriteria(ruleContext));
            }

            var failed = Judge();
            Assert.Equal(GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.ComparisonResult.Bad, failed.CriterionResult);
            // The required value reported is the parameter's 0.2 m, so the computed 0.167 m falls
            // short.
            Assert.Equal(0.2, failed.RequiredValue.Value.Value, 9);
            requiredGm.ParameterValue = 0.1;
            // With the parameter lowered to 0.1 m, the same GM of 0.167 m now passes.
            Assert.Equal(GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.ComparisonResult.Good, Judge().CriterionResult);
        }

        [Fact]
        public void TheDeckOfTheHydroModelGivesTheAnalysisItsEdgeAndTheDeckImmersionAngle()
        {
            // The box's deck (z = 1) meets its sides along its four top edges. Floating at draught 2 m (waterline z = 0,
            // freeboard 1 m) the lowest deck edge stands (1 cos(heel) - 2 sin(heel)) m above the water while the box is
            // wall-sided, and dips at atan(1/2) = 26.57 degrees.
            var workspace = new GALDALOR.Sesam.Commons.ConceptCore.Workspace { Name = "WS" };
            ((GALDALOR.Sesam.Commons.ApplicationCore.IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            var hydro = new GALDALOR.HydroD.HydroModeling.HydroModel(new GALDALOR.HydroD.HydroModeling.HydroModelsFolder(workspace, "HydroModels"), "Hydro");
            var box = new GALDALOR.HydroD.HydroModeling.ElementModel { Name = "Box", FileName = Path.Combine(folder, "BoxT1.FEM") };
            ((GALDALOR.Sesam.Commons.ApplicationCore.ICompositeConcept)new GALDALOR.HydroD.HydroModeling.ModelsFolder(workspace, "Models")).Add(box);
            new GALDALOR.HydroD.HydroModeling.PanelModel(hydro, "Panels") { ElementModel = box };
            // MinimumZ and DeckHeightLowerLimit are both -10 m, below the hull's lowest point at z
            // = -2.
            var deck = new GALDALOR.HydroD.HydroModeling.Deck(hydro, "Deck") { MinimumZ = -10 * Length.Metre, DeckHeightLowerLimit = -10 * Length.Metre };
            ((GALDALOR.Sesam.Commons.ApplicationCore.IWorkspace)workspace).InitializeWorkspace(new MessagesAndRendering());
            box.Load();

            var heelAngles = new GALDALOR.HydroD.HydroModeling.HeelAngles();
            // From 0 to 30 degrees in 1 degree steps, passing the deck immersion angle of 26.57
            // degrees.
            heelAngles.Items.Add(new GALDALOR.HydroD.HydroModeling.HeelAngleInterval(0 * Angle.Degree, 30 * Angle.Degree, 1 * Angle.Degree));
            // Setting HydroModel is what brings the deck into the context; the load case itself
            // names only the panel file.
            var analysis = new RunAnalysis(folder) { HeelAngles = heelAngles, FreeTrim = true, HydroModel = hydro };
            // The centre of gravity is at z = -1.5 this time, 0.5 m above the keel.
            var loadCase = new LoadCase
            {
                Id = "LC1", Name = "LC1", Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" },
                DryMass = 82000 * Mass.Kilogram, DryCenterOfGravity = new Point3D(5, 0, -1.5).ToPosition3D(Length.Metre)
            };
            var stabilityLoadCase = new StabilityAnalysisLoadCase { LoadCase = loadCase, Intact = loadCase };
            var context = analysis.GetExecutionContext(stabilityLoadCase, true);
            // Points are formatted to at most three decimals, made distinct and sorted ordinally,
            // which leaves the four top corners whatever order or repetition the list had.
            Assert.Equal(new[] { "0,-2,1", "0,2,1", "10,-2,1", "10,2,1" },
                context.DeckEdgePoints.Select(p => $"{p.X:0.###},{p.Y:0.###},{p.Z:0.###}").Distinct().OrderBy(p => p, StringComparer.Ordinal));
            // The context holds exactly as many points as the deck's own list.
            Assert.Equal(context.DeckEdgePoints.Count, deck.DeckEdgePoints.Count);

            var task = new StabilityAnalysisTask();
            task.Execute(new GALDALOR.BRIX.TaskExecution.ExecutionModel.Scope(task, context), context);
            analysis.Completed(new CompositeMessageContext<StabilityAnalysisContext> { context });
            var loadCaseResults = analysis.Results.LoadCaseResults.Single();
            // Rows from 26 degrees on are left out because the edge dips at 26.57 degrees; at 10
            // degrees, for example, the height is 0.985 - 0.347 = 0.637 m.
            foreach (var row in loadCaseResults.Results.Where(r => r.RotationAngle.ConvertTo(Angle.Degree) < 26))
            {
                var heel = row.RotationAngle.ConvertTo(Angle.Radian);
                Assert.Equal(Math.Cos(heel) - 2 * Math.Sin(heel), row.DeckHeight.ConvertTo(Length.Metre), 3);
            }
            var rulesInput = StabilityRuleCheck.CreateLoadCaseContext(stabilityLoadCase, loadCaseResults).StabilityAnalysis;
            // The crossing of height 0 is searched from the equilibrium angle up to 180 degrees
            // and lands at atan(1/2) = 26.57 degrees, checked to one decimal.
            Assert.Equal(Math.Atan(0.5) * 180 / Math.PI, rulesInput.DeckHeightCurve.GetHeightCrossing(0, rulesInput.EquilibriumInclinationAngle, 180), 1);
        }

        private class MessagesAndRendering : GALDALOR.Commons.ComponentModel.IContainerFacade
        {
            // Its messages and the rendering service publishing on them (the deck is drawn once it is updated).
            private readonly GALDALOR.Sesam.Commons.ApplicationCore.EventAggregator messages = new GALDALOR.Sesam.Commons.ApplicationCore.EventAggregator();
            /// <summary>
            /// Returns the shared aggregator when T accepts it, otherwise a fresh rendering service
            /// on those messages cast to T, which is null for any other type; every other lookup
            /// returns null.
            /// </summary>
            public T Resolve<T>() where T : class => messages as T ?? new GALDALOR.Sesam.Commons.ConceptCore.RenderingService(messages) as T;
            public object Resolve(Type interfaceType) => null;
            public T TryResolve<T>() where T : class => null;
            public object TryResolve(Type interfaceType) => null;
            public T Resolve<T>(object serviceLifeTimeID) where T : class => null;
            public object Resolve(Type interfaceType, object serviceLifeTimeID) => null;
            public T TryResolve<T>(object serviceLifeTimeID) where T : class => null;
            public object TryResolve(Type interfaceType, object serviceLifeTimeID) => null;
            public void ReleaseServiceLifeTimeScope(object serviceLifeTimeID) { }
        }

        // The analysis as the program completes its execution, in a workspace in the test's folder (where it writes its results).
        private class RunAnalysis : StabilityAnalysis
        {
            public RunAnalysis(string folder) : base(new AnalysesFolder(Workspace(folder), "Analyses"), "Stab1") { }

            /// <summary>
            /// The workspace is given only a file name in the test folder and is never initialized.
            /// </summary>
            private static GALDALOR.Sesam.Commons.ConceptCore.Workspace Workspace(string folder)
            {
                var workspace = new GALDALOR.Sesam.Commons.ConceptCore.Workspace { Name = "WS" };
                ((GALDALOR.Sesam.Commons.ApplicationCore.IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
                return workspace;
            }

            /// <summary>
            /// Exposes the protected ExecutionCompleted so a test can hand it the context after
            /// running the task itself.
            /// </summary>
            public void Completed(object context) => ExecutionCompleted(context);
        }

        // A criterion asking for a metacentric height of at least 0.2 m.
        private class MinimumGm : GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityCriterionDefinition
        {
            protected override GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.IStabilityCriterionResult Evaluate(
                GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.IStabilityCriterion criterion, GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.IStabilityRuleContext context)
            {
                // The computed GM comes from the rule context built from the load case results,
                // while the required 0.2 m is fixed in this criterion.
                criterion.SetComputedValue("GM", context.StabilityAnalysis.MetacentricHeight, "Length");
                criterion.SetRequiredValue("GM", 0.2, "Length");
                // The comparison grades Good when its first value is at least its second and Bad
                // otherwise; the criterion object itself is returned as the result.
                criterion.Result("GM >= 0.2 m", (a, b) => a >= b ? GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.ComparisonResult.Good : GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.ComparisonResult.Bad);
                return (GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.IStabilityCriterionResult)criterion;
            }
        }
    }
}
