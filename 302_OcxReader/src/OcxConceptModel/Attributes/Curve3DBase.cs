namespace OcxReader.OcxConceptModel.Attributes
{
    // Wrapper for the C# class generated from XSD, adding some things that are more convenient to have in C#
    public class Curve3DBase : GeometryRepresentationBase
    {
        /// <summary>
        /// Flags for curves given in 2D or in UV parameter space.
        /// </summary>
        public bool Is2D { get; set; }
        /// <summary>
        /// Null when no length is given.
        /// </summary>
        public double? LengthInMeters { get; set; }
        public bool IsUvSpace { get; set; }
    }
}
