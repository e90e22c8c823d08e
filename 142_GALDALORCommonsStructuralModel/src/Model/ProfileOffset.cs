namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Holds an offset in millimetres along the U and V axes.
    /// </summary>
    public class ProfileOffset
    {
        public ProfileOffset()
        {
            
        }
        public ProfileOffset(double uInMm, double vInMm)
        {
            UInMm = uInMm;
            VInMm = vInMm;
        }

        public double UInMm { get; }
        public double VInMm { get; }

        /// <summary>
        /// Get offset in flange. u value should be flipped if the flangeOrientation is "Right"
        /// </summary>
        public void GetOffsetInFlangeDirection(FlangeOrientations flangeSide, out double uOffsetInM, out double vOffsetInM)
        {
            // uInMm could be zero
            uOffsetInM = this is not null ? UInMm * 0.001 : 0;
            // A right-facing flange mirrors the U offset, so 25 mm becomes -0.025 m. V never
            // changes sign.
            if (flangeSide == FlangeOrientations.Right)
                uOffsetInM = -uOffsetInM;
            // vInMm could be zero
            vOffsetInM = this is not null ? VInMm * 0.001 : 0;
        }
    }
}
