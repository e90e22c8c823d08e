namespace GALDALOR.Commons.StructuralModel.Helpers.MouldedLine
{
    /// <summary>
    /// Internal to the moulded line helpers; StartPoint is the default.
    /// </summary>
    internal enum EnumPlatePoints
    {
        /// <summary>
        /// Start point of plate.
        /// </summary>
        StartPoint,

        /// <summary>
        /// End point of plate.
        /// </summary>
        EndPoint
    }
}
