using System;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public static class TransformationInfoExtensions
    {
        /// <summary>
        /// A null transformation leaves the flange unchanged.
        /// </summary>
        public static FlangeOrientations TransformFlangeOrientation(this TransformationInfo transInfo, FlangeOrientations flange)
        {
            if (transInfo == null)
                return flange;

            switch (flange)
            {
                case FlangeOrientations.Undefined:
                    return FlangeOrientations.Undefined;
                // Reflection about the centre line mirrors port and starboard, so a left flange
                // becomes right; other transformations keep it.
                case FlangeOrientations.Left:
                    // If this is a reflection about the center line, then left orientation changes to the right
                    if (transInfo.IsReflectionAboutCentreLine())
                    {
                        return FlangeOrientations.Right;
                    }
                    return FlangeOrientations.Left;
                // Same rule reversed: right becomes left under centre-line reflection.
                case FlangeOrientations.Right:
                    // If this is a reflection about the center line, then right orientation changes to the left
                    if (transInfo.IsReflectionAboutCentreLine())
                    {
                        return FlangeOrientations.Left;
                    }
                    return FlangeOrientations.Right;
                // Any enum value added later must be handled here or this throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(flange), flange, null);
            }
        }
    }
}
