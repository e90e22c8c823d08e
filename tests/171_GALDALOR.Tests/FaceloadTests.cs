/*
 * Tests for the gear face load distribution calculation. MakeGearPair builds a single-helix pinion
 * and wheel on identical shafts, and Calculate runs CalculateKHb on it to fill a Result. The tests
 * cover the face load factor, running-in, the result chart, saving and loading, shaft geometry
 * rules, matrix inversion and cloning.
 */
using System;
using System.IO;
using System.Text;
using GALDALOR.ZALRELIO.GearFaceloadDistribution.Win;
using Xunit;

namespace GALDALOR.NMCP.GearFaceloadDistribution.Win.Tests
{
    public class FaceloadTests
    {
        /// <summary>A single helix pair: pinion and wheel shafts of 500 mm with the mesh on the third segment.</summary>
        static Data MakeGearPair()
        {
            var data = new Data();
            // The seven segment lengths total 500 mm, with the last two at zero. The 200 mm third
            // segment carries the mesh.
            double[] lengths = { 100, 50, 200, 50, 100, 0, 0 };
            foreach (var shaft in new[] { data.PinionGeometry, data.WheelGeometry })
                for (int i = 0; i < 7; i++)
                {
                    shaft.Geometry[i].Length = lengths[i];
                    shaft.Geometry[i].Outer = 200;
                }
            // Module 10, 20 and 60 teeth, a 15 degree helix and a 20 degree pressure angle, then
            // stiffness 20 and a force of 200000, which give the 50 um deflection checked below.
            data.CModule = 10; data.CTeeth1 = 20; data.CTeeth2 = 60; data.CHAngle = 15; data.CPAngle = 20;
            data.CStiffness = 20; data.CHelix = HelixType.Single; data.HelixDir = Direction.Right;
            data.CForce = 200000;
            return data;
        }

        static Result Calculate(Data data)
        {
            var result = new Result(data);
            // CalculateKHb fills the Result passed in, with 1.0 as its second argument in every
            // test.
            data.CalculateKHb(result, 1.0);
            return result;
        }

        [Fact]
        public void ResultPage_ExportsLoadDistributionChartForReport()
        {
            using (var page = new ucResult(Calculate(MakeGearPair()), "Face load"))
            using (var image = page.GetLoadDistribution())
            {
                // The chart stream is rewound before decoding because it may be positioned at its
                // end after being written.
                image.Position = 0;
                using (var picture = System.Drawing.Image.FromStream(image))
                    Assert.Equal(new System.Drawing.Size(1024, 768), picture.Size);
            }
        }

        [Fact]
        public void CalculateKHb_ManufacturingMisalignment_RaisesFaceLoadFactor()
        {
            var aligned = Calculate(MakeGearPair());
            var data = MakeGearPair();
            // A 20 um manufacturing misalignment in the positive direction is added on top of the
            // aligned case.
            data.MisManufact = 20;
            data.MisManufactDir = MisalignmentDirection.Positive;
            var misaligned = Calculate(data);

            Assert.Equal(50, MakeGearPair().MMDeflection, 6); // 200000 N / (200 mm * 20 N/mm/um)
            Assert.True(aligned.KHb > 1.0);
            Assert.True(misaligned.KHb > aligned.KHb);
        }

        [Fact]
        public void RunningIn_SurfaceHardenedIsCappedAtSixMicrons_ZeroEnduranceLimitGivesNone()
        {
            var hardened = MakeGearPair();
            hardened.MisManufact = 20;
            hardened.MisManufactDir = MisalignmentDirection.Positive;
            // With the default steel types, running-in from the 20 um misalignment is capped at 6
            // um.
            Assert.Equal(6.0, Calculate(hardened).RunningInAmount, 6);

            var alloyed = MakeGearPair();
            alloyed.MisManufact = 20;
            alloyed.MisManufactDir = MisalignmentDirection.Positive;
            alloyed.PType = SteelType.Alloyed;
            alloyed.WType = SteelType.Alloyed;
            // Alloyed steel on both gears gives no running-in at all.
            Assert.Equal(0.0, Calculate(alloyed).RunningInAmount, 6);
        }

        [Fact]
        public void SaveToStreamAndLoad_KeepsChoicesByName()
        {
            var data = MakeGearPair();
            data.HelixDir = Direction.Left;
            data.MisClearancesDir = MisalignmentDirection.Negative;
            data.PType = SteelType.Carbon;
            data.WheelGeometry.SecondMesh = Mesh.Fifth;

            // A null argument still gives back a MemoryStream, which is read as UTF-8 XML.
            var stream = (MemoryStream)data.SaveToStream(null);
            string xml = Encoding.UTF8.GetString(stream.ToArray());
            Assert.Contains("Left", xml);
            Assert.Contains("Carbon", xml);

            var loaded = new Data();
            // Loading fills a new Data from the same bytes and reports success.
            Assert.True(loaded.LoadFromStream(new MemoryStream(stream.ToArray())));
            Assert.Equal(Direction.Left, loaded.HelixDir);
            Assert.Equal(MisalignmentDirection.Negative, loaded.MisClearancesDir);
            Assert.Equal(SteelType.Carbon, loaded.PType);
            Assert.Equal(Mesh.Fifth, loaded.WheelGeometry.SecondMesh);
            Assert.Equal(200.0, loaded.PinionGeometry.Geometry[2].Length);
        }

        [Fact]
        public void ObjectGeometry_MeshesStayApartAndBendingDiameterGoesToMeshSegment()
        {
            var shaft = new ObjectGeometry();
            shaft.SecondMesh = Mesh.Fifth;
            // Setting the first mesh to the segment the second mesh already uses moves the second
            // mesh to Third.
            shaft.FirstMesh = Mesh.Fifth;
            Assert.Equal(Mesh.Third, shaft.SecondMesh);

            shaft.Dbend1 = 180;
            // Dbend1 sets the outer diameter of segment index 4, the fifth segment, where
            // FirstMesh now is.
            Assert.Equal(180, shaft.Geometry[4].Outer);
        }

        [Fact]
        public void InvertMatrix_TinyLeadingPivot_GivesAccurateInverse()
        {
            // The exact inverse is 1/(1e-20 - 1) times [[1, -1], [-1, 1e-20]], which is about
            // [[-1, 1], [1, 0]]. Dividing by the 1e-20 pivot would lose that accuracy.
            var m = new double[,] { { 1e-20, 1 }, { 1, 1 } };
            // The matrix is inverted in place, so m holds the inverse afterward.
            Utilities.InvertMatrix(m, null);
            Assert.Equal(-1.0, m[0, 0], 9);
            Assert.Equal(1.0, m[0, 1], 9);
            Assert.Equal(1.0, m[1, 0], 9);
            Assert.Equal(0.0, m[1, 1], 9);
        }

        [Fact]
        public void Clone_CopiesShaftGeometry()
        {
            var data = MakeGearPair();
            var copy = (Data)data.Clone();
            copy.PinionGeometry.Geometry[2].Length = 999;
            // Changing the copy leaves the original at 200, so Clone copies the shaft geometry
            // rather than sharing it.
            Assert.Equal(200, data.PinionGeometry.Geometry[2].Length);
        }
    }
}
