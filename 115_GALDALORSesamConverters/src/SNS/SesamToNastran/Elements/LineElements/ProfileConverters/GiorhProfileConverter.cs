using System;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements.ProfileConverters
{
    public class GiorhProfileConverter : IProfileConverter<GIORH>
    {
        public Pbeaml ConvertProfile(GIORH profile, int propertyId, int materialId)
        {
            const double silentEpsilon = 1e-5;
            double height = profile.HZ;
            double webThicknessH = profile.TY;
            double topFlangeWidthB = profile.BB;
            double bottomFlangeThicknessTB = profile.TB;
            double bottomFlangeWidthBT = profile.BT;
            double topFlangeThicknessTT = profile.TT;
            // isBarTop tests the BT width with the TT thickness, and isBarBottom tests the BB
            // width with the TB thickness, both against the TY web.
            bool isBarTop = IsFlangeZero(bottomFlangeWidthBT, topFlangeThicknessTT, webThicknessH, silentEpsilon);

            bool isBarBottom = IsFlangeZero(topFlangeWidthB, bottomFlangeThicknessTB, webThicknessH, silentEpsilon);

            if (isBarTop && isBarBottom)
            {
                // With both flanges absent only the web remains, so the bar has width TY and depth
                // HZ.
                return new Pbeaml(propertyId, materialId, "BAR", new double[] { webThicknessH, height });
            }

            if (isBarTop)
            {
                // Here the flange built from BB and TB is kept; the last two dimensions are padded
                // with zeros.
                return new Pbeaml(propertyId, materialId, "T2",
                                  new double[]
                                  {
                                      topFlangeWidthB, height, bottomFlangeThicknessTB, webThicknessH, 0, 0
                                  });
            }

            if (isBarBottom)
            {
                // Here the flange built from BT and TT is kept; the last two dimensions are padded
                // with zeros.
                return new Pbeaml(propertyId, materialId, "T",
                                      new double[]
                                          {
                                              bottomFlangeWidthBT, height, topFlangeThicknessTT, webThicknessH, 0, 0
                                          });
            }

            // no attribute is zero
            return new Pbeaml(propertyId, materialId, "I",
                              new double[]
                              {
                                  height, topFlangeWidthB, bottomFlangeWidthBT, webThicknessH, bottomFlangeThicknessTB,
                                  topFlangeThicknessTT
                              });
        }

        /// <summary>
        /// A width of 0.012 against a web of 0.012 counts as absent, and so does a thickness of 0.
        /// A width of 0.2 with a thickness of 0.01 does not.
        /// </summary>
        private static bool IsFlangeZero(double topFlangeWidth, double topFlangeThickness, double webThickness, double Epsilon)
        {
            return Math.Abs(topFlangeWidth - webThickness) < Epsilon ||
                        Math.Abs(topFlangeWidth) < Epsilon ||
                        Math.Abs(topFlangeThickness) < Epsilon;
        }

        public Vector3D ConvertOrientation(GIORH profile, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }

        public bool IsOrderOfNodesReversed(GIORH profile)
        {
            return false;
        }
    }
}
