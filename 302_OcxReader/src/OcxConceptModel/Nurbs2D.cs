using System.Collections.Generic;

namespace OcxReader.OcxConceptModel
{
    /// <summary>
    /// NURBS curve whose control points are two-dimensional.
    /// </summary>
    public class Nurbs2D : Nurbs
    {
        // Wrapper for the C# class generated from XSD, adding some things that are more convenient to have in C#
        public List<ControlPt2D> ControlPts { get; set; }
    }
}
