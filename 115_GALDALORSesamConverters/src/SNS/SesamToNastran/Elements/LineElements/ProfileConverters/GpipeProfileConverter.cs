/*
 * Maps a Sesam pipe to a ROD or TUBE PBEAML using half of DY and half of DI. The orientation is
 * unchanged, and the node order is never reversed.
 */
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements.ProfileConverters
{
    public class GpipeProfileConverter : IProfileConverter<GPIPE>
    {
        public Pbeaml ConvertProfile(GPIPE profile, int propertyId, int materialId)
        {
            double innerDiameter = profile.DI / 2.0;
            double outerDiameter = profile.DY / 2.0;

            // An inner value below 1/10000 of the outer gives a solid ROD. For example, DY 0.5 and
            // DI 0.00001 give 0.25 and 0.000005, and 0.000005 is below 0.000025, so the result is
            // ROD.
            if (innerDiameter < outerDiameter * 0.0001)
                return new Pbeaml(propertyId, materialId, "ROD", new[] { outerDiameter });
            else
                return new Pbeaml(propertyId, materialId, "TUBE", new[] { outerDiameter, innerDiameter });
        }

        public Vector3D ConvertOrientation(GPIPE profile, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }

        public bool IsOrderOfNodesReversed(GPIPE profile)
        {
            return false;
        }
    }
}
