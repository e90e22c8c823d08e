/*
 * Captures a seam's start and end points as a bounding box so that two seams can be compared by
 * extent; a null seam leaves the box null.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class PlateSeamModelProperties
    {
        private readonly BoundingBox _boundingBox;

        public PlateSeamModelProperties(PlateSeam plateSeam)
        {
            if (plateSeam == null)
            {
                return;
            }

            using (new InitializationScope(false))
            {
                _boundingBox = new BoundingBox
                {
                    MinPoint = plateSeam.StartPoint,
                    MaxPoint = plateSeam.EndPoint
                };
            }
        }

        /// <summary>
        /// Compares only the two stored boxes; a null argument gives false.
        /// </summary>
        public bool Equals(PlateSeamModelProperties otherPlateSeam)
        {
            if (otherPlateSeam == null)
            {
                return false;
            }
            return otherPlateSeam._boundingBox.IsEqualTo(_boundingBox);
        }
    }
}
