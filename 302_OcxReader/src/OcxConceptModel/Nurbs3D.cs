using System.Collections.Generic;

namespace OcxReader.OcxConceptModel
{
    /// <summary>
    /// NURBS curve whose control points are three-dimensional.
    /// </summary>
    public class Nurbs3D : Nurbs
    {
        // Wrapper for the C# class generated from XSD, adding some things that are more convenient to have in C#
        public List<ControlPt3D> ControlPoints3D { get; set; }
    }
}
