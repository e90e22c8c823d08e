using System.Collections.Generic;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    /// <summary>
    /// A FeaSegment is a part of a bigger geometry (object) in NH which will get the same material and plate thickness
    /// </summary>
    public class FeaSegment
    {
        /// <summary>
        /// Left null by the plate constructor and filled on first read of BoundingBox; the
        /// face-list constructor sets it at once.
        /// </summary>
        private BoundingBox _boundingBox;

        /// <summary>
        /// Takes its faces from the plate, so RefFaces and NhPlate always refer to the same plate
        /// here.
        /// </summary>
        public FeaSegment(Plate nhPlate, FeaPoint cog, FeaMaterial material, FeaThickness thickness)
        {
            RefFaces = nhPlate.Faces;
            NhPlate = nhPlate;
            CoG = cog;
            FeaMaterial = material;
            FeaThickness = thickness;
        }

        /// <summary>
        /// Has no plate, so the box and centre of gravity are computed now from the faces; NhPlate
        /// stays null.
        /// </summary>
        public FeaSegment(List<RefFace> refFaces, FeaMaterial material, FeaThickness thickness)
        {
            RefFaces = refFaces;
            _boundingBox = refFaces.GetBoundingBox();
            CoG = new FeaPoint(_boundingBox.GetCentre());
            FeaMaterial = material;
            FeaThickness = thickness;
        }

        public FeaMaterial FeaMaterial { get; private set; }
        public FeaThickness FeaThickness { get; private set; }

        /// <summary>
        /// List of all curves that bound the boundaries for this material part
        /// </summary>
        public List<Curve> BoundingCurves { get; private set; }

        public FeaPoint CoG { get; private set; }

        public BoundingBox BoundingBox
        {
            get
            {
                if (_boundingBox == null)
                {
                    // Runs only for segments built from a plate, since the other constructor has
                    // already set the box.
                    _boundingBox = FeaModelHelper.GetGetBoundingBoxFromNHPlate(NhPlate);
                }
                return _boundingBox;
            }
        }
        /// <summary>
        /// Faces that make up this segment
        /// </summary>
        public List<RefFace> RefFaces { get; private set; } 
        /// <summary>
        /// Nauticus hull plate this feaSegment refers to
        /// </summary>
        public Plate NhPlate { get; private set; }
    }
}
