/*
 * Links one hull plate to the centre point, material and thickness that FeaPlate sorts and writes
 * as scantling properties. BoundingBox asks the plate anew on every read and is null when the
 * result is not a BoundingBox.
 */
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaProperties;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaStructure
{
    public class FeaSegment
    {
        public FeaSegment(Plate nhPlate, FeaPoint cog, FeaMaterial material, FeaThickness thickness)
        {
            NhPlate = nhPlate;
            CoG = cog;
            Material = material;
            Thickness = thickness;
        }

        public FeaMaterial Material { get; private set; }

        public FeaThickness Thickness { get; private set; }

        public FeaPoint CoG { get; private set; }
        public Plate NhPlate { get; private set; }

        public BoundingBox BoundingBox
        {
            get { return NhPlate.GetBoundingBox() as BoundingBox; }
        }
    }
}
