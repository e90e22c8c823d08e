/*
 * Snapshots a ProfileProperties' name, type and four dimensions, converted to metres, when it is
 * constructed. Equals compares two snapshots, with exact matches for name and type and
 * Tolerance.Snap1D for each dimension.
 */
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using static System.Math;

namespace GALDALOR.Commons.StructuralModel
{
    public class ProfilePropertiesCache
    {
        private double FlangeBreadth { get; }
        private double FlangeThickness { get; }
        private string ProfileName { get; }
        private int ProfileType { get; }
        private double WebHeight { get; }
        private double WebThickness { get; }
       
        /// <summary>
        /// Reads the values once, so later edits to the source properties do not change the
        /// snapshot.
        /// </summary>
        public ProfilePropertiesCache(ProfileProperties properties)
        {
            FlangeBreadth = properties.FlangeBreadth.ValueInMeter;
            FlangeThickness = properties.FlangeThickness.ValueInMeter;
            ProfileName = properties.ProfileName;
            ProfileType = properties.ProfileType;
            WebHeight = properties.WebHeight.ValueInMeter;
            WebThickness = properties.WebThickness.ValueInMeter;
        }

        /// <summary>
        /// Returns false at the first field that differs; a dimension difference exactly equal to
        /// Snap1D still counts as equal.
        /// </summary>
        public bool Equals(ProfilePropertiesCache otherProperties)
        {
            if (ProfileName != otherProperties.ProfileName)
            {
                return false;
            }

            if (ProfileType != otherProperties.ProfileType)
            {
                return false;
            }

            if (Abs(FlangeBreadth - otherProperties.FlangeBreadth) > Tolerance.Snap1D)
            {
                return false;
            }

            if (Abs(WebHeight - otherProperties.WebHeight) > Tolerance.Snap1D)
            {
                return false;
            }

            if (Abs(FlangeThickness - otherProperties.FlangeThickness) > Tolerance.Snap1D)
            {
                return false;
            }

            if (Abs(WebThickness - otherProperties.WebThickness) > Tolerance.Snap1D)
            {
                return false;
            }

            return true;
        }
    }
}
