/*
 * Tests reading, writing and generating section models: a PLN round trip in memory, DXF layers
 * turned into patches, slicing a triangular mesh with planes, and the revolve and half-circle
 * generators. Every Execute returns null on success or a message on failure and leaves its curves
 * in properties, so the tests check the return value first and then those properties.
 */
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    using SectionModel = GALDALOR.Sesam.Commons.ElementModel.SectionModel;

    // The section model files and generators the section model concept reads, writes and creates patches from.
    public class SectionFileTests
    {
        [Fact]
        public void ASectionModelWrittenToPlnReadsBackWithItsPatchesAndPoints()
        {
            // The name, FpX of 101 and IsSymmetric false are the values checked after reading
            // back.
            var model = new SectionModel("Barge", -1, 101, false);
            var patch = new SectionPatch("Side", SectionOrientation.WetLeft);
            var section = new Section("S1");
            section.AddPoint(new Point3D(10, 0, -5));
            section.AddPoint(new Point3D(10, 8.25, 2));
            patch.AddSection(section);
            model.AddSectionPatch(patch);

            var stream = new MemoryStream();
            var writer = new PlnFileWriter(stream);
            writer.WritePln(model);
            // Flush pushes the buffered text into the stream before ToArray copies its bytes for
            // the reader.
            writer.Flush();
            var read = SectionModel.Load(new PlnFileReader(new MemoryStream(stream.ToArray())));

            Assert.Equal("Barge", read.Name);
            Assert.Equal(101, read.FpX);
            Assert.False(read.IsSymmetric);
            var readPatch = Assert.Single(read.SectionPatches);
            Assert.Equal(SectionOrientation.WetLeft, readPatch.Orientation);
            Assert.Equal(new[] { 10, 8.25, 2 }, new[] { readPatch.Sections[0].Points[1].X, readPatch.Sections[0].Points[1].Y, readPatch.Sections[0].Points[1].Z });
            // The points run from y = 0 to y = 8.25, so the box is 8.25 wide in y.
            Assert.Equal(8.25, read.GetBoundingBox().SizeY, 9);

            // A point line outside a section is no section model.
            Assert.Null(SectionModel.Load(new PlnFileReader(new MemoryStream(Encoding.ASCII.GetBytes("SECTIONMODEL X\n1 2 3\nEND\n")))));
        }

        [Fact]
        public void EachDxfLayerBecomesAPatchOfItsPolylines()
        {
            // DXF group codes: 0 starts an entity, 8 names its layer, 10/20/30 give a point and
            // 11/21/31 a LINE's end point; the POLYLINE is on layer Hull and the LINE on layer
            // Bilge.
            var dxf = "0\nSECTION\n2\nENTITIES\n"
                      + "0\nPOLYLINE\n8\nHull\n0\nVERTEX\n8\nHull\n10\n5\n20\n0\n30\n-2\n0\nVERTEX\n8\nHull\n10\n5\n20\n3\n30\n1\n0\nSEQEND\n"
                      + "0\nLINE\n8\nBilge\n10\n6\n20\n0\n30\n-2\n11\n6\n21\n2\n31\n-1\n0\nENDSEC\n0\nEOF\n";

            var model = SectionModel.Load(new DxfFileReader(new MemoryStream(Encoding.ASCII.GetBytes(dxf)), new SectionModelOptions(0, 10)));

            // Patches follow the order in which their layers first appear.
            Assert.Equal(new[] { "Hull", "Bilge" }, model.SectionPatches.Select(p => p.Name));
            Assert.Equal(new Point3D(5, 3, 1), model.SectionPatches[0].Sections[0].Points[1]);
            Assert.Equal(new Point3D(6, 2, -1), model.SectionPatches[1].Sections[0].Points[1]);
            // FpX comes from the second SectionModelOptions value.
            Assert.Equal(10, model.FpX);
        }

        [Fact]
        public void SlicingABoxGivesItsCrossSectionAndSymmetryKeepsThePositiveHalf()
        {
            // A 10 x 4 x 3 box, cut across at x = 5.
            var builder = new TriangularMesh3DBuilder();
            // Index 0 or 1 maps to x 0 or 10, y -2 or 2 and z -2 or 1.
            Point3D C(int i, int j, int k) => new Point3D(i * 10, j * 4 - 2, k * 3 - 2);
            // Only the bottom, top and the two y sides are built, no ends, so the cut at x = 5
            // crosses four quads.
            builder.AddQuad(C(0, 0, 0), C(0, 1, 0), C(1, 1, 0), C(1, 0, 0));
            builder.AddQuad(C(0, 0, 1), C(1, 0, 1), C(1, 1, 1), C(0, 1, 1));
            builder.AddQuad(C(0, 0, 0), C(1, 0, 0), C(1, 0, 1), C(0, 0, 1));
            builder.AddQuad(C(0, 1, 0), C(0, 1, 1), C(1, 1, 1), C(1, 1, 0));
            var planes = new[] { new Plane(new Point3D(5, 0, 0), new Vector3D(1, 0, 0)) };

            var slicer = new PlaneMeshSlicer();
            // The last three flags are all false here; the second run sets only the one that keeps
            // y >= 0.
            Assert.Null(slicer.Execute(builder.ToMesh(), planes, false, false, false));
            var section = Assert.Single(slicer.Sections);
            Assert.All(section, p => Assert.Equal(5, p.X, 9));
            // Every triangle cut gives one segment: 8 segments round the box, a closed loop.
            Assert.Equal(9, section.Count);
            Assert.Equal(section.First(), section.Last());

            slicer.Execute(builder.ToMesh(), planes, false, true, false);
            Assert.All(slicer.Sections.SelectMany(s => s), p => Assert.True(p.Y >= 0));
            // An empty plane list returns this message instead of null.
            Assert.Equal("No cut planes given.", new PlaneMeshSlicer().Execute(builder.ToMesh(), new Plane[0], false, false, false));
        }

        [Fact]
        public void GeneratorsTurnACurveAboutItsAxisAndLayAHalfDiscOut()
        {
            // A vertical line at x = 1 turned a quarter turn about z in three curves ends at y = 1.
            var revolve = new RevolveCurveGenerator();
            Assert.Null(revolve.Execute(new[] { new Point3D(1, 0, 0), new Point3D(1, 0, 2) }, new Point3D(0, 0, 0), new Point3D(0, 0, 1), System.Math.PI / 2, 3));
            Assert.Equal(3, revolve.Sections.Count);
            Assert.Equal(1, revolve.Sections[2][1].Y, 9);
            Assert.Equal(0, revolve.Sections[2][1].X, 9);
            Assert.Equal(2, revolve.Sections[2][1].Z, 9);
            // A zero-length axis returns an error message.
            Assert.NotNull(revolve.Execute(new[] { new Point3D(1, 0, 0), new Point3D(1, 0, 2) }, new Point3D(0, 0, 0), new Point3D(0, 0, 0), 1, 3));

            // A half disc of radius 2 in the x-y plane: radial outer curves from 1.5 to 2, inner curves across.
            var halfCircle = new HalfCircleGenerator();
            // An inner fraction of 0.75 of the radius 2 gives 1.5, so each outer curve runs 0.5
            // from 1.5 to 2, and 8 gives 9 outer curves.
            Assert.Null(halfCircle.Execute(new Point3D(0, 0, 0), new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), 2, 8, 0.75, true));
            Assert.Equal(9, halfCircle.OuterSections.Count);
            Assert.All(halfCircle.OuterSections, c => Assert.Equal(0.5, (c[1] - c[0]).Length, 9));
            Assert.All(halfCircle.OuterSections.SelectMany(c => c), p => Assert.True(p.Y >= -1e-12));
            Assert.Equal(5, halfCircle.InnerSections.Count);
            // The same call with 10 instead of 8 returns an error message.
            Assert.NotNull(new HalfCircleGenerator().Execute(new Point3D(0, 0, 0), new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), 2, 10, 0.75, true));
        }
    }
}
