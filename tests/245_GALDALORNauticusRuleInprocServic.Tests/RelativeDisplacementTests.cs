using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CrossSection.Commands;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
using OBBEBEX.Sesam.Sif.Decoder;
using Xunit;

namespace GALDALOR.Nauticus.RuleInprocService.Tests
{
    public class RelativeDisplacementTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "reldisp-" + Guid.NewGuid().ToString("N"));

        public RelativeDisplacementTests() => Directory.CreateDirectory(_folder);

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// A result file (metres) with nodes at the bulkhead (x 0), the aft frame (x -2) and the forward frame (x 2) on the
        /// stiffener's line (y 2, z 1), one node off it, and two result cases of transverse (y) displacements.
        /// </summary>
        private string WriteResultFile()
        {
            var path = Path.Combine(_folder, "R1.SIF");
            using (var writer = new SifWriter(File.Create(path)))
            {
                writer.WriteCard("IDENT", new double[] { 1, 1, 3, 0 });
                double[][] nodes = { new double[] { 1, 0, 2, 1 }, new double[] { 2, -2, 2, 1 }, new double[] { 3, 2, 2, 1 }, new double[] { 4, 0, 5, 1 } };
                foreach (var n in nodes)
                    writer.WriteCard("GCOORD", n);
                writer.WriteTextCard("TDRESREF", new List<string> { "LC_h1" }, new double[] { 4, 1, 100, 0 }, false);
                writer.WriteTextCard("TDRESREF", new List<string> { "LC_h2" }, new double[] { 4, 2, 100, 0 }, false);
                double[,] dy = { { 0.001, 0.004, -0.002, 0.5 }, { 0, 0.002, 0.001, 0.5 } };
                for (int c = 0; c < 2; c++)
                    for (int n = 0; n < 4; n++)
                        writer.WriteCard("RVNODDIS", new[] { 10, c + 1, n + 1, 1, 0.3, dy[c, n], 0, 0, 0, 0 });
                writer.WriteIend();
            }
            return path;
        }

        [Fact]
        public void ResultCasesOfTheFileAreListedForImport()
        {
            Assert.Equal(new[] { "LC_h1", "LC_h2" }, new SinFileResultsFacade(WriteResultFile()).LoadCases.ToArray());
        }

        /// <summary>
        /// Loading a stiffener's displacements stores, per hot spot, the frame's displacement along the web less the
        /// bulkhead's, in millimetres; an "estimated" static case is the mean of h1 and h2; unmapped conditions fail.
        /// </summary>
        [Fact]
        public void StiffenerRelativeDisplacementsAreLoadedFromTheResultFile()
        {
            var ds = new AnalysisModelDS();
            var csRow = new AnalysisModelFacade(ds).AddCrossSectionPositionRow("Pos", WriteResultFile(), "cs", "m", 10, -2, 0, 2, "cs");
            ds.CSRBulkLoadCases.AddCSRBulkLoadCasesRow("LC_h1", "LC_h2", null, null, null, null, null, null, 0, csRow, "estimated");
            var panel = new MPanel { ScriptId = "P1" };
            var stiffener = new MStiffener { ScriptId = "S1", Position = new MPoint(2000, 1000) };
            var messages = new BindingList<Message>();

            bool allLoaded;
            using (var facade = new SifToolFacade(csRow.SINFile))
                allLoaded = facade.LoadDisplacements(stiffener, panel, ds, csRow, "m", null, LoadConditionTypeEnum.CSR_B, messages);

            Assert.False(allLoaded);
            var values = ds.FeaResult.ToDictionary(r => r.rHotSpot + "/" + r.SeaState, r => r.RelativeDeflection);
            Assert.Equal(new Dictionary<string, double>
            {
                { "aft/h1", 3.0 }, { "aft/h2", 2.0 }, { "aft/static", 2.5 },
                { "fwd/h1", -3.0 }, { "fwd/h2", 1.0 }, { "fwd/static", -1.0 },
            }, values);
            Assert.Empty(messages);
        }
    }
}
