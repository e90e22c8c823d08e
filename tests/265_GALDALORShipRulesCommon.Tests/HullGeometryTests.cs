/*
 * Builds a hull-geometry command for an empty ship with length 100, breadth 20 and depth 10, and
 * creates its standard curves from six hull points at waterline heights 4 and 8. The tests then
 * check how those curves are found, read, duplicated, saved and reloaded. SaveDataSet writes to
 * the temp folder that a second command on the same folder reads from, so the save must come
 * before the reload.
 */
using System.Collections.Generic;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORShipRulesCommon.Tests
{
    public class HullGeometryTests
    {
        /// <summary>
        /// The out folder lets the caller build a second command on the same saved data.
        /// </summary>
        private static FEMCommands_HullGeometry NewGeometry(out string dir)
        {
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            var geometry = new FEMCommands_HullGeometry(new CsisShip("V1"), dir);
            geometry.ShipHM.MainDimensions.Lbp = 100;
            geometry.ShipHM.MainDimensions.B = 20;
            geometry.ShipHM.MainDimensions.D = 10;
            // The three points at z 10 give the deck corner curve, and the two at z 4 give the 4 m
            // waterline.
            var points = new List<Point3D>
            {
                new Point3D(0, 8, 10), new Point3D(50, 10, 10), new Point3D(200, 10, 10),
                new Point3D(60, 9, 4), new Point3D(20, 5, 4), new Point3D(40, 10, 8),
            };
            geometry.CreateStandardCurves(new List<double> { 4, 8 }, new List<HullGeometryDS.CHullGeometryCurveRow>(), points);
            return geometry;
        }

        [Fact]
        public void StandardCurvesAreBuiltFromTheShipPointsAndSurviveSaving()
        {
            var geometry = NewGeometry(out string dir);
            Assert.True(geometry.StandardCurvesExist(new List<double> { 4, 8 }));
            Assert.False(geometry.StandardCurvesExist(new List<double> { 6 }));

            var deck = geometry.GetDeckCornerCurve();
            var points = new List<HullGeometryDS.CHullGeometryCurvePointRow>();
            FEMCommands_HullGeometry.GetCurvePoints(deck, points);
            // Only x 0 and 50 appear on the deck curve, so the z 10 point at x 200, beyond the
            // length of 100, is not among its points.
            Assert.Equal(new[] { 0.0, 50.0 }, points.ConvertAll(FEMCommands_HullGeometry.GetCurvePointX));

            Assert.True(geometry.SaveDataSet());
            var reloaded = new FEMCommands_HullGeometry(new CsisShip("V1"), dir);
            // A tolerance of 0.01 around z 4 finds the 4 m curve, whose name carries z in
            // millimetres as 4000.
            var waterline = reloaded.GetWaterlineCurveAtZ(4, 0.01);
            Assert.Equal("Waterline_4000", FEMCommands_HullGeometry.GetCurveName(waterline));
            // The result matches linear interpolation between the waterline points (20, 5) and
            // (60, 9): y = 5 + (30 - 20) / (60 - 20) * 4 = 6, at the curve's z of 4.
            Vector p = reloaded.GetCurvePointAtX(waterline, 30);
            Assert.Equal(new[] { 30.0, 6.0, 4.0 }, new[] { p.x, p.y, p.z });
        }

        [Fact]
        public void DuplicatedDeckCurveBecomesAWaterlineWithItsPoints()
        {
            var geometry = NewGeometry(out _);
            // The copy is retyped as a waterline, named 'Copy of ' plus the source name, and keeps
            // the deck curve's two points.
            var copy = geometry.DuplicateCurve(geometry.GetDeckCornerCurve());
            Assert.Equal(HullGeometryCurveTypeEnum.Waterline, FEMCommands_HullGeometry.GetCurveType(copy));
            Assert.Equal("Copy of DeckCorner", FEMCommands_HullGeometry.GetCurveName(copy));
            Assert.Equal(2, copy.GetCHullGeometryCurvePointRows().Length);
            // Being a waterline at the deck height, the copy is now the curve found above z 8,
            // while the 4 m curve is the nearest one below.
            Assert.Same(geometry.GetWaterlineCurveAboveZ(8), copy);
            Assert.Equal(4.0, FEMCommands_HullGeometry.GetCurveZ(geometry.GetWaterlineCurveBelowZ(8)));
        }
    }
}
