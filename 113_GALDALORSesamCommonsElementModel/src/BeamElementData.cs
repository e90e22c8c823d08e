namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Section properties of a beam element.
    /// </summary>
    public class BeamElementData
    {
        /// <summary>
        /// Scale the data with the given factor.
        /// </summary>
        /// <param name="lengthScaleFactor">Scale factor of the element length.</param>
        /// <param name="densityScaleFactor">Scale factor of the density.</param>
        public void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            // Only Area is rescaled, by length squared; density is not used here.
            Area *= lengthScaleFactor * lengthScaleFactor;
        }

        public double Area { get; internal set; }

        public double Ix { get; internal set; }

        public double Iy { get; internal set; }

        public double Iyz { get; internal set; }

        public double Iz { get; internal set; }

        public double ShearAreaY { get; internal set; }

        public double ShearAreaZ { get; internal set; }

        public double ShearCenterY { get; internal set; }

        public double ShearCenterZ { get; internal set; }

        public double StaticAreaMomentY { get; internal set; }

        public double StaticAreaMomentZ { get; internal set; }

        public double Wxmin { get; internal set; }

        public double Wymin { get; internal set; }

        public double Wzmin { get; internal set; }
    }
}
