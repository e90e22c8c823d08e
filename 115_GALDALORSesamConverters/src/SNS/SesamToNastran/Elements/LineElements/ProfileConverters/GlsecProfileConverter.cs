/*
 * Maps a Sesam angle profile to an L PBEAML. The orientation is left unchanged.
 */
using System;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements.ProfileConverters
{
    public class GlsecProfileConverter : IProfileConverter<GLSEC>
    {
        public Pbeaml ConvertProfile(GLSEC profile, int propertyId, int materialId)
        {
            const string name = "L";
            double webThicknessHZ = profile.HZ;
            double webWidthY = profile.BY;
            double flangeThicknessTZ = profile.TZ;
            double flangeWidthBY = profile.TY;

            // The dimensions are ordered BY, HZ, TZ, TY, so BY comes before HZ.
            return
                new Pbeaml(propertyId, materialId, name,
                           new double[] {webWidthY, webThicknessHZ, flangeThicknessTZ, flangeWidthBY});
        }

        public Vector3D ConvertOrientation(GLSEC profile, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }

        public bool IsOrderOfNodesReversed(GLSEC profile)
        {
            // The node order is reversed only when K is within 1e-8 of zero, which makes
            // BeamConverter swap the ends and offsets.
            return Math.Abs(profile.K) < 1e-8;
        }
    }
}
