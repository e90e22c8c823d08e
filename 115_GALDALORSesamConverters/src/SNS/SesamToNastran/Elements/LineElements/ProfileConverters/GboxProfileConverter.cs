/*
 * Maps a Sesam box profile to a PBEAML of type BOX or BOX1. The orientation passes through
 * unchanged, and the node order is never reversed.
 */
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements.ProfileConverters
{
    public class GboxProfileConverter : IProfileConverter<GBOX>
    {
        public Pbeaml ConvertProfile(GBOX profile, int propertyId, int materialId)
        {
            double widthY = profile.BY;
            double thicknessZ1 = profile.HZ;
            double thicknessZ2 = profile.TB;
            double thicknessY1 = profile.TT;
            double thicknessY2 = profile.TY;

            // TB and TT are compared for exact equality. If TB 0.01 equals TT 0.01, the
            // four-dimension BOX form [BY, HZ, 0.01, TY] is used. Any difference gives BOX1 with
            // six dimensions, the last two both TY.
            if (thicknessZ2 == thicknessY1)
            {
                return new Pbeaml(propertyId, materialId, "BOX",
                    new double[] {widthY, thicknessZ1, thicknessY1, thicknessY2});                                       
            }

            return new Pbeaml(propertyId, materialId, "BOX1",
                new double[] { widthY, thicknessZ1, thicknessY1, thicknessZ2, thicknessY2, thicknessY2 });         
        }

        public Vector3D ConvertOrientation(GBOX profile, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }

        public bool IsOrderOfNodesReversed(GBOX profile)
        {
            return false;
        }
    }
}
