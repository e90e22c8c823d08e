/*
 * Imports AVEVA hull XML samples from the test output's Data folder into a new structural part.
 * The tests then check the structural objects, panels and plates the import creates. Import
 * returns a task whose Result is true on success. AvevaCurveReader is also tested directly on
 * hand-built 2D contours: it turns segment nodes into 3D points through a Matrix3DS and a symmetry
 * transform, and it refuses a contour with an odd number of segments.
 */
using System;
using System.IO;
using System.Linq;
using GALDALOR.Commons.ImportExport.Model;
using GALDALOR.Commons.ImportExport.Tools;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using Xunit;

namespace GALDALOR.Commons.ImportExport.Tests
{
    /// <summary>
    /// AVEVA hull XML exports imported into the program's 3D model through the entry the AVEVA plugin offers.
    /// </summary>
    [Collection("Workspace")]
    public class AvevaXmlImportTests
    {
        /// <summary>
        /// The shared Workspace fixture of the collection is taken and not stored. Asking for it
        /// makes xUnit create the workspace before these tests run.
        /// </summary>
        public AvevaXmlImportTests(Workspace workspace)
        {
        }

        [Fact]
        public void Import_DeckPanelDefinedOnBothSides_GivesTheDeckAndItsMirrorWithTheirPlate()
        {
            var part = StructuralModelCommands.CreateStructuralPart("AVEVA deck");
            // The data file is found relative to the test run's base directory, so it must be
            // copied into the output folder.
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "AvevaDeck.xml");

            Assert.True(new ImportAvevaXmlEntry().Import(path, part).Result);

            var deck = part.StructuralObjects.Single(o => o.Name == "Deck 12000");
            Assert.Equal(StructuralType.Deck, deck.Type);
            // A deck defined on both sides becomes two panels, the original and its mirror. The
            // mirror's plate carries the /ref suffix.
            Assert.Equal(2, deck.Panels.Count);
            var plates = deck.Panels.SelectMany(p => p.PlateGroups).SelectMany(g => g.Plates).ToList();
            Assert.Equal(new[] { "DECK-P1", "DECK-P1/ref" }, plates.Select(p => p.Name).OrderBy(n => n));
            // Both plates are 12 mm thick, so the mirrored plate keeps the original's thickness.
            Assert.All(plates, p => Assert.Equal(12.0, p.T.ValueInMillimeter, 6));
            // After sorting by minimum Y, the first box spans Y from -4 to 0 and the other ends at
            // 4. Both reach Z 12 and X 8, so the mirror is the reflection of the original in Y =
            // 0.
            var boxes = deck.Panels.Select(p => p.GetSurfaces().Single().BoundingBox).OrderBy(b => b.MinPoint.Y).ToList();
            Assert.Equal(-4.0, boxes[0].MinPoint.Y, 6);
            Assert.Equal(0.0, boxes[0].MaxPoint.Y, 6);
            Assert.Equal(4.0, boxes[1].MaxPoint.Y, 6);
            Assert.All(boxes, b => Assert.Equal(12.0, b.MaxPoint.Z, 6));
            Assert.All(boxes, b => Assert.Equal(8.0, b.MaxPoint.X, 6));
        }

        [Fact]
        public void Import_CurvedPanel_GivesOnePanelUnderTheOuterShell()
        {
            var part = StructuralModelCommands.CreateStructuralPart("AVEVA bilge");
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "AvevaCurved.xml");

            Assert.True(new ImportAvevaXmlEntry().Import(path, part).Result);

            var shell = part.StructuralObjects.Single(o => o.Name == "Outer Shell");
            var plates = shell.Panels.SelectMany(p => p.PlateGroups).SelectMany(g => g.Plates).ToList();
            Assert.Equal(new[] { "BILGE-P1" }, plates.Select(p => p.Name));
        }

        [Fact]
        public void ReadingAHoleContourOfAnOddNumberOfSegments_IsRefused()
        {
            // Five nodes along V = 0 with empty amplitudes. The odd count is rejected when Read
            // runs, not when the reader is constructed.
            var segments = Enumerable.Range(0, 5).Select(i => new Contour2dTSegment2d
            {
                Node2d = new Contour2dTSegment2dNode2d { U = i * 100, V = 0 },
                Amplitude2d = new Contour2dTSegment2dAmplitude2d()
            }).ToArray();
            var reader = new AvevaCurveReader(segments, new Matrix3DS(), false, new SymmetryTransform(EnumUVPlane.XZ));

            Assert.Throws<ArgumentException>(() => reader.Read());
        }

        [Fact]
        public void ReadingAPlainPolygonHoleContour_GivesItsCornersAndClosesIt()
        {
            var corners = new[] { new[] { 0.0, 0.0 }, new[] { 100.0, 0.0 }, new[] { 100.0, 100.0 }, new[] { 0.0, 100.0 } };
            var segments = corners.Select(c => new Contour2dTSegment2d
            {
                Node2d = new Contour2dTSegment2dNode2d { U = c[0], V = c[1] },
                Amplitude2d = new Contour2dTSegment2dAmplitude2d()
            }).ToArray();
            var reader = new AvevaCurveReader(segments, new Matrix3DS(), false, new SymmetryTransform(EnumUVPlane.XZ));

            var points = reader.Read();

            // Four corners give five points, because Read repeats the first point at the end to
            // close the contour.
            Assert.Equal(5, points.Count);
            Assert.Equal(points[0].Point3D, points[4].Point3D);
        }
    }
}
