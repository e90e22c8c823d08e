using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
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
        private readonly string folder = Path.Combine(Path.GetTempPath(), "wadam214_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        // Runs the analysis's own execution model as Execute does, past the licence gate (which refuses here).
        private class PreparedWadamAnalysis : WadamAnalysis
        {
            public PreparedWadamAnalysis(CompositeConcept parent, string name) : base(parent, name) { }

            public void Prepare()
            {
                GetExecutionModel(out var task, out var context);
                ExecutionStarting(context);
                task.Execute(new Scope(task, context), context);
            }
        }

        [Fact]
        public void AWadamAnalysisWritesTheMassOfItsLoadingConditionIntoItsInputFile()
        {
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            var condition = new LoadingCondition { Location = new Location { Gravity = Acceleration.StandardGravity } };
            var mass = new MassModel(condition, "Mass1")
            {
                MassModelType = MassModelType.UserSpecified, UserSpecifiedMass = 1000 * Mass.Kilogram,
                UserSpecifiedCenterOfGravityX = 5 * Length.Metre, UserSpecifiedCenterOfGravityY = 0 * Length.Metre, UserSpecifiedCenterOfGravityZ = -1 * Length.Metre
            };
            var analysis = new PreparedWadamAnalysis(new AnalysesFolder(workspace, "Analyses"), "Wadam1") { LoadingCondition = condition, DataPreparation = true, ExecuteAnalysis = false };

            analysis.Prepare();

            var input = Path.Combine(analysis.GetPhysicalPath(), "WADAM1.FEM");
            Assert.Equal(new[] { input }, analysis.GetInputFiles());
            var rows = File.ReadAllLines(input).Select(l => l.Split(' ')).ToArray();
            // One body: six ADDMASS rows of its 6x6 block, surge row M, 0, 0, 0, M zG, -M yG; heave row M at (3,3), -M xG at (3,5).
            Assert.Equal(6, rows.Length);
            Assert.All(rows, r => Assert.Equal(new[] { "ADDMASS", "1" }, r.Take(2)));
            Assert.Equal(new[] { 1000.0, 0, 0, 0, -1000, 0 }, rows[0].Skip(3).Select(v => double.Parse(v, CultureInfo.InvariantCulture)));
            Assert.Equal(1000.0, double.Parse(rows[2][5], CultureInfo.InvariantCulture));
            Assert.Equal(-5000.0, double.Parse(rows[2][7], CultureInfo.InvariantCulture));
        }
    
        [Fact]
        public void ARunThatPreparesNoInputAndRunsNothingOrRunsWadamWithoutAnInputFileIsRefused()
        {
            string Error(WadamAnalysis analysis)
            {
                var results = new List<ValidationResult>();
                Validator.TryValidateProperty(analysis.ExecuteAnalysis, new ValidationContext(analysis) { MemberName = nameof(WadamAnalysis.ExecuteAnalysis) }, results);
                return results.SingleOrDefault()?.ErrorMessage;
            }

            Assert.Contains("BothOff", Error(new WadamAnalysis()));
            Assert.Contains("NoInputFiles", Error(new WadamAnalysis { ExecuteAnalysis = true }));
            Assert.Null(Error(new WadamAnalysis { DataPreparation = true, ExecuteAnalysis = true }));
        }
}
}
