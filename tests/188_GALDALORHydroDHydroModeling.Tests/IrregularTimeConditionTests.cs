/*
 * Checks that an irregular time condition set to read from a file turns a wave elevation file into
 * plottable time/elevation samples. The condition hangs under a location in an environment folder
 * of a workspace with a file name set, which gives the folder that the stored elevation file name
 * is made relative to.
 */
using System;
using System.IO;
using System.Linq;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    public class IrregularTimeConditionTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "itc188_" + Guid.NewGuid().ToString("N"));

        public IrregularTimeConditionTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void AWaveElevationFileInTheWorkspaceGivesEverySampleAfterItsHeader()
        {
            // Four header lines, then one time/elevation pair a line; the name is kept relative to the workspace folder.
            File.WriteAllLines(Path.Combine(folder, "waves.txt"), new[] { "Wave elevation", "-", "-", "t eta", "0 0.5", "1 1.5", "2 -0.5", "3 -1.5" });
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            var location = new Location(new EnvironmentFolder(workspace, "Environment"), "Location");
            var condition = new IrregularTimeCondition(location, "Waves") { InputType = IrregularTimeConditionInputType.FromFile };
            condition.WaveElevationFileName = Path.Combine(folder, "waves.txt");

            // The condition gives one plottable data source whose items are the samples.
            var samples = condition.GetPlottableDataSources().Single().Items.Cast<IrregularTimeConditionTimeSeriesResult>().ToList();

            // The full path that was set is stored as a name relative to the workspace folder.
            Assert.Equal("waves.txt", condition.WaveElevationFileName);
            // The file's numbers are taken as seconds and metres.
            Assert.Equal(new[] { 0, 1, 2, 3.0 }, samples.Select(s => s.Time.ConvertTo(Time.Second)));
            Assert.Equal(new[] { 0.5, 1.5, -0.5, -1.5 }, samples.Select(s => s.Elevation.ConvertTo(Length.Metre)));
        }
    }
}
