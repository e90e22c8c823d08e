/*
 * Maps a Sesam bar profile to a PBEAML of type BAR. The beam orientation passes through unchanged,
 * and the node order is never reversed.
 */
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements.ProfileConverters
{
    public class GbarmProfileConverter : IProfileConverter<GBARM>
    {
        public Pbeaml ConvertProfile(GBARM profile, int propertyId, int materialId)
        {
            double baseThickness = profile.BB;
            double topThickness = profile.BT;
            double shearThickness = profile.HZ;

            const string name = "BAR";
            // The first BAR dimension is the mean of BB and BT, and the second is HZ. For example,
            // BB 0.2, BT 0.1 and HZ 0.5 give [0.15, 0.5].
            var averageThickness = (baseThickness + topThickness)/2;

            return new Pbeaml(propertyId, materialId, name, new double[] {averageThickness, shearThickness});
        }

        public Vector3D ConvertOrientation(GBARM profile, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }

        public bool IsOrderOfNodesReversed(GBARM profile)
        {
            return false;
        }
    }
}
