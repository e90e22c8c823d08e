namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Element shape coefficient.
    /// </summary>
    public class ElementShapeCoefficient
    {
        /// <inheritdoc />
        public int HierarchyReferenceNumber { get; set; }

        /// <inheritdoc />
        public int ElementNumber { get; set; }

        /// <inheritdoc />
        public double ShapeCoefficient { get; set; }
    }
}
