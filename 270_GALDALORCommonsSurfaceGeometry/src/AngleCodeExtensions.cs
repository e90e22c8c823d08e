namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary> Referred to as AngleCodes in BridgeCAD. </summary>
    public static class AngleCodeExtensions
    {
        /// <summary>
        /// Anything other than Slave (not set) or Free counts as fixed.
        /// </summary>
        public static bool IsFixed(this EnumAngleCode angleCode)
        {
            return angleCode != EnumAngleCode.Slave && angleCode != EnumAngleCode.Free;
        }

        public static bool IsVectorGiven(this EnumAngleCode angleCode)
        {
            return angleCode == EnumAngleCode.VectorGiven || angleCode == EnumAngleCode.VectorDirectionGiven;
        }
    }
}
