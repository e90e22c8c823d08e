/*
 * Maps a Sesam channel profile to a CHAN PBEAML built from BY, HZ, TY and TZ in that order. The
 * orientation is left unchanged.
 */
using System;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements.ProfileConverters
{
    public class GchanProfileConverter : IProfileConverter<GCHAN>
    {
        public Pbeaml ConvertProfile(GCHAN profile, int propertyId, int materialId)
        {
            double widthY = profile.BY;
            double widthZ = profile.HZ;
            double thicknessY = profile.TY;
            double thicknessZ = profile.TZ;

            const string name = "CHAN";
            return new Pbeaml(propertyId, materialId, name, new double[] {widthY, widthZ, thicknessY, thicknessZ});
        }

        public Vector3D ConvertOrientation(GCHAN profile, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }

        public bool IsOrderOfNodesReversed(GCHAN profile)
        {
            // The node order is reversed only when K is within 1e-8 of zero; K of 1, for example,
            // keeps it. BeamConverter uses this flag to swap the element ends and offsets.
            return Math.Abs(profile.K) < 1e-8;
        }
    }
}
