/*
 * Converts WAMIT geometry files into FEM panel models. HalfBox writes the text of a half-box GDF,
 * and WamitElementModel places it in an element model inside a workspace so that Load converts it;
 * the result is checked for node and panel counts and for hydrostatics against the closed form of
 * a box. Direct converter calls check the identification and date cards, triangle output from
 * coincident vertices, and each failure reason, which the element model must also report as a
 * validation error.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.HydroD.Hydrostatics;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using MELVENIX.Sesam.Commons.IO.Hydro.WamitFiles;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    public class WamitElementModelTests : IDisposable
    {
        // Half of a box hull 10 m long (x 0..10), 4 m wide, from z = -2 to 1: the y >= 0 half, symmetric about y = 0 (ISY = 1),
        // its panels' vertices counterclockwise seen from the fluid, as WAMIT numbers them.
        private const double L = 10, B = 4, Keel = -2, Deck = 1;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "wamit188_" + Guid.NewGuid().ToString("N"));

        public WamitElementModelTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        private static string HalfBox()
        {
            // Corners 1 to 4 lie on the keel and 5 to 8 on the deck.
            var corners = new[,] { { 0, 0, Keel }, { L, 0, Keel }, { L, B / 2, Keel }, { 0, B / 2, Keel }, { 0, 0, Deck }, { L, 0, Deck }, { L, B / 2, Deck }, { 0, B / 2, Deck } };
            // The five faces are keel, deck, the x = L end, the y = B/2 side and the x = 0 end; y
            // = 0 has no face because it is the symmetry plane.
            var faces = new[] { new[] { 1, 4, 3, 2 }, new[] { 5, 6, 7, 8 }, new[] { 2, 3, 7, 6 }, new[] { 3, 4, 8, 7 }, new[] { 4, 1, 5, 8 } };
            var gdf = new StringBuilder("half box\n 1.0  9.80665   ULEN GRAV\n 0  1   ISX ISY\n 5\n");
            foreach (var vertex in faces.SelectMany(f => f))
                gdf.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", corners[vertex - 1, 0], corners[vertex - 1, 1], corners[vertex - 1, 2]));
            return gdf.ToString();
        }

        private ElementModel WamitElementModel(string gdfName, string gdf)
        {
            var path = Path.Combine(folder, gdfName);
            File.WriteAllText(path, gdf);
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            var model = new ElementModel { Name = "Hull" };
            ((ICompositeConcept)new ModelsFolder(workspace, "Models")).Add(model);
            ((IWorkspace)workspace).InitializeWorkspace(new LoadingConditionTests.MessagesOnly());
            model.SourceType = ElementModelSourceType.OtherFileFormats;
            model.OtherFormatFileName = path;
            return model;
        }

        // The element model converts into its folder of the workspace, whose path the concept core builds with backslashes:
        // under Mono this test runs with MONO_IOMAP=all.
        [Fact]
        public void AGdfHalfBoxIsConvertedToTheWholeBoxThatTheElementModelLoadsAndTheHydrostaticsFloat()
        {
            var model = WamitElementModel("box.gdf", HalfBox());
            model.Load();

            // The five panels and their mirror images about y = 0 close the box: 10 panels on 12 corners, those on y = 0
            // shared by both halves.
            var fem = Assert.Single(Directory.GetFiles(folder, "T7305.FEM", SearchOption.AllDirectories));
            Assert.EndsWith("T7305.FEM", model.FileName);
            var hull = model.GetModel().TopLevelSuperElement;
            Assert.Equal(7305, hull.SuperElementTypeNumber);
            Assert.Equal(12, hull.Nodes.Count);
            Assert.Equal(10, hull.Elements.OfType<GALDALOR.Sesam.Commons.ElementModel.Panel>().Count());

            // 227's hydrostatics of the written file at a 2 m draught: the closed form of the whole box.
            var file = Path.Combine(Path.GetDirectoryName(fem), "box.xml");
            // The first run writes a load case for the panel model at waterline 0; mass and centre
            // of gravity are then put into that file and a second run computes the results.
            Assert.Equal(ExitCode.LoadCaseGenerated, new Program().Execute(new[] { "-loadcase=" + file, "-panelModel=T7305.FEM", "-waterline=0m" }));
            var lc = Program.ReadLoadCase(file);
            // 82000 kg is the 80 m3 of displaced volume (10 x 4 x 2) times 1025 kg/m3.
            lc.DryMass = 82000 * Mass.Kilogram;
            lc.DryCenterOfGravity = new Point3D(5, 0, -0.5).ToPosition3D(Length.Metre);
            Program.SaveLoadCase(lc, file);
            Assert.Equal(ExitCode.Ok, new Program().Execute(new[] { "-loadcase=" + file }));
            lc = Program.ReadLoadCase(file);
            lc.Initialize();
            var r = lc.GetResults();
            var draft = -Keel;
            Assert.Equal(L * B * draft, r.DisplacementVolume.ConvertTo(Volume.CubicMetre), 6);
            Assert.Equal(L / 2, r.CenterOfBuoyancy.X.ConvertTo(Length.Metre), 6);
            Assert.Equal(0, r.CenterOfBuoyancy.Y.ConvertTo(Length.Metre), 6);
            Assert.Equal(-draft / 2, r.CenterOfBuoyancy.Z.ConvertTo(Length.Metre), 6);
            Assert.Equal(L * B, r.WaterlineArea.ConvertTo(Area.SquareMetre), 6);
            // GM = KB + BM - KG with BM = L B^3 / 12 / V.
            Assert.Equal(-1 + L * B * B * B / 12 / (L * B * draft) + 0.5, r.TransverseMetacentricHeight.ConvertTo(Length.Metre), 6);
        }

        [Fact]
        public void TheFemFileIsIdentifiedDatedAndAPanelWithTwoCoincidentVerticesIsATriangle()
        {
            // One panel whose second and third vertices coincide, expected back as a three-node
            // element.
            File.WriteAllText(Path.Combine(folder, "tri.gdf"), "one panel\n1 9.81\n0 0\n1\n0 0 0\n1 0 0\n1 0 0\n0 1 0\n");
            var fem = Path.Combine(folder, "T7305.FEM");

            var (outcome, _) = WamitToFemConverter.ConvertWamitFileToFem(new WamitToFemConverterInput
            {
                WamitSourceFilePath = Path.Combine(folder, "tri.gdf"),
                OutputFilePath = fem,
                SuperelementTypeNumber = 7305,
                ForceCreate = true,
                DateData = new DateData("14-DEC-2026", "13:30:00", "HydroD", "1.0", "vm", "6.8", "user", "domain")
            });

            Assert.Equal(WamitToFemConverter.ConversionOutcome.Success, outcome);
            using var reader = new SifReader(File.OpenRead(fem));
            var cards = Enumerable.Range(0, 100).Select(_ => reader.ReadCard()).TakeWhile(c => c != null).ToList();
            // The first card carries 7305, the superelement type number requested.
            Assert.Equal(new double[] { 1, 7305, 3 }, cards[0].Data.Take(3));
            // The date and time from DateData appear in the second card's text.
            Assert.Contains("DATE:     14-DEC-2026         TIME:         13:30:00", Assert.IsType<SifTextCard>(cards[1]).Text);
            Assert.Equal(3, cards.Count(c => c.Ident == "GNODE"));
            // GELMNT1 is expected as type 25 with nodes 1, 2 and 3.
            Assert.Equal(new double[] { 1, 1, 25, 0, 1, 2, 3 }, cards.Single(c => c.Ident == "GELMNT1").Data.Take(7));
        }

        [Theory]
        [InlineData("box.gdf", 7, "0 1 O", "line 7 is malformed")]
        [InlineData("box.gdf", 24, null, "too few vertices: 5 panels need 20, the file gives 19")]
        [InlineData("box.fdf", 0, null, "the layout of an .FDF file is not known")]
        public void AnUnreadableWamitFileFailsWithItsReasonAndTheElementModelShowsIt(string name, int line, string replacement, string reason)
        {
            // The half box with a vertex line spoilt or dropped, or named as a free-surface file.
            var lines = HalfBox().Split('\n').ToList();
            // A line number with no replacement drops that GDF line and one with a replacement
            // overwrites it; 0 leaves the text as it is, so only the .fdf extension differs.
            if (line > 0 && replacement == null)
                lines.RemoveAt(line - 1);
            else if (line > 0)
                lines[line - 1] = replacement;
            // The seventh text line is a vertex spoilt by the letter O; dropping the 24th leaves
            // 19 vertices for 5 panels.
            var gdf = string.Join("\n", lines);
            File.WriteAllText(Path.Combine(folder, "direct_" + name), gdf);

            var (outcome, message) = WamitToFemConverter.ConvertWamitFileToFem(new WamitToFemConverterInput
            {
                WamitSourceFilePath = Path.Combine(folder, "direct_" + name),
                OutputFilePath = Path.Combine(folder, "T7305.FEM"),
                ForceCreate = true
            });
            Assert.Equal(WamitToFemConverter.ConversionOutcome.Failure, outcome);
            Assert.Contains(reason, message);
            // A failed conversion must leave no FEM file behind.
            Assert.False(File.Exists(Path.Combine(folder, "T7305.FEM")));

            var model = WamitElementModel(name, gdf);
            Assert.Null(model.FileName);
            // Through the element model the failure leaves FileName null and shows as a single
            // error keyed on OtherFormatFileName.
            Assert.Equal("OtherFileSourceWrongFormat", Assert.Single(model.GetErrors()[nameof(ElementModel.OtherFormatFileName)]).ErrorMessage);
        }
    }
}
